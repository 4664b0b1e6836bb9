using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// A room a test builds as a level prefab holds its objects, with a background that keeps the
/// pointer from what lies under it: over the current level, under the game's panels, when a level
/// is shown, else on a canvas of its own over the menus. It is taken down when the test ends, with
/// the level's inventory.
/// </summary>
public sealed class TestRoom : IDisposable
{
	public GameObject root;
	readonly bool inLevel;

	/// <summary>Builds the room's objects; their Awake runs once the build is done, as on load.</summary>
	public TestRoom(Action<Transform> build)
	{
		inLevel = Managers.SceneManager.Inst.CurScene is GameScene;
		EngineHost.Build(() =>
		{
			root = Build.Node("TestRoom", inLevel ? GameFixture.Gui.gameScene.levelPanelController.levelContainer : null, inLevel ? 0f : 300f, inLevel ? 0f : 500f, 600f, 1000f);
			if (!inLevel)
				root.AddComponent<GraphicRaycaster>();
			Build.Image(root);
			build(root.transform);
		});
	}

	/// <summary>An Element of the room (on an Image unless told not), with its adapter.</summary>
	public static T RoomElement<T>(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 100f, bool image = true) where T : Element
	{
		GameObject go = Build.Node(name, parent, x, y, width, height);
		if (image)
			Build.Image(go);
		return Build.Element<T>(go);
	}

	/// <summary>Wires a counting listener to an inspector event; the function reads the count.</summary>
	public static Func<int> Count(UnityEvent e)
	{
		int n = 0;
		e.AddPersistentListener(() => n++);
		return () => n;
	}

	public void Dispose()
	{
		UnityEngine.Object.Destroy(root);
		if (inLevel)
			InventoryManager.Inst.Reset();
		GameFixture.Play(0.5f);
	}
}
