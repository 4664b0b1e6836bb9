using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A room a test builds as a level prefab holds its objects: a canvas of its own over the game's,
/// with a background that keeps the pointer from the menus under it, taken down with the inventory
/// when the test ends.
/// </summary>
public sealed class TestRoom : IDisposable
{
	public GameObject root;

	/// <summary>Builds the room's objects; their Awake runs once the build is done, as on load.</summary>
	public TestRoom(Action<Transform> build)
	{
		EngineHost.Build(() =>
		{
			root = Build.Node("TestRoom", null, 300f, 500f, 600f, 1000f);
			root.AddComponent<GraphicRaycaster>();
			Build.Image(root);
			build(root.transform);
		});
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(root);
		InventoryManager.Inst.Reset();
		GameFixture.Play(0.5f);
	}
}
