// Stand-in for the Easy Save 2 plug-in: "file?tag=name" paths, one text file per file name in
// Application.persistentDataPath and a "name=value" line per tag, in the invariant culture.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public static class ES2
{
    public static void Save<T>(T value, string path)
    {
        string file = FileOf(path);
        var tags = Read(file);
        tags[TagOf(path)] = Convert.ToString(value, CultureInfo.InvariantCulture);
        File.WriteAllLines(file, tags.Select(t => t.Key + "=" + t.Value));
    }

    public static T Load<T>(string path)
    {
        return (T)Convert.ChangeType(Read(FileOf(path))[TagOf(path)], typeof(T), CultureInfo.InvariantCulture);
    }

    public static bool Exists(string path)
    {
        return Read(FileOf(path)).ContainsKey(TagOf(path));
    }

    static string FileOf(string path) { return Path.Combine(Application.persistentDataPath, path.Split('?')[0]); }
    static string TagOf(string path) { return path.Substring(path.IndexOf("?tag=", StringComparison.Ordinal) + 5); }

    static Dictionary<string, string> Read(string file)
    {
        if (!File.Exists(file)) return new Dictionary<string, string>();
        return File.ReadAllLines(file).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]);
    }
}
