// The game keeps static state (PlayerState, PlayerPrefs, the engine), so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
