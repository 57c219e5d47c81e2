/*
 * Runs one match. Start resets global time and gravity, dresses the player model in the chosen
 * team's textures, plays the team's crowd sound and reads the mode picked in the menu. Update
 * drives the sixty-second countdown and copies the shot count to the in-game UI. Once the match
 * ends, it shows the game-over menu, reports achievements and the score a single time, and freezes
 * time.
 */
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public enum GamemodeTypes
    {
        NONE = 0,
        SIXTY_SECONDS,
        ONE_HUNDRED,
        THREE_LIVES,
        KNOCKOUT
    }

    private GameObject _uiGO;
    [SerializeField] private GameObject _playerHeadGO;
    [SerializeField] private Material _playerMatUniform;
    [SerializeField] private Material _playerMatSkin;
    [SerializeField] private Material _playerMatHair;

    private AudioSource _teamCrowdSound;

    private GamemodeTypes _gamemodeType;
    private bool _isGameover;
    private bool _isGameoverReported;
    /// <summary>
    /// Counts down only in SIXTY_SECONDS mode. In the other modes it stays at 60, so only
    /// IsGameover ends the game.
    /// </summary>
    private float _timer = 60;

    private static GameManager _instance = null;
    public static GameManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<GameManager>();
            }
            return _instance;
        }
    }

    public GamemodeTypes GamemodeType
    {
        get { return _gamemodeType; }
        set { _gamemodeType = value; }
    }

    public bool IsGameover
    {
        get { return _isGameover; }
        set { _isGameover = value; }
    }
	
	void Start ()
    {
        // Time scale is global and the game-over branch leaves it at 0, so a new match must
        // restore it; the lowered gravity applies to every rigidbody in the scene.
        Time.timeScale = 1.0f;
        Physics.gravity = new Vector3(0, -2.5f, 0);

        _teamCrowdSound = GetComponent<AudioSource>();
        _uiGO = GameObject.FindGameObjectWithTag("UI");
        _teamCrowdSound.clip = TeamManager.Instance.GetTeamCrowdSound(UITeamMenu.ChoosenTeamName);

        _playerMatUniform.mainTexture = TeamManager.Instance.GetPlayerTexture(UITeamMenu.ChoosenTeamName);

        ApplyHairColor();
        ApplySkinColor();

        // The menu index is cast straight to the enum, so index 1 means SIXTY_SECONDS and 0 means
        // NONE.
        GamemodeType = (GamemodeTypes)UIModeMenu.GamemodeIndex;

        _teamCrowdSound.Play();
    }

    void Update()
    {
        if (GamemodeType == GamemodeTypes.SIXTY_SECONDS)
        {
            _timer -= Time.deltaTime;
            System.TimeSpan timeSpan = System.TimeSpan.FromSeconds(_timer);
            // Minutes and Seconds are joined as plain integers, so 65.3 seconds left shows "1:5".
            UIIngame.Instance.TimerText = timeSpan.Minutes + ":" + timeSpan.Seconds;
        }

        UIIngame.Instance.TotalShoots = PlayerShooting.Instance.TotalShoots.ToString();

        if (_timer <= 0)
        {
            _timer = 0;
            IsGameover = true;
        }

        if (IsGameover)
        {
            // Takes the second child of the object tagged UI as the game-over menu, so reordering
            // that hierarchy shows a different panel.
            Transform gameoverMenu = _uiGO.transform.GetChild(1);
            gameoverMenu.gameObject.SetActive(true);
            // Reported once per match.
            if (!_isGameoverReported)
            {
                // The flag is set before reporting because Update keeps running while time is
                // frozen, and this branch is entered on every frame after the match ends.
                _isGameoverReported = true;
                UnlockGamemodeAchievements();
                GPServices.PostScoreToLeaderboard(PlayerShooting.Instance.TotalShoots - PlayerShooting.Instance.FailedShoots);
            }
            // A zero time scale stops physics and scaled deltaTime, but Update still runs.
            Time.timeScale = 0.0f;
        }
    }

    private void ApplySkinColor()
    {
        // Team names are compared as exact strings; any other name gets the White skin.
        if (UITeamMenu.ChoosenTeamName == "Fiji" || UITeamMenu.ChoosenTeamName == "Tonga")
        {
            _playerMatSkin.mainTexture = TeamManager.Instance.GetPlayerSkinTexture("Black");
        }
        else if (UITeamMenu.ChoosenTeamName == "Samoa")
        {
            _playerMatSkin.mainTexture = TeamManager.Instance.GetPlayerSkinTexture("Brown");
        }
        else
        {
            _playerMatSkin.mainTexture = TeamManager.Instance.GetPlayerSkinTexture("White");
        }
    }

    private void ApplyHairColor()
    {
        // The int overload excludes the upper bound, giving 1 to 9. Values 1 to 7 show the head
        // object with a random hair texture, and 8 or 9 hide it.
        float rng = Random.Range(1, 10);
        if (rng >= 1 && rng <= 7)
        {
            if (_playerHeadGO != null)
            {
                _playerHeadGO.SetActive(true);
            }
            _playerMatHair.mainTexture = TeamManager.Instance.GetPlayerHairTexture();
        }
        else if (rng > 7 && rng < 11)
        {
            if (_playerHeadGO != null)
            {
                _playerHeadGO.SetActive(false);
            }
        }
    }

    private void UnlockGamemodeAchievements()
    {
        // NONE and any unlisted mode unlock nothing.
        switch(GamemodeType)
        {
            case GamemodeTypes.KNOCKOUT:
            {
                GPServices.UnlockKnockoutAchievement();
            }
            break;

            case GamemodeTypes.ONE_HUNDRED:
            {
                GPServices.UnlockBerserkerAchievement();
            }
            break;

            case GamemodeTypes.THREE_LIVES:
            {
                GPServices.UnlockThreeLivesAchievement();
            }
            break;

            case GamemodeTypes.SIXTY_SECONDS:
            {
                GPServices.UnlockTimeAchievement();
            }
            break;
        }
    }
}
