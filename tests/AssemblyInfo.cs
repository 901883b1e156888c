using Xunit;

// Mono's Windows Forms keeps one X connection: tests that open windows must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
