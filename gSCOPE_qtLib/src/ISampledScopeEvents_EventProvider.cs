/*
 * Connects .NET event handlers to a COM connection point. Each add_ method creates a sink helper
 * for one handler, advises it on the container's connection point, and keeps it together with its
 * cookie; each remove_ method finds the matching helper, unadvises it and drops it. The connection
 * point is looked up lazily by Init on the first add, and is released again when the last helper
 * is removed. The connection point and the helper list are therefore created together and cleared
 * together. Every add and remove locks on the provider instance because they all share these two
 * fields.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections;
namespace gSCOPE_qtLib
{
	[ComVisible(false)]
	internal sealed partial class ISampledScopeEvents_EventProvider : ISampledScopeEvents_Event, IDisposable
	{
		/// <summary>
		/// Set once by the constructor and never cleared; Init asks this container for the
		/// connection point each time the subscription list starts again from empty.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per subscribed handler, in the order they were added. It is null
		/// before the first add and again after the last remove, and a remove_ method checks that
		/// before searching it.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;
		/// <summary>
		/// Null means no subscription is active; each add_ method uses that as its signal to call
		/// Init. It is set back to null right after being released, so a later add looks it up
		/// again.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;
		/// <summary>
		/// Must run only while no connection point is held, because it replaces the helper list
		/// with a new empty one and would drop any helpers still recorded there.
		/// </summary>
		private void Init()
		{
			// Filled by FindConnectionPoint through the out parameter; it stays null only if the
			// call returns without throwing and without a result.
			System.Runtime.InteropServices.ComTypes.IConnectionPoint pCPOut = null;
			// Interface identifier of the outgoing event interface, built from its sixteen raw
			// bytes; the container uses it to pick which of its connection points to return.
			Guid riid = new Guid(new byte[]
			{
				165,
				207,
				161,
				35,
				18,
				47,
				226,
				17,
				129,
				193,
				8,
				0,
				32,
				12,
				154,
				102
			});
			// A failing HRESULT from the container is raised by interop as an exception. In that
			// case m_ConnectionPoint stays null, so the next add_ call tries Init again.
			this.m_ConnectionPointContainer.FindConnectionPoint(ref riid, out pCPOut);
			// Stores the result as-is. The helper list is created only after this assignment
			// succeeds, so a failed lookup leaves both fields in their previous state.
			this.m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)pCPOut;
			// The new empty list starts the cycle that the remove_ methods end by setting it back
			// to null.
			this.m_aEventSinkHelpers = new ArrayList();
		}
		/// <summary>
		/// Each call creates a separate subscription, even for a handler already added. Adding the
		/// same delegate twice yields two helpers with two cookies, and the handler then needs two
		/// remove calls to fully unsubscribe.
		/// </summary>
		public void add_destroyed_1(ISampledScopeEvents_destroyed_1EventHandler handler)
		{
			lock (this)
			{
				// The first add after construction, or after the last remove, finds no connection
				// point and sets one up. Later adds reuse the one already held.
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// A fresh helper per handler means each helper carries exactly one delegate field
				// set by this class, which is what lets a remove_ method match on that single
				// field.
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				// Advise hands the helper to the COM source and returns the cookie that identifies
				// this particular subscription; Unadvise later needs that same cookie.
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				// Kept on the helper itself so that a remove_ method can unadvise without any
				// separate cookie table.
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_destroyed_1Delegate = handler;
				// The helper is recorded only after Advise succeeded; if Advise throws, nothing is
				// added to the list.
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes at most one subscription: the first helper, in list order, whose destroyed_1
		/// delegate equals the given handler. Delegate equality compares target and method, so a
		/// new delegate over the same method and object still matches.
		/// </summary>
		public void remove_destroyed_1(ISampledScopeEvents_destroyed_1EventHandler handler)
		{
			lock (this)
			{
				// Before any add, or after the last remove, the list is null and this call does
				// nothing, including when the handler was never added.
				if (this.m_aEventSinkHelpers != null)
				{
					// Captured before RemoveAt shrinks the list. The loop relies on the break
					// right after a removal, so it never reads past the shortened list.
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						// The null check skips helpers created for other events, whose destroyed_1
						// field is unset. A null handler therefore never matches anything.
						if (sampledScopeEvents_SinkHelper.m_destroyed_1Delegate != null && sampledScopeEvents_SinkHelper.m_destroyed_1Delegate.Equals(handler))
						{
							// The helper leaves the list before Unadvise runs, so the list no
							// longer references it even if Unadvise throws.
							this.m_aEventSinkHelpers.RemoveAt(i);
							// Ends the COM subscription identified by the cookie saved when this
							// helper was advised.
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							// count is the size before removal, so 1 means the list is now empty.
							// For example, with two helpers, count is 2 and the connection point
							// stays; with one helper, count is 1 and everything is torn down.
							if (count <= 1)
							{
								// Releases the runtime wrapper for the connection point once no
								// subscriptions remain, so no reference is held on the source
								// while nothing is subscribed.
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							// Stops after the first match; a second helper with the same handler
							// stays subscribed until another call.
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Same subscription steps as add_destroyed_1, but it fills the objectNameChanged slot of
		/// the helper. Each event kind is stored in its own field on the helper.
		/// </summary>
		public void add_objectNameChanged(ISampledScopeEvents_objectNameChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				// One helper per objectNameChanged handler; its other delegate fields are left
				// unset by this method.
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_objectNameChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Searches the shared helper list but compares only the objectNameChanged field, so
		/// helpers belonging to other events are passed over.
		/// </summary>
		public void remove_objectNameChanged(ISampledScopeEvents_objectNameChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_objectNameChangedDelegate != null && sampledScopeEvents_SinkHelper.m_objectNameChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							// The last remaining helper of any event kind triggers this teardown,
							// not just the last one for objectNameChanged.
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMchannelSelectionChangeSS handler through the same shared connection
		/// point and cookie scheme.
		/// </summary>
		public void add_COMchannelSelectionChangeSS(ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMchannelSelectionChangeSSDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removal for COMchannelSelectionChangeSS. A handler registered under a different event is
		/// not matched here even if it is the same delegate.
		/// </summary>
		public void remove_COMchannelSelectionChangeSS(ISampledScopeEvents_COMchannelSelectionChangeSSEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMchannelSelectionChangeSSDelegate != null && sampledScopeEvents_SinkHelper.m_COMchannelSelectionChangeSSDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMmovableCursorTimeChange handler; the connection point is shared with all
		/// the other event kinds.
		/// </summary>
		public void add_COMmovableCursorTimeChange(ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMmovableCursorTimeChangeDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Unsubscribes the first matching COMmovableCursorTimeChange helper and releases the
		/// connection point if that helper was the last one of any kind.
		/// </summary>
		public void remove_COMmovableCursorTimeChange(ISampledScopeEvents_COMmovableCursorTimeChangeEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMmovableCursorTimeChangeDelegate != null && sampledScopeEvents_SinkHelper.m_COMmovableCursorTimeChangeDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMmovableCursorTimeChanging handler in a helper separate from the
		/// COMmovableCursorTimeChange one.
		/// </summary>
		public void add_COMmovableCursorTimeChanging(ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMmovableCursorTimeChangingDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Matches only the COMmovableCursorTimeChanging field, so removing it leaves any
		/// COMmovableCursorTimeChange subscription in place.
		/// </summary>
		public void remove_COMmovableCursorTimeChanging(ISampledScopeEvents_COMmovableCursorTimeChangingEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMmovableCursorTimeChangingDelegate != null && sampledScopeEvents_SinkHelper.m_COMmovableCursorTimeChangingDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMforwardSignalAbsoluteTimeChangeRequest handler; each call adds one more
		/// advise on the shared connection point.
		/// </summary>
		public void add_COMforwardSignalAbsoluteTimeChangeRequest(ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMforwardSignalAbsoluteTimeChangeRequestDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Unsubscribes one COMforwardSignalAbsoluteTimeChangeRequest handler. Calling it when the
		/// list is null, or when nothing matches, leaves all state unchanged.
		/// </summary>
		public void remove_COMforwardSignalAbsoluteTimeChangeRequest(ISampledScopeEvents_COMforwardSignalAbsoluteTimeChangeRequestEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMforwardSignalAbsoluteTimeChangeRequestDelegate != null && sampledScopeEvents_SinkHelper.m_COMforwardSignalAbsoluteTimeChangeRequestDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMnumberOfVerticalGridLinesChange handler by storing it in that slot of a
		/// new helper.
		/// </summary>
		public void add_COMnumberOfVerticalGridLinesChange(ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMnumberOfVerticalGridLinesChangeDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes one COMnumberOfVerticalGridLinesChange subscription and unadvises its cookie.
		/// </summary>
		public void remove_COMnumberOfVerticalGridLinesChange(ISampledScopeEvents_COMnumberOfVerticalGridLinesChangeEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMnumberOfVerticalGridLinesChangeDelegate != null && sampledScopeEvents_SinkHelper.m_COMnumberOfVerticalGridLinesChangeDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMverticalGridLinesEnable handler through the lazily created connection
		/// point.
		/// </summary>
		public void add_COMverticalGridLinesEnable(ISampledScopeEvents_COMverticalGridLinesEnableEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMverticalGridLinesEnableDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Unsubscribes one COMverticalGridLinesEnable handler; the list is cleared to null when it
		/// was the only helper left.
		/// </summary>
		public void remove_COMverticalGridLinesEnable(ISampledScopeEvents_COMverticalGridLinesEnableEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMverticalGridLinesEnableDelegate != null && sampledScopeEvents_SinkHelper.m_COMverticalGridLinesEnableDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMchannelScalingChanged handler with its own cookie.
		/// </summary>
		public void add_COMchannelScalingChanged(ISampledScopeEvents_COMchannelScalingChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMchannelScalingChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes the first COMchannelScalingChanged helper whose delegate equals the handler.
		/// </summary>
		public void remove_COMchannelScalingChanged(ISampledScopeEvents_COMchannelScalingChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMchannelScalingChangedDelegate != null && sampledScopeEvents_SinkHelper.m_COMchannelScalingChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMchannelTypeChanged handler; Init runs here only if no connection point
		/// is held.
		/// </summary>
		public void add_COMchannelTypeChanged(ISampledScopeEvents_COMchannelTypeChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMchannelTypeChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Unsubscribes one COMchannelTypeChanged handler, following the same list, cookie and
		/// teardown rules as the other remove_ methods.
		/// </summary>
		public void remove_COMchannelTypeChanged(ISampledScopeEvents_COMchannelTypeChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMchannelTypeChangedDelegate != null && sampledScopeEvents_SinkHelper.m_COMchannelTypeChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMchannelNameChanged handler in a new helper.
		/// </summary>
		public void add_COMchannelNameChanged(ISampledScopeEvents_COMchannelNameChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMchannelNameChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes one COMchannelNameChanged subscription and frees the connection point when none
		/// remain.
		/// </summary>
		public void remove_COMchannelNameChanged(ISampledScopeEvents_COMchannelNameChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMchannelNameChangedDelegate != null && sampledScopeEvents_SinkHelper.m_COMchannelNameChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMdataColorChanged handler.
		/// </summary>
		public void add_COMdataColorChanged(ISampledScopeEvents_COMdataColorChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMdataColorChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes one COMdataColorChanged subscription by delegate equality.
		/// </summary>
		public void remove_COMdataColorChanged(ISampledScopeEvents_COMdataColorChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMdataColorChangedDelegate != null && sampledScopeEvents_SinkHelper.m_COMdataColorChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMpaperColorChanged handler.
		/// </summary>
		public void add_COMpaperColorChanged(ISampledScopeEvents_COMpaperColorChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMpaperColorChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes one COMpaperColorChanged subscription; helpers holding other colour events are
		/// skipped by the null check.
		/// </summary>
		public void remove_COMpaperColorChanged(ISampledScopeEvents_COMpaperColorChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMpaperColorChangedDelegate != null && sampledScopeEvents_SinkHelper.m_COMpaperColorChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMgridColorChanged handler.
		/// </summary>
		public void add_COMgridColorChanged(ISampledScopeEvents_COMgridColorChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMgridColorChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes one COMgridColorChanged subscription.
		/// </summary>
		public void remove_COMgridColorChanged(ISampledScopeEvents_COMgridColorChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMgridColorChangedDelegate != null && sampledScopeEvents_SinkHelper.m_COMgridColorChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Subscribes a COMThresholdChanged handler.
		/// </summary>
		public void add_COMThresholdChanged(ISampledScopeEvents_COMThresholdChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_ConnectionPoint == null)
				{
					this.Init();
				}
				ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = new ISampledScopeEvents_SinkHelper();
				int cookie = 0;
				this.m_ConnectionPoint.Advise(sampledScopeEvents_SinkHelper, out cookie);
				sampledScopeEvents_SinkHelper.m_dwCookie = cookie;
				sampledScopeEvents_SinkHelper.m_COMThresholdChangedDelegate = handler;
				this.m_aEventSinkHelpers.Add(sampledScopeEvents_SinkHelper);
			}
		}
		/// <summary>
		/// Removes one COMThresholdChanged subscription, releasing the connection point when it was
		/// the last helper.
		/// </summary>
		public void remove_COMThresholdChanged(ISampledScopeEvents_COMThresholdChangedEventHandler handler)
		{
			lock (this)
			{
				if (this.m_aEventSinkHelpers != null)
				{
					int count = this.m_aEventSinkHelpers.Count;
					for (int i = 0; i < count; i++)
					{
						ISampledScopeEvents_SinkHelper sampledScopeEvents_SinkHelper = (ISampledScopeEvents_SinkHelper)this.m_aEventSinkHelpers[i];
						if (sampledScopeEvents_SinkHelper.m_COMThresholdChangedDelegate != null && sampledScopeEvents_SinkHelper.m_COMThresholdChangedDelegate.Equals(handler))
						{
							this.m_aEventSinkHelpers.RemoveAt(i);
							this.m_ConnectionPoint.Unadvise(sampledScopeEvents_SinkHelper.m_dwCookie);
							if (count <= 1)
							{
								Marshal.ReleaseComObject(this.m_ConnectionPoint);
								this.m_ConnectionPoint = null;
								this.m_aEventSinkHelpers = null;
							}
							break;
						}
					}
				}
			}
		}
		/// <summary>
		/// Only casts and stores the container; no connection point is requested until the first
		/// add_ call. The cast throws InvalidCastException if the object does not expose
		/// IConnectionPointContainer.
		/// </summary>
		public ISampledScopeEvents_EventProvider(object container)
		{
			this.m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)container;
		}
		/// <summary>
		/// Runs the Finalize routine directly, then tells the garbage collector not to run the
		/// finalizer again for this object.
		/// </summary>
		public void Dispose()
		{
			this.Finalize();
			// Called after Finalize so that the cleanup just performed is not repeated by the
			// finalizer thread.
			GC.SuppressFinalize(this);
		}
	}
}
