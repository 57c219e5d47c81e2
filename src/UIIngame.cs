/*
 * Runs the in-game interface: on start it shows the selected team's flag and name, plus the timer
 * in sixty-seconds mode, and it can quit to the Splash scene. PauseGame only toggles a flag, and
 * PausedGame, called from Update, shows or hides the pause menu and sets Time.timeScale to 0 or 1
 * to match.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIIngame : MonoBehaviour
{
    private GameObject _locManagerGO;
    private GameObject _loadingGO;
    private GameObject _uiManagerGO;
    [SerializeField]
    private GameObject _timerGO;
    [SerializeField]
    private GameObject _timerTextGO;
    [SerializeField]
    private GameObject _pauseMenuGO;

    [SerializeField]
    private Image _teamFlag;
    [SerializeField]
    private Text _teamName;
    // in-game text
    [SerializeField]
    private Text _goals;
    [SerializeField]
    private Text _totalShoots;

    private bool _isPaused;
    private static UIIngame _instance = null;
    public static UIIngame Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<UIIngame>();
            }
            return _instance;
        }
    }

    #region getsets
    public string Goals
    {
        get { return _goals.text; }
        set { _goals.text = value; }
    }
    public string TotalShoots
    {
        get { return _totalShoots.text; }
        set { _totalShoots.text = value; }
    }
    public string TimerText {
        // The Text component is looked up again on every get and set.
        get { return _timerTextGO.GetComponent<Text>().text; }
        set { _timerTextGO.GetComponent<Text>().text = value; }
    }
    #endregion
    
    // Use this for initialization
    private void Start ()
    {
        // These tagged objects are kept only so QuitToMenu can destroy them before loading Splash.
        _locManagerGO = GameObject.FindGameObjectWithTag("LocManager");
        _loadingGO = GameObject.FindGameObjectWithTag("Loading");
        _uiManagerGO = GameObject.FindGameObjectWithTag("MainUI");
        _teamFlag.sprite = TeamManager.Instance.GetFlagImage(UITeamMenu.TeamIndex);
        _teamName.text = DataLoader.Instance.ReadCoreLines(UITeamMenu.TeamIndex);
        // The timer is shown only in sixty-seconds mode.
        if (UIModeMenu.GamemodeIndex == (int)GameManager.GamemodeTypes.SIXTY_SECONDS) {
            _timerGO.SetActive(true);
            _timerTextGO.SetActive(true);
        }
    }

    private void Update ()
    {
        PausedGame();
    }

    public void PauseGame ()
    {
        _isPaused = !_isPaused;
    }

    public void QuitToMenu ()
    {
        Destroy(_locManagerGO);
        Destroy(_loadingGO);
        Destroy(_uiManagerGO);
        UILanguageMenu.firstTime = false;
        Application.LoadLevel("Splash");
    }

    private void PausedGame ()
    {
        if (_isPaused) {
            _pauseMenuGO.SetActive(true);
            // A time scale of zero stops physics and timed waits, while Update keeps running so
            // the menu can resume the game.
            Time.timeScale = 0;
        } else {
            _pauseMenuGO.SetActive(false);
            Time.timeScale = 1;
        }
    }
}
