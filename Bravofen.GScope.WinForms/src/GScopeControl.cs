using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;

using SDInet;

using gSCOPE_qtLib;

using Bravofen.GScope.Common;

using AxgSCOPE_qtLib;

using FocusPolicy = Bravofen.GScope.Common.FocusPolicy;

namespace Bravofen.GScope.WinForms
{
    /// <summary>
    /// Class that provides a Windows <see cref="Control"/> for a g.SCOPE COI module.
    /// This class is abstract and needs to be derived from.
    /// </summary>
    /// <remarks>The class is not thread safe.</remarks>
    public abstract partial class GScopeControl : UserControl
    {
        #region Constants

        /// <summary>
        /// Category name for designer properties.
        /// </summary>
        protected const string DesignerCategoryName = "g.SCOPE";

        #endregion

        #region Variables

        private bool _initialized;

        private readonly uint _processId;

        private string _subsysId;
        private string _uniqueId;
        private uint _destinationId;
        private FocusPolicy _focusPolicy;

        private SDInet.SDInet _sdi;
        private DataFetcher _dataFetcher;
        private object _scopeModule;

        #endregion

        #region Properties

        /// <summary>
        /// Gets whether the control has been initialized (whether it has connected to the COI modules).
        /// </summary>
        /// <value><c>true</c> if initialized; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        public bool Initialized
        {
            get
            {
                return _initialized;
            }
        }

        /// <summary>
        /// Gets the process ID of the current process.
        /// </summary>
        /// <value>The current process ID.</value>
        [Browsable(false)]
        public UInt32 ProcessId
        {
            get
            {
                return _processId;
            }
        }

        /// <summary>
        /// Gets or sets the subsystem identifier.
        /// </summary>
        /// <value>The subsystem identifier.</value>
        /// <exception cref="InvalidOperationException">Property is set after the control has been initialized.</exception>
        [Category(GScopeControl.DesignerCategoryName)]
        [Description("The subsystem identifier to use for the associated SDI and g.SCOPE module.")]
        public string SubsysId
        {
            get
            {
                return _subsysId;
            }
            set
            {
                SetDesignTimeOnlyProperty(ref _subsysId, value);
            }
        }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        /// <value>The unique identifier.</value>
        /// <exception cref="InvalidOperationException">Property is set after the control has been initialized.</exception>
        [Category(GScopeControl.DesignerCategoryName)]
        [Description("The unique identifier to use for the associated SDI and g.SCOPE module.")]
        public string UniqueId
        {
            get
            {
                return _uniqueId;
            }
            set
            {
                SetDesignTimeOnlyProperty(ref _uniqueId, value);
            }
        }

        /// <summary>
        /// Gets or sets the destination identifier.
        /// </summary>
        /// <value>The destination identifier.</value>
        /// <exception cref="InvalidOperationException">Property is set after the control has been initialized.</exception>
        [Category(GScopeControl.DesignerCategoryName)]
        [Description("The destination identifier to use for the associated SDI and g.SCOPE module.")]
        public uint DestinationId
        {
            get
            {
                return _destinationId;
            }
            set
            {
                SetDesignTimeOnlyProperty(ref _destinationId, value);
            }
        }

        /// <summary>
		/// Gets or sets the focus policy.
		/// </summary>
		/// <value>The focus policy.</value>
		[Category(GScopeControl.DesignerCategoryName)]
        [Description("The way how the g.SCOPE module deals with the focus when it receives it.")]
        public FocusPolicy FocusPolicy
        {
            get
            {
                return _focusPolicy;
            }
            set
            {
                SetFocusPolicy(value);
            }
        }

        #endregion

        #region Constructors

        internal GScopeControl()
        {
            InitializeComponent();
            // A drawing module is created at construction so the designer and the control have a
            // child before any handle exists.
            RecreateDrawingModule();
            _initialized = false;

            // The process identifier is stored as an unsigned value because that is what
            // COMinitialize takes.
            _processId = (uint)Process.GetCurrentProcess().Id;

            _subsysId = "defaultSubsysId";
            _uniqueId = "defaultUniqueId";
            _destinationId = 0;

            // Every new window handle gets a fresh drawing module, replacing the one created in
            // the constructor.
            HandleCreated += GScopeControl_HandleCreated;
        }

        #endregion

        #region Event handlers

        private void GScopeControl_HandleCreated(object sender, EventArgs e)
        {
            RecreateDrawingModule();
        }

        private void RecreateDrawingModule()
        {
            if (_drawingModule != null)
            {
                // The root item is detached and the handlers are unhooked before the old drawing
                // module is dropped, so it no longer refers to the scope module or calls back into
                // this control.
                SetDrawingModuleRootItem(_drawingModule, null);

                _drawingModule.HandleCreated -= new EventHandler(DrawingModule_HandleCreated);
                _drawingModule.HandleDestroyed -= new EventHandler(DrawingModule_HandleDestroyed);
                _drawingModule.COMrequestOwnerHWnd -= new EventHandler(DrawingModule_COMrequestOwnerHWnd);

                // Remove it from parent's control collection - do not dispose!:
                // DrawingModule seems to have problems being disposed,
                // which causes its parent (this) to being unable to close (blocking).
                if (Controls.Contains(_drawingModule))
                {
                    // The drawing module is only removed from the collection here, and is never
                    // disposed.
                    Controls.Remove(_drawingModule);
                }
            }

            var resources = new System.ComponentModel.ComponentResourceManager(typeof(GScopeControl));
            _drawingModule = new AxgSCOPE_qtLib.AxScopeDrawingModuleImpl();
            ((System.ComponentModel.ISupportInitialize)(this._drawingModule)).BeginInit();
            this.SuspendLayout();

            _drawingModule.Dock = DockStyle.Fill;
            _drawingModule.Enabled = true;
            _drawingModule.Location = new System.Drawing.Point(0, 0);
            _drawingModule.Name = "_drawingModule";
            _drawingModule.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("drawingModule.OcxState")));
            _drawingModule.Size = new System.Drawing.Size(300, 200);
            _drawingModule.TabIndex = 0;

            _drawingModule.HandleCreated += new EventHandler(DrawingModule_HandleCreated);
            _drawingModule.HandleDestroyed += new EventHandler(DrawingModule_HandleDestroyed);
            _drawingModule.COMrequestOwnerHWnd += new EventHandler(DrawingModule_COMrequestOwnerHWnd);

            Controls.Add(_drawingModule);

            ((System.ComponentModel.ISupportInitialize)(this._drawingModule)).EndInit();
            this.ResumeLayout(false);
        }

        private void DrawingModule_HandleCreated(object sender, EventArgs e)
        {
            // The root item is attached only while the drawing module has a handle. Before
            // Initialize, _scopeModule is still null, so no root item is set.
            SetDrawingModuleRootItem(_drawingModule, _scopeModule);
            // The stored policy is reapplied because each new drawing module starts without it.
            // It is applied only once the ActiveX object has been created with the handle, which
            // is not yet the case when the constructor creates the drawing module.
            FocusPolicy = _focusPolicy;
        }

        private void DrawingModule_HandleDestroyed(object sender, EventArgs e)
        {
            // The root item is detached when the handle goes away and reattached when a new handle
            // is created.
            SetDrawingModuleRootItem(_drawingModule, null);
        }

        #endregion

        #region Methods

        private void DisposeGScope(bool disposing)
        {
            // The flag is cleared first, so the design-time-only identifiers can be changed again
            // after release.
            _initialized = false;

            if (_scopeModule != null)
            {
                // Each reference is set to null after release, so calling this method again does
                // nothing more.
                COM.ReleaseCOMObject(_scopeModule);
                _scopeModule = null;
            }

            if (_dataFetcher != null)
            {
                COM.ReleaseCOMObject(_dataFetcher);
                _dataFetcher = null;
            }

            // The SDI component is a managed object, so it is disposed only on the disposing path
            // and is left untouched when called with false.
            if (disposing && _sdi != null)
            {
                ((IDisposable)_sdi).Dispose();
                _sdi = null;
            }
        }

        /// <summary>
        /// Initializes the control and all g.SCOPE modules associated with it.
        /// </summary>
        /// <param name="xmlConfiguration">XML configuration string to use for modules' initialization.</param>
        /// <exception cref="ArgumentException"><paramref name="xmlConfiguration"/> is not well-formed XML.</exception>
        /// <exception cref="InvalidOperationException">Control is already initialized.</exception>
        /// <exception cref="COMException">A COI module related error occurred.</exception>
        public void Initialize(string xmlConfiguration = null)
        {
            #region Local "constants"

            var utf8 = new UTF8Encoding();
            var hashProvider = MD5.Create();
            // The subsystem identifier is passed on as the MD5 hash of its UTF-8 bytes, written as
            // lowercase hex with the dashes removed. The 16 hash bytes become a 32-character
            // string such as "0cc175b9c0f1b6a831c399e269772661". A null SubsysId makes GetBytes
            // throw before any module is created.
            var subsysIdHash = BitConverter.ToString(hashProvider.ComputeHash(utf8.GetBytes(SubsysId))).Replace("-", "").ToLower();

            #endregion

            #region Input parameters validation

            if (_initialized)
            {
                throw new InvalidOperationException("The g.SCOPE control has already been initialized.");
            }

            #endregion

            // Any modules left over from an earlier failed attempt are released before new ones
            // are created. As a result, CustomUninitialize also runs when nothing has been
            // initialized yet, so overrides must cope with null modules.
            Uninitialize();

            try
            {
                // Create an initialize SDI component
                _sdi = CreateSDI();

                // Create an initialize the 'DataFetcher' module
                // The module is created through its coclass interface, which names the coclass.
                _dataFetcher = new DataFetcher();

                // Initialize the DataFetcher module with process ID, subsystem ID and destination ID
                COM.InvokeCOM(() => { _dataFetcher.COMinitialize(_processId, subsysIdHash, _destinationId); });

                // Set XML configuration string to DataFetcher module (if it was provided)
                if (!String.IsNullOrEmpty(xmlConfiguration))
                {
                    // The configuration must reach the DataFetcher before the scope module is
                    // created, because creating the scope module modifies that configuration.
                    COM.InvokeCOM(() => { _dataFetcher.COMsetXMLConfigAsString(xmlConfiguration); });
                }

                // Create scope module
                // NOTE: Scope module's initialization needs to be performed after setting XML configuration string
                // NOTE: to DataFetcher module, because it modifies that configuration
                _scopeModule = CreateScopeModule();

                // Hook up DataFetcher module to specific module via custom code
                Register(_dataFetcher, _scopeModule);

                // Set scope module as the root item to be rendered into the scope drawing control
                if (_drawingModule != null)
                {
                    // The drawing module may already have its handle, in which case its
                    // HandleCreated event will not fire again. The root item is therefore attached
                    // here as well.
                    SetDrawingModuleRootItem(_drawingModule, _scopeModule);
                }

                CustomInitialize();

                // This is set last, so the control counts as initialized only when every step
                // above, including CustomInitialize, has succeeded.
                _initialized = true;
            }
            catch
            {
                // A failure at any step releases everything created so far, so a partly built set
                // of modules is never kept. The bare throw then passes the original exception on
                // with its stack trace.
                Uninitialize();

                throw;
            }
        }

        /// <summary>
        /// Uninitializes the control and releases all g.SCOPE modules associated with it.
        /// </summary>
        public void Uninitialize()
        {
            CustomUninitialize();

            DisposeGScope(true);
        }

        /// <summary>
        /// Custom initialization method.
        /// Implementation in derived classes is called after other
        /// g.SCOPE objects have been initialized successfully.
        /// </summary>
        protected virtual void CustomInitialize()
        {
        }

        /// <summary>
        /// Custom uninitialization method.
        /// Implementation in derived classes is called before initialized
        /// g.SCOPE objects have been uninitialized.
        /// </summary>
        protected virtual void CustomUninitialize()
        {
        }

        /// <summary>
        /// Sets the focus policy.
        /// </summary>
        /// <param name="focusPolicy">The focus policy.</param>
        public void SetFocusPolicy(FocusPolicy focusPolicy)
        {
            // The drawing module is updated before the field. If the COM call throws, the stored
            // policy keeps its previous value. Without a handle it gets the policy when its handle
            // is created.
            if (_drawingModule.IsHandleCreated)
                _drawingModule.COMsetFocusPolicy((gSCOPE_qtLib.FocusPolicy)focusPolicy);

            _focusPolicy = focusPolicy;
        }

        /// <summary>
        /// Sets the SDI component state.
        /// </summary>
        /// <param name="sdiState">Represents the new SDI component state.</param>
        /// <exception cref="InvalidOperationException">The control is not initialized.</exception>
        /// <exception cref="ObjectDisposedException">The underlying <see cref="SDInet"/> instance is already disposed.</exception>
        /// <exception cref="COMException">A COI module related error occurred.</exception>
        public void SetSDIState(SDIState sdiState)
        {
            _sdi.SetSDIState(sdiState);
        }

        /// <summary>
        /// Sets the channel states.
        /// </summary>
        /// <param name="channelStates">An integer array representing the new state of each channel.</param>
        /// <exception cref="ArgumentNullException"><paramref name="channelStates"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">The control is not initialized.</exception>
        /// <exception cref="ObjectDisposedException">The underlying <see cref="SDInet"/> instance is already disposed.</exception>
        /// <exception cref="COMException">A COI module related error occurred.</exception>
        public void SetChannelStates(int[] channelStates)
        {
            _sdi.SetChannelStates(channelStates);
        }

        /// <summary>
        /// Gets the current g.SCOPE configuration as XML.
        /// </summary>
        /// <returns><see cref="string"/> representing current g.SCOPE XML configuration.</returns>
        /// <exception cref="InvalidOperationException">The control is not initialized.</exception>
        /// <exception cref="COMException">A COI module related error occurred.</exception>
        public string GetConfigurationXml()
        {
            // The "as" cast yields null if the module returns something other than a string.
            return COM.InvokeCOM(() => _dataFetcher.COMgetXMLConfigAsString() as string);
        }

        /// <summary>
        /// Sets the XML configuration to be used by g.SCOPE for configuration updating.
        /// </summary>
        /// <param name="configurationXml">An <see cref="string"/> with g.SCOPE configuration XML to pass to g.SCOPE.</param>
        /// <exception cref="ArgumentException"><paramref name="configurationXml"/> is empty <see cref="string"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="configurationXml"/> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">When the control is not initialized.</exception>
        /// <exception cref="ObjectDisposedException">When the underlying <see cref="SDInet"/>'s SDI is disposed.</exception>
        /// <exception cref="COMException">When a g.SCOPE component related error appears.</exception>
        public void SetConfigurationXml(string configurationXml)
        {
            #region input parameters validation

            if (configurationXml == null)
            {
                throw new ArgumentNullException("configurationXml");
            }

            // An empty string is rejected here, while Initialize treats an empty configuration as
            // "none" and skips it.
            if (configurationXml == String.Empty)
            {
                throw new ArgumentException("XML configuration string is empty.", "configurationXml");
            }
            #endregion

            try
            {
                COM.InvokeCOM(() => { _dataFetcher.COMsetXMLConfigAsString(configurationXml); });
            }
            catch (GScopeCOMException ex)
            {
                // A configuration rejected by the module is reported to the caller as an
                // ArgumentException that carries the module's message.
                throw new ArgumentException(ex.Message, "configurationXml");
            }
        }

        /// <summary>
        /// Sets the value of a property that can only be changed at design-time.
        /// </summary>
        /// <typeparam name="T">Type of the property's value.</typeparam>
        /// <param name="property">Reference to the property's backing storage field.</param>
        /// <param name="value">New value to be assigned the property's backing storage field.</param>
        protected void SetDesignTimeOnlyProperty<T>(ref T property, T value)
        {
            // Once initialized, the identifiers are fixed. Call Uninitialize before changing
            // SubsysId, UniqueId or DestinationId.
            if (_initialized)
            {
                throw new InvalidOperationException("The property's value can only be changed before initialization.");
            }

            property = value;
        }

        /// <summary>
        /// Gets the associated g.SCOPE's SDI component.
        /// </summary>
        /// <returns><see cref="SDInet"/> instance.</returns>
        protected SDInet.SDInet GetSDI()
        {
            return _sdi;
        }

        /// <summary>
        /// Gets specific g.SCOPE module's object.
        /// </summary>
        /// <returns>Specific g.SCOPE module's COM object.</returns>
        protected object GetScopeModule()
        {
            return _scopeModule;
        }

        private void DrawingModule_COMrequestOwnerHWnd(object sender, EventArgs e)
        {
            // The handle of the parent form is passed to the drawing module as a byte array when
            // the module asks for its owner window.
            _drawingModule.COMsetOwnerHWnd(Helpers.GetBytes(WindowWrapper.GetParentForm(this)));
        }
        #endregion

        #region Abstract methods

        /// <summary>
        /// Creates the g.SCOPE module.
        /// </summary>
        /// <returns>The g.SCOPE module's COM object reference.</returns>
        protected abstract object CreateScopeModule();

        /// <summary>
        /// Creates the SDInet component.
        /// </summary>
        /// <returns>Constructed <see cref="SDInet"/>.</returns>
        /// <exception cref="COMException">A COI module related error occurred.</exception>
        protected abstract SDInet.SDInet CreateSDI();

        /// <summary>
        /// Registers the channels to the specific g.SCOPE module.
        /// </summary>
        /// <param name="dataFetcher">DataFetcher module reference.</param>
        /// <param name="scopeModule">Specific g.SCOPE module's COM object reference.</param>
        protected abstract void Register(DataFetcher dataFetcher, object scopeModule);

        #endregion

        #region IDisposable Members

        private bool _isDisposed;

        /// <summary>
        /// Releases the unmanaged resources used by the control and its child controls and optionally releases the managed resources.
        /// </summary>
        /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // Repeated calls to Dispose return early, so the COM objects are released only once.
            if (_isDisposed)
            {
                return;
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            DisposeGScope(disposing);

            // The flag is set only after the g.SCOPE objects have been released, just before the
            // base class disposes the child controls.
            _isDisposed = true;

            base.Dispose(disposing);
        }

        #endregion

        #region 'UserControl' related

        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // GScopeControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.MinimumSize = new System.Drawing.Size(300, 200);
            this.Name = "GScopeControl";
            this.Size = new System.Drawing.Size(300, 200);
            this.ResumeLayout(false);
        }
        #endregion
    }
}
