// The scripts use static singletons: tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
