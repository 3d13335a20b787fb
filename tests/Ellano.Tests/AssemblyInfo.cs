using Xunit;

// The program keeps its settings, container and registries in statics, as it does at run time, so
// the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
