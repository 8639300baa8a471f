/*
 * Declares the server-facing COM interface, an IUnknown-based vtable interface through which an
 * object is registered and later revoked.
 */
using System; 
using System.Runtime.InteropServices; 
using System.Runtime.CompilerServices; 
namespace Foobar2000Helper
{ 
    [Guid("623D88DD-8B7E-4CE7-A54A-C5FBD8A7031F")]
    [ComImport]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    [TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FHidden)]
    public interface IServerHelper07
    {
        // Methods:
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        uint RegisterServerObject ([MarshalAs(UnmanagedType.IUnknown), In]object pObj);
        /// <summary>
        /// Takes a uint cookie, the same type RegisterServerObject returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void RevokeServerObject ([In]uint dwCookie);
    }
}
