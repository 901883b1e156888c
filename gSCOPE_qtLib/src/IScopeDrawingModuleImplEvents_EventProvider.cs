/*
 * Bridges the COM connection-point events of the object passed to the constructor to six .NET
 * events. The first handler added to any event triggers Init, which finds one connection point and
 * creates a list of sink helpers that all six events share. Each add creates its own sink helper,
 * advises it, and stores the returned cookie and the delegate in it. Each remove finds the helper
 * holding that delegate and unadvises it. When the last helper goes, the connection point is
 * released, so the next add starts over through Init. Every add and remove runs under a lock on
 * the provider instance.
 */
namespace gSCOPE_qtLib
{
    using System;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.ComTypes;

    // Source interface event provider class

    [ClassInterface(ClassInterfaceType.None)]
    internal sealed partial class IScopeDrawingModuleImplEvents_EventProvider : IScopeDrawingModuleImplEvents_Event, IDisposable
    {
        /// <summary>
        /// Set once by the constructor and never cleared. Init queries it each time the connection
        /// point has to be found again.
        /// </summary>
        private IConnectionPointContainer m_ConnectionPointContainer;
        /// <summary>
        /// One list shared by all six events, holding one sink helper per add call. It stays null
        /// until the first add and is set back to null when the last helper is removed. Every
        /// remove accessor uses that null as its "nothing subscribed" check.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        /// <summary>
        /// Null until the first add and again after the last remove. Every add accessor tests this
        /// field to decide whether Init must run first.
        /// </summary>
        private IConnectionPoint m_ConnectionPoint;


        /// <summary>
        /// The cast throws InvalidCastException if objParent does not implement
        /// IConnectionPointContainer. No COM calls happen here; the connection point is looked up
        /// lazily on the first add.
        /// </summary>
        public IScopeDrawingModuleImplEvents_EventProvider(Object objParent)
        {
            m_ConnectionPointContainer = (IConnectionPointContainer)objParent;
        }


        /// <summary>
        /// Looks up the connection point for one fixed interface id and starts an empty helper
        /// list. It runs only from an add accessor while the lock is held and m_ConnectionPoint is
        /// null. Any list left from an earlier cycle has already been nulled by a remove.
        /// </summary>
        private void Init()
        {
            IConnectionPoint point = null;
            // The Guid(byte[]) constructor takes exactly 16 bytes. The resulting id names the
            // outgoing interface whose connection point is requested.
            Guid guid = new Guid(new byte[] {
                208,
                0x63,
                0x80,
                0x9d,
                0x73,
                0x2e,
                0xe2,
                0x11,
                0x81,
                0xc1,
                8,
                0,
                0x20,
                12,
                0x9a,
                0x66
            });

            // The container returns the connection point for that interface id through the out
            // parameter.
            m_ConnectionPointContainer.FindConnectionPoint(ref guid, out point);
            m_ConnectionPoint = (IConnectionPoint)point;
            // The list is created after the lookup, so if FindConnectionPoint throws, both fields
            // stay null and the next add simply tries Init again.
            m_aEventSinkHelpers = new System.Collections.ArrayList();
        }


        #region IScopeDrawingModuleImplEvents_Event Members

        /// <summary>
        /// Each add registers a separate COM sink, so adding the same delegate twice gives two
        /// advises with two cookies. Each remove then undoes only one of them.
        /// </summary>
        public event IScopeDrawingModuleImplEvents_destroyed_1EventHandler destroyed_1
        {
            add
            {
                // Locking on this serializes all twelve accessors. The Init check, the advise and
                // the list update therefore cannot interleave with a remove that is releasing the
                // connection point.
                lock(this)
                {
                    // Lazy setup, also reached again after a remove has released everything.
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    // A fresh helper per subscription. Only the delegate field for this event gets
                    // set, so the other event fields of this helper stay null.
                    IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = new IScopeDrawingModuleImplEvents_SinkHelper();
                    int cookie = 0;
                    // Advise hands the helper to the COM object as its event sink and returns a
                    // cookie. Unadvise needs that cookie later to detach this exact sink.
                    m_ConnectionPoint.Advise((object)eventSinkHelper, out cookie);
                    // The cookie is kept on the helper itself, because remove finds helpers by
                    // delegate, not by cookie.
                    eventSinkHelper.m_dwCookie = cookie;
                    eventSinkHelper.m_destroyed_1Delegate = value;
                    // The helper is listed only after Advise succeeds. If Advise throws, nothing
                    // is added and no cookie is lost.
                    m_aEventSinkHelpers.Add(eventSinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    // Null means no add has happened yet or everything was already released, so
                    // removing is a no-op.
                    if (m_aEventSinkHelpers == null)
                        return;
                    // The count is read before any removal. Below it also serves as the test for
                    // "this was the last helper".
                    int iCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = ((IScopeDrawingModuleImplEvents_SinkHelper)m_aEventSinkHelpers[i]);
                        // Only helpers created by this event's add have this field set, so helpers
                        // of the other five events are skipped. A delegate that was never added
                        // matches nothing, and the loop ends without change.
                        if ((eventSinkHelper.m_destroyed_1Delegate != null) && (eventSinkHelper.m_destroyed_1Delegate.Equals(value)))
                        {
                            // Only the first matching helper is removed, so a delegate added twice
                            // needs two removes.
                            m_aEventSinkHelpers.RemoveAt(i);
                            // Detaches the COM sink using the cookie saved by add.
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Release the connection point
                            if (iCount <= 1)
                            {
                                // Runs when iCount was 1, meaning the list is now empty. Example:
                                // one handler each on destroyed_1 and windowTitleChanged gives a
                                // count of 2. Removing the first leaves the connection point
                                // alive. Removing the second sees iCount 1, unadvises it and
                                // releases here. Releasing the connection point frees the
                                // runtime's reference to the COM object.
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            // Stops right after the change. Continuing would index past the
                            // shortened list or read the nulled fields.
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same add and remove pattern as destroyed_1, using the objectNameChanged delegate field
        /// of the helper.
        /// </summary>
        public event IScopeDrawingModuleImplEvents_objectNameChangedEventHandler objectNameChanged
        {
            add
            {
                lock(this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = new IScopeDrawingModuleImplEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)eventSinkHelper, out cookie);
                    eventSinkHelper.m_dwCookie = cookie;
                    eventSinkHelper.m_objectNameChangedDelegate = value;
                    m_aEventSinkHelpers.Add(eventSinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;
                    int iCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = ((IScopeDrawingModuleImplEvents_SinkHelper)m_aEventSinkHelpers[i]);
                        // Helpers from other events hold null here and are passed over.
                        if ((eventSinkHelper.m_objectNameChangedDelegate != null) && (eventSinkHelper.m_objectNameChangedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Release the connection point
                            if (iCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, keyed on the windowTitleChanged delegate field. Its last removal also
        /// releases the connection point shared with the other events.
        /// </summary>
        public event IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler windowTitleChanged
        {
            add
            {
                lock(this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = new IScopeDrawingModuleImplEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)eventSinkHelper, out cookie);
                    eventSinkHelper.m_dwCookie = cookie;
                    eventSinkHelper.m_windowTitleChangedDelegate = value;
                    m_aEventSinkHelpers.Add(eventSinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;
                    int iCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = ((IScopeDrawingModuleImplEvents_SinkHelper)m_aEventSinkHelpers[i]);
                        if ((eventSinkHelper.m_windowTitleChangedDelegate != null) && (eventSinkHelper.m_windowTitleChangedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Release the connection point
                            if (iCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, keyed on the windowIconTextChanged delegate field.
        /// </summary>
        public event IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler windowIconTextChanged
        {
            add
            {
                lock(this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = new IScopeDrawingModuleImplEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)eventSinkHelper, out cookie);
                    eventSinkHelper.m_dwCookie = cookie;
                    eventSinkHelper.m_windowIconTextChangedDelegate = value;
                    m_aEventSinkHelpers.Add(eventSinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;
                    int iCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = ((IScopeDrawingModuleImplEvents_SinkHelper)m_aEventSinkHelpers[i]);
                        if ((eventSinkHelper.m_windowIconTextChangedDelegate != null) && (eventSinkHelper.m_windowIconTextChangedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Release the connection point
                            if (iCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, keyed on the customContextMenuRequested delegate field.
        /// </summary>
        public event IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler customContextMenuRequested
        {
            add
            {
                lock(this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = new IScopeDrawingModuleImplEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)eventSinkHelper, out cookie);
                    eventSinkHelper.m_dwCookie = cookie;
                    eventSinkHelper.m_customContextMenuRequestedDelegate = value;
                    m_aEventSinkHelpers.Add(eventSinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;
                    int iCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = ((IScopeDrawingModuleImplEvents_SinkHelper)m_aEventSinkHelpers[i]);
                        if ((eventSinkHelper.m_customContextMenuRequestedDelegate != null) && (eventSinkHelper.m_customContextMenuRequestedDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Release the connection point
                            if (iCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern, keyed on the COMrequestOwnerHWnd delegate field.
        /// </summary>
        public event IScopeDrawingModuleImplEvents_COMrequestOwnerHWndEventHandler COMrequestOwnerHWnd
        {
            add
            {
                lock(this)
                {
                    if (m_ConnectionPoint == null)
                    {
                        Init();
                    }
                    IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = new IScopeDrawingModuleImplEvents_SinkHelper();
                    int cookie = 0;
                    m_ConnectionPoint.Advise((object)eventSinkHelper, out cookie);
                    eventSinkHelper.m_dwCookie = cookie;
                    eventSinkHelper.m_COMrequestOwnerHWndDelegate = value;
                    m_aEventSinkHelpers.Add(eventSinkHelper);
                }
            }
            remove
            {
                lock(this)
                {
                    if (m_aEventSinkHelpers == null)
                        return;
                    int iCount = m_aEventSinkHelpers.Count;
                    for (int i = 0; i < iCount; i++)
                    {
                        IScopeDrawingModuleImplEvents_SinkHelper eventSinkHelper = ((IScopeDrawingModuleImplEvents_SinkHelper)m_aEventSinkHelpers[i]);
                        if ((eventSinkHelper.m_COMrequestOwnerHWndDelegate != null) && (eventSinkHelper.m_COMrequestOwnerHWndDelegate.Equals(value)))
                        {
                            m_aEventSinkHelpers.RemoveAt(i);
                            m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
                            // Release the connection point
                            if (iCount <= 1)
                            {
                                Marshal.ReleaseComObject(m_ConnectionPoint);
                                m_ConnectionPoint = null;
                                m_aEventSinkHelpers = null;
                            }
                            break;
                        }
                    }
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Lets callers run the provider's cleanup at a chosen time instead of waiting for the
        /// garbage collector.
        /// </summary>
        public void Dispose() // From IDisposable
        {
            // Runs the same cleanup as the finalizer, directly.
            Finalize();
            // Keeps the runtime from calling the finalizer later, so the cleanup does not run a
            // second time after Dispose.
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
