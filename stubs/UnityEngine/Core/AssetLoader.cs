// Stand-in helper (not Unity API): reads an asset from a folder under Assets/ as DESIGN.md says. TextAsset from
// <name>.json or <name>.txt; ScriptableObject from <name>.json (JsonUtility form); Sprite, Texture, AudioClip,
// Material as a blank placeholder with that name; GameObject as a placeholder prefab (PrefabBuilder).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    internal static class AssetLoader
    {
        private static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();

        internal static void Clear()
        {
            loaded.Clear();
            PrefabBuilder.Clear();
        }

        // The asset named name (a path below folder, extension optional) of that type, or null.
        internal static Object Load(string folder, string name, Type type)
        {
            string key = folder + "|" + name + "|" + type.FullName;
            if (loaded.TryGetValue(key, out Object found) && found)
            {
                return found;
            }
            Object asset = Read(folder, name, type);
            if (asset != null)
            {
                loaded[key] = asset;
            }
            return asset;
        }

        private static Object Read(string folder, string name, Type type)
        {
            string shortName = Path.GetFileNameWithoutExtension(name);
            if (type == typeof(GameObject))
            {
                return PrefabBuilder.Load(shortName);
            }
            if (type == typeof(Sprite) || type == typeof(Texture) || type == typeof(AudioClip) || type == typeof(Material))
            {
                var placeholder = (Object)Activator.CreateInstance(type);
                placeholder.name = shortName;
                return placeholder;
            }
            string file = FindFile(folder, name);
            if (file == null)
            {
                return null;
            }
            if (type == typeof(TextAsset) || type == typeof(Object))
            {
                return new TextAsset(shortName, File.ReadAllText(file));
            }
            if (typeof(ScriptableObject).IsAssignableFrom(type) && !type.IsAbstract)
            {
                var asset = (ScriptableObject)Cloner.New(type);
                Cloner.FillSerializedNulls(asset);
                JsonUtility.Overwrite(File.ReadAllText(file), asset);
                asset.name = shortName;
                return asset;
            }
            return null;
        }

        private static string FindFile(string folder, string name)
        {
            string basePath = Path.Combine(folder, name);
            foreach (string candidate in new[] { basePath + ".json", basePath + ".txt", basePath })
            {
                if (File.Exists(candidate))
                {
                    return candidate;
                }
            }
            return null;
        }
    }

    // Stand-in for UnityEngine.Resources: reads Assets/Resources/<path>.
    public static class Resources
    {
        public static T Load<T>(string path) where T : Object
        {
            return AssetLoader.Load(Path.Combine(EngineLoop.AssetsRoot, "Resources"), path, typeof(T)) as T;
        }
    }

    // Stand-in for UnityEngine.AssetBundle: a bundle is the folder Assets/StreamingAssets/<bundle>/.
    public sealed class AssetBundle : Object
    {
        private readonly string folder;

        private AssetBundle(string folder)
        {
            this.folder = folder;
            name = Path.GetFileName(folder.TrimEnd('/', '\\'));
        }

        // The bundle in that folder, or null (with an error) if there is none.
        public static AssetBundle LoadFromFile(string path)
        {
            if (!Directory.Exists(path))
            {
                Debug.LogError("Unable to open archive file: " + path);
                return null;
            }
            return new AssetBundle(path);
        }

        public static AssetBundleCreateRequest LoadFromFileAsync(string path)
        {
            return new AssetBundleCreateRequest { assetBundle = LoadFromFile(path) };
        }

        public T LoadAsset<T>(string name) where T : Object
        {
            return LoadAsset(name, typeof(T)) as T;
        }

        public Object LoadAsset(string name, Type type)
        {
            return AssetLoader.Load(folder, name, type);
        }

        public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object
        {
            return new AssetBundleRequest { asset = LoadAsset<T>(name) };
        }

        /// <summary>
        /// In Unity, Unload(true) also destroys the objects loaded from the bundle. This stub
        /// ignores the argument, so loaded assets stay usable and stay in AssetLoader's cache.
        /// </summary>
        public void Unload(bool unloadAllLoadedObjects)
        {
            destroyed = true;
        }
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
