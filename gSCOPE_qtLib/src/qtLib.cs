#pragma warning disable 1591

namespace gSCOPE_qtLib {
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    ///IVectorScopeEvents
    ///</summary>
    internal sealed partial class IVectorScopeEvents_EventProvider : IVectorScopeEvents_Event, IDisposable {
        
        // Fields
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sinks currently advised on the connection point, one per subscription, each holding one
        /// delegate and its cookie. It is null until the first subscription and again after the
        /// last one is removed.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Shared by every event of this interface. It is null whenever no sink is advised, and it
        /// is set and cleared together with the sink list.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        ///Initialise the delegate variables for connection points.
        ///</summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // These sixteen bytes are the identifier of the event interface. They must match it
            // exactly for the container to hand back the right connection point.
            Guid tmp = new Guid(new byte[] {
                        0,
                        150,
                        174,
                        87,
                        225,
                        77,
                        180,
                        78,
                        170,
                        18,
                        78,
                        186,
                        215,
                        184,
                        159,
                        50});
            // The container is asked for the connection point of the event interface named by the
            // GUID above. Both fields are assigned only after the lookup returns, so a lookup that
            // throws leaves them as they were.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            this.m_ConnectionPoint = pCP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }

        /// <summary>
        ///add_destroyed: Subscribes the specified delegate for this event source.
        ///</summary>
        public void add_destroyed_1(IVectorScopeEvents_destroyed_1EventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is looked up only on the first subscription, and again
                // after the last unsubscription has released it. All add and remove methods lock
                // this instance, so changes to the sink list never interleave.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                // Every call gets its own sink and cookie, even for a handler already added, so a
                // handler added twice needs two removals.
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                // Advise runs before the sink is stored. If it throws, the sink never reaches the
                // list and nothing changes apart from a first-time Init.
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                // The cookie is kept on the sink because the matching remove method needs it to
                // detach exactly this sink.
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_destroyed_1Delegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_destroyed: Unsubscribes the specified delegate for this event source.
        ///</summary>
        public void remove_destroyed_1(IVectorScopeEvents_destroyed_1EventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means nothing is subscribed, either never or since the last sink was
                // removed, so removal is a no-op.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        // Only sinks created for this event have this delegate set, so sinks for
                        // other events are skipped. Delegate.Equals compares target and method, so
                        // an equal delegate built separately still matches. A null handler matches
                        // nothing.
                        if (((helper.m_destroyed_1Delegate != null)
                                    && helper.m_destroyed_1Delegate.Equals(handler))) {
                            // The loop breaks right after this removal, so the shift of later
                            // indices never skips or misreads an entry. Only the first matching
                            // sink is removed, even if the same handler was added more than once.
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            // The sink has already left the list when Unadvise is called, so if
                            // Unadvise throws, the entry and its cookie are gone.
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before RemoveAt, so a value above 1 means other
                            // sinks, for this or any other event of the interface, are still
                            // advised and the connection point must stay.
                            if ((count > 1)) {
                                break;
                            }
                            // The removed sink was the last one, so the connection point is
                            // released and both fields are set to null. The next subscription then
                            // runs Init again and looks up a fresh connection point.
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_objectNameChanged: Subscribes the specified delegate for this event source.
        ///</summary>
        public void add_objectNameChanged(IVectorScopeEvents_objectNameChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // Same steps as add_destroyed_1: the connection point is found on first use, and
                // each call advises a new sink whose cookie is kept for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_objectNameChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_objectNameChanged: Unsubscribes the specified delegate for this event
        ///source.
        ///</summary>
        public void remove_objectNameChanged(IVectorScopeEvents_objectNameChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_objectNameChangedDelegate != null)
                                    && helper.m_objectNameChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // Sinks of other events may remain, and then the connection point
                            // stays. It is released only when this sink was the last of all.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMchannelSelectionChangeVS: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMchannelSelectionChangeVS(IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink, so
                // the same handler subscribed twice is called twice.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMchannelSelectionChangeVSDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMchannelSelectionChangeVS: Unsubscribes the specified delegate for this
        ///event source.
        ///</summary>

        public void remove_COMchannelSelectionChangeVS(IVectorScopeEvents_COMchannelSelectionChangeVSEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMchannelSelectionChangeVSDelegate != null)
                                    && helper.m_COMchannelSelectionChangeVSDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMarrangementChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMarrangementChanged(IVectorScopeEvents_COMarrangementChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMarrangementChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMarrangementChanged: Unsubscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void remove_COMarrangementChanged(IVectorScopeEvents_COMarrangementChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMarrangementChangedDelegate != null)
                                    && helper.m_COMarrangementChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMdisplayedTimeChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMdisplayedTimeChanged(IVectorScopeEvents_COMdisplayedTimeChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMdisplayedTimeChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMdisplayedTimeChanged: Unsubscribes the specified delegate for this
        ///event source.
        ///</summary>

        public void remove_COMdisplayedTimeChanged(IVectorScopeEvents_COMdisplayedTimeChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMdisplayedTimeChangedDelegate != null)
                                    && helper.m_COMdisplayedTimeChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMchannelScalingChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMchannelScalingChanged(IVectorScopeEvents_COMchannelScalingChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMchannelScalingChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMchannelScalingChanged: Unsubscribes the specified delegate for this
        ///event source.
        ///</summary>

        public void remove_COMchannelScalingChanged(IVectorScopeEvents_COMchannelScalingChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMchannelScalingChangedDelegate != null)
                                    && helper.m_COMchannelScalingChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMchannelTypeChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMchannelTypeChanged(IVectorScopeEvents_COMchannelTypeChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMchannelTypeChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMchannelTypeChanged: Unsubscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void remove_COMchannelTypeChanged(IVectorScopeEvents_COMchannelTypeChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMchannelTypeChangedDelegate != null)
                                    && helper.m_COMchannelTypeChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMchannelNameChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>
        public void add_COMchannelNameChanged(IVectorScopeEvents_COMchannelNameChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMchannelNameChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }

        /// <summary>
        ///remove_COMchannelNameChanged: Unsubscribes the specified delegate for this
        ///event source.
        ///</summary>
        public void remove_COMchannelNameChanged(IVectorScopeEvents_COMchannelNameChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMchannelNameChangedDelegate != null)
                                    && helper.m_COMchannelNameChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMdataColorChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMdataColorChanged(IVectorScopeEvents_COMdataColorChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMdataColorChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMdataColorChanged: Unsubscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void remove_COMdataColorChanged(IVectorScopeEvents_COMdataColorChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMdataColorChangedDelegate != null)
                                    && helper.m_COMdataColorChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMpaperColorChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMpaperColorChanged(IVectorScopeEvents_COMpaperColorChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMpaperColorChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMpaperColorChanged: Unsubscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void remove_COMpaperColorChanged(IVectorScopeEvents_COMpaperColorChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMpaperColorChangedDelegate != null)
                                    && helper.m_COMpaperColorChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_COMgridColorChanged: Subscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void add_COMgridColorChanged(IVectorScopeEvents_COMgridColorChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IVectorScopeEvents_SinkHelper, sets it's internal delegate,
            ///inserts it into the event sink collection, and tells the connection point to
            ///advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink and
                // keeps the cookie for the matching remove.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IVectorScopeEvents_SinkHelper iVectorScopeEvents_SinkHelper = new IVectorScopeEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iVectorScopeEvents_SinkHelper, out dwCookie);
                iVectorScopeEvents_SinkHelper.m_dwCookie = dwCookie;
                iVectorScopeEvents_SinkHelper.m_COMgridColorChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iVectorScopeEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_COMgridColorChanged: Unsubscribes the specified delegate for this event
        ///source.
        ///</summary>

        public void remove_COMgridColorChanged(IVectorScopeEvents_COMgridColorChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means no sink of any event is advised, so there is nothing to
                // remove.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IVectorScopeEvents_SinkHelper helper = ((IVectorScopeEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_COMgridColorChangedDelegate != null)
                                    && helper.m_COMgridColorChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was taken before the removal, so above 1 means other sinks are
                            // still advised and the connection point is kept.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///Contructor for the connection point event provider.
        ///</summary>
        public IVectorScopeEvents_EventProvider(Object objectWithConnectionPoints) {
            // The cast makes the runtime query the object for IConnectionPointContainer and throws
            // if that is not supported. No connection point is looked up until the first
            // subscription.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(objectWithConnectionPoints));
        }
        
        /// <summary>
        ///Required by the IDisposable interface.
        ///</summary>
        public void Dispose() {
            // After Finalize has run, SuppressFinalize stops the garbage collector from running
            // the finalizer again on this object.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}

#pragma warning restore 1591

namespace gSCOPE_qtLib {
    using System.Runtime.InteropServices;
    using System;
    
    
    /// <summary>
    ///IGScopeCOMErrorHandlingEvents
    ///</summary>
    internal sealed partial class IGScopeCOMErrorHandlingEvents_EventProvider : IGScopeCOMErrorHandlingEvents_Event, IDisposable {
        
        // Fields
        private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
        
        /// <summary>
        /// Sinks advised on the error-handling connection point, one per subscription. It is null
        /// until the first subscription and again after the last removal.
        /// </summary>
        private System.Collections.ArrayList m_aEventSinkHelpers;
        
        /// <summary>
        /// Belongs to this provider alone and is separate from the one held by the scope event
        /// provider. It is null whenever no sink is advised.
        /// </summary>
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
        
        /// <summary>
        ///Initialise the delegate variables for connection points.
        ///</summary>
        private void Init() {
            System.Runtime.InteropServices.ComTypes.IConnectionPoint pCP = null;
            // These sixteen bytes are the identifier of the error-handling event interface. They
            // must match it exactly for the container to return its connection point.
            Guid tmp = new Guid(new byte[] {
                        237,
                        84,
                        34,
                        50,
                        64,
                        48,
                        52,
                        74,
                        176,
                        41,
                        170,
                        241,
                        249,
                        184,
                        56,
                        59});
            // Both fields are assigned only after the lookup returns, so a lookup that throws
            // leaves them unchanged.
            this.m_ConnectionPointContainer.FindConnectionPoint(ref tmp, out pCP);
            this.m_ConnectionPoint = pCP;
            this.m_aEventSinkHelpers = new System.Collections.ArrayList();
        }
        
        /// <summary>
        ///add_destroyed: Subscribes the specified delegate for this event source.
        ///</summary>
        public void add_destroyed_1(IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler handler) {
            /// <summary>
            ///Creates a new IGScopeCOMErrorHandlingEvents_SinkHelper, sets it's internal
            ///delegate, inserts it into the event sink collection, and tells the connection
            ///point to advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises a new sink, and
                // its cookie is stored only after Advise succeeds.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IGScopeCOMErrorHandlingEvents_SinkHelper iGScopeCOMErrorHandlingEvents_SinkHelper = new IGScopeCOMErrorHandlingEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iGScopeCOMErrorHandlingEvents_SinkHelper, out dwCookie);
                iGScopeCOMErrorHandlingEvents_SinkHelper.m_dwCookie = dwCookie;
                iGScopeCOMErrorHandlingEvents_SinkHelper.m_destroyed_1Delegate = handler;
                this.m_aEventSinkHelpers.Add(iGScopeCOMErrorHandlingEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_destroyed: Unsubscribes the specified delegate for this event source.
        ///</summary>
        public void remove_destroyed_1(IGScopeCOMErrorHandlingEvents_destroyed_1EventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means nothing is subscribed, so removal is a no-op. Only the first
                // sink holding an equal handler is removed, and the loop ends right after it.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IGScopeCOMErrorHandlingEvents_SinkHelper helper = ((IGScopeCOMErrorHandlingEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_destroyed_1Delegate != null)
                                    && helper.m_destroyed_1Delegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before the removal, so above 1 means another sink
                            // remains and the connection point must stay.
                            if ((count > 1)) {
                                break;
                            }
                            // This was the last sink, so the connection point is released and both
                            // fields are cleared. The next subscription runs Init again.
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///add_objectNameChanged: Subscribes the specified delegate for this event source.
        ///</summary>
        public void add_objectNameChanged(IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler handler) {
            /// <summary>
            ///Creates a new IGScopeCOMErrorHandlingEvents_SinkHelper, sets it's internal
            ///delegate, inserts it into the event sink collection, and tells the connection
            ///point to advise it.
            ///</summary>
            lock (this) {
                // The connection point is found on first use. Each call advises its own sink, so a
                // handler added twice needs two removals.
                if ((this.m_ConnectionPoint == null)) {
                    this.Init();
                }
                IGScopeCOMErrorHandlingEvents_SinkHelper iGScopeCOMErrorHandlingEvents_SinkHelper = new IGScopeCOMErrorHandlingEvents_SinkHelper();
                int dwCookie = 0;
                this.m_ConnectionPoint.Advise(iGScopeCOMErrorHandlingEvents_SinkHelper, out dwCookie);
                iGScopeCOMErrorHandlingEvents_SinkHelper.m_dwCookie = dwCookie;
                iGScopeCOMErrorHandlingEvents_SinkHelper.m_objectNameChangedDelegate = handler;
                this.m_aEventSinkHelpers.Add(iGScopeCOMErrorHandlingEvents_SinkHelper);
            }
        }
        
        /// <summary>
        ///remove_objectNameChanged: Unsubscribes the specified delegate for this event
        ///source.
        ///</summary>
        public void remove_objectNameChanged(IGScopeCOMErrorHandlingEvents_objectNameChangedEventHandler handler) {
            /// <summary>
            ///Removes the specified delegate from the event sink collection, and tells the
            ///connection point to Unadvise the old helper; or does nothing if the specified
            ///delegate is null or invalid.
            ///</summary>
            lock (this) {
                // A null list means nothing is subscribed. Sinks for the other event have no
                // delegate here and are skipped.
                if ((this.m_aEventSinkHelpers != null)) {
                    int count = this.m_aEventSinkHelpers.Count;
                    for (int i = 0; (i < count); i = (i + 1)) {
                        IGScopeCOMErrorHandlingEvents_SinkHelper helper = ((IGScopeCOMErrorHandlingEvents_SinkHelper)(this.m_aEventSinkHelpers[i]));
                        if (((helper.m_objectNameChangedDelegate != null)
                                    && helper.m_objectNameChangedDelegate.Equals(handler))) {
                            this.m_aEventSinkHelpers.RemoveAt(i);
                            this.m_ConnectionPoint.Unadvise(helper.m_dwCookie);
                            // count was read before the removal, so above 1 means another sink
                            // remains and the connection point must stay.
                            if ((count > 1)) {
                                break;
                            }
                            Marshal.ReleaseComObject(this.m_ConnectionPoint);
                            this.m_ConnectionPoint = null;
                            this.m_aEventSinkHelpers = null;
                            break;
                        }
                    }
                }
            }
        }
        
        /// <summary>
        ///Contructor for the connection point event provider.
        ///</summary>
        public IGScopeCOMErrorHandlingEvents_EventProvider(Object objectWithConnectionPoints) {
            // The cast queries the object for IConnectionPointContainer and throws if it is not
            // supported. The lookup of the connection point waits for the first subscription.
            this.m_ConnectionPointContainer = ((System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)(objectWithConnectionPoints));
        }
        
        /// <summary>
        ///Required by the IDisposable interface.
        ///</summary>
        public void Dispose() {
            // After Finalize has run, SuppressFinalize stops the garbage collector from running
            // the finalizer again.
            Finalize();
            GC.SuppressFinalize(this);
        }
    }
}
