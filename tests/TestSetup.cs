using Xunit;

// The engine stand-in is one static world: the tests build their scenes one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
