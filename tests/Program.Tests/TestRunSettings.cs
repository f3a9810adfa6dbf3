// Windows Forms under Mono measures text through libgdiplus, which is not safe across threads:
// the tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
