// Stand-in for UnityEngine.Resources, TextAsset and WWW: registered assets, text files shipped with the build, downloads.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string _text;
        public TextAsset(string text) { _text = text; }
        public string text { get { return _text; } }
    }

    public static class Resources
    {
        internal static readonly SortedDictionary<string, Object> registered = new SortedDictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, TextAsset> texts = new Dictionary<string, TextAsset>();

        static string Root { get { return Path.Combine(AppContext.BaseDirectory, "Resources"); } }

        /// <summary>
        /// Unity's Resources has no such method; in this stub, registered assets and text files
        /// under the Resources folder beside the program are the only things Load can return.
        /// </summary>
        public static void Register(string path, Object asset) { registered[path] = asset; }

        // A registered asset, else a text file of that name (any extension) as a TextAsset.
        public static T Load<T>(string path) where T : Object
        {
            if (registered.TryGetValue(path, out Object o) && o is T t) return t;
            string dir = Path.Combine(Root, Path.GetDirectoryName(path) ?? "");
            if (typeof(T).IsAssignableFrom(typeof(TextAsset)) && Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir))
                    if (string.Equals(Path.GetFileNameWithoutExtension(file), Path.GetFileName(path), StringComparison.OrdinalIgnoreCase))
                        return (T)(Object)Text(file);
            return null;
        }

        // The registered assets under that folder.
        public static T[] LoadAll<T>(string path) where T : Object
        {
            var found = new List<T>();
            string prefix = path.TrimEnd('/');
            foreach (var e in registered)
                if ((prefix == "" || e.Key.StartsWith(prefix + "/", StringComparison.OrdinalIgnoreCase)) && e.Value is T t) found.Add(t);
            return found.ToArray();
        }

        // Includes inactive objects and assets (prefabs, ScriptableObjects).
        public static Object[] FindObjectsOfTypeAll(Type type) { return Object.Found<Object>(type, true); }

        static TextAsset Text(string file)
        {
            if (texts.TryGetValue(file, out TextAsset t)) return t;
            PlayerLoop.buildingAssets++;
            try { t = new TextAsset(File.ReadAllText(file)) { name = Path.GetFileNameWithoutExtension(file) }; }
            finally { PlayerLoop.buildingAssets--; }
            return texts[file] = t;
        }

        internal static void Reset() { registered.Clear(); texts.Clear(); }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient http = new HttpClient();
        volatile bool _isDone;
        string _text, _error;

        public WWW(string url)
        {
            if (url.StartsWith("file://"))
            {
                try { _text = File.ReadAllText(new Uri(url).LocalPath); }
                catch (Exception e) { _error = e.Message; }
                _isDone = true;
                return;
            }
            http.GetAsync(url).ContinueWith(task =>
            {
                try
                {
                    HttpResponseMessage r = task.Result;
                    _text = r.Content.ReadAsStringAsync().Result;
                    if (!r.IsSuccessStatusCode) _error = (int)r.StatusCode + " " + r.ReasonPhrase;
                }
                catch (Exception e) { _error = (e.InnerException ?? e).Message; }
                _isDone = true;
            });
        }

        public string error { get { return _isDone ? _error : null; } }
        public string text { get { return _isDone ? _text ?? "" : ""; } }
        public override bool keepWaiting { get { return !_isDone; } }
    }
}
