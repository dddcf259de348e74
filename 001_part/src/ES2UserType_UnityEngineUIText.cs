/*
 * Saves and restores a UI Text for ES2 as five values: alignment, horizontal overflow, vertical
 * overflow, font style and hideFlags. Write and Read handle them in the same positional order, and
 * the text string and font are not stored.
 */
using UnityEngine;
using UnityEngine.UI;

public class ES2UserType_UnityEngineUIText : ES2Type
{
    public ES2UserType_UnityEngineUIText() : base(typeof(UnityEngine.UI.Text))
    {
    }

    public override void Write(object obj, ES2Writer writer)
    {
        Text instance = (Text)obj;

        writer.Write(instance.alignment);
        writer.Write(instance.horizontalOverflow);
        writer.Write(instance.verticalOverflow);
        writer.Write(instance.fontStyle);
        writer.Write(instance.hideFlags);
    }

    public override object Read(ES2Reader reader)
    {
        // Gets the target from GetOrCreate and fills it through the two-argument Read below.
        Text instance = GetOrCreate<UnityEngine.UI.Text>();
        Read(reader, instance);
        return instance;
    }

    public override void Read(ES2Reader reader, object c)
    {
        Text instance = (Text)c;

        // The reads follow the order of Write exactly, because the values are matched by position
        // and not by name.
        instance.alignment = reader.Read<TextAnchor>();
        instance.horizontalOverflow = reader.Read<HorizontalWrapMode>();
        instance.verticalOverflow = reader.Read<VerticalWrapMode>();
        instance.fontStyle = reader.Read<FontStyle>();
        instance.hideFlags = reader.Read<HideFlags>();
    }
}
