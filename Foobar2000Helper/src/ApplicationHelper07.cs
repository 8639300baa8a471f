using System.Runtime.InteropServices; 
namespace Foobar2000Helper
{ 
    /// <summary>
    /// Coclass interface: "new ApplicationHelper07()" creates ApplicationHelper07Class.
    /// </summary>
    [ComImport]
    [Guid("73873B74-E977-4B76-82D3-48D18368FE93")]
    [CoClass(typeof(ApplicationHelper07Class))]
    public interface ApplicationHelper07 : IClientHelper07, _IClientHelperEvents07_Event
    {
    }
}
