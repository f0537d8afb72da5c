// Stand-in for UnityEngine.AssetBundle, AssetBundleManifest, AssetBundleCreateRequest, AssetBundleRequest and WWW (Unity engine, not
// available here). A bundle file is UTF-8 JSON: {"assets": {"<name>": "<text>" or {<prefab json as in Resources>}, ...},
// "dependencies": {"<bundle>": ["<bundle>", ...], ...}}. A string asset loads as a TextAsset, an object as a prefab (placeholder
// GameObject built as Resources.Load builds one). Only the manifest bundle has "dependencies": it then holds the asset
// "AssetBundleManifest", whose GetAllDependencies(bundle) gives that bundle's list. Loads finish at once; a loaded bundle is listed by
// GetAllLoadedAssetBundles until Unload, which destroys the bundle (and with true its loaded assets). WWW reads a local file path.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
    public class AssetBundle : Object
    {
        static readonly List<AssetBundle> s_loaded = new List<AssetBundle>();
        readonly Dictionary<string, JsonElement> m_assets = new Dictionary<string, JsonElement>(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, Object> m_objects = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        AssetBundle(byte[] data, string name)
        {
            JsonElement root = JsonDocument.Parse(data).RootElement;
            if (root.TryGetProperty("assets", out JsonElement assets))
                foreach (JsonProperty p in assets.EnumerateObject())
                    m_assets[p.Name] = p.Value;
            if (root.TryGetProperty("dependencies", out JsonElement deps))
                m_objects["AssetBundleManifest"] = new AssetBundleManifest
                {
                    name = "AssetBundleManifest",
                    m_dependencies = deps.EnumerateObject().ToDictionary(p => p.Name, p => p.Value.EnumerateArray().Select(d => d.GetString()).ToArray())
                };
            this.name = name;
            s_loaded.Add(this);
        }

        internal static AssetBundle LoadFromFile(string path) => File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path), Path.GetFileName(path)) : null;

        public static AssetBundleCreateRequest LoadFromFileAsync(string path) => new AssetBundleCreateRequest { assetBundle = LoadFromFile(path), isDone = true };

        public static AssetBundleCreateRequest LoadFromMemoryAsync(byte[] binary) => new AssetBundleCreateRequest { assetBundle = new AssetBundle(binary, ""), isDone = true };

        public static IEnumerable<AssetBundle> GetAllLoadedAssetBundles() => s_loaded.ToArray();

        public string[] GetAllAssetNames() => m_assets.Keys.ToArray();

        public Object LoadAsset(string name)
        {
            if (!m_objects.TryGetValue(name, out Object o) && m_assets.TryGetValue(name, out JsonElement v))
            {
                o = v.ValueKind == JsonValueKind.String ? new TextAsset { text = v.GetString() } : Resources.Prefab(name, v);
                o.name = name;
                m_objects[name] = o;
            }
            return o;
        }

        public AssetBundleRequest LoadAssetAsync(string name) => new AssetBundleRequest { asset = LoadAsset(name), isDone = true };

        public void Unload(bool unloadAllLoadedObjects)
        {
            s_loaded.Remove(this);
            m_destroyed = true;
            if (unloadAllLoadedObjects)
                foreach (Object o in m_objects.Values)
                    o.m_destroyed = true;
        }
    }

    public class AssetBundleManifest : Object
    {
        internal Dictionary<string, string[]> m_dependencies;

        public string[] GetAllDependencies(string assetBundleName) => m_dependencies.TryGetValue(assetBundleName, out string[] d) ? d : new string[0];
    }

    public class AssetBundleCreateRequest : AsyncOperation
    {
        public AssetBundle assetBundle { get; internal set; }
    }

    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly string m_path;
        AssetBundle m_assetBundle;

        public WWW(string url) => m_path = url;

        public override bool keepWaiting => false;

        public float progress => 1f;

        public AssetBundle assetBundle => m_assetBundle ??= AssetBundle.LoadFromFile(m_path);

        public void Dispose() { }
    }
}
