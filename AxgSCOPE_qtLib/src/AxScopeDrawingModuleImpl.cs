/*
 * Hosts a COM control, identified by the CLSID in its attribute and constructor, inside a Windows
 * Forms AxHost and exposes its properties, methods and events as .NET members. After AxHost has
 * created the object, AttachInterfaces casts it to IScopeDrawingModuleImpl and stores it in ocx.
 * From then on every property and method checks ocx for null, throws InvalidActiveXStateException
 * if it is missing, and otherwise forwards to the same COM member, converting only fonts and
 * pictures. CreateSink reads ocx, so it relies on AttachInterfaces having run first; it connects
 * an event multicaster to the object's IScopeDrawingModuleImplEvents connection point, and
 * DetachSink disconnects it. The internal RaiseOn methods invoke the delegate fields, and the
 * event accessors update those fields with lock-free compare-and-swap loops.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Reflection;
using gSCOPE_qtLib;
using IFontDisp = stdole.IFontDisp;
namespace AxgSCOPE_qtLib
{
	/// <summary>
	/// Carries the same CLSID string that the constructor passes to AxHost, which creates the COM
	/// object from it; DesignTimeVisible(true) lets designers list and show the control.
	/// </summary>
	[AxHost.ClsidAttribute("{a70251c0-2e73-11e2-81c1-0800200c9a66}")]
	[DesignTimeVisible(true)]
	public class AxScopeDrawingModuleImpl:AxHost
	{
		/// <summary>
		/// COM interface that every property, method and sink connection goes through. It stays
		/// null until AttachInterfaces succeeds; while it is null, each public member throws
		/// InvalidActiveXStateException naming itself and whether it was a get, a set or a method
		/// call.
		/// </summary>
		private IScopeDrawingModuleImpl ocx;

		/// <summary>
		/// Sink object handed to the connection point in CreateSink; it is built with a reference
		/// to this host.
		/// </summary>
		private AxScopeDrawingModuleImplEventMulticaster eventMulticaster;

		/// <summary>
		/// Live connection to the COM object's event interface, kept so DetachSink can call
		/// Disconnect on it; it stays null if CreateSink fails before assigning it.
		/// </summary>
		private ConnectionPointCookie cookie;

		/// <summary>
		/// Backing delegates for the events declared further down: each is null while nothing is
		/// subscribed and otherwise holds the combined invocation list. The add and remove
		/// accessors replace them through compare-and-swap loops.
		/// </summary>
		private EventHandler destroyed_1Event;

		private IScopeDrawingModuleImplEvents_objectNameChangedEventHandler objectNameChangedEvent;

		private IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler windowTitleChangedEvent;

		private IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler windowIconTextChangedEvent;

		private IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler customContextMenuRequestedEvent;

		/// <summary>
		/// Typed as plain EventHandler, like destroyed_1Event, so subscribers get only a sender and
		/// EventArgs with no extra data.
		/// </summary>
		private EventHandler COMrequestOwnerHWndEvent;

		/// <summary>
		/// Hidden serialization keeps the designer from writing this value into form code, where
		/// reading it before the COM object exists would throw. DispId is the COM dispatch id of
		/// the member. There is no setter, so the value can only be read.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(1)]
		public virtual bool modal
		{
			get
			{
				// Same guard as every member: a missing COM object gives
				// InvalidActiveXStateException with the member name, not a NullReferenceException.
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("modal", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.modal;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(3)]
		public virtual bool Ctlenabled
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlenabled", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.enabled;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlenabled", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.enabled = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(4)]
		public virtual QRect normalGeometry
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("normalGeometry", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.normalGeometry;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(5)]
		public virtual int x
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("x", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.x;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(6)]
		public virtual int y
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("y", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.y;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(7)]
		public virtual int Ctlwidth
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlwidth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.width;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(8)]
		public virtual int Ctlheight
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlheight", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.height;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(10)]
		public virtual int minimumWidth
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("minimumWidth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.minimumWidth;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("minimumWidth", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.minimumWidth = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(11)]
		public virtual int minimumHeight
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("minimumHeight", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.minimumHeight;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("minimumHeight", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.minimumHeight = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(12)]
		public virtual int maximumWidth
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("maximumWidth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.maximumWidth;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("maximumWidth", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.maximumWidth = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(13)]
		public virtual int maximumHeight
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("maximumHeight", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.maximumHeight;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("maximumHeight", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.maximumHeight = value;
			}
		}

		[ComAliasName("stdole.IFontDisp"),DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(15)]
		public virtual Font Ctlfont
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlfont", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return ((Font)(AxHost.GetFontFromIFont(this.ocx.font)));
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlfont", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.font = ((IFontDisp)(AxHost.GetIFontFromFont(value)));
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(16)]
		public virtual MousePointer Ctlcursor
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlcursor", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.cursor;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("Ctlcursor", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.cursor = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(17)]
		public virtual bool mouseTracking
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("mouseTracking", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.mouseTracking;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("mouseTracking", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.mouseTracking = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(18)]
		public virtual FocusPolicy FocusPolicy
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("FocusPolicy", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.FocusPolicy;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("FocusPolicy", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.FocusPolicy = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(20)]
		public virtual bool updatesEnabled
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("updatesEnabled", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.updatesEnabled;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("updatesEnabled", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.updatesEnabled = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(21)]
		public virtual bool maximized
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("maximized", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.maximized;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(22)]
		public virtual bool fullScreen
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("fullScreen", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.fullScreen;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(23)]
		public virtual bool acceptDrops
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("acceptDrops", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.acceptDrops;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("acceptDrops", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.acceptDrops = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(24)]
		public virtual string windowTitle
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowTitle", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.windowTitle;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowTitle", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.windowTitle = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(26)]
		public virtual string windowIconText
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowIconText", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.windowIconText;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowIconText", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.windowIconText = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(27)]
		public virtual bool windowModified
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowModified", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.windowModified;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowModified", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.windowModified = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(28)]
		public virtual string toolTip
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("toolTip", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.toolTip;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("toolTip", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.toolTip = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(29)]
		public virtual int toolTipDuration
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("toolTipDuration", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.toolTipDuration;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("toolTipDuration", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.toolTipDuration = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(30)]
		public virtual string statusTip
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("statusTip", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.statusTip;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("statusTip", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.statusTip = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(31)]
		public virtual string whatsThis
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("whatsThis", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.whatsThis;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("whatsThis", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.whatsThis = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(32)]
		public virtual string CtlaccessibleName
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("CtlaccessibleName", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.accessibleName;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("CtlaccessibleName", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.accessibleName = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(33)]
		public virtual string CtlaccessibleDescription
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("CtlaccessibleDescription", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.accessibleDescription;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("CtlaccessibleDescription", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.accessibleDescription = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(35)]
		public virtual bool autoFillBackground
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("autoFillBackground", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.autoFillBackground;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("autoFillBackground", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.autoFillBackground = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(36)]
		public virtual string styleSheet
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("styleSheet", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.styleSheet;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("styleSheet", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.styleSheet = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(38)]
		public virtual string windowFilePath
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowFilePath", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.windowFilePath;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("windowFilePath", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.windowFilePath = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(40)]
		public virtual Shape frameShape
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("frameShape", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.frameShape;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("frameShape", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.frameShape = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(41)]
		public virtual Shadow frameShadow
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("frameShadow", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.frameShadow;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("frameShadow", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.frameShadow = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(42)]
		public virtual int lineWidth
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("lineWidth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.lineWidth;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("lineWidth", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.lineWidth = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(43)]
		public virtual int midLineWidth
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("midLineWidth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.midLineWidth;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("midLineWidth", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.midLineWidth = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(44)]
		public virtual int frameWidth
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("frameWidth", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.frameWidth;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),DispId(45)]
		public virtual QRect frameRect
		{
			get
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("frameRect", AxHost.ActiveXInvokeKind.PropertyGet);
				}
				return this.ocx.frameRect;
			}
			set
			{
				if ((this.ocx == null))
				{
					throw new AxHost.InvalidActiveXStateException("frameRect", AxHost.ActiveXInvokeKind.PropertySet);
				}
				this.ocx.frameRect = value;
			}
		}

		public event System.EventHandler destroyed_1
		{
			// Adds a handler without a lock: read the field, build the combined list, then store
			// it with CompareExchange only if the field still holds what was read; if not, retry
			// with the newer value.
			add
			{
				EventHandler previous;
				EventHandler current = this.destroyed_1Event;
				do
				{
					previous = current;
					// Delegate.Combine with a null value returns previous unchanged, so
					// subscribing null leaves the list as it was.
					EventHandler updated = ((System.EventHandler)(System.Delegate.Combine(previous, value)));
					// Example: the field holds A and this thread builds A+B, while another thread
					// stores A+C first; CompareExchange then returns A+C, which differs from
					// previous A, so the loop repeats and stores A+C+B.
					current = System.Threading.Interlocked.CompareExchange(ref this.destroyed_1Event, updated, previous);
				}
				while ((current != previous));
			}
			remove
			{
				EventHandler previous;
				EventHandler current = this.destroyed_1Event;
				do
				{
					previous = current;
					// Delegate.Remove drops the last occurrence of value; if value is not
					// subscribed the list comes back unchanged, and removing the only handler
					// leaves null.
					EventHandler updated = ((System.EventHandler)(System.Delegate.Remove(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.destroyed_1Event, updated, previous);
				}
				while ((current != previous));
			}
		}

		/// <summary>
		/// Same compare-and-swap add and remove pattern as destroyed_1, applied to
		/// objectNameChangedEvent with the COM library's delegate type.
		/// </summary>
		public event IScopeDrawingModuleImplEvents_objectNameChangedEventHandler objectNameChanged
		{
			add
			{
				IScopeDrawingModuleImplEvents_objectNameChangedEventHandler previous;
				IScopeDrawingModuleImplEvents_objectNameChangedEventHandler current = this.objectNameChangedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_objectNameChangedEventHandler updated = ((IScopeDrawingModuleImplEvents_objectNameChangedEventHandler)(System.Delegate.Combine(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.objectNameChangedEvent, updated, previous);
				}
				while ((current != previous));
			}
			remove
			{
				IScopeDrawingModuleImplEvents_objectNameChangedEventHandler previous;
				IScopeDrawingModuleImplEvents_objectNameChangedEventHandler current = this.objectNameChangedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_objectNameChangedEventHandler updated = ((IScopeDrawingModuleImplEvents_objectNameChangedEventHandler)(System.Delegate.Remove(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.objectNameChangedEvent, updated, previous);
				}
				while ((current != previous));
			}
		}

		/// <summary>
		/// Same lock-free pattern, on windowTitleChangedEvent.
		/// </summary>
		public event IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler windowTitleChanged
		{
			add
			{
				IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler previous;
				IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler current = this.windowTitleChangedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler updated = ((IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler)(System.Delegate.Combine(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.windowTitleChangedEvent, updated, previous);
				}
				while ((current != previous));
			}
			remove
			{
				IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler previous;
				IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler current = this.windowTitleChangedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler updated = ((IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler)(System.Delegate.Remove(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.windowTitleChangedEvent, updated, previous);
				}
				while ((current != previous));
			}
		}

		/// <summary>
		/// Same lock-free pattern, on windowIconTextChangedEvent.
		/// </summary>
		public event IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler windowIconTextChanged
		{
			add
			{
				IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler previous;
				IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler current = this.windowIconTextChangedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler updated = ((IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler)(System.Delegate.Combine(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.windowIconTextChangedEvent, updated, previous);
				}
				while ((current != previous));
			}
			remove
			{
				IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler previous;
				IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler current = this.windowIconTextChangedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler updated = ((IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler)(System.Delegate.Remove(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.windowIconTextChangedEvent, updated, previous);
				}
				while ((current != previous));
			}
		}

		/// <summary>
		/// Same lock-free pattern, on customContextMenuRequestedEvent.
		/// </summary>
		public event IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler customContextMenuRequested
		{
			add
			{
				IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler previous;
				IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler current = this.customContextMenuRequestedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler updated = ((IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler)(System.Delegate.Combine(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.customContextMenuRequestedEvent, updated, previous);
				}
				while ((current != previous));
			}
			remove
			{
				IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler previous;
				IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler current = this.customContextMenuRequestedEvent;
				do
				{
					previous = current;
					IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler updated = ((IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler)(System.Delegate.Remove(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.customContextMenuRequestedEvent, updated, previous);
				}
				while ((current != previous));
			}
		}

		/// <summary>
		/// Same lock-free pattern, on COMrequestOwnerHWndEvent, with plain EventHandler.
		/// </summary>
		public event System.EventHandler COMrequestOwnerHWnd
		{
			add
			{
				EventHandler previous;
				EventHandler current = this.COMrequestOwnerHWndEvent;
				do
				{
					previous = current;
					EventHandler updated = ((System.EventHandler)(System.Delegate.Combine(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.COMrequestOwnerHWndEvent, updated, previous);
				}
				while ((current != previous));
			}
			remove
			{
				EventHandler previous;
				EventHandler current = this.COMrequestOwnerHWndEvent;
				do
				{
					previous = current;
					EventHandler updated = ((System.EventHandler)(System.Delegate.Remove(previous, value)));
					current = System.Threading.Interlocked.CompareExchange(ref this.COMrequestOwnerHWndEvent, updated, previous);
				}
				while ((current != previous));
			}
		}

		/// <summary>
		/// Passes the CLSID to AxHost, which uses it to create the COM object; ocx is still null at
		/// this point and is only set later by AttachInterfaces.
		/// </summary>
		public AxScopeDrawingModuleImpl() : 
				base("a70251c0-2e73-11e2-81c1-0800200c9a66")
		{
		}

		/// <summary>
		/// Forwards the flag to the COM setEnabled member; setDisabled below calls a separate COM
		/// member, and this side does not check how the two relate.
		/// </summary>
		public virtual void setEnabled(bool p0)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("setEnabled", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.setEnabled(p0);
		}

		public virtual void setDisabled(bool p0)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("setDisabled", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.setDisabled(p0);
		}

		public virtual void setWindowModified(bool p0)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("setWindowModified", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.setWindowModified(p0);
		}

		/// <summary>
		/// Calls the COM setWindowTitle method, not the windowTitle property setter, although both
		/// change the title on the COM side.
		/// </summary>
		public virtual void setWindowTitle(string p0)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("setWindowTitle", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.setWindowTitle(p0);
		}

		/// <summary>
		/// Method form of the styleSheet setter, forwarded to its own COM member.
		/// </summary>
		public virtual void setStyleSheet(string p_styleSheet)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("setStyleSheet", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.setStyleSheet(p_styleSheet);
		}

		public virtual void setFocus()
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("setFocus", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.setFocus();
		}

		/// <summary>
		/// setVisible, show and hide each map to their own COM call; none of them changes the
		/// inherited Control.Visible of the host here.
		/// </summary>
		public virtual void setVisible(bool p_visible)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("setVisible", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.setVisible(p_visible);
		}

		public virtual void show()
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("show", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.show();
		}

		public virtual void hide()
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("hide", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.hide();
		}

		/// <summary>
		/// Returns the COM object's own boolean result unchanged.
		/// </summary>
		public virtual bool close()
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("close", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			System.Boolean result = this.ocx.close();
			return result;
		}

		public virtual void raise()
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("raise", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.raise();
		}

		public virtual void lower()
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("lower", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.lower();
		}

		/// <summary>
		/// Overload with no rectangle: the COM grab is reached by reflection so the optional
		/// argument can be passed as Missing.Value.
		/// </summary>
		public virtual System.Drawing.Image grab()
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("grab", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			// Missing.Value in the argument array tells the COM call to use the parameter's
			// default rather than an explicit rectangle.
			object[] _p_rectangle = new object[]
			{
					System.Reflection.Missing.Value
			};
			System.Type _ocx_type = typeof(IScopeDrawingModuleImpl);
			// Looks up grab on the interface type, then invokes it on ocx.
			MethodInfo _method_info = _ocx_type.GetMethod("grab");
			// MethodInfo.Invoke wraps any exception thrown by the COM call in
			// TargetInvocationException, whereas grab(object) lets it surface directly.
			stdole.IPictureDisp result = ((stdole.IPictureDisp)(_method_info.Invoke(this.ocx, _p_rectangle)));
			// Converts the OLE IPictureDisp into a System.Drawing.Image.
			return AxHost.GetPictureFromIPicture(result);
		}

		/// <summary>
		/// Overload that passes p_rectangle as a plain object, so the caller supplies whatever the
		/// COM parameter accepts; the result is converted the same way as in the parameterless
		/// overload.
		/// </summary>
		public virtual System.Drawing.Image grab(object p_rectangle)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("grab", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			stdole.IPictureDisp result = this.ocx.grab(p_rectangle);
			return AxHost.GetPictureFromIPicture(result);
		}

		/// <summary>
		/// Hands the COM object a SampledScope from the same COM library; COMsetRootItemVS does the
		/// same for a VectorScope.
		/// </summary>
		public virtual void COMsetRootItemSS(gSCOPE_qtLib.SampledScope p_ss)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("COMsetRootItemSS", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.COMsetRootItemSS(p_ss);
		}

		public virtual void COMsetRootItemVS(gSCOPE_qtLib.VectorScope p_vs)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("COMsetRootItemVS", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.COMsetRootItemVS(p_vs);
		}

		/// <summary>
		/// Passes the byte array to the COM side as it is; its layout is not interpreted here.
		/// </summary>
		public virtual void COMsetOwnerHWnd(byte[] p_ownerHWndBytes)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("COMsetOwnerHWnd", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.COMsetOwnerHWnd(p_ownerHWndBytes);
		}

		/// <summary>
		/// Separate from the FocusPolicy property setter, although both take the same enum type.
		/// </summary>
		public virtual void COMsetFocusPolicy(FocusPolicy p_policy)
		{
			if ((this.ocx == null))
			{
				throw new AxHost.InvalidActiveXStateException("COMsetFocusPolicy", AxHost.ActiveXInvokeKind.MethodInvoke);
			}
			this.ocx.COMsetFocusPolicy(p_policy);
		}

		/// <summary>
		/// Called by AxHost to wire up events. It reads ocx, so it relies on AttachInterfaces
		/// having run first. Any exception, including a missing connection point, is caught and
		/// dropped, and cookie then stays unset.
		/// </summary>
		protected override void CreateSink()
		{
			try
			{
				this.eventMulticaster = new AxScopeDrawingModuleImplEventMulticaster(this);
				// Advises the COM object's IScopeDrawingModuleImplEvents connection point with the
				// multicaster as the sink; the returned cookie holds that link until DetachSink.
				this.cookie = new ConnectionPointCookie(this.ocx, this.eventMulticaster, typeof(gSCOPE_qtLib.IScopeDrawingModuleImplEvents));
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Disconnects the event link. If CreateSink never set cookie, the call throws and the
		/// exception is caught here, so detaching is silent either way.
		/// </summary>
		protected override void DetachSink()
		{
			try
			{
				this.cookie.Disconnect();
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Called by AxHost once the COM object exists; it stores the object's interface in ocx,
		/// which all other members depend on.
		/// </summary>
		protected override void AttachInterfaces()
		{
			try
			{
				// If the object does not implement IScopeDrawingModuleImpl, the cast fails, the
				// exception is dropped, and ocx stays null, so every member then throws
				// InvalidActiveXStateException.
				this.ocx = ((gSCOPE_qtLib.IScopeDrawingModuleImpl)(this.GetOcx()));
			}
			catch (System.Exception)
			{
			}
		}

		/// <summary>
		/// Internal, so only code in this assembly can raise the event; it forwards sender and args
		/// to every subscriber and does nothing when there are none.
		/// </summary>
		internal void RaiseOndestroyed_1(object sender, System.EventArgs e)
		{
			if ((this.destroyed_1Event != null))
			{
				this.destroyed_1Event(sender, e);
			}
		}

		/// <summary>
		/// Same pattern as RaiseOndestroyed_1, with the COM library's event-args type.
		/// </summary>
		internal void RaiseOnobjectNameChanged(object sender, IScopeDrawingModuleImplEvents_objectNameChangedEvent e)
		{
			if ((this.objectNameChangedEvent != null))
			{
				this.objectNameChangedEvent(sender, e);
			}
		}

		internal void RaiseOnwindowTitleChanged(object sender, IScopeDrawingModuleImplEvents_windowTitleChangedEvent e)
		{
			if ((this.windowTitleChangedEvent != null))
			{
				this.windowTitleChangedEvent(sender, e);
			}
		}

		internal void RaiseOnwindowIconTextChanged(object sender, IScopeDrawingModuleImplEvents_windowIconTextChangedEvent e)
		{
			if ((this.windowIconTextChangedEvent != null))
			{
				this.windowIconTextChangedEvent(sender, e);
			}
		}

		internal void RaiseOncustomContextMenuRequested(object sender, IScopeDrawingModuleImplEvents_customContextMenuRequestedEvent e)
		{
			if ((this.customContextMenuRequestedEvent != null))
			{
				this.customContextMenuRequestedEvent(sender, e);
			}
		}

		/// <summary>
		/// Forwards to COMrequestOwnerHWnd subscribers; with none subscribed, the call has no
		/// effect.
		/// </summary>
		internal void RaiseOnCOMrequestOwnerHWnd(object sender, System.EventArgs e)
		{
			if ((this.COMrequestOwnerHWndEvent != null))
			{
				this.COMrequestOwnerHWndEvent(sender, e);
			}
		}
	}
}
