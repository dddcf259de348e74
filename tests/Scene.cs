using UnityEngine;
using Xunit;

// The stand-in's state is global, as the engine's is: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts on an empty scene.</summary>
public abstract class SceneTest
{
	protected SceneTest() { Host.Reset(); }
}
