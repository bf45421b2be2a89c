// Stand-in for the Unity engine (not the engine): assets. A ScriptableObject's asset file holds its
// public fields as JSON; a Sprite is an image file's name.
using System;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static ScriptableObject CreateInstance(string className)
        {
            return (ScriptableObject)Activator.CreateInstance(typeof(ScriptableObject).Assembly.GetType(className));
        }
    }

    public static class Resources
    {
        /// <summary>Loads path from the files below every folder named Resources under Assets; null where none is there.</summary>
        public static T Load<T>(string path) where T : Object
        {
            if (!Directory.Exists(Application.dataPath))
                return null;
            foreach (string folder in Directory.GetDirectories(Application.dataPath, "Resources", SearchOption.AllDirectories))
            {
                string stem = Path.Combine(folder, path);
                if (!Directory.Exists(Path.GetDirectoryName(stem)))
                    continue;
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(stem), Path.GetFileName(stem) + ".*"))
                {
                    // A Sprite here is only a named object read from no file, where Unity loads
                    // the image; any type other than Sprite or a ScriptableObject gives null in
                    // this stub, though Unity would load it.
                    if (typeof(T) == typeof(Sprite))
                        return (T)(Object)new Sprite { name = Path.GetFileName(stem) };
                    if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                        return (T)AssetFile.Read(typeof(T), file);
                }
            }
            return null;
        }
    }

    internal static class AssetFile
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };

        public static Object Read(Type type, string file)
        {
            if (!File.Exists(file))
                return null;
            Object asset = (Object)JsonSerializer.Deserialize(File.ReadAllText(file), type, options);
            asset.name = Path.GetFileNameWithoutExtension(file);
            return asset;
        }

        public static void Write(Object asset, string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonSerializer.Serialize(asset, asset.GetType(), options));
        }
    }
}
