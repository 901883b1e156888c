using System;
using System.Collections.Generic;
using FendaRel;
using Xunit;

namespace Tests.Framework
{
    /// <summary>
    /// Sharing a collection keeps xUnit from running these tests in parallel with other tests that
    /// use the same singletons.
    /// </summary>
    [Collection("Framework singletons")]
    public class AsynchronSignalTests
    {
        private class Source : IAsynchronSignalSource
        {
            public event AsynchronSignalDelegate NewAsynchronSignal;
            /// <summary>
            /// The null check lets Raise be called with no subscriber.
            /// </summary>
            public void Raise(AsynchronSignal signal) { NewAsynchronSignal?.Invoke(this, signal); }
        }

        [Fact]
        public void ASignalFromARegisteredSourceIsHandedOnWithItsDescription()
        {
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();
            var source = new Source();
            var descriptions = new List<AsynchronSignalDescription> { new AsynchronSignalDescription { Name = "A" }, new AsynchronSignalDescription { Name = "B" } };
            controller.RegisterSignalSource(source);
            // Description IDs are set here and checked below to be consecutive.
            controller.RegisterSignalDescription(source, descriptions);
            var received = new List<Tuple<object, AsynchronSignal>>();
            AsynchronSignalDelegate handler = (sender, signal) => received.Add(Tuple.Create(sender, signal));
            controller.NewAsynchronSignal += handler;
            try
            {
                var raised = new AsynchronSignal(descriptions[1].ID, TimeSpan.FromSeconds(2), 512, 1);
                source.Raise(raised);

                Assert.Equal(descriptions[0].ID + 1, descriptions[1].ID);
                // The controller passes the signal on as sender itself, with the same signal
                // instance.
                Assert.Same(controller, received[0].Item1);
                Assert.Same(raised, received[0].Item2);
                Assert.Equal("B", controller.GetAsynchronSignalDescription(raised.DescriptionID).Name);
                Assert.Contains(descriptions[0], controller.GetAllRegisteredSignalDescriptions());
            }
            finally
            {
                // The controller is a singleton that outlives this test. Removing the handler and
                // source even after a failed assertion keeps them from reaching later tests.
                controller.NewAsynchronSignal -= handler;
                controller.UnregisterSignalSource(source);
            }
        }

        [Fact]
        public void AnUnregisteredSourceIsNoLongerHeardAndItsDescriptionsAreGone()
        {
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();
            var source = new Source();
            var description = new AsynchronSignalDescription { Name = "C" };
            controller.RegisterSignalSource(source);
            controller.RegisterSignalDescription(source, new List<AsynchronSignalDescription> { description });
            int received = 0;
            AsynchronSignalDelegate handler = (sender, signal) => received++;
            controller.NewAsynchronSignal += handler;

            controller.UnregisterSignalSource(source);
            // Raised after unregistering, so neither the handler nor the description must see it.
            source.Raise(new AsynchronSignal(description.ID, TimeSpan.Zero, 1, 1));
            controller.NewAsynchronSignal -= handler;

            Assert.Equal(0, received);
            Assert.Null(controller.GetAsynchronSignalDescription(description.ID));
        }

        [Fact]
        public void ASourceUnregisteredWhileARecordingsDescriptionsAreShownEndsThemAndIsNotRestored()
        {
            AsynchronSignalController controller = AsynchronSignalController.GetInstance();
            var source = new Source();
            var description = new AsynchronSignalDescription { Name = "D" };
            controller.RegisterSignalSource(source);
            controller.RegisterSignalDescription(source, new List<AsynchronSignalDescription> { description });
            var stored = new List<AsynchronSignalDescription> { new AsynchronSignalDescription { Name = "stored" } };
            controller.RegisterStoredSignalDescription(this, stored);
            var unregistered = new List<List<AsynchronSignalDescription>>();
            AsynchronSignalDescriptionChangedDelegate handler = (sender, list) => unregistered.Add(list);
            controller.SignalDescriptionsUnregistered += handler;

            // Unregistering the live source must also announce the stored descriptions as
            // unregistered.
            controller.UnregisterSignalSource(source);
            controller.SignalDescriptionsUnregistered -= handler;

            Assert.Contains(stored, unregistered);
            Assert.Null(controller.GetAsynchronSignalDescription(description.ID));
        }
    }
}
