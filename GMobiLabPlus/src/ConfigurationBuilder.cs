using System;
using FendaRel;
using System.Drawing;

namespace GMobiLabPlus{
    /// <summary>
    /// Builds a unit's default configuration with the eight digital I/O colours; the private
    /// constructor means no instance is ever made.
    /// </summary>
    class ConfigurationBuilder{
        /// <summary>
        /// Colour at each index goes with one digital line; Blue appears at both the fourth and the
        /// eighth entry.
        /// </summary>
        private static Color[] m_DigitalIOColors = 
                                                    { 
                                                        Color.Red,
                                                        Color.Yellow,
                                                        Color.Green,
                                                        Color.Blue,
                                                        Color.DarkMagenta,
                                                        Color.Cyan,
                                                        Color.DarkOrange,
                                                        Color.Blue
                                                    };

        private ConfigurationBuilder(){
        }

        /// <summary>
        /// The configuration a newly selected unit starts with: all its channels at its rate, no
        /// notch, test signal or SD card streaming, and its eight digital lines (DigitalIOIndexDescription)
        /// off, as inputs, each in its colour.
        /// </summary>
        public static GMobiLabPlusConfiguration CreateDefaultConfiguration(DeviceEntry entry){
            GMobiLabPlusConfiguration configuration = new GMobiLabPlusConfiguration();
            configuration.DeviceConfiguration = entry.Info;
            configuration.Port = entry.Port;
            configuration.PortSelected = true;
            configuration.SampleFrequency = entry.Info.ChannelProperties[0].SampleRate;
            foreach (ChannelProperties channel in entry.Info.ChannelProperties){
                configuration.SelectedChannels.Add((ChannelProperties)channel.Clone());
                configuration.NotchSettings.Add(-1);
            }
            foreach (DigitalIOIndexDescription line in Enum.GetValues(typeof(DigitalIOIndexDescription))){
                AsynchronSignalDescription description = new AsynchronSignalDescription();
                description.Name = line.ToString();
                description.Description = "";
                description.ChannelNumber = (int)line + 1;
                description.Color = m_DigitalIOColors[(int)line].ToArgb();
                description.Direction = DigitalIODirection.In;
                description.Edge = EdgeDetection.RaisingFallingEdge;
                description.SourceDevice = new AsynchronSignalSourceDescription();
                description.SourceDevice.DeviceSerial = entry.Info.SerialNumber;
                description.SourceDevice.SourceType = AsynchronSignalSourceType.DigitalIO;
                configuration.DigitalIOSettings.Add(description);
            }
            return configuration;
        }
    }
}
