using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Bravofen.GScope.Common;
using SDInet;
using gSCOPE_qtLib;
using AxgSCOPE_qtLib;

// ReSharper disable once CheckNamespace

namespace Bravofen.GScope.WinForms
{
    /// <summary>
    /// Use this control to visualize data as bar charts.
    /// </summary>
    public class VectorScope : Bravofen.GScope.WinForms.GScopeControl
    {
        /// <summary>
        /// Fixed at design time: the setter goes through SetDesignTimeOnlyProperty, and Register
        /// and CreateSDI read it to choose the scope module layout.
        /// </summary>
        private Bravofen.GScope.Common.VectorScope.UIConfiguration _uiConfiguration;
        private UInt32 _samplingRate;
        private UInt32 _vectorSize;
        private Int32 _offsetSamples;
        /// <summary>
        /// Plot layout; each plot lists the channels it shows, and every channel number from 0 up
        /// must appear in exactly one plot, as GetAxesConfig checks.
        /// </summary>
        private IList<Bravofen.GScope.Common.VectorScope.PlotConfiguration> _plots;

        /// <summary>
        /// The event is raised whenever the UI arrangement of the control changes.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler ArrangementChanged;
        protected virtual void OnArrangementChanged()
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null reference.
            var handler = ArrangementChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The event is raised whenever the UI group's displayed time (i.e. amount of data or number of vectors) changes.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler DisplayedTimeChanged;
        protected virtual void OnDisplayedTimeChanged()
        {
            var handler = DisplayedTimeChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The event is raised whenever the UI for a subsystem's amplitude scaling changes.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler PlotScalingChanged;
        protected virtual void OnPlotScalingChanged()
        {
            var handler = PlotScalingChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The event is raised whenever the UI for a subsystem's plot type changes.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler PlotTypesChanged;
        protected virtual void OnPlotTypesChanged()
        {
            var handler = PlotTypesChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The event is raised whenever the UI for a subsystem's plot name changes.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler PlotNamesChanged;
        protected virtual void OnPlotNamesChanged()
        {
            var handler = PlotNamesChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The event is raised whenever the UI for a subsystem's plot's data color changes.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler PlotDataColorsChanged;
        protected virtual void OnPlotDataColorsChanged()
        {
            var handler = PlotDataColorsChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The event is raised whenever the UI for a subsystem's plot's background color changes.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler PlotPaperColorsChanged;
        protected virtual void OnPlotPaperColorsChanged()
        {
            var handler = PlotPaperColorsChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// The event is raised whenever the UI for a subsystem's plot's gridline colors change.
        /// </summary>
        /// <remarks>
        /// Note that this event may be raised also on initialization and in this case, 
        /// is raised after all controls have been initialized.
        /// </remarks>
        public event EventHandler PlotGridColorsChanged;
        protected virtual void OnPlotGridColorsChanged()
        {
            var handler = PlotGridColorsChanged;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Gets or sets a value indicating the graphical representation of the control's user interface to use.
        /// </summary>
        /// <exception cref="System.InvalidOperationException">
        /// The assignment on an initialized control object is not supported.
        /// </exception>
        [Category("g.SCOPE")]
        [Description("The graphical representation of the control's user interface to use.")]
        public Bravofen.GScope.Common.VectorScope.UIConfiguration UIConfiguration
        {
            get
            {
                return this._uiConfiguration;
            }

            set
            {
                // Assigning after initialization throws, because the SDI and scope module were
                // already created with the previous layout.
                this.SetDesignTimeOnlyProperty(ref this._uiConfiguration, value);
            }
        }

        /// <summary>
        /// Gets or sets the sampling rate of the incoming signals in Hz.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The assigned value is zero.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// The update operation has failed and therefore the supplied parameters haven't been updated.
        /// </exception>
        [Category("g.SCOPE")]
        [Description("The sampling rate of the incoming signals in Hz.")]
        public UInt32 SamplingRate
        {
            get
            {
                return this._samplingRate;
            }

            set
            {
                // All four layout properties go through Update, so a rejected value leaves every
                // field unchanged and the SDI still consistent.
                this.Update(value, this._vectorSize, this._offsetSamples, this._plots);
            }
        }

        /// <summary>
        /// Gets or sets the number of samples each plot displays for each channel.
        /// </summary>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// The assigned value is zero.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// The update operation has failed and therefore the supplied parameters haven't been updated.
        /// </exception>
        [Category("g.SCOPE")]
        [Description("The number of samples each plot displays for each channel.")]
        public UInt32 VectorSize
        {
            get
            {
                return this._vectorSize;
            }

            set
            {
                this.Update(this._samplingRate, value, this._offsetSamples, this._plots);
            }
        }

        /// <summary>
        /// Gets or sets the sample position of the vertical zero line.
        /// </summary>
        /// <exception cref="System.ArgumentException">
        /// The update operation has failed and therefore the supplied parameters haven't been updated.
        /// </exception>
        [Category("g.SCOPE")]
        [Description("The sample position of the vertical zero line.")]
        public Int32 OffsetSamples
        {
            get
            {
                return this._offsetSamples;
            }

            set
            {
                this.Update(this._samplingRate, this._vectorSize, value, this._plots);
            }
        }


        /// <summary>
        /// Gets or sets the plot configurations.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)] 
        public IList<Bravofen.GScope.Common.VectorScope.PlotConfiguration> Plots
        {
            get
            {
                return this._plots;
            }

            set
            {
                this.Update(this._samplingRate, this._vectorSize, this._offsetSamples, value);
            }
        }

        /// <summary>
        /// Gets the total number of channels.
        /// </summary>
        public UInt32 TotalChannelCount
        {
            get
            {
                // Counts channels across all plots; with the default layout of 8 plots of 3
                // channels this gives 24.
                return (UInt32)this._plots.Sum(x => x.Channels.Count);
            }
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="VectorScope"/> class.
        /// </summary>
        public VectorScope()
        {
            // Defaults give one second per vector: 256 samples at 256 Hz.
            this._uiConfiguration = Bravofen.GScope.Common.VectorScope.UIConfiguration.SimulinkEP;
            this._samplingRate = 256;
            this._vectorSize = this._samplingRate;
            this._offsetSamples = 0;

            this._plots = new List<Bravofen.GScope.Common.VectorScope.PlotConfiguration>();
            // Default layout: 8 plots of 3 channels with consecutive numbers, so plot i holds
            // channels 3i, 3i+1 and 3i+2 (plot 2 holds 6, 7, 8); the first two show data and the
            // third shows significance.
            for (var i = 0; i < 8; i++)
            {
                this._plots.Add(new Bravofen.GScope.Common.VectorScope.PlotConfiguration());
                this._plots[i].Channels = new[]
                {
                    new Bravofen.GScope.Common.VectorScope.ChannelConfiguration((uint)(i * 3), Bravofen.GScope.Common.DataDisplayType.DataMinMax), 
                    new Bravofen.GScope.Common.VectorScope.ChannelConfiguration((uint)(i * 3 + 1), Bravofen.GScope.Common.DataDisplayType.DataMinMax), 
                    new Bravofen.GScope.Common.VectorScope.ChannelConfiguration((uint)(i * 3 + 2), Bravofen.GScope.Common.DataDisplayType.SignificanceMinMax)
                };
            }
        }


        /// <summary>
        /// Creates the scope module.
        /// </summary>
        /// <returns>
        /// The newly created scope module instance or null if, for example, this operation isn't supported.
        /// </returns>
        protected override object CreateScopeModule()
        {
            // The scope module is created through its coclass interface, which names the coclass.
            return new gSCOPE_qtLib.VectorScope();
        }

        /// <summary>
        /// Creates the SDI.
        /// </summary>
        /// <returns>The newly created SDI instance.</returns>
        protected override SDInet.SDInet CreateSDI()
        {
            try
            {
                // Get axes config and component display types from UI order
                int[] axesConfig;
                Bravofen.GScope.Common.DataDisplayType[] channelDisplayTypes;
                // Validates the plot layout and flattens it into per-channel arrays; an invalid
                // layout throws before any SDI is created.
                this.GetAxesConfig(this._plots, out axesConfig, out channelDisplayTypes);

                // The channel count passed is axesConfig.Length, which equals the total channel
                // count because GetAxesConfig requires channel numbers 0 to n-1 with no gaps.
                return VectorScope_SDInet.CreateVectorScope_SDI(this.SubsysId, this.UniqueId, (Int32)this.ProcessId, (Int32)this.DestinationId, 
                    this._uiConfiguration, "", "", axesConfig.Length, (Int32)this._samplingRate, (Int32)this._vectorSize, this._offsetSamples, 
                    this._plots.Count, axesConfig, channelDisplayTypes);
            }
            catch (ArgumentOutOfRangeException ex)
            {
                // Both layout errors are wrapped into one general exception, keeping the original
                // as the inner exception.
                throw new Exception("The SDI cannot be created.", ex);
            }
            catch (ArgumentException ex)
            {
                throw new Exception("The SDI cannot be created.", ex);
            }
        }

        /// <summary>
        /// Gets the SDI of the underlying scope module.
        /// </summary>
        /// <returns>The SDI of the underlying scope module.</returns>
        protected new VectorScope_SDInet GetSDI()
        {
            // Returns null if the base SDI is not a VectorScope_SDInet, so later calls on it would
            // throw a NullReferenceException.
            return base.GetSDI() as VectorScope_SDInet;
        }

        /// <summary>
        /// Gets the underlying scope module.
        /// </summary>
        /// <returns>The underlying scope module.</returns>
        protected new gSCOPE_qtLib.VectorScope GetScopeModule()
        {
            return base.GetScopeModule() as gSCOPE_qtLib.VectorScope;
        }

        /// <summary>
        /// Registers the scope module.
        /// </summary>
        /// <param name="dataFetcher">
        /// The data fetcher instance.
        /// </param>
        /// <param name="scopeModule">
        /// The scope module to register.
        /// </param>
        protected override void Register(gSCOPE_qtLib.DataFetcher dataFetcher, object scopeModule)
        {
            Bravofen.GScope.Common.COM.InvokeCOM(() =>
            {
                // The UI configuration is passed as its integer value to the COM registration.
                dataFetcher.COMregisterScopeModuleVS((gSCOPE_qtLib.VectorScope)scopeModule, (int)this.UIConfiguration);
            });
        }

        /// <summary>
        /// Sets the drawing module root item.
        /// </summary>
        /// <param name="drawingModule">The drawing module that will get the root item set.</param>
        /// <param name="scopeModule">The scope module to set as the drawing module's root item.</param>
        protected override void SetDrawingModuleRootItem(AxScopeDrawingModuleImpl drawingModule, object scopeModule)
        {
            Bravofen.GScope.Common.COM.InvokeCOM(() =>
            {          
                drawingModule.COMsetRootItemVS((gSCOPE_qtLib.VectorScope)scopeModule);
            });
        }

        /// <summary>
        /// Updates the SDI and control with the specified parameters.
        /// </summary>
        /// <param name="samplingRate">
        /// The sampling rate of the incoming signals in Hz.
        /// </param>
        /// <param name="vectorSize">
        /// The number of samples each plot displays for each channel.
        /// </param>
        /// <param name="offsetSamples">
        /// The sample position of the vertical zero line.
        /// </param>
        /// <param name="plots">
        /// The axes to display.
        /// </param>
        /// <exception cref="System.ArgumentOutOfRangeException">
        /// <paramref name="samplingRate"/>, or <paramref name="vectorSize"/> is zero.
        /// </exception>
        /// <exception cref="System.ArgumentNullException">
        /// <paramref name="plots"/> is null.
        /// </exception>
        /// <exception cref="System.ArgumentException">
        /// The update operation has failed and therefore the supplied parameters haven't been updated.
        /// </exception>
        public void Update(UInt32 samplingRate, UInt32 vectorSize, Int32 offsetSamples, IList<Bravofen.GScope.Common.VectorScope.PlotConfiguration> plots)
        {
            // Check arguments.
            if (samplingRate <= 0)
            {
                // The comparison is a zero check because the values are unsigned.
                throw new ArgumentOutOfRangeException("SamplingRate", samplingRate, "Value must be greater than zero.");
            }

            if (vectorSize <= 0)
            {
                throw new ArgumentOutOfRangeException("VectorSize", vectorSize, "Value must be greater than zero.");
            }

            if (plots == null)
            {
                throw new ArgumentNullException("Plots");
            }

            // Create new config within the SDI if the control has already been initialized.
            if (this.Initialized)
            {
                try
                {
                    // Get axes config and component display types from UI order
                    int[] axesConfig;
                    Bravofen.GScope.Common.DataDisplayType[] channelDisplayTypes;
                    // Validation runs before the SDI call, so a layout with duplicate or missing
                    // channels never reaches the SDI.
                    this.GetAxesConfig(plots, out axesConfig, out channelDisplayTypes);

                    // We have to do an actual resizing of everything depending on the signal, so this must be done within the SDI.
                    this.GetSDI().UpdateVectorScope_SDI(axesConfig.Length, (int)samplingRate, (int)vectorSize, plots.Count, offsetSamples, axesConfig, channelDisplayTypes);
                }
                catch (Exception ex)
                {
                    // Any failure, including layout validation, is rethrown as ArgumentException;
                    // only the message is kept, not the inner exception.
                    throw new ArgumentException(ex.Message);
                }
            }

            // Remember parameters.
            this._samplingRate = samplingRate;
            this._vectorSize = vectorSize;
            this._offsetSamples = offsetSamples;
            this._plots = plots;
        }

        /// <summary>
        /// Sets a single float vector of new data that will be used to payload all subsystem's graphs.
        /// </summary>
        /// <param name="time">
        /// The timestamp in seconds.
        /// </param>
        /// <param name="data">
        /// The vector of new data values. The length of the array must be equal to the number of channels within the control.
        /// </param>
        /// <param name="updateChannel">
        /// The channels that get a data update indicated by nonzero values.
        /// </param>
        /// <exception cref="System.ArgumentException">The specified data array has an invalid length.</exception>
        public void SetData(float time, float[,] data, int[] updateChannel)
        {
            // Data goes straight to the SDI, which checks the array length against the channel
            // count and returns null before initialization.
            this.GetSDI().SetData(time, data, updateChannel);
        }
        public void SetData(float time, float[] data, int[] updateChannel)
        {
            this.GetSDI().SetData(time, data, updateChannel);
        }
        public void SetData(float time, double[,] data, int[] updateChannel)
        {
            this.GetSDI().SetData(time, data, updateChannel);
        }
        public void SetData(float time, double[] data, int[] updateChannel)
        {
            this.GetSDI().SetData(time, data, updateChannel);
        }


        /// <summary>
        /// Shows the channel configuration dialog.
        /// </summary>
        /// <exception cref="System.NotSupportedException">The underlying scope module doesn't support this operation.</exception>
        public void ShowChannelConfigurationDialog()
        {
            try
            {
                Bravofen.GScope.Common.COM.InvokeCOM(() =>
                {
                    this.GetScopeModule().COMshowChannelDialog();
                });
            }
            catch (Bravofen.GScope.Common.GScopeCOMException ex)
            {
                // A COM failure is reported as NotSupportedException, with the message kept and
                // the COM exception dropped.
                throw new NotSupportedException(ex.Message);
            }
        }

        /// <summary>
        /// Shows the display arrangement dialog.
        /// </summary>
        /// <exception cref="System.NotSupportedException">The underlying scope module doesn't support this operation.</exception>
        public void ShowArrangementDialog()
        {
            try
            {
                Bravofen.GScope.Common.COM.InvokeCOM(() =>
                {
                    this.GetScopeModule().COMshowArrangementDialog();
                });
            }
            catch (Bravofen.GScope.Common.GScopeCOMException ex)
            {
                throw new NotSupportedException(ex.Message);
            }
        }

        /// <summary>
        /// Shows the color settings dialog.
        /// </summary>
        /// <exception cref="System.NotSupportedException">The underlying scope module doesn't support this operation.</exception>
        public void ShowColorSettingsDialog()
        {
            try
            {
                Bravofen.GScope.Common.COM.InvokeCOM(() =>
                {
                    this.GetScopeModule().COMshowColorDialog();
                });
            }
            catch (Bravofen.GScope.Common.GScopeCOMException ex)
            {
                throw new NotSupportedException(ex.Message);
            }
        }

        /// <summary>
        /// Automatically scales the vertical axis of the plots.
        /// </summary>
        /// <param name="autoScaleMode">
        /// The scaling mode to use.
        /// </param>
        /// <exception cref="System.ArgumentException">
        /// <paramref name="autoScaleMode"/> is not supported.
        /// </exception>
        public void AutoScale(Bravofen.GScope.Common.VectorScope.AutoScaleMode autoScaleMode)
        {
            switch (autoScaleMode)
            {
                case Bravofen.GScope.Common.VectorScope.AutoScaleMode.Global:
                {
                    Bravofen.GScope.Common.COM.InvokeCOM(() =>
                    {
                        this.GetScopeModule().COMautoscaleGlobal();
                    });
                    break;
                }
                case Bravofen.GScope.Common.VectorScope.AutoScaleMode.Individual:
                {
                    Bravofen.GScope.Common.COM.InvokeCOM(() =>
                    {
                        this.GetScopeModule().COMautoscaleIndividual();
                    });
                    break;
                }
                default:
                {
                    // Only Global and Individual are mapped to COM calls; any other enum value is
                    // rejected.
                    throw new ArgumentException("Specified auto scale mode is not supported.", "autoScaleMode");
                }
            }
        }

        /// <summary>
        /// Sets the common amplitude scale.
        /// </summary>
        /// <param name="generalAmplitudeScaling">
        /// The predefined amplitude scaling factor.
        /// </param>
        /// <param name="generalAmplitudeOffset">
        /// The predefined amplitude scaling offset.
        /// </param>
        public void SetGeneralAmplitudeScaling(string generalAmplitudeScaling, string generalAmplitudeOffset)
        {
            Bravofen.GScope.Common.COM.InvokeCOM(() =>
            {
                this.GetScopeModule().COMsetGeneralAmplitudeScaling(generalAmplitudeScaling, generalAmplitudeOffset);
            });
        }

        /// <summary>
        /// Sets the amplitude scaling for each individual plot.
        /// </summary>
        /// <param name="amplitudeScaling">
        /// The plots to change and their new amplitude scaling and offset values.
        /// </param>
        /// <returns>
        /// The new amplitude scaling of the plots. 
        /// This value may be different from the values specified as the scope module may restrict them.
        /// </returns>
        public IDictionary<uint, Tuple<double, double>> SetAmplitudeScaling(IDictionary<uint, Tuple<double, double>> amplitudeScaling)
        {
            // Check arguments.
            if (amplitudeScaling == null)
            {
                throw new ArgumentNullException("amplitudeScaling");
            }

            if (amplitudeScaling.Count == 0)
            {
                throw new ArgumentException("No plots specified.", "amplitudeScaling");
            }

            // Every index is checked before anything is packed, so a bad key never leads to a
            // partial COM call.
            if (amplitudeScaling.Keys.Any(x => x >= this.Plots.Count))
            {
                throw new ArgumentOutOfRangeException("amplitudeScaling", "At least one of the specified plot indices to select exceeds the number of available plots.");
            }

            // Get plot and amplitude scaling/offset values as byte[].
            var plotIndices = new byte[amplitudeScaling.Count * 4]; // UInt32
            var scalings = new byte[amplitudeScaling.Count * 8]; // Double
            var offsets = new byte[amplitudeScaling.Count * 8]; // Double
            // i keeps the three buffers aligned to the dictionary's enumeration order, so index,
            // scaling and offset for one plot share the same slot.
            var i = 0;

            foreach (var entry in amplitudeScaling)
            {
                var plot = entry.Key;
                var scaling = entry.Value.Item1;
                var offset = entry.Value.Item2;

                if (plot >= this.Plots.Count)
                {
                    throw new ArgumentOutOfRangeException("amplitudeScaling", "At least one of the specified plot indices exceeds the number of available plots.");
                }

                // BitConverter uses the machine's byte order, which the native side reads
                // directly.
                Array.Copy(BitConverter.GetBytes(plot), 0, plotIndices, i * 4, 4);
                Array.Copy(BitConverter.GetBytes(scaling), 0, scalings, i * 8, 8);
                Array.Copy(BitConverter.GetBytes(offset), 0, offsets, i * 8, 8);

                i++;
            }

            // Set.
            Bravofen.GScope.Common.COM.InvokeCOM(() =>
            {
                this.GetScopeModule().COMsetAmplitudeScaling((uint)amplitudeScaling.Count, plotIndices, scalings, offsets);
            });

            // Get new plot amplitude scaling and return.
            return this.GetAmplitudeScaling(amplitudeScaling.Keys.ToArray());
        }

        /// <summary>
        /// Gets the amplitude scaling of the requested plots.
        /// </summary>
        /// <param name="plots">
        /// The plots to retrieve the amplitude scaling for, or leave empty to get it for all plots.
        /// </param>
        /// <returns>
        /// The requested amplitude scaling of the requested plots.
        /// </returns>
        public IDictionary<uint, Tuple<double, double>> GetAmplitudeScaling(params uint[] plots)
        {
            // A null or empty request expands to all plots, 0 to Plots.Count-1.
            if (plots == null || plots.Length == 0)
            {
                plots = Enumerable.Range(0, this.Plots.Count).Select(x => (uint)x).ToArray();
            }

            if (plots.Any(x => x >= this.Plots.Count))
            {
                throw new ArgumentOutOfRangeException("plots", "At least one of the specified plot indices to select exceeds the number of available plots.");
            }

            // Indices are packed as consecutive UInt32 values in the same layout as
            // SetAmplitudeScaling.
            var plotIndices = plots.GetBytes(); // UInt32
            var scalings = Bravofen.GScope.Common.COM.InvokeCOM(() =>
                {
                    // Scalings and offsets come back as packed doubles in request order, so entry
                    // i starts at byte i*8.
                    return this.GetScopeModule().COMgetAmplitudeVScaling((uint)plots.Length, plotIndices); // This is double[]
                });
            var offsets = Bravofen.GScope.Common.COM.InvokeCOM(() =>
                {
                    return this.GetScopeModule().COMgetAmplitudeOffset((uint)plots.Length, plotIndices); // This is double[]
                });

            var amplitudeScaling = new Dictionary<uint, Tuple<double, double>>();
            for (var i = 0; i < plots.Length; i++)
            {
                // Dictionary.Add throws if the same plot index is requested twice.
                amplitudeScaling.Add(plots[i], Tuple.Create(BitConverter.ToDouble(scalings, i * 8), BitConverter.ToDouble(offsets, i * 8)));
            }

            return amplitudeScaling;
        }


        /// <summary>
        /// Sets the plot name of the specified plot.
        /// </summary>
        /// <param name="plot">
        /// The plot to set the name for.
        /// </param>
        /// <param name="name">
        /// The name(s) of the plot.
        /// </param>
        public void SetPlotName(UInt32 plot, params string[] name)
        {
            Bravofen.GScope.Common.COM.InvokeCOM(() =>
            {
                // One plot can have several names; GetPlotNames returns them as a per-plot array.
                this.GetScopeModule().COMsetAxisName(plot, name);
            });
        }

        /// <summary>
        /// Sets the plot names for each individual channel of several plots.
        /// </summary>
        /// <param name="plotNames">
        /// The plots to change and their new plot names.
        /// </param>
        public void SetPlotNames(IDictionary<uint, string[]> plotNames)
        {
            // Each plot is sent in its own COM call, so a failure partway leaves the earlier plots
            // renamed.
            foreach(var plot in plotNames.Keys)
            {
                this.SetPlotName(plot, plotNames[plot]);
            }
        }

        /// <summary>
        /// Gets the plot names of the requested plots.
        /// </summary>
        /// <param name="plots">
        /// The plots to get the plot names for, or leave empty to get it for all plots.
        /// </param>
        /// <returns>
        /// The requested plot names of the requested plots where each plot's channel can have different names assigned.
        /// </returns>
        public IDictionary<uint, string[]> GetPlotNames(params UInt32[] plots)
        {
            if (plots == null || plots.Length == 0)
            {
                plots = Enumerable.Range(0, this.Plots.Count).Select(x => (uint)x).ToArray();
            }

            if (plots.Any(x => x >= this.Plots.Count))
            {
                throw new ArgumentOutOfRangeException("plots", "At least one of the specified plot indices to select exceeds the number of available plots.");
            }

            byte[] plotIndices = plots.GetBytes();    // UInt32
            // Filled in by the COM call with one UInt32 per requested plot giving how many names
            // that plot has.
            byte[] entriesPerPlotNative = new byte[0];   // UInt32

            var plotNames = Bravofen.GScope.Common.COM.InvokeCOM(() =>
                {
                    return this.GetScopeModule().COMgetAxisName((uint)plots.Length, plotIndices, ref entriesPerPlotNative);
                });
            var entriesPerPlot = entriesPerPlotNative.ToTypedArray<uint>();
            var plotNamesDict = new Dictionary<uint, string[]>();

            // The names come back as one flat list; offset walks through it. With counts {2,1},
            // plot A gets names 0 and 1 and plot B gets name 2.
            uint offset = 0;
            // The loop is bounded by the counts the COM call returns, which pair up with plots by
            // position.
            for (int i = 0; i < entriesPerPlot.Length; i++)
            {
                plotNamesDict.Add(plots[i], plotNames.Skip((int)offset).Take((int)entriesPerPlot[i]).ToArray());
                offset += entriesPerPlot[i];
            }

            return plotNamesDict;
        }

        /// <summary>
        /// Sets the plot types of the specified plots.
        /// </summary>
        /// <param name="plotTypes">
        /// The plots to change and their new plot types.
        /// </param>
        public void SetPlotTypes(IDictionary<uint, Bravofen.GScope.Common.ChannelType> plotTypes)
        {
            // Check arguments.
            if (plotTypes == null)
            {
                throw new ArgumentNullException("plotTypes");
            }

            if (plotTypes.Count == 0)
            {
                throw new ArgumentException("No plot types specified.", "plotTypes");
            }

            if (plotTypes.Keys.Any(x => x >= this.Plots.Count))
            {
                throw new ArgumentOutOfRangeException("plotTypes", "At least one of the specified plot indices to select exceeds the number of available plots.");
            }

            // Get plot and channel types as byte[].
            var plotIndices = plotTypes.Keys.ToArray().GetBytes(); // UInt32
            // Each ChannelType is sent as its Int32 value, 4 bytes per plot, in the same order as
            // the keys.
            var plotTypesNative = plotTypes.Values.Select(x => Convert.ToInt32(x)).ToArray().GetBytes(); // Int32

            // Set.
            Bravofen.GScope.Common.COM.InvokeCOM(() =>
            {
                this.GetScopeModule().COMsetAxisType((uint)plotTypes.Count, plotIndices, plotTypesNative);
            });
        }

        /// <summary>
        /// Gets the plot types of the requested plots.
        /// </summary>
        /// <param name="plots">
        /// The plots to retrieve the plot types for, or leave empty to get it for all plots.
        /// </param>
        /// <returns>
        /// The requested plot types of the requested plots.
        /// </returns>
        public IDictionary<uint, Bravofen.GScope.Common.ChannelType> GetPlotTypes(params uint[] plots)
        {
            if (plots == null || plots.Length == 0)
            {
                plots = Enumerable.Range(0, this.Plots.Count).Select(x => (uint)x).ToArray();
            }

            if (plots.Any(x => x >= this.Plots.Count))
            {
                throw new ArgumentOutOfRangeException("plots", "At least one of the specified plot indices to select exceeds the number of available plots.");
            }

            var plotIndices = plots.GetBytes(); // UInt32
            var plotTypesNative = Bravofen.GScope.Common.COM.InvokeCOM(() =>
                {
                    return this.GetScopeModule().COMgetAxisType((uint)plots.Length, plotIndices); // Int32
                });

            var plotTypes = new Dictionary<uint, Bravofen.GScope.Common.ChannelType>();
            for (var i = 0; i < plots.Length; i++)
            {
                // Each type is read back as a 4-byte Int32 at offset i*4 and cast to ChannelType
                // without checking its range.
                plotTypes.Add(plots[i], (Bravofen.GScope.Common.ChannelType)BitConverter.ToInt32(plotTypesNative, i * Marshal.SizeOf(typeof(Int32))));
            }

            return plotTypes;
        }


        /// <summary>
        /// Sets the underlying montage object.
        /// </summary>
        /// <param name="montage">The montage.</param>
        /// <exception cref="System.ArgumentException">The specified montage object has an invalid format.</exception>
        public void SetMontage(Bravofen.GScope.Common.Montage montage)
        {
          Bravofen.GScope.Common.COM.InvokeCOM(() =>
              {
                  // The montage's underlying COM object is passed straight to the module; a null
                  // montage throws here.
                  this.GetScopeModule().COMsetMontage(montage.GetUnderlyingCOMObject());
              });
        }


        /// <summary>
        /// The handlers below forward COM scope-module events to the matching .NET events; the
        /// scopeModule argument is not used.
        /// </summary>
        private void VectorScope_COMarrangementChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnArrangementChanged();
        }

        private void VectorScope_COMdisplayedTimeChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnDisplayedTimeChanged();
        }

        private void VectorScope_COMchannelScalingChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnPlotScalingChanged();
        }

        private void VectorScope_COMchannelTypeChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnPlotTypesChanged();
        }

        private void VectorScope_COMchannelNameChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnPlotNamesChanged();
        }

        private void VectorScope_COMdataColorChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnPlotDataColorsChanged();
        }

        private void VectorScope_COMpaperColorChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnPlotPaperColorsChanged();
        }

        private void VectorScope_COMgridColorChanged(gSCOPE_qtLib.VectorScope scopeModule)
        {
            this.OnPlotGridColorsChanged();
        }


        /// <summary>
        /// Turns the plot list into two arrays indexed by channel number: axesConfig[c] is the plot
        /// index of channel c, and channelDisplayTypes[c] is its display type. Channel numbers must
        /// form exactly 0 to n-1, each in one plot.
        /// </summary>
        private void GetAxesConfig(IList<Bravofen.GScope.Common.VectorScope.PlotConfiguration> plots, out int[] axesConfig, out Bravofen.GScope.Common.DataDisplayType[] channelDisplayTypes)
        {
            // Check assignment of channels to plots and collect channel display types.
            var channelPlotAssignment = new Dictionary<uint, int>();
            var channelDisplayTypesDict = new Dictionary<uint, Bravofen.GScope.Common.DataDisplayType>();
            for (var plotIndex = 0; plotIndex < plots.Count; plotIndex++)
            {
                // Check if any channel has already been assigned to a plot.
                foreach (var channel in plots[plotIndex].Channels)
                {
                    if (channel.ChannelNumber < 0)
                    {
                        // The error message formats the channel object itself, not its number.
                        throw new ArgumentOutOfRangeException(string.Format("An invalid channel number ({0}) has been assigned to plot {1}.", channel, plotIndex));
                    }

                    // A channel listed in two plots would make its plot assignment ambiguous, so
                    // the layout is rejected.
                    if (channelPlotAssignment.ContainsKey(channel.ChannelNumber))
                    {
                        throw new ArgumentException(string.Format("Channel {0} has been assigned to more than one plot.", channel), "Plots");
                    }

                    // If not, remember plot to channel assignment and the channel display type.
                    channelPlotAssignment[channel.ChannelNumber] = plotIndex;
                    channelDisplayTypesDict[channel.ChannelNumber] = channel.DisplayType;
                }
            }

            // Store assignment dictionary as array indexed by channel number.
            axesConfig = new int[channelPlotAssignment.Count];
            channelDisplayTypes = new Bravofen.GScope.Common.DataDisplayType[channelPlotAssignment.Count];
            foreach (var channelNumber in channelPlotAssignment.Keys)
            {
                // Check if all channels have been assigned correctly
                if ((channelNumber > 0) && !channelPlotAssignment.ContainsKey(channelNumber - 1))
                {
                    throw new ArgumentException(string.Format("Channel {0} has no plot assigned. Each incoming channel must be assigned to exactly one plot.", channelNumber - 1));
                }

                axesConfig[channelNumber] = channelPlotAssignment[channelNumber];
                channelDisplayTypes[channelNumber] = channelDisplayTypesDict[channelNumber];
            }
        }
    }
}
