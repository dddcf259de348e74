// Stand-in for Easy Save 2: ES2Type (a user type that writes and reads one kind of object) and
// ES2Writer/ES2Reader over a Stream. Binary: numbers, bool, string, enums, Color, Vector3, Vector4,
// Gradient, arrays (count, then items), Unity objects by name behind a null flag.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public abstract class ES2Type
{
	public Type type;
	protected ES2Type(Type type) { this.type = type; }
	public abstract void Write(object obj, ES2Writer writer);
	public abstract object Read(ES2Reader reader);
	public abstract void Read(ES2Reader reader, object c);

	/// <summary>A new GameObject holding a T.</summary>
	protected T GetOrCreate<T>() where T : Component, new() { return new GameObject(typeof(T).Name).AddComponent<T>(); }
}

public class ES2Writer
{
	readonly BinaryWriter w;
	public ES2Writer(Stream stream) { w = new BinaryWriter(stream); }

	public void Write<T>(T value) { Put(value, typeof(T)); w.Flush(); }

	void Put(object v, Type t)
	{
		// Only enums, int, float, bool, string, Color, Vector3, Vector4, Gradient, arrays and
		// Unity objects are handled here; any other type throws NotSupportedException, where Easy
		// Save 2 also writes further types such as Quaternion.
		if (t.IsEnum || t == typeof(int)) w.Write(Convert.ToInt32(v));
		else if (t == typeof(float)) w.Write((float)v);
		else if (t == typeof(bool)) w.Write((bool)v);
		else if (t == typeof(string)) w.Write((string)v ?? "");
		else if (t == typeof(Color)) { var c = (Color)v; Floats(c.r, c.g, c.b, c.a); }
		else if (t == typeof(Vector3)) { var p = (Vector3)v; Floats(p.x, p.y, p.z); }
		else if (t == typeof(Vector4)) { var p = (Vector4)v; Floats(p.x, p.y, p.z, p.w); }
		else if (t == typeof(Gradient))
		{
			var g = (Gradient)v;
			w.Write(g.colorKeys.Length);
			foreach (var k in g.colorKeys) { Put(k.color, typeof(Color)); w.Write(k.time); }
			w.Write(g.alphaKeys.Length);
			foreach (var k in g.alphaKeys) Floats(k.alpha, k.time);
		}
		else if (t.IsArray)
		{
			var a = (Array)v ?? Array.CreateInstance(t.GetElementType(), 0);
			w.Write(a.Length);
			foreach (var item in a) Put(item, t.GetElementType());
		}
		else if (typeof(UnityEngine.Object).IsAssignableFrom(t))
		{
			var o = (UnityEngine.Object)v;
			w.Write((bool)o);
			if (o) w.Write(o.name);
		}
		else throw new NotSupportedException(t.Name);
	}
	void Floats(params float[] fs) { foreach (var f in fs) w.Write(f); }
}

public class ES2Reader
{
	readonly BinaryReader r;
	public ES2Reader(Stream stream) { r = new BinaryReader(stream); }

	public T Read<T>() { return (T)Get(typeof(T)); }
	public T[] ReadArray<T>() { return (T[])Get(typeof(T[])); }

	object Get(Type t)
	{
		if (t.IsEnum) return Enum.ToObject(t, r.ReadInt32());
		if (t == typeof(int)) return r.ReadInt32();
		if (t == typeof(float)) return r.ReadSingle();
		if (t == typeof(bool)) return r.ReadBoolean();
		if (t == typeof(string)) return r.ReadString();
		if (t == typeof(Color)) return new Color(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		if (t == typeof(Vector3)) return new Vector3(r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		if (t == typeof(Vector4)) return new Vector4(r.ReadSingle(), r.ReadSingle(), r.ReadSingle(), r.ReadSingle());
		if (t == typeof(Gradient))
		{
			var g = new Gradient();
			g.colorKeys = Enumerable.Range(0, r.ReadInt32()).Select(_ => new GradientColorKey(Read<Color>(), r.ReadSingle())).ToArray();
			g.alphaKeys = Enumerable.Range(0, r.ReadInt32()).Select(_ => new GradientAlphaKey(r.ReadSingle(), r.ReadSingle())).ToArray();
			return g;
		}
		if (t.IsArray)
		{
			var a = Array.CreateInstance(t.GetElementType(), r.ReadInt32());
			for (int i = 0; i < a.Length; i++) a.SetValue(Get(t.GetElementType()), i);
			return a;
		}
		if (!r.ReadBoolean()) return null;
		return ByName(t, r.ReadString());
	}

	/// <summary>A scene object of that name, or a new asset (material, texture) carrying it.</summary>
	static object ByName(Type t, string name)
	{
		if (t == typeof(GameObject)) return GameObject.Find(name);
		if (typeof(Component).IsAssignableFrom(t)) return GameObject.Find(name)?.components.FirstOrDefault(t.IsInstanceOfType);
		var o = (UnityEngine.Object)Activator.CreateInstance(t);
		o.name = name;
		return o;
	}
}
