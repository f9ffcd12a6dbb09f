using Xunit;

// The client keeps its state in static singletons and the Unity stand-in has one scene: tests run one
// at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
