/*
 * Declares a COM-imported class whose members have no managed bodies, so the runtime forwards each
 * call to the COM object created from the class GUID. It combines the client side (Running, Server
 * and the ServerStateChanged event) with the server side, which registers and revokes a server
 * object by cookie.
 */
using System; 
using System.Runtime.InteropServices; 
using Microsoft.Win32;
using System.Runtime.InteropServices.ComTypes; 
using System.Runtime.CompilerServices; 

namespace Foobar2000Helper
{ 
    [ComImport]
    [Guid("23D75BD0-096D-49F7-83F8-EE21ACFC6A11")]
    [ComSourceInterfaces(typeof(_IClientHelperEvents07))]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public partial class ApplicationHelper07Class : 
        IClientHelper07, 
        ApplicationHelper07, 
        IServerHelper07, 
        _IClientHelperEvents07_Event
    {
        /// <summary>
        /// Passes the object as a raw IUnknown and returns a uint cookie, the same type
        /// RevokeServerObject takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern uint RegisterServerObject ([MarshalAs(UnmanagedType.IUnknown), In]object pObj);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void RevokeServerObject ([In]uint dwCookie);
        [DispId(1)]
        public virtual extern bool Running { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][DispId(1)] get; }
        /// <summary>
        /// Server is marshalled back as an IDispatch pointer, so callers receive a late-bound
        /// object.
        /// </summary>
        [DispId(2)]
        public virtual extern object Server { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)][DispId(2)][return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// Accessor pair for the ServerStateChanged event, which is raised through the
        /// _IClientHelperEvents07 source interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void add_ServerStateChanged (_IClientHelperEvents07_ServerStateChangedEventHandler handler);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        public virtual extern void remove_ServerStateChanged (_IClientHelperEvents07_ServerStateChangedEventHandler handler);
    }
}
