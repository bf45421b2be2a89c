// Stand-in for the Unity editor (not the editor): the asset database, SetDirty and menu items that the
// project's editor tools call. Asset paths are relative to the project root (Application.dataPath's parent).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UnityEditor
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MenuItemAttribute : Attribute
    {
        public readonly string menuItem;

        public MenuItemAttribute(string itemName)
        {
            menuItem = itemName;
        }
    }

    public static class AssetDatabase
    {
        static readonly Dictionary<string, UnityEngine.Object> assets = new Dictionary<string, UnityEngine.Object>();
        internal static readonly HashSet<UnityEngine.Object> dirty = new HashSet<UnityEngine.Object>();

        static string FullPath(string path)
        {
            return Path.GetFullPath(Path.Combine(Application.dataPath, "..", path));
        }

        /// <summary>The asset at path, null where there is none.</summary>
        public static T LoadAssetAtPath<T>(string path) where T : UnityEngine.Object
        {
            UnityEngine.Object asset;
            if (!assets.TryGetValue(FullPath(path), out asset))
            {
                asset = AssetFile.Read(typeof(T), FullPath(path));
                if (asset != null)
                    assets[FullPath(path)] = asset;
            }
            return asset as T;
        }

        public static void CreateAsset(UnityEngine.Object asset, string path)
        {
            assets[FullPath(path)] = asset;
            dirty.Add(asset);
        }

        /// <summary>Writes every created asset, and every loaded one marked dirty since, to its file.</summary>
        public static void SaveAssets()
        {
            foreach (KeyValuePair<string, UnityEngine.Object> asset in assets)
                if (dirty.Remove(asset.Value))
                    AssetFile.Write(asset.Value, asset.Key);
        }
    }

    public static class EditorUtility
    {
        public static void SetDirty(UnityEngine.Object target)
        {
            AssetDatabase.dirty.Add(target);
        }
    }

    public static class EditorGUIUtility
    {
        /// <summary>Assets/Editor Default Resources/path as a TextAsset, null where there is none.</summary>
        public static UnityEngine.Object Load(string path)
        {
            string file = Path.Combine(Application.dataPath, "Editor Default Resources", path);
            return File.Exists(file) ? new TextAsset { name = Path.GetFileName(file), text = File.ReadAllText(file) } : null;
        }
    }
}
