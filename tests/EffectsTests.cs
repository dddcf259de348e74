/*
 * Writes a LineRenderer, a RectTransform and a UI Text with the ES2 user types, and reads them
 * back. The effect scripts are run through the host's clock as well. Because a copy that writes
 * the same bytes as the original has every saved property equal, byte equality checks each round
 * trip whole. The effect tests play particle systems for a set time and check when objects die or
 * deactivate, how they turn and move, and that emission waits one frame.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using Xunit;

public class EffectsTests : SceneTest
{
	// A line, a rect and a text with values other than a new one's, and their ES2 types.
	static (ES2Type type, Component saved)[] Saved()
	{
		var line = new GameObject("Line").AddComponent<LineRenderer>();
		line.startWidth = 1; line.endWidth = 2; line.widthMultiplier = 3;
		line.startColor = Color.red; line.endColor = new Color(0, 0, 1);
		line.colorGradient = new Gradient { colorKeys = new[] { new GradientColorKey(new Color(0, 1, 0), 0.5f) }, alphaKeys = new[] { new GradientAlphaKey(0.3f, 1) } };
		line.positionCount = 3;
		line.SetPositions(new[] { Vector3.up, Vector3.right, new Vector3(1, 2, 3) });
		line.useWorldSpace = line.loop = line.receiveShadows = true; line.enabled = false;
		line.numCornerVertices = 4; line.numCapVertices = 5;
		line.textureMode = LineTextureMode.Tile; line.alignment = LineAlignment.TransformZ;
		line.shadowCastingMode = ShadowCastingMode.TwoSided;
		line.sharedMaterial = new Material { name = "Ink" };
		line.materials = new[] { new Material { name = "A" } };
		// The list holds a null entry, so a missing material also has to survive the round trip.
		line.sharedMaterials = new[] { new Material { name = "B" }, null };
		line.lightmapIndex = 6; line.realtimeLightmapIndex = 7; line.sortingLayerID = 8; line.sortingOrder = 9;
		line.lightmapScaleOffset = new Vector4(1, 2, 3, 4); line.realtimeLightmapScaleOffset = new Vector4(5, 6, 7, 8);
		line.motionVectorGenerationMode = MotionVectorGenerationMode.Object;
		line.lightProbeUsage = LightProbeUsage.UseProxyVolume; line.reflectionProbeUsage = ReflectionProbeUsage.Simple;
		line.lightProbeProxyVolumeOverride = line.gameObject;
		line.probeAnchor = line.transform;
		line.sortingLayerName = "Front";
		var rect = new GameObject("Rect").AddComponent<RectTransform>();
		// Only hideFlags differs from a new rect, so the rect's round trip rests on that value.
		rect.hideFlags = HideFlags.DontSave;
		var text = new GameObject("Text").AddComponent<Text>();
		text.alignment = TextAnchor.LowerRight; text.horizontalOverflow = HorizontalWrapMode.Overflow;
		text.fontStyle = FontStyle.Italic; text.hideFlags = HideFlags.NotEditable;
		return new (ES2Type, Component)[] { (new ES2UserType_UnityEngineLineRenderer(), line), (new ES2UserType_UnityEngineRectTransform(), rect), (new ES2UserType_UnityEngineUIText(), text) };
	}

	/// <summary>
	/// Serialises one object into memory and returns its bytes.
	/// </summary>
	static byte[] Write(ES2Type type, object obj) { var s = new MemoryStream(); type.Write(obj, new ES2Writer(s)); return s.ToArray(); }

	static ES2Reader Reader(byte[] bytes) { return new ES2Reader(new MemoryStream(bytes)); }

	[Fact]
	public void E1_TypesReadBackIntoNewObjects()
	{
		LineRenderer line = null;
		foreach (var (type, saved) in Saved())
		{
			var bytes = Write(type, saved);
			// Read with no target builds a new object on its own GameObject.
			var back = (Component)type.Read(Reader(bytes));
			Assert.IsType(saved.GetType(), back);
			Assert.NotSame(saved.gameObject, back.gameObject);
			// Every saved property equal: the copy writes the same bytes.
			Assert.Equal(bytes, Write(type, back));
			// Keeps the first LineRenderer read back, which is the first entry.
			line ??= back as LineRenderer;
		}
		var points = new Vector3[4];
		// A four-slot array gets three points back: the count that was written.
		Assert.Equal(3, line.GetPositions(points));
		Assert.Equal(new Vector3(1, 2, 3), points[2]);
	}

	[Fact]
	public void ReadIntoExistingObjectSetsSavedValuesAndKeepsTheRest()
	{
		var s = Saved();
		var line = new GameObject("Old").AddComponent<LineRenderer>();
		line.positionCount = 5;
		var text = new GameObject("Old").AddComponent<Text>();
		text.text = "kept";
		text.verticalOverflow = VerticalWrapMode.Overflow;
		foreach (var (i, old) in new (int, Component)[] { (0, line), (2, text) })
		{
			var bytes = Write(s[i].type, s[i].saved);
			// This overload reads into the object it is given instead of making one.
			s[i].type.Read(Reader(bytes), old);
			Assert.Equal(bytes, Write(s[i].type, old));
		}
		// The saved three points replace the five that were there. Text's text is not among the
		// saved values, so "kept" remains.
		Assert.Equal(3, line.positionCount);
		Assert.Equal("kept", text.text);
	}

	[Fact]
	public void E2_EffectsDieWithTheirParticlesAndTurnPerSecond()
	{
		var burst = Host.Make<CFX_AutoDestructShuriken>("Burst");
		// The particles live for one second.
		Host.Play(burst.GetComponent<ParticleSystem>(), 1);
		var holder = new GameObject("Holder");
		var child = new GameObject("Child");
		child.transform.parent = holder.transform;
		holder.AddComponent<CFX_AutodestructWhenNoChildren>();
		var spin = new GameObject("Spin").AddComponent<CFX_AutoRotate>();
		spin.rotation = new Vector3(0, 90, 0);
		CFX_Demo_RotateCamera.rotating = true;
		var cam = Host.Make<CFX_Demo_RotateCamera>("Cam", c => { c.rotationCenter = new GameObject("Centre").transform; c.speed = 90; });
		cam.transform.position = new Vector3(10, 0, 0);

		Host.Run(1);
		// Both objects are still alive after one second.
		Assert.True(burst && holder);
		Assert.Equal(90, spin.transform.eulerAngles.y, 2);
		// The camera turns 90° a second around the centre, so (10, 0, 0) comes to (0, 0, -10). The
		// spinner likewise reaches a yaw of 90.
		Assert.Equal(new Vector3(0, 0, -10), cam.transform.position);
		Object.Destroy(child);
		Host.Run(0.6f);
		// Once the particles are done and the holder has no children, both are destroyed by 1.6 s.
		Assert.False(burst || holder);
	}

	[Fact]
	public void OnlyDeactivateKeepsTheObjectAndChecksAgainWhenEnabled()
	{
		var burst = Host.Make<CFX_AutoDestructShuriken>("Burst", b => b.OnlyDeactivate = true);
		var ps = burst.GetComponent<ParticleSystem>();
		Host.Play(ps, 1);
		Host.Run(1.6f);
		// The object is deactivated, not destroyed.
		Assert.True(burst && !burst.gameObject.activeSelf);
		burst.gameObject.SetActive(true);
		Host.Play(ps, 1);
		// Enabling it starts the checks again. A second play keeps it active for its one-second
		// life, and it deactivates by 1.6 s.
		Host.Run(1);
		Assert.True(burst.gameObject.activeSelf);
		Host.Run(0.6f);
		Assert.False(burst.gameObject.activeSelf);
	}

	[Fact]
	public void ThreadFixHoldsEmissionOffOneFrameThenPlays()
	{
		var fix = Host.Make<CFX_ShurikenThreadFix>("Fx", f =>
		{
			f.gameObject.AddComponent<ParticleSystem>();
			var sub = new GameObject("Sub");
			sub.transform.parent = f.transform;
			sub.AddComponent<ParticleSystem>();
		});
		var systems = fix.GetComponentsInChildren<ParticleSystem>();
		// Both the root and the child system start with emission off and nothing alive.
		Assert.All(systems, ps => Assert.False(ps.enableEmission || ps.IsAlive(false)));
		Host.Frame();
		Assert.All(systems, ps => Assert.True(ps.enableEmission && ps.IsAlive(false)));
	}

	[Fact]
	public void RandomDirectionsStayWithinTheirBounds()
	{
		// The fixed seed makes the random values the same on every run.
		Random.InitState(7);
		Vector3 min = new Vector3(10, 20, 30), max = new Vector3(40, 80, 60);
		var turn = Host.Make<CFX_Demo_RandomDir>("Turn", d => { d.min = min; d.max = max; });
		var move = Host.Make<CFX_Demo_RandomDirectionTranslate>("Move", m => m.speed = 10);
		Host.Run(1);
		Vector3 e = turn.transform.eulerAngles, lo = e - min, hi = max - e, p = move.transform.position;
		// Each Euler angle lies in [min, max], within 1e-3.
		Assert.True(lo.x > -1e-3f && lo.y > -1e-3f && lo.z > -1e-3f && hi.x > -1e-3f && hi.y > -1e-3f && hi.z > -1e-3f);
		// Movement is along +z only, and at most speed × 1 s = 10.
		Assert.True(p.x == 0 && p.y == 0 && p.z > 0 && p.z <= 10);
	}
}
