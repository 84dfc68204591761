// Stands in for the SmartLocalization plugin's LanguageManager: reads the language tables shipped as
// Resources/Localization/Language.<code> (one KEY=value a line).
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public delegate void ChangeLanguageEventHandler(LanguageManager thisLanguageManager);

    public class LanguageManager : MonoBehaviour
    {
        private static LanguageManager instance;
        private Dictionary<string, string> table;
        private string language;

        public event ChangeLanguageEventHandler OnChangeLanguage;

        public static LanguageManager Instance {
            get {
                if (instance == null) {
                    GameObject go = new GameObject("LanguageManager");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<LanguageManager>();
                }
                return instance;
            }
        }

        public static bool HasInstance {
            get { return instance != null; }
        }

        private void Awake()
        {
            if (instance == null) {
                instance = this;
                DontDestroyOnLoad(gameObject);
            } else if (instance != this) {
                Destroy(gameObject);
            }
        }

        // A language without a table keeps the current one (English when none is loaded yet).
        public void ChangeLanguage(string languageCode)
        {
            if (!Load(languageCode)) {
                Debug.LogWarning("LanguageManager: no language table for " + languageCode);
                EnsureLoaded();
                return;
            }
            if (OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        public string GetTextValue(string key)
        {
            EnsureLoaded();
            string value;
            if (key != null && table.TryGetValue(key, out value))
                return value;
            Debug.LogWarning("LanguageManager: no text for key " + key + " in language " + language);
            return null;
        }

        private void EnsureLoaded()
        {
            if (table == null && !Load("en")) {
                Debug.LogError("LanguageManager: the English language table is missing");
                table = new Dictionary<string, string>();
            }
        }

        private bool Load(string code)
        {
            TextAsset asset = string.IsNullOrEmpty(code) ? null : Resources.Load<TextAsset>("Localization/Language." + code);
            if (asset == null)
                return false;
            Dictionary<string, string> values = new Dictionary<string, string>();
            foreach (string raw in asset.text.Split('\n')) {
                string line = raw.TrimEnd('\r').TrimStart('\uFEFF');
                int eq = line.IndexOf('=');
                if (eq < 0 || line.StartsWith("#"))
                    continue;
                values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1);
            }
            table = values;
            language = code;
            return true;
        }
    }
}
