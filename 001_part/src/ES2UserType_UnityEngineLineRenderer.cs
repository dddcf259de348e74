/*
 * Saves and loads a LineRenderer for the ES2 save system. Write emits its width, colour, geometry
 * and renderer settings as a fixed sequence of values without names, and Read(reader, c) reads
 * them back in exactly the same sequence. Any change to one side has to be made at the same place
 * on the other, or every later value is read as the wrong type. The one-argument Read gets an
 * instance from the base class's GetOrCreate and fills it through the two-argument Read.
 */
using UnityEngine;

public class ES2UserType_UnityEngineLineRenderer : ES2Type
{
    /// <summary>
    /// Passes typeof(LineRenderer) to the base constructor as the type this serializer handles.
    /// </summary>
    public ES2UserType_UnityEngineLineRenderer() : base(typeof(LineRenderer))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        LineRenderer instance = (LineRenderer)obj;

        writer.Write<float>(instance.startWidth);
        writer.Write<float>(instance.endWidth);
        writer.Write<float>(instance.widthMultiplier);
        writer.Write(instance.startColor);
        writer.Write(instance.endColor);
        writer.Write(instance.colorGradient);
        // The point count is stored here and the points themselves at the end, so Read can set
        // positionCount before SetPositions.
        writer.Write<int>(instance.positionCount);
        writer.Write<bool>(instance.useWorldSpace);
        writer.Write<bool>(instance.loop);
        writer.Write<int>(instance.numCornerVertices);
        writer.Write<int>(instance.numCapVertices);
        writer.Write(instance.textureMode);
        writer.Write(instance.alignment);

        // The second group of values holds the Renderer base settings such as materials,
        // lightmaps, probes and sorting.
        writer.Write<bool>(instance.enabled);
        writer.Write(instance.shadowCastingMode);
        writer.Write<bool>(instance.receiveShadows);
        writer.Write(instance.material);
        writer.Write(instance.sharedMaterial);
        writer.Write(instance.materials);
        writer.Write(instance.sharedMaterials);
        writer.Write<int>(instance.lightmapIndex);
        writer.Write<int>(instance.realtimeLightmapIndex);
        writer.Write(instance.lightmapScaleOffset);
        writer.Write(instance.motionVectorGenerationMode);
        writer.Write(instance.realtimeLightmapScaleOffset);
        writer.Write(instance.lightProbeUsage);
        writer.Write(instance.lightProbeProxyVolumeOverride);
        writer.Write(instance.probeAnchor);
        writer.Write(instance.reflectionProbeUsage);
        writer.Write<string>(instance.sortingLayerName);
        writer.Write<int>(instance.sortingLayerID);
        writer.Write<int>(instance.sortingOrder);
        // These four values already appear earlier in the sequence. Read keeps the second copy,
        // but both slots must stay so the two sides remain aligned.
        writer.Write(instance.lightmapScaleOffset);
        writer.Write(instance.probeAnchor);
        writer.Write(instance.shadowCastingMode);
        writer.Write(instance.lightProbeUsage);

        // The array is sized from positionCount, so GetPositions copies every point; for example,
        // 3 points give a 3-element array.
        Vector3[] positions = new Vector3[instance.positionCount];
        instance.GetPositions(positions);
        writer.Write(positions);
    }

    public override object Read(ES2Reader reader)
    {
        LineRenderer instance = GetOrCreate<UnityEngine.LineRenderer>();
        Read(reader, instance);
        return instance;
    }

    public override void Read(ES2Reader reader, object c)
    {
        LineRenderer instance = (LineRenderer)c;

        instance.startWidth = reader.Read<float>();
        instance.endWidth = reader.Read<float>();
        instance.widthMultiplier = reader.Read<float>();
        instance.startColor = reader.Read<Color>();
        instance.endColor = reader.Read<Color>();
        instance.colorGradient = reader.Read<Gradient>();
        // This is read before the positions at the end, in the same slot where Write stored it.
        instance.positionCount = reader.Read<int>();
        instance.useWorldSpace = reader.Read<bool>();
        instance.loop = reader.Read<bool>();
        instance.numCornerVertices = reader.Read<int>();
        instance.numCapVertices = reader.Read<int>();
        instance.textureMode = reader.Read<LineTextureMode>();
        instance.alignment = reader.Read<LineAlignment>();

        instance.enabled = reader.Read<bool>();
        instance.shadowCastingMode = reader.Read<UnityEngine.Rendering.ShadowCastingMode>();
        instance.receiveShadows = reader.Read<bool>();
        instance.material = reader.Read<Material>();
        instance.sharedMaterial = reader.Read<Material>();
        // Whole material arrays are read with ReadArray, to match the array values Write stored
        // here.
        instance.materials = reader.ReadArray<Material>();
        instance.sharedMaterials = reader.ReadArray<Material>();
        instance.lightmapIndex = reader.Read<int>();
        instance.realtimeLightmapIndex = reader.Read<int>();
        instance.lightmapScaleOffset = reader.Read<Vector4>();
        instance.motionVectorGenerationMode = reader.Read<MotionVectorGenerationMode>();
        instance.realtimeLightmapScaleOffset = reader.Read<Vector4>();
        instance.lightProbeUsage = reader.Read<UnityEngine.Rendering.LightProbeUsage>();
        instance.lightProbeProxyVolumeOverride = reader.Read<GameObject>();
        instance.probeAnchor = reader.Read<Transform>();
        instance.reflectionProbeUsage = reader.Read<UnityEngine.Rendering.ReflectionProbeUsage>();
        instance.sortingLayerName = reader.Read<string>();
        instance.sortingLayerID = reader.Read<int>();
        instance.sortingOrder = reader.Read<int>();
        // This second copy overwrites the lightmapScaleOffset set a few lines earlier, and the
        // next three lines do the same for probeAnchor, shadowCastingMode and lightProbeUsage.
        instance.lightmapScaleOffset = reader.Read<Vector4>();
        instance.probeAnchor = reader.Read<Transform>();
        instance.shadowCastingMode = reader.Read<UnityEngine.Rendering.ShadowCastingMode>();
        instance.lightProbeUsage = reader.Read<UnityEngine.Rendering.LightProbeUsage>();

        // The final value in the stream is the point array, which SetPositions applies after
        // positionCount has been restored.
        Vector3[] positions = reader.ReadArray<Vector3>();
        instance.SetPositions(positions);
    }
}
