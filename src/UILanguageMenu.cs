using UnityEngine;
using UnityEngine.UI;
using SmartLocalization;
using MibeNex;

public class UILanguageMenu : MonoBehaviour
{
    /// <summary>
    /// True until UIIngame.QuitToMenu clears it.
    /// </summary>
    public static bool firstTime = true;

    [SerializeField] private GameObject _loadingPanelGO;
    [SerializeField] private Image _fillImage;
    [SerializeField] private Text _progressText;

    void Start ()
    {
        // Back from a match the language is already chosen, so the splash goes straight on.
        if (!firstTime)
        {
            LoadMenu();
        }
    }

    public void ChooseLanguage(int index)
    {
        LanguageManager languageManager = LocalizationManager.Instance.MyLanguageManager;
        languageManager.ChangeLanguage(languageManager.GetSupportedLanguages()[index]);
        LoadMenu();
    }

    private void LoadMenu()
    {
        // The panel shows the progress while the menu loads, and the loader hides it once loaded.
        _loadingPanelGO.SetActive(true);
        MibeNexLoadScene.Instance.LoadLevel(1, _fillImage, _progressText, _loadingPanelGO);
    }
}
