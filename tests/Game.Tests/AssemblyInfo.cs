using Xunit;

// The engine stand-in is one global scene: tests in this process run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
