/*
 * Connects a device calibration form to the G.Nautilus component. PreShow copies each configured
 * device's basic configuration into the form, sizes the dialog to the form, and wires every device
 * control's read, set, reset and calibrate callbacks to methods of this class. Each callback sends
 * its call to the single device returned by TargetComponent.GetDevice(). When a DeviceException
 * occurs, the callback rethrows that exception's inner exception. Each device's current
 * calibration values are read only the first time its control is selected, and PreShow selects the
 * first control at once. FormClosed removes the selection handler.
 */
using FendaRel;
using Bravofen.Devices;
using System;
using System.Collections.Generic;
using DeviceException = FendaRel.DeviceException;

namespace GNautilusComponent
{
    public class CalibrationDialog : global::Alsabex.Utils.GComponentFormAdapter<Bravofen.Devices.CalibrationDialog, GNautilusComponent, ComponentConfiguration>
    {
        /// <summary>
        /// Maps a serial number to whether its calibration values have been read into the form
        /// since the last PreShow.
        /// </summary>
        private Dictionary<string, bool> _initialReadPerformed;

        private System.ComponentModel.IContainer components = null;

        public CalibrationDialog()
        {
            this.InitializeComponent();
        }

        public override void PreShow()
        {
            base.PreShow();
            // This dictionary is rebuilt on every PreShow, so each time the dialog is shown, a
            // control reads from the device again on its first selection.
            _initialReadPerformed = new Dictionary<string, bool>();
            
            DeviceConfiguration[] _deviceConfigs = new DeviceConfiguration[base.TargetConfiguration.DeviceConfiguration.Count];
            for (int i = 0; i < _deviceConfigs.Length; i++)
            {
                _deviceConfigs[i] = base.TargetConfiguration.DeviceConfiguration[i].BasicConfiguration;
                // Dictionary.Add throws ArgumentException if two configurations share a serial
                // number.
                _initialReadPerformed.Add(_deviceConfigs[i].SerialNumber, false);
            }

            // The form is undocked while its configurations are set and its PreferredSize is
            // copied to ClientSize, then docked again so it fills the resized dialog.
            base.TargetForm.Dock = System.Windows.Forms.DockStyle.None;
            base.TargetForm.DeviceConfigurations = _deviceConfigs;
            base.ClientSize = base.TargetForm.PreferredSize;
            base.TargetForm.Dock = System.Windows.Forms.DockStyle.Fill;

            // The form has one control per configuration, at the same index, and each control gets
            // the same four callbacks.
            for (int i = 0; i < base.TargetForm.DeviceConfigurations.Length; i++)
            {
                base.TargetForm[i].ReadFactorySettingsFromDevice        = TargetForm_ReadFactorySettingsFromDevice;
                base.TargetForm[i].ReadCalibrationValuesFromDevice      = TargetForm_ReadCalibrationValuesFromDevice;
                base.TargetForm[i].SetCalibrationValuesOnDevice         = TargetForm_SetCalibrationValuesOnDevice;
                
                base.TargetForm[i].CalibrateDevice                      = TargetForm_CalibrateDevice;
            }
            
            base.TargetForm.CalibrationControlSelected += new Bravofen.Devices.CalibrationDialog.CalibrationControlSelectedEventHandler(TargetForm_CalibrationControlSelected);
            // Calling the handler directly loads the values for the first device, which no
            // selection event would otherwise trigger when the dialog opens.
            TargetForm_CalibrationControlSelected(this, base.TargetForm[0]);
        }
        
        /// <summary>
        /// Reading calibration values from device delegate.
        /// </summary>
        /// <param name="deviceSerialNumber">Serial number</param>
        /// <returns>The calibration values</returns>
        private CalibrationValues TargetForm_ReadCalibrationValuesFromDevice(string deviceSerialNumber)
        {
            try 
            {
                return base.TargetComponent.GetDevice().GetScaling();
            }
            catch (DeviceException ex) 
            {
                // The caller sees the wrapped exception, not the DeviceException. Throwing the
                // inner exception again also starts its stack trace at this line.
                Exception inner = ex.InnerException; throw inner;
            }
        }

        /// <summary>
        /// Setting calibration values on device delegate.
        /// </summary>
        /// <param name="deviceSerialNumber">Serial number</param>
        /// <param name="calibrationValues">Calibration values</param>
        private void TargetForm_SetCalibrationValuesOnDevice(string deviceSerialNumber, CalibrationValues calibrationValues)
        {
            try
            {
                base.TargetComponent.GetDevice().SetScaling(calibrationValues);
            }
            catch (DeviceException ex)
            {
                Exception inner = ex.InnerException; throw inner;
            }
        }

        /// <summary>
        /// Calibrate device delegate.
        /// </summary>
        /// <param name="deviceSerialNumber">Serial number</param>
        /// <returns>The calibration values</returns>
        private CalibrationValues TargetForm_CalibrateDevice(string deviceSerialNumber)
        {
            try
            {
                return base.TargetComponent.GetDevice().Calibrate();
            }
            catch (DeviceException ex)
            {
                Exception inner = ex.InnerException; throw inner;
            }
        }

        /// <summary>
        /// Reading factory settings from device delegate.
        /// </summary>
        /// <param name="deviceSerialNumber">Serial number</param>
        /// <returns>The calibration values</returns>
        private CalibrationValues TargetForm_ReadFactorySettingsFromDevice(string deviceSerialNumber)
        {
            try
            {
                // The factory reset is applied first, and the values are then read back, so the
                // form shows what the device now holds.
                base.TargetComponent.GetDevice().ResetScaling();
                return base.TargetComponent.GetDevice().GetScaling();
            }
            catch (DeviceException ex)
            {
                Exception inner = ex.InnerException; throw inner;
            }
        }

        private void TargetForm_CalibrationControlSelected(object sender, CalibrationControl selectedControl)
        {
            string serialNumber = selectedControl.DeviceConfiguration.SerialNumber;

            // A control whose serial number was not in the configurations at PreShow is added here
            // as not yet read.
            if (!_initialReadPerformed.ContainsKey(serialNumber))
            {
                _initialReadPerformed.Add(serialNumber, false);
            }

            if (!_initialReadPerformed[serialNumber])
            {
                base.TargetForm[serialNumber].ReadCalibrationValues();
                // The flag is set only after the read returns. If the read throws, the flag stays
                // false and the next selection tries again.
                _initialReadPerformed[serialNumber] = true;
            }
        }

        private void CalibrationDialog_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // A new delegate removes the handler because delegates compare equal when they have
            // the same target and method.
            base.TargetForm.CalibrationControlSelected -= new Bravofen.Devices.CalibrationDialog.CalibrationControlSelectedEventHandler(TargetForm_CalibrationControlSelected);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// FormClosed is hooked here, so the handler removal in CalibrationDialog_FormClosed runs
        /// whenever this form closes.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.components = new System.ComponentModel.Container();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 264);
            this.ShowIcon = false;
            this.Text = "Device Calibration";
            this.Name = "CalibrationDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.CalibrationDialog_FormClosed);
            this.ResumeLayout(false);
        }
    }
}
