/*
 * Saves and restores a RectTransform for ES2 using only its hideFlags. Its position, size and
 * anchors are not written.
 */
using UnityEngine;

public class ES2UserType_UnityEngineRectTransform : ES2Type
{
    public ES2UserType_UnityEngineRectTransform() : base(typeof(UnityEngine.RectTransform))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        RectTransform instance = (RectTransform)obj;

        writer.Write(instance.hideFlags);
    }

    public override object Read(ES2Reader reader)
    {
        // Reuses or creates the target through GetOrCreate, then fills it with the two-argument
        // Read.
        RectTransform instance = GetOrCreate<UnityEngine.RectTransform>();
        Read(reader, instance);
        return instance;
    }

    public override void Read(ES2Reader reader, object c)
    {
        RectTransform instance = (RectTransform)c;

        instance.hideFlags = reader.Read<HideFlags>();
    }
}
