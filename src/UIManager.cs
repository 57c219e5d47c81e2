/*
 * Handles main-menu buttons and survives scene loads, so the same instance can hide its team menu
 * after starting a match.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    [SerializeField] private Image _progressImage;
    [SerializeField] private Text _progressText;

    [SerializeField] private GameObject _teamMenuGO;

    private static UIManager _instance = null;
    public static UIManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIManager>();
            }
            return _instance;
        }
    }

    void Start ()
    {
        // Undoes the zero time scale that a finished match leaves behind.
        Time.timeScale = 1.0f;

        DontDestroyOnLoad(this);
    }

    public void StartGame()
    {
        // Build index 2 loads at the end of the frame, so the menu is hidden before the switch.
        Application.LoadLevel(2);
        HideMenu(_teamMenuGO);
    }

    public void BuyButton()
    {
        Application.OpenURL("http://play.google.com/store/apps/details?id=com.LanbeNix.RugbyShooter");
    }

    public void HideMenu(GameObject go)
    {
        go.SetActive(false);
    }

    public void ShowMenu(GameObject go)
    {
        go.SetActive(true);
    }
}
