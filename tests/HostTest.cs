using System;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time, each in a new world.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class HostTest
{
	protected HostTest()
	{
		Host.Reset();
	}

	/// A new object in the scene with the script on it.
	protected static T Make<T>(string name, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		return go.AddComponent<T>();
	}
}
