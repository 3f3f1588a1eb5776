using Xunit;

// The engine stand-in, the bridge and the game keep static state: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
