using System;
using System.IO;
using System.Xml.Serialization;
using Bravofen.Devices;
using Bravofen.Devices.GHiAmp;
using Bravofen.Devices.GNautilus;
using Xunit;

namespace Tests.Bravofen
{
    public class DeviceConfigurationTest
    {
        [Fact]
        public void DefaultConfigurationIsClonedAndSavedAndLoadedAsXml()
        {
            var configuration = (GHiAmpDeviceConfiguration)DeviceConfiguration.Create(DeviceTypes.gHIamp, new global::Bravofen.Version("1.2"));
            // Only channels 1 to 3 are listed. The asserts still expect 256 entries, with channels
            // 1 to 3 acquired and channel 4 unavailable.
            configuration.LoadDefaultConfiguration(new ushort[] { 1, 2, 3 });

            // The clone must be deep: changing its channel 2 must leave the original untouched.
            var clone = (GHiAmpDeviceConfiguration)configuration.Clone();
            clone.AnalogChannelsConfiguration[2].Acquire = false;
            Assert.True(configuration.AnalogChannelsConfiguration[2].Acquire);
            Assert.Equal(256, clone.AnalogChannelsConfiguration.Count);

            // The serializer works on the base type. The cast after deserializing only holds if
            // the derived type is written and read back through xsi:type.
            var serializer = new XmlSerializer(typeof(DeviceConfiguration));
            var xml = new StringWriter();
            serializer.Serialize(xml, clone);
            var loaded = (GHiAmpDeviceConfiguration)serializer.Deserialize(new StringReader(xml.ToString()));

            // These are the defaults of a gHIamp configuration.
            Assert.Equal("HA-0000.00.00", loaded.SerialNumber);
            Assert.Equal(256u, loaded.SampleRate);
            Assert.Equal("1.2", loaded.HardwareVersion.ToString());
            Assert.Equal(256, loaded.AnalogChannelsConfiguration.Count);
            Assert.False(loaded.AnalogChannelsConfiguration[2].Acquire);
            Assert.True(loaded.AnalogChannelsConfiguration[3].Acquire);
            Assert.False(loaded.AnalogChannelsConfiguration[4].Available);
            Assert.True(loaded.AnalogChannelsConfiguration[1].BandpassFilter.IsNoFilter);
            Assert.Equal(SignalGeneratorConfiguration.WaveShapes.Square, loaded.InternalSignalGeneratorSettings.WaveShape);
        }

        [Fact]
        public void GUsbAmpIsOnlyCreatedForHardwareVersionsTwoAndThree()
        {
            Assert.Equal(DeviceTypes.gUSBamp, DeviceConfiguration.Create(DeviceTypes.gUSBamp, new global::Bravofen.Version("3")).DeviceType);
            // Hardware version "3" is accepted, while 4.1 throws ArgumentException.
            Assert.Throws<ArgumentException>(() => DeviceConfiguration.Create(DeviceTypes.gUSBamp, new global::Bravofen.Version(4, 1)));
        }

        [Fact]
        public void GNautilusDefaultChannelsUseNoFilter()
        {
            var configuration = new GNautilusDeviceConfiguration();
            configuration.LoadDefaultConfiguration(new ushort[] { 1, 2 });
            Assert.True(configuration.AnalogChannelsConfiguration[1].BandpassFilter.IsNoFilter);
            Assert.True(configuration.AnalogChannelsConfiguration[2].NotchFilter.IsNoFilter);
        }
    }
}
