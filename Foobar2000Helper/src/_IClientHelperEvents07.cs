/*
 * Declares the dispatch-only callback interface that event sinks implement to learn whether the
 * server is running.
 */
using System; 
using System.Runtime.InteropServices; 
using System.Runtime.CompilerServices; 
namespace Foobar2000Helper
{ 
    /// <summary>
    /// ServerStateChanged is invoked through IDispatch by DispId 1 with the new running flag.
    /// </summary>
    [Guid("112498DE-9039-4138-91E9-4B9386309966")]
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FHidden)]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IClientHelperEvents07
    {
        // Methods:
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(1)]
        void ServerStateChanged ([In]bool bRunning);
    }
}
