using Xunit;

// The engine stand-in is one process-wide frame loop: test classes take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
