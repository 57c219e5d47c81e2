// Small replacement for the SmartLocalization library. Resources/Localization/Languages.txt lists the
// languages as "code=English name" lines, the first loaded at start; CODE.txt holds key=value lines.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode;
        public string englishName;
        public override string ToString() => englishName;
    }

    public class LanguageManager
    {
        private static LanguageManager _instance;
        private readonly List<SmartCultureInfo> _languages = new List<SmartCultureInfo>();

        /// <summary>
        /// Here this is a plain object with no GameObject. In SmartLocalization the instance is a
        /// component on an object it creates.
        /// </summary>
        public static LanguageManager Instance => _instance ??= new LanguageManager();
        public static bool HasInstance => _instance != null;
        public event Action<LanguageManager> OnChangeLanguage;
        /// <summary>The current language's key to text.</summary>
        public Dictionary<string, string> RawTextDatabase { get; private set; } = new Dictionary<string, string>();
        public int NumberOfSupportedLanguages => _languages.Count;

        private LanguageManager()
        {
            foreach (string[] pair in Pairs("Languages"))
                _languages.Add(new SmartCultureInfo { languageCode = pair[0], englishName = pair[1] });
            if (_languages.Count > 0) Load(_languages[0]);
        }

        private static IEnumerable<string[]> Pairs(string file)
        {
            TextAsset asset = Resources.Load("Localization/" + file) as TextAsset;
            return asset == null ? Enumerable.Empty<string[]>() : asset.text.Split('\n', StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.TrimEnd('\r').Split('=', 2)).Where(pair => pair.Length == 2);
        }

        private void Load(SmartCultureInfo culture) =>
            RawTextDatabase = Pairs(culture.languageCode).ToDictionary(pair => pair[0], pair => pair[1]);

        public List<SmartCultureInfo> GetSupportedLanguages() => new List<SmartCultureInfo>(_languages);

        /// <summary>The supported language of the machine's UI culture, else null.</summary>
        public SmartCultureInfo GetSupportedSystemLanguage()
        {
            CultureInfo culture = CultureInfo.CurrentUICulture;
            return _languages.Find(l => l.languageCode == culture.Name) ?? _languages.Find(l => l.languageCode == culture.TwoLetterISOLanguageName);
        }

        public void ChangeLanguage(SmartCultureInfo culture)
        {
            Load(culture);
            OnChangeLanguage?.Invoke(this);
        }
    }
}
