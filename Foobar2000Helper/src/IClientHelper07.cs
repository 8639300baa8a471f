using System; 
using System.Runtime.InteropServices; 
using System.Runtime.CompilerServices; 
namespace Foobar2000Helper
{ 
    /// <summary>
    /// Dual interface of the helper: whether foobar2000 is running, and its automation server
    /// object, which is only valid while Running is true.
    /// </summary>
    [Guid("73873B74-E977-4B76-82D3-48D18368FE93")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable | TypeLibTypeFlags.FOleAutomation)]
    public interface IClientHelper07
    {
        // Properties:
        [DispId(1)]
        bool Running { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][DispId(1)] get; }
        [DispId(2)]
        object Server { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][DispId(2)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
    }
}
