using Xunit;

// Windows Forms under Mono keeps one driver for the whole process: forms made on several test threads
// at once crash it, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
