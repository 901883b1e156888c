/*
 * Hosts a vector scope control that shows evoked-potential frames and keeps the most recent frame
 * cached for redrawing. Configure turns the task description and per-plot channel lists into scope
 * plots, names them and sends an all-zero frame. Until Configure has run there is no cache, so
 * SetData only forwards data and stores nothing. SetData copies each incoming frame into the
 * cache, then passes it on only while the display is active and the scope is initialized. The
 * cached frame is sent again with every channel marked when the display is reactivated or the
 * scope is resized.
 */
using FendaRel;
using Bravofen.GScope.Common;
using Bravofen.GScope.Common.VectorScope;
using Bravofen.GScope.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;


namespace EPScope
{

    class EPScopeForm : GComponentForm
    {
        /// <summary>
        /// Round-trips the scope's layout as XML; a null or empty value on set is ignored, so the
        /// current layout stays.
        /// </summary>
        public string AppearanceSettings
        {
            get
            {
                return epScope.GetConfigurationXml();
            }
            set
            {
                // try to restore settings for scope
                if (!string.IsNullOrEmpty(value))
                {
                    epScope.SetConfigurationXml(value);
                }
            }
        }



        #region display activity flag
        private bool _displayActive;
        /// <summary>
        /// gets or sets a value indicating whether the display of data is to be suspended. the display is to be activated/deactivated e.g. per spreadsheet activation
        /// </summary>
        public bool DisplayActive
        {
            get { return _displayActive; }
            // Frames that arrive while inactive still reach the cache through SetData, so turning
            // the display back on shows the latest one.
            set
            {
                bool oldActive = _displayActive;
                _displayActive = value;

                // we just activated the spreadsheet and we have an existing frame int the buffer --> update display
                if (!oldActive && value && _currentFrame != null)
                {
                    SetData(_currentFramePosition, _currentFrame, Enumerable.Range(0, _currentFrame.GetLength(0)).ToList());
                }
            }
        }

        public bool DisplayVisible
        {
            get { return epScope.Visible; }
            set { epScope.Visible = value; }
        }
        #endregion

        #region most recent frame

        /// <summary>
        /// Null until Configure sizes it as TotalChannelCount rows by VectorSize columns; SetData
        /// copies into this array rather than replacing it.
        /// </summary>
        private float[,] _currentFrame;
        public float[,] CurrentFrame { get { return _currentFrame; } }

        private UInt64 _currentFramePosition;
        /// <summary>
        /// the sequence number of the first sample in the current frame
        /// </summary>
        public UInt64 CurrentFramePosition { get { return _currentFramePosition; } }
        #endregion

        public EPScopeForm()
        {
            InitializeComponent();

            _displayActive = true;
            _currentFrame = null;
            _currentFramePosition = 0;
        }


        public override void Init()
        {
            epScope.Initialize();
        }

        public void Configure(AcquisitionTaskDescription taskDescription,
                              IList<IList<Tuple<uint, FrameType>>> plotChannels,
                              IList<Int32> usedInputChannelIndices,
                              uint frameLength,
                              Int32 frameOffset)
        {
            if (taskDescription == null) throw new ArgumentNullException("taskDescription");
            if (plotChannels == null) throw new ArgumentNullException("plotChannels");
            if (usedInputChannelIndices == null) throw new ArgumentNullException("usedInputChannels");

            // Plot i takes its name from input channel usedInputChannelIndices[i], so both lists
            // must line up one to one.
            if (usedInputChannelIndices.Count != plotChannels.Count) throw new ArgumentException("The number of plots does not equal the number of used input channels.");
            if (usedInputChannelIndices.Any(x => x < 0 || x >= taskDescription.ChannelProperties.Count)) throw new ArgumentException("At least one of the specified input channel indices to use exceeds the number of available input channels.");

            uint samplingRate = (uint)taskDescription.SamplingFrequency;

            PlotConfiguration[] scopePlotConfig = new PlotConfiguration[plotChannels.Count];
            for (int i = 0; i < scopePlotConfig.Length; i++)
            {
                scopePlotConfig[i] = new PlotConfiguration();
                // Significance frames are drawn as SignificanceMinMax and every other frame type
                // as DataMinMax.
                scopePlotConfig[i].Channels = plotChannels[i].Select(x => new ChannelConfiguration(x.Item1, x.Item2 == FrameType.Significance ? DataDisplayType.SignificanceMinMax : DataDisplayType.DataMinMax)).ToList();
            }

            epScope.Update(samplingRate, frameLength, -frameOffset, scopePlotConfig);

            // finally, attach the channel names
            IDictionary<UInt32, string[]> names = epScope.GetPlotNames();
            // The keys are copied to an array first because entries in names are reassigned inside
            // the loop.
            foreach (uint plotId in names.Keys.ToArray())
            {
                // Every name array is forced to three slots; only slots 0 and 1 are filled, so
                // slot 2 is null when the array is new.
                if (names[plotId].Length != 3) { names[plotId] = new string[3]; }

                // The plot id is used directly as a list index, so plot ids must run from zero in
                // the same order as plotChannels.
                var chProps = taskDescription.ChannelProperties[usedInputChannelIndices[(int)plotId]];

                // name
                names[plotId][0] = string.Format("{0} - {1}", chProps.DeviceNumber, chProps.PhysicalChannelNumber);

                // rownName
                names[plotId][1] = string.Format("{0}", chProps.LogicalChannelNumber);

                epScope.SetPlotName(plotId, names[plotId]);
            }

            // Sending the freshly zeroed buffer clears anything the scope showed before.
            _currentFrame = new float[epScope.TotalChannelCount, epScope.VectorSize];
            _currentFramePosition = 0;
            SetData(_currentFramePosition, _currentFrame, Enumerable.Range(0, _currentFrame.GetLength(0)).ToList());
        }

        public void SetElectrodeMontage(ElectrodeMontageDefinition electrodeMontage)
        {
            // Without a montage definition, an empty Montage is applied.
            var montage = electrodeMontage != null ? Montage.Parse(electrodeMontage.ElectrodeMontage) : new Montage();
            epScope.SetMontage(montage);
        }


        /// <summary>
        /// Only while the scope is visible: Up halves the amplitude scale and Down doubles it.
        /// Returning true keeps the key from being handled further.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (DisplayVisible)
            {
                switch (keyData)
                {
                    case (Keys.Up):
                        ScaleAmplitudeRange(0.5);
                        return true;
                    case (Keys.Down):
                        ScaleAmplitudeRange(2);
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected void ScaleAmplitudeRange(double factor)
        {
            // indices of plots to clear
            IDictionary<UInt32, Tuple<double, double>> plotsAmplitudeScale = epScope.GetAmplitudeScaling();

            UInt32[] plotIds = plotsAmplitudeScale.Keys.ToArray();
            foreach (UInt32 plotId in plotIds)
            {
                // Only the first tuple value is scaled; with factor 0.5, (100, x) becomes (50, x).
                plotsAmplitudeScale[plotId] = Tuple.Create<double, double>(plotsAmplitudeScale[plotId].Item1 * factor, plotsAmplitudeScale[plotId].Item2);
            }

            epScope.SetAmplitudeScaling(plotsAmplitudeScale);
        }


        public void SetData(UInt64 frameTriggerPosition, float[,] data, IList<Int32> updatedChannels)
        {
            // A null frame changes nothing, not even the stored position.
            if (data == null) { return; }

            // store the data in the cache
            _currentFramePosition = frameTriggerPosition;
            if (_currentFrame != null)
            {
                // The copy follows row-major order over data.LongLength elements, so data must not
                // hold more elements than the cache or Array.Copy throws.
                Array.Copy(data, _currentFrame, data.LongLength);
            }

            // display is not active, so return
            if (!DisplayActive) { return; }
            if (!epScope.Initialized) { return; }

            // Builds one flag per row: with four rows and updatedChannels {0, 2}, the flags are
            // [1, 0, 1, 0]. Duplicates are harmless, but a negative or too-large index throws.
            int[] _updatedChannels = new int[data.GetLength(0)];
            Array.Clear(_updatedChannels, 0, _updatedChannels.Length);
            foreach (Int32 updatedChannel in updatedChannels)
            {
                uint chId = (uint)updatedChannel;
                _updatedChannels[chId] = 1;
            }

            // The trigger's time in seconds: position 768 at 256 Hz gives 3 s.
            float offset = (float)frameTriggerPosition / epScope.SamplingRate;
            epScope.SetData(offset, data, _updatedChannels);
        }

        /// <summary>
        /// Disposes the designer container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.epScope = new Bravofen.GScope.WinForms.VectorScope();
            this.SuspendLayout();
            // 
            // epScope
            // 
            this.epScope.DestinationId = ((uint)(0u));
            this.epScope.Dock = System.Windows.Forms.DockStyle.Fill;
            this.epScope.Location = new System.Drawing.Point(0, 0);
            this.epScope.MinimumSize = new System.Drawing.Size(300, 200);
            this.epScope.Name = "epScope";
            this.epScope.OffsetSamples = 0;
            this.epScope.SamplingRate = ((uint)(256u));
            this.epScope.Size = new System.Drawing.Size(494, 342);
            this.epScope.SubsysId = "gRecorder_EPScope_DataFetcher";
            this.epScope.TabIndex = 0;
            this.epScope.UIConfiguration = Bravofen.GScope.Common.VectorScope.UIConfiguration.RecorderEP;
            this.epScope.UniqueId = "gRecorder_EPScope";
            this.epScope.VectorSize = ((uint)(256u));
            this.epScope.Resize += new System.EventHandler(epScope_Resize);
            // 
            // EPScopeForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(494, 342);
            this.Controls.Add(this.epScope);
            this.Name = "EPScopeForm";
            this.ShowIcon = false;
            this.Text = "Evoked Potentials";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Sends the cached frame again with every channel marked so the plots redraw at the new
        /// size; before Configure there is nothing to send.
        /// </summary>
        private void epScope_Resize(object sender, EventArgs e)
        {
            if (_currentFrame != null)
            {
                SetData(_currentFramePosition, _currentFrame, Enumerable.Range(0, _currentFrame.GetLength(0)).ToList());
            }
        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private VectorScope epScope;
        #endregion
    }

}
