using Xunit;

// The engine stand-in is static state shared by every test.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
