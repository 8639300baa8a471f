/*
 * Bridges ServerStateChanged events from a COM connection point to .NET delegates. The provider
 * wraps an IConnectionPointContainer, and the first add looks up the connection point. Every add
 * advises its own sink, which holds the handler and its cookie. Removing the last sink releases
 * the connection point, so a later add looks it up again. The finalizer, which Dispose also runs,
 * unadvises any sinks that are left.
 */
using System; 
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes; 
using ComTypes = System.Runtime.InteropServices.ComTypes;

namespace Foobar2000Helper
{ 
    
    /// <summary>
    /// Sink handed to Advise; the COM source calls ServerStateChanged on it, and it forwards the
    /// call to one stored delegate.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)][TypeLibType(TypeLibTypeFlags.FHidden)]
    public sealed class _IClientHelperEvents07_SinkHelper : _IClientHelperEvents07
    {
        /// <summary>
        /// Cookie from Advise, needed later to Unadvise this sink.
        /// </summary>
        public int m_dwCookie;
        public _IClientHelperEvents07_ServerStateChangedEventHandler m_ServerStateChangedDelegate;

        public void ServerStateChanged (bool bRunning)
        {
            // The handler is assigned only after Advise returns, so a callback that arrives
            // earlier sees null and is dropped.
            if (this.m_ServerStateChangedDelegate != null)
                { 
                    this.m_ServerStateChangedDelegate (bRunning);
                    return;
                }
            return;
        }
        internal _IClientHelperEvents07_SinkHelper ()
        {
            this.m_dwCookie = 0;
            this.m_ServerStateChangedDelegate = null;
            return;
        }
    }
    
    internal sealed partial class _IClientHelperEvents07_EventProvider : _IClientHelperEvents07_Event, System.IDisposable
    {			
        private ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One sink per add call; null before the first add and after the last remove, and removal
        /// does nothing while it is null.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;			
        /// <summary>
        /// Null means not yet initialised or already torn down; add runs Init when it is.
        /// </summary>
        private ComTypes.IConnectionPoint m_ConnectionPoint;

        private void Init()
        {
            ComTypes.IConnectionPoint tmpConnectionPoint = null;
            // Interface ID handed to FindConnectionPoint to select which outgoing interface to
            // connect to.
            System.Guid tmpIID = new System.Guid(new byte[]  {222, 152, 36, 17, 57, 144, 56, 65, 145, 233, 75, 147, 134, 48, 153, 102});
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmpIID, out tmpConnectionPoint);
            this.m_ConnectionPoint = tmpConnectionPoint;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
            return;				
        }

        public void add_ServerStateChanged (_IClientHelperEvents07_ServerStateChangedEventHandler handler)
        {
            // Locks on the instance, as remove and the finalizer do, so the list and the
            // connection point change together.
            System.Threading.Monitor.Enter(this);
            try
                {
                    if (this.m_ConnectionPoint == null)
                    {
                        this.Init();
                    }
                    _IClientHelperEvents07_SinkHelper tmpSinkHelper = new _IClientHelperEvents07_SinkHelper();
                    int tmpCookie = 0;
                    // Each call advises a new sink, so adding the same handler twice gives two
                    // callbacks per event.
                    this.m_ConnectionPoint.Advise(tmpSinkHelper, out tmpCookie);
                    tmpSinkHelper.m_dwCookie = tmpCookie;
                    tmpSinkHelper.m_ServerStateChangedDelegate = handler;
                    this.m_aEventSinkHelpers.Add(tmpSinkHelper);
                    return;
                }
            finally
                {
                    System.Threading.Monitor.Exit(this);
                }
        }

        /// <summary>
        /// Removes only the first sink whose delegate equals the handler; handlers that match no
        /// sink are ignored.
        /// </summary>
        public void remove_ServerStateChanged (_IClientHelperEvents07_ServerStateChangedEventHandler handler)
        {
            System.Threading.Monitor.Enter(this);
            try
                {
                    if (this.m_aEventSinkHelpers != null)
                        {
                            int tmpCount = this.m_aEventSinkHelpers.Count;
                            int i = 0;
                            if (0 < tmpCount)
                            {
                                while (true)
                                    {
                                        _IClientHelperEvents07_SinkHelper tmpSinkHelper = ((_IClientHelperEvents07_SinkHelper)(this.m_aEventSinkHelpers[i]));
                                        if (tmpSinkHelper.m_ServerStateChangedDelegate != null && tmpSinkHelper.m_ServerStateChangedDelegate.Equals(handler))
                                        {
                                            this.m_aEventSinkHelpers.RemoveAt(i);
                                            this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                                            // tmpCount is the size before RemoveAt. With two
                                            // sinks, a match breaks here and the connection point
                                            // stays. With one sink, the connection point is
                                            // released and both fields are nulled, so the next add
                                            // runs Init again.
                                            if (tmpCount > 1)
                                                break;
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                                            this.m_ConnectionPoint = null;
                                            this.m_aEventSinkHelpers = null;
                                            break;
                                        }
                                        i++;
                                        if (i >= tmpCount)
                                            break;
                                    }
                            }
                        }
                    return;
                }
            finally
                {
                    System.Threading.Monitor.Exit(this);
                }
        }

        /// <summary>
        /// Stores the container only; the connection point is found lazily on the first add.
        /// </summary>
        public _IClientHelperEvents07_EventProvider (object connectionPointContainer) 
        {
            this.m_ConnectionPointContainer = ((ComTypes.IConnectionPointContainer)(connectionPointContainer));
            return;
        }

        /// <summary>
        /// Unadvises every sink still attached and releases the connection point.
        /// </summary>
        ~_IClientHelperEvents07_EventProvider ()
        {
            System.Threading.Monitor.Enter(this);
            try
                {
                    if (this.m_ConnectionPoint != null)
                        {
                            foreach (_IClientHelperEvents07_SinkHelper tmpSinkHelper in this.m_aEventSinkHelpers)
                                this.m_ConnectionPoint.Unadvise(tmpSinkHelper.m_dwCookie);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(this.m_ConnectionPoint);
                        }
                }
            catch (System.Exception)
                {
                    // An exception must not leave a finalizer.
                }
            finally
                {
                    System.Threading.Monitor.Exit(this);
                }
        }

        /// <summary>
        /// Runs the finalizer body through reflection to unadvise the remaining sinks now, then
        /// SuppressFinalize stops it from running again.
        /// </summary>
        public void Dispose ()
        {
            this.GetType().GetMethod("Finalize", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(this, null);
            System.GC.SuppressFinalize(this);
            return;
        }
    }
}
