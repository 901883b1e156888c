using System.Runtime.InteropServices;
using stdole;

namespace gSCOPE_qtLib
{
	/// <summary>
	/// The widget properties of the drawing window (DispIds 1 to 45), as the AxHost wrapper
	/// AxScopeDrawingModuleImpl reads and writes them.
	/// </summary>
	public partial interface IScopeDrawingModuleImpl
	{
		/// <summary>
		/// The DispId numbers are the dispatch ids of the COM type library, and calls by dispatch
		/// resolve to them. A number must stay with its property and must never be reused for
		/// another one.
		/// </summary>
		[DispId(1)] bool modal { get; }
		[DispId(3)] bool enabled { get; set; }
		[DispId(4)] QRect normalGeometry { get; }
		/// <summary>
		/// There are no setters here, so position and size cannot be changed through this
		/// interface.
		/// </summary>
		[DispId(5)] int x { get; }
		[DispId(6)] int y { get; }
		[DispId(7)] int width { get; }
		[DispId(8)] int height { get; }
		[DispId(10)] int minimumWidth { get; set; }
		[DispId(11)] int minimumHeight { get; set; }
		[DispId(12)] int maximumWidth { get; set; }
		[DispId(13)] int maximumHeight { get; set; }
		/// <summary>
		/// ComAliasName records that the type library declares this property as the OLE font type
		/// stdole.IFontDisp.
		/// </summary>
		[DispId(15), ComAliasName("stdole.IFontDisp")] IFontDisp font { get; set; }
		[DispId(16)] MousePointer cursor { get; set; }
		[DispId(17)] bool mouseTracking { get; set; }
		/// <summary>
		/// This property has the same name as its type. The DispId, not the name, binds it to the
		/// COM property.
		/// </summary>
		[DispId(18)] FocusPolicy FocusPolicy { get; set; }
		[DispId(20)] bool updatesEnabled { get; set; }
		[DispId(21)] bool maximized { get; }
		[DispId(22)] bool fullScreen { get; }
		[DispId(23)] bool acceptDrops { get; set; }
		[DispId(24)] string windowTitle { get; set; }
		[DispId(26)] string windowIconText { get; set; }
		[DispId(27)] bool windowModified { get; set; }
		[DispId(28)] string toolTip { get; set; }
		[DispId(29)] int toolTipDuration { get; set; }
		[DispId(30)] string statusTip { get; set; }
		[DispId(31)] string whatsThis { get; set; }
		[DispId(32)] string accessibleName { get; set; }
		[DispId(33)] string accessibleDescription { get; set; }
		[DispId(35)] bool autoFillBackground { get; set; }
		[DispId(36)] string styleSheet { get; set; }
		[DispId(38)] string windowFilePath { get; set; }
		[DispId(40)] Shape frameShape { get; set; }
		[DispId(41)] Shadow frameShadow { get; set; }
		[DispId(42)] int lineWidth { get; set; }
		[DispId(43)] int midLineWidth { get; set; }
		/// <summary>
		/// This property is read only. In Qt the frame width follows from frameShape, frameShadow,
		/// lineWidth and midLineWidth.
		/// </summary>
		[DispId(44)] int frameWidth { get; }
		[DispId(45)] QRect frameRect { get; set; }
	}

	public partial class ScopeDrawingModuleImplClass
	{
		/// <summary>
		/// The extern members have no body, so every call goes to the COM object through its
		/// interop wrapper. Each DispId must match the same property in IScopeDrawingModuleImpl, or
		/// the class and the interface would address different properties.
		/// </summary>
		[DispId(1)] public virtual extern bool modal { get; }
		[DispId(3)] public virtual extern bool enabled { get; set; }
		[DispId(4)] public virtual extern QRect normalGeometry { get; }
		[DispId(5)] public virtual extern int x { get; }
		[DispId(6)] public virtual extern int y { get; }
		[DispId(7)] public virtual extern int width { get; }
		[DispId(8)] public virtual extern int height { get; }
		[DispId(10)] public virtual extern int minimumWidth { get; set; }
		[DispId(11)] public virtual extern int minimumHeight { get; set; }
		[DispId(12)] public virtual extern int maximumWidth { get; set; }
		[DispId(13)] public virtual extern int maximumHeight { get; set; }
		[DispId(15), ComAliasName("stdole.IFontDisp")] public virtual extern IFontDisp font { get; set; }
		[DispId(16)] public virtual extern MousePointer cursor { get; set; }
		[DispId(17)] public virtual extern bool mouseTracking { get; set; }
		[DispId(18)] public virtual extern FocusPolicy FocusPolicy { get; set; }
		[DispId(20)] public virtual extern bool updatesEnabled { get; set; }
		[DispId(21)] public virtual extern bool maximized { get; }
		[DispId(22)] public virtual extern bool fullScreen { get; }
		[DispId(23)] public virtual extern bool acceptDrops { get; set; }
		[DispId(24)] public virtual extern string windowTitle { get; set; }
		[DispId(26)] public virtual extern string windowIconText { get; set; }
		[DispId(27)] public virtual extern bool windowModified { get; set; }
		[DispId(28)] public virtual extern string toolTip { get; set; }
		[DispId(29)] public virtual extern int toolTipDuration { get; set; }
		[DispId(30)] public virtual extern string statusTip { get; set; }
		[DispId(31)] public virtual extern string whatsThis { get; set; }
		[DispId(32)] public virtual extern string accessibleName { get; set; }
		[DispId(33)] public virtual extern string accessibleDescription { get; set; }
		[DispId(35)] public virtual extern bool autoFillBackground { get; set; }
		[DispId(36)] public virtual extern string styleSheet { get; set; }
		[DispId(38)] public virtual extern string windowFilePath { get; set; }
		[DispId(40)] public virtual extern Shape frameShape { get; set; }
		[DispId(41)] public virtual extern Shadow frameShadow { get; set; }
		[DispId(42)] public virtual extern int lineWidth { get; set; }
		[DispId(43)] public virtual extern int midLineWidth { get; set; }
		[DispId(44)] public virtual extern int frameWidth { get; }
		[DispId(45)] public virtual extern QRect frameRect { get; set; }

		/// <summary>
		/// These events are raised by the COM object through its event interface. The event names
		/// must stay as they stand.
		/// </summary>
		public virtual extern event IScopeDrawingModuleImplEvents_destroyed_1EventHandler destroyed_1;
		public virtual extern event IScopeDrawingModuleImplEvents_objectNameChangedEventHandler objectNameChanged;
		public virtual extern event IScopeDrawingModuleImplEvents_windowTitleChangedEventHandler windowTitleChanged;
		public virtual extern event IScopeDrawingModuleImplEvents_windowIconTextChangedEventHandler windowIconTextChanged;
		public virtual extern event IScopeDrawingModuleImplEvents_customContextMenuRequestedEventHandler customContextMenuRequested;
		public virtual extern event IScopeDrawingModuleImplEvents_COMrequestOwnerHWndEventHandler COMrequestOwnerHWnd;
	}
}
