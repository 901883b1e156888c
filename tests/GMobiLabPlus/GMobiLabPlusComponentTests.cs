using System;
using System.Linq;
using FendaRel;
using GMobiLabPlus;
using Tests.Framework;
using Xunit;

namespace Tests.GMobiLabPlus
{
    public class GMobiLabPlusComponentTests
    {
        /// <summary>
        /// The largest magnitude over the last second of a sine of the frequency run through the
        /// filter for three seconds at 256 Hz, relative to its amplitude.
        /// </summary>
        private static double Gain(NotchFilter filter, double frequency)
        {
            // Three seconds at 256 Hz: 768 samples, of which the last second is samples 512 to
            // 767.
            var samples = new float[1, 768];
            for (int s = 0; s < 768; s++)
                samples[0, s] = (float)Math.Sin(2 * Math.PI * frequency * s / 256);
            filter.Process(samples, 0, 768);
            // Only the last second is measured, so the filter's settling over the first two
            // seconds is not counted.
            return Enumerable.Range(512, 256).Max(s => Math.Abs(samples[0, s]));
        }

        [Fact]
        public void ANotchTakesOutItsFrequencyPassesTheOthersAndResetsToRest()
        {
            foreach (int notch in new[] { 50, 60 })
            {
                using (var filter = new NotchFilter(notch, 256))
                {
                    Assert.InRange(Gain(filter, notch), 0, 0.01);
                    // Reset before each tone so the previous tone's filter state does not leak
                    // into the next measurement.
                    filter.Reset();
                    Assert.InRange(Gain(filter, 10), 0.95, 1.05);
                    // The other mains frequency lies closer to the notch than 10 Hz does, so its
                    // lower bound is looser (0.9 rather than 0.95).
                    Assert.InRange(Gain(filter, notch == 50 ? 60 : 50), 0.9, 1.05);

                    // After a reset, an all-zero input must come out exactly zero: any state left
                    // behind by the last tone would show here.
                    filter.Reset();
                    var rest = new float[1, 10];
                    filter.Process(rest, 0, 10);
                    Assert.All(rest.Cast<float>(), value => Assert.Equal(0f, value));
                }
            }
        }

        [Fact]
        public void TheUnitChosenAgainKeepsItsSettings()
        {
            Environment.SetEnvironmentVariable("GMOBILABPLUS_PORT", "COM1");
            GComponentConfigurator configurator = BehindLicence.Load(BehindLicence.Description("GMobiLabPlusComponent", "GMobiLabPlus.dll", "GMobiLabPlus.GMobiLabPlusComponent", GComponentClassification.DataConnector));
            configurator.InitializeGComponent("GMobiLabPlusComponent");
            var component = (GMobiLabPlusComponent)configurator.GetGComponent("GMobiLabPlusComponent");

            component.SelectedDevices(component.ScanDevices());
            var configuration = (GMobiLabPlusConfiguration)component.GetConfiguration();
            // Removing seven channels from index 1 keeps only the first channel, physical channel
            // 1.
            configuration.SelectedChannels.RemoveRange(1, 7);
            configuration.NotchSettings[0] = 60;
            configuration.GenerateTestSignal = true;
            component.Configure(configuration);
            // The scan and selection are repeated here, and the settings just configured must
            // survive them.
            component.SelectedDevices(component.ScanDevices());

            configuration = (GMobiLabPlusConfiguration)component.GetConfiguration();
            component.CloseDevice();
            Assert.Equal(new[] { 1 }, configuration.SelectedChannels.Select(c => c.PhysicalChannelNumber));
            Assert.Equal(60, configuration.NotchSettings[0]);
            Assert.True(configuration.GenerateTestSignal);
            // The notch must also reach the acquisition task's only channel, not just the stored
            // configuration.
            Assert.Equal(60, component.AcquisitionTaskInfo.ChannelProperties.Single().NotchFilter);
        }
    }
}
