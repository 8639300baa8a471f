/*
 * Delegate type for ServerStateChanged handlers, taking the running flag.
 */
using System.Runtime.InteropServices; 
namespace Foobar2000Helper
{
    [ComVisible(false)]
    public delegate void _IClientHelperEvents07_ServerStateChangedEventHandler ([In]bool bRunning);
    
}
