// Stand-in for Easy Save 2 (ES2, ES2Type, ES2Writer, ES2Reader): values addressed "file?tag=name" are
// kept one file per file name in Application.persistentDataPath, each file a JSON object of its tags.
// Primitives, strings, enums, lists, arrays and dictionaries are stored directly; any other type goes
// through the ES2Type subclass for it, found by reflection in the loaded assemblies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine;

public static class ES2
{
    public static void Save<T>(T value, string path) { Put(path, ES2Codec.Encode(value, typeof(T))); }
    public static void Save<T>(List<T> value, string path) { Put(path, ES2Codec.Encode(value, typeof(List<T>))); }
    public static void Save<T>(T[] value, string path) { Put(path, ES2Codec.Encode(value, typeof(T[]))); }
    public static void Save<TKey, TValue>(Dictionary<TKey, TValue> value, string path)
    {
        Put(path, ES2Codec.Encode(value, typeof(Dictionary<TKey, TValue>)));
    }

    public static T Load<T>(string path) { return (T)Get(path, typeof(T)); }
    public static List<T> LoadList<T>(string path) { return (List<T>)Get(path, typeof(List<T>)); }
    public static T[] LoadArray<T>(string path) { return (T[])Get(path, typeof(T[])); }
    public static Dictionary<TKey, TValue> LoadDictionary<TKey, TValue>(string path)
    {
        return (Dictionary<TKey, TValue>)Get(path, typeof(Dictionary<TKey, TValue>));
    }

    /// <summary>A path without "?tag=" asks for the file; with one, for that tag in the file.</summary>
    public static bool Exists(string path)
    {
        Split(path, out string file, out string tag);
        if (!File.Exists(file)) return false;
        return tag == null || ReadFile(file).ContainsKey(tag);
    }

    /// <summary>Deletes the whole file, or only the tag when the path names one.</summary>
    public static void Delete(string path)
    {
        Split(path, out string file, out string tag);
        if (!File.Exists(file)) return;
        if (tag == null) { File.Delete(file); return; }
        JsonObject tags = ReadFile(file);
        if (tags.Remove(tag)) File.WriteAllText(file, tags.ToJsonString());
    }

    static void Put(string path, JsonNode node)
    {
        Split(path, out string file, out string tag);
        if (tag == null) throw new ArgumentException("ES2: no ?tag= in " + path);
        JsonObject tags = File.Exists(file) ? ReadFile(file) : new JsonObject();
        tags[tag] = node;
        Directory.CreateDirectory(Path.GetDirectoryName(file));
        // Every save reads the whole file, changes one tag and writes the whole file back as JSON
        // text; real Easy Save 2 writes its own binary format, so files written by this stub and
        // files written by Easy Save 2 cannot be read by each other.
        File.WriteAllText(file, tags.ToJsonString());
    }

    static object Get(string path, Type type)
    {
        Split(path, out string file, out string tag);
        JsonObject tags = ReadFile(file);
        if (tag == null || !tags.ContainsKey(tag)) throw new KeyNotFoundException("ES2: no data at " + path);
        return ES2Codec.Decode(tags[tag], type);
    }

    static JsonObject ReadFile(string file) { return JsonNode.Parse(File.ReadAllText(file)).AsObject(); }

    static void Split(string path, out string file, out string tag)
    {
        int q = path.IndexOf("?tag=", StringComparison.Ordinal);
        tag = q < 0 ? null : path.Substring(q + 5);
        file = Path.Combine(Application.persistentDataPath, q < 0 ? path : path.Substring(0, q));
    }
}

/// <summary>Turns values into JSON and back, by their declared type.</summary>
static class ES2Codec
{
    static readonly Dictionary<Type, ES2Type> types = new Dictionary<Type, ES2Type>();
    static readonly HashSet<Assembly> scanned = new HashSet<Assembly>();

    static bool IsPlain(Type t) { return t.IsPrimitive || t == typeof(string) || t == typeof(decimal); }
    static Type ElementType(Type t) { return t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0]; }

    public static JsonNode Encode(object value, Type t)
    {
        if (value == null) return null;
        if (t.IsEnum) return JsonValue.Create(value.ToString());
        if (IsPlain(t)) return JsonSerializer.SerializeToNode(value, t);
        if (value is IDictionary dict)
        {
            Type[] kv = t.GetGenericArguments();
            var pairs = new JsonArray();
            foreach (DictionaryEntry e in dict) pairs.Add(new JsonArray(Encode(e.Key, kv[0]), Encode(e.Value, kv[1])));
            return pairs;
        }
        if (value is IList list)
        {
            Type et = ElementType(t);
            var items = new JsonArray();
            foreach (object o in list) items.Add(Encode(o, et));
            return items;
        }
        var writer = new ES2Writer();
        TypeFor(t).Write(value, writer);
        return writer.items;
    }

    public static object Decode(JsonNode node, Type t)
    {
        if (node == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
        if (t.IsEnum) return Enum.Parse(t, node.GetValue<string>());
        if (IsPlain(t)) return JsonSerializer.Deserialize(node, t);
        if (t.IsArray)
        {
            JsonArray items = node.AsArray();
            Array arr = Array.CreateInstance(t.GetElementType(), items.Count);
            for (int i = 0; i < items.Count; i++) arr.SetValue(Decode(items[i], t.GetElementType()), i);
            return arr;
        }
        if (typeof(IDictionary).IsAssignableFrom(t))
        {
            Type[] kv = t.GetGenericArguments();
            var dict = (IDictionary)Activator.CreateInstance(t);
            foreach (JsonNode pair in node.AsArray()) dict.Add(Decode(pair[0], kv[0]), Decode(pair[1], kv[1]));
            return dict;
        }
        if (typeof(IList).IsAssignableFrom(t))
        {
            var list = (IList)Activator.CreateInstance(t);
            foreach (JsonNode item in node.AsArray()) list.Add(Decode(item, ElementType(t)));
            return list;
        }
        return TypeFor(t).Read(new ES2Reader(node.AsArray()));
    }

    /// <summary>The ES2Type for a type; assemblies loaded since the last look are searched first.</summary>
    static ES2Type TypeFor(Type t)
    {
        if (!types.ContainsKey(t))
        {
            foreach (Assembly asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (!scanned.Add(asm)) continue;
                Type[] found;
                try { found = asm.GetTypes(); } catch (ReflectionTypeLoadException e) { found = e.Types; }
                foreach (Type c in found)
                {
                    if (c == null || c.IsAbstract || !typeof(ES2Type).IsAssignableFrom(c) || c.GetConstructor(Type.EmptyTypes) == null) continue;
                    var es2 = (ES2Type)Activator.CreateInstance(c);
                    types[es2.type] = es2;
                }
            }
        }
        if (!types.TryGetValue(t, out ES2Type result)) throw new NotSupportedException("ES2: no ES2Type for " + t);
        return result;
    }
}

/// <summary>Writes and reads one value of its type as a sequence of fields (ES2UserType_... classes).</summary>
public abstract class ES2Type
{
    public Type type;
    protected ES2Type(Type type) { this.type = type; }
    public abstract void Write(object obj, ES2Writer writer);
    public abstract object Read(ES2Reader reader);
    public virtual void Read(ES2Reader reader, object obj) { }
}

/// <summary>Collects the fields an ES2Type writes, in order.</summary>
public class ES2Writer
{
    internal readonly JsonArray items = new JsonArray();
    public void Write<T>(T value) { items.Add(ES2Codec.Encode(value, typeof(T))); }
}

/// <summary>Hands back the fields in the order they were written.</summary>
public class ES2Reader
{
    readonly JsonArray items;
    int next;
    internal ES2Reader(JsonArray items) { this.items = items; }
    public T Read<T>() { return (T)ES2Codec.Decode(items[next++], typeof(T)); }
    public List<T> ReadList<T>() { return Read<List<T>>(); }
}
