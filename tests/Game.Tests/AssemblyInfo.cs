using Xunit;

// The game's singletons are static: tests that touch them in this process run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
