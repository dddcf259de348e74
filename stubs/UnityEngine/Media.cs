// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): renderers, materials, textures,
// text meshes, GUI elements, audio, animation, particles and Resources. Nothing is drawn or heard:
// each keeps the state the scripts set, and the host reads it (Host.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Rendering;

namespace UnityEngine.Rendering
{
	public enum ShadowCastingMode { Off, On, TwoSided, ShadowsOnly }
	public enum LightProbeUsage { Off, BlendProbes, UseProxyVolume, CustomProvided = 4 }
	public enum ReflectionProbeUsage { Off, BlendProbes, BlendProbesAndSkybox, Simple }
}

namespace UnityEngine
{
	public enum MotionVectorGenerationMode { Camera, Object, ForceNoMotion }
	public enum LineTextureMode { Stretch, Tile, DistributePerSegment, RepeatPerSegment }
	public enum LineAlignment { View, TransformZ }

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class Material : Object
	{
		public Texture mainTexture;
		public Material() { }
		public Material(Material source) { name = source.name; mainTexture = source.mainTexture; }
	}

	public class Renderer : Component
	{
		Material mat;
		bool own;
		public bool enabled = true;
		public Material sharedMaterial { get { return mat; } set { mat = value; own = false; } }
		/// <summary>This renderer's own copy of its material, made on first use.</summary>
		public Material material
		{
			get { if (!own) { mat = mat ? new Material(mat) : new Material(); own = true; } return mat; }
			set { mat = value; own = true; }
		}
		public Material[] materials = new Material[0];
		public Material[] sharedMaterials = new Material[0];
		public ShadowCastingMode shadowCastingMode;
		public bool receiveShadows;
		public int lightmapIndex, realtimeLightmapIndex, sortingLayerID, sortingOrder;
		public Vector4 lightmapScaleOffset, realtimeLightmapScaleOffset;
		public MotionVectorGenerationMode motionVectorGenerationMode;
		public LightProbeUsage lightProbeUsage;
		public GameObject lightProbeProxyVolumeOverride;
		public Transform probeAnchor;
		public ReflectionProbeUsage reflectionProbeUsage;
		public string sortingLayerName = "Default";

		internal override Component CloneFor(GameObject go)
		{
			var r = (Renderer)base.CloneFor(go);
			r.own = false;
			return r;
		}
	}

	public class LineRenderer : Renderer
	{
		Vector3[] points = new Vector3[0];
		public float startWidth, endWidth, widthMultiplier = 1;
		public Color startColor, endColor;
		public Gradient colorGradient = new Gradient();
		public bool useWorldSpace, loop;
		public int numCornerVertices, numCapVertices;
		public LineTextureMode textureMode;
		public LineAlignment alignment;
		public int positionCount { get { return points.Length; } set { Array.Resize(ref points, value); } }
		public int GetPositions(Vector3[] positions)
		{
			int n = Math.Min(positions.Length, points.Length);
			Array.Copy(points, positions, n);
			return n;
		}
		public void SetPositions(Vector3[] positions) { Array.Copy(positions, points, Math.Min(positions.Length, points.Length)); }
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class GUIElement : Behaviour
	{
		public Rect pixelInset;
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}
	public class GUITexture : GUIElement { }
	public class GUIText : GUIElement { }

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute;
		/// <summary>Records what it played; a null clip plays nothing.</summary>
		public void PlayOneShot(AudioClip clip) { if (clip) Host.sounds.Add((this, clip)); }
		/// <summary>
		/// The volume scale is ignored in this stub; Unity plays the clip at that volume.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { PlayOneShot(clip); }
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { if (clip) Host.sounds.Add((null, clip)); }
	}

	public static class AudioListener
	{
		public static bool pause;
	}

	public class AnimationState
	{
		public float speed = 1;
	}

	public class Animation : Behaviour
	{
		internal string playing;
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// Any name gives a state, made on first use, while Unity's Animation indexer gives null
		/// for a clip the component does not hold.
		/// </summary>
		public AnimationState this[string name] { get { if (!states.ContainsKey(name)) states[name] = new AnimationState(); return states[name]; } }
		public bool isPlaying { get { return playing != null; } }
		/// <summary>
		/// Play always returns true, and isPlaying stays true until Stop; Unity returns false for a
		/// missing clip and stops a clip that runs out.
		/// </summary>
		public bool Play(string animation) { playing = animation; return true; }
		public void Stop() { playing = null; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { return bools.TryGetValue(name, out var v) && v; }
	}

	/// <summary>Alive while it plays, for its duration.</summary>
	public class ParticleSystem : Component
	{
		internal float duration = 1;
		double started = double.NegativeInfinity;
		public bool enableEmission = true;
		public void Play() { started = Time.now; }
		public void Play(bool withChildren) { foreach (var ps in withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this }) ps.Play(); }
		public bool IsAlive(bool withChildren)
		{
			// Alive here only means that less than duration seconds have passed since Play;
			// Unity's IsAlive checks whether the system is still emitting or has live particles.
			return (withChildren ? gameObject.GetComponentsInChildren<ParticleSystem>() : new[] { this }).Any(ps => Time.now - ps.started < ps.duration);
		}
	}

	/// <summary>What the host registered under a path, else null.</summary>
	public static class Resources
	{
		public static Object Load(string path) { return Host.resources.TryGetValue(path, out var o) ? o : null; }
	}
}
