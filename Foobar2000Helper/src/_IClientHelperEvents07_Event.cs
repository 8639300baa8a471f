using System.Runtime.InteropServices; 
namespace Foobar2000Helper
{ 
    /// <summary>
    /// The runtime routes these calls to _IClientHelperEvents07_EventProvider, which advises one
    /// sink per handler on the helper's connection point.
    /// </summary>
    [ComEventInterface(typeof(_IClientHelperEvents07), typeof(_IClientHelperEvents07_EventProvider))]
    [TypeLibType(TypeLibTypeFlags.FHidden)]
    [ComVisible(false)]
    public interface _IClientHelperEvents07_Event
    {
        void add_ServerStateChanged (_IClientHelperEvents07_ServerStateChangedEventHandler handler);
        void remove_ServerStateChanged (_IClientHelperEvents07_ServerStateChangedEventHandler handler);
    }
}
