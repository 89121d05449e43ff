// The host loop (UnityEngine.Host) is one static scene: the tests run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
