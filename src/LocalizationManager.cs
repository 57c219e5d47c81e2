using UnityEngine;
using System.Collections.Generic;
using SmartLocalization;

/// <summary>
/// Lives across scene loads and holds the raw text of the current language, refreshed when the
/// language changes.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    private LanguageManager _languageManager;
    private Dictionary<string, string> _currentLanguageValues;
    private List<SmartCultureInfo> _availableLanguages;

    private static LocalizationManager _instance = null;
    public static LocalizationManager Instance
    {
        get
        {
            // Finds the first instance in the loaded scenes. This is null if there is none.
            if (_instance == null)
            {
                _instance = FindObjectOfType<LocalizationManager>();
            }
            return _instance;
        }
    }

    public LanguageManager MyLanguageManager { get { return _languageManager; } }

    // Use this for initialization
    void Awake ()
    {
        DontDestroyOnLoad(this);
        InitLocalization();
    }

    private void InitLocalization()
    {
        //get a reference to the language manager
        _languageManager = LanguageManager.Instance;

        // Non-Optimal: example of changing language to the device language on Awake
        SmartCultureInfo systemLanguage = _languageManager.GetSupportedSystemLanguage();
        // This is null when the device language is not supported, and then the current language
        // stays.
        if (systemLanguage != null)
        {
            _languageManager.ChangeLanguage(systemLanguage);
        }

        // get the initial language values and languages available
        if (_languageManager.NumberOfSupportedLanguages > 0)
        {
            // With no languages loaded, both fields stay null.
            _currentLanguageValues = _languageManager.RawTextDatabase;
            _availableLanguages = _languageManager.GetSupportedLanguages();
        }

        //Register for a messages when the language has changed.  This will let you update text without rebooting the game.
        LanguageManager.Instance.OnChangeLanguage += OnLanguageChanged;
    }

    /// <summary>
    /// HasInstance is checked first so that teardown does not go through Instance just to
    /// unsubscribe.
    /// </summary>
    void OnDestroy()
    {
        //Unregister for the OnChangeLanguage event when this Object is destroyed.
        if(LanguageManager.HasInstance)
            LanguageManager.Instance.OnChangeLanguage -= OnLanguageChanged;
    }

    /// <summary>
    /// Raised when the language is changed.  set our local reference to the new updated database
    /// </summary>
    /// <param name="languageManager"> The LanguageManager reference</param>
    void OnLanguageChanged(LanguageManager languageManager)
    {
        // Reloads the table so lookups follow the newly chosen language.
        _currentLanguageValues = _languageManager.RawTextDatabase;
    }
}
