/*
 * The tests share static state (the stand-in engine's scene, the game's `current` singletons), so
 * they run one at a time.
 */
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]
