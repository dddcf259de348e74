// The host's part of the bubble board: the engine data a Unity scene would hold (UI panels with their
// NGUI parts, the board group, the GameManager's objects and prefab, camera, aiming collider, sounds and
// the Resources prefabs) that GameManager, Bubble and AudioStore look up. Shared by the example and the tests.
using UnityEngine;

public static class BubbleScene
{
	public const int Colours = 4, HitLayer = 8;

	static GameObject Node(string name, Transform parent = null, string tag = "Untagged")
	{
		var go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		return go;
	}
	static T Part<T>(string name, Transform parent, string tag = "Untagged") where T : Component, new()
	{
		return Node(name, parent, tag).AddComponent<T>();
	}

	/// <summary>Builds the scene; GameManager and AudioStore start on the next frame.</summary>
	public static (GameManager gm, AudioStore audio) Build()
	{
		var anchor = Node("Anchor", Node("Camera", Node("UI Root").transform).transform).transform;
		Part<UIPanel>("Panel_Start", anchor);
		var play = Part<UIPanel>("Panel_Play", anchor).transform;
		Part<UILabel>("Label_Score", play);
		Node("Button_instruction", play);
		var sound = Node("Button_Sound", play).transform;
		Part<UISprite>("Back_off", sound).enabled = false;
		Part<UISprite>("Back_on", sound);
		var top = Node("Sprite_top", play).transform;
		for (int i = 1; i <= Colours; i++) Part<UISprite>("Ball_" + i, top, "prevbubble");
		var bottom = Node("Sprite_bottom", play).transform;
		for (int i = 1; i <= 6; i++) Part<UISprite>("Hit_" + i, bottom, "hitbubble");
		Part<UILabel>("Label_Score", Part<UIPanel>("Panel_Over", play).transform);

		var bubble = Host.Prefab("bubble");
		bubble.tag = "bubble";
		bubble.AddComponent<Renderer>();
		bubble.AddComponent<Collider>();
		var texs = new Texture2D[Colours + 1];	// 0: the anchor
		for (int i = 0; i <= Colours; i++) texs[i] = new Texture2D { name = "bubble" + i };

		var manager = Node("Manager");
		var gm = manager.AddComponent<GameManager>();
		gm.topCol = manager.AddComponent<Collider>();
		Node("Bubble_Group", manager.transform);
		gm.hitLayer = 1 << HitLayer;
		gm.bubblePrefab = bubble;
		gm.bubbleTexs = texs;
		gm.arrowObj = Node("Arrow");
		gm.arrowObj.transform.position = new Vector3(0, -12, 0);
		Node("Pointer", gm.arrowObj.transform);

		// Aiming: a wide collider on hitLayer whose face lies in the board's plane.
		var floor = Node("Floor");
		floor.layer = HitLayer;
		floor.transform.position = new Vector3(0, 0, 0.5f);
		floor.AddComponent<Collider>().size = new Vector3(1000, 1000, 1);

		var cam = Node("Main Camera", null, "MainCamera");	// orthographic, looking along +z
		cam.transform.position = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<Animation>();

		var audio = Node("AudioStore").AddComponent<AudioStore>();
		foreach (var n in new[] { "hit", "shoot", "score", "fromout" })
			audio.store.Add(new AudioPack { name = n, clip = new AudioClip { name = n } });

		var hit = Host.Prefab("hit");
		Part<UILabel>("Label", hit.transform);
		Host.Register("PopupText/hit", hit);
		for (int i = 1; i <= 3; i++) Host.Register("PopupText/banner" + i, Host.Prefab("banner" + i));
		for (int i = 1; i <= Colours; i++) Host.Register("PopupText/Particle" + i, Host.Prefab("Particle" + i));
		return (gm, audio);
	}
}
