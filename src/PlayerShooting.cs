/*
 * Turns a mouse drag into a kick of the ball and puts the ball back after each shot. Update
 * watches the mouse, and on release it raises a flag that FixedUpdate turns into the Shoot
 * coroutine. Shoot measures the drag and adds force once the kick animation has played. When the
 * kicked ball touches the field, the stadium or a pole, a reset waits and counts a miss unless
 * TriggerGoal has flagged a goal. It then fades the background, places the ball through DataLoader
 * and checks the game-over rule of the current GameManager mode, while _wasKicked and _canShoot
 * keep each shot to one kick and one reset.
 */
using UnityEngine;
using System.Collections;
using GooglePlayGames;

public class PlayerShooting : MonoBehaviour
{
    /// <summary>
    /// Read only by the upward-drag branch of Shoot; nothing here sets it except the XPower setter.
    /// </summary>
    private float _xPower;
    /// <summary>
    /// Scales a drag measured in screen heights into a force component, so a drag of half the
    /// screen height gives 0.5 * 34 = 17.
    /// </summary>
    private const float _factor = 34;
    [SerializeField]
    private Animation _playerAnimation;
    [SerializeField]
    private Animator _backgroundAnim;
    private Rigidbody _ballRB;
    private Vector3 _mousePos;
    private Vector3 _firstPos;
    private Vector3 _lastPos;
    /// <summary>
    /// Minimum drag in pixels along either axis before a release can kick; set once in Start.
    /// </summary>
    private float _dragDist;
    [SerializeField]
    private float _power;
    private int _numberOfShots;
    private int _numberOfFailedShots;

    /// <summary>
    /// Set on release and cleared by the first contact that starts a reset, so later contacts of
    /// the same shot are ignored.
    /// </summary>
    private bool _wasKicked;
    /// <summary>
    /// Hands the release from Update to FixedUpdate, so the kick coroutine is started from the
    /// physics step.
    /// </summary>
    private bool _triggerBall;
    /// <summary>
    /// Cleared once force is added and restored only at the end of ResetBall, so no second kick
    /// happens before the ball is placed again.
    /// </summary>
    private bool _canShoot = true;


    private static PlayerShooting _instance = null;
    /// <summary>
    /// Looks the component up in the scene on first use and caches it; it stays null while no
    /// PlayerShooting exists.
    /// </summary>
    public static PlayerShooting Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<PlayerShooting>();
            }
            return _instance;
        }
    }
    #region Properties
    /// <summary>
    /// The ball is this object, so ball position and rotation are world values, while the player
    /// ones are local to the animated player's parent.
    /// </summary>
    public Vector3 BallPos {
        get {
            return gameObject.transform.position;
        }
        set {
            gameObject.transform.position = value;
        }
    }
    public Vector3 PlayerPos {
        get {
            return _playerAnimation.transform.localPosition;
        }
        set {
            _playerAnimation.transform.localPosition = value;
        }
    }
    public Vector3 BallRot {
        get {
            return gameObject.transform.eulerAngles;
        }
        set {
            gameObject.transform.eulerAngles = value;
        }
    }
    public Vector3 PlayerRot {
        get {
            return _playerAnimation.transform.localEulerAngles;
        }
        set {
            _playerAnimation.transform.localEulerAngles = value;
        }
    }
    public float XPower {
        get { return _xPower; }
        set { _xPower = value; }
    }
    /// <summary>
    /// Counts every shot: ResetBall adds misses and TriggerGoal adds goals.
    /// </summary>
    public int TotalShoots {
        get { return _numberOfShots; }
        set { _numberOfShots = value; }
    }

    public int FailedShoots {
        get { return _numberOfFailedShots; }
        set { _numberOfFailedShots = value; }
    }
    #endregion
    // Use this for initialization
    private void Start ()
    {
        _ballRB = GetComponent<Rigidbody>();
        _backgroundAnim = GameObject.FindGameObjectWithTag("UI").GetComponent<Animator>();
        // Integer arithmetic: a 1080-pixel screen gives 1080 * 20 / 100 = 216 pixels, and a
        // 1081-pixel one also gives 216.
        _dragDist = Screen.height * 20/100;
        _mousePos = Input.mousePosition;
        // Random.Range with ints excludes the upper bound, so one of the indexes 0 to 18 is
        // picked.
        SetRandomPos(Random.Range(0, 19));
    }
	
	// Update is called once per frame
	private void Update ()
    {
        ShootingLogic();

        // Rotacionando a bola durante o chute
        if (_wasKicked) {
            // While the ball is above a height of 0.03, each frame rotates it by its own y angle
            // and 20 degrees about z, then forces the x angle back to zero.
            if (_ballRB.transform.position.y > 0.03f) {
                _ballRB.transform.Rotate(0, _ballRB.transform.eulerAngles.y, 20);
                _ballRB.transform.eulerAngles = new Vector3(0, _ballRB.transform.eulerAngles.y, _ballRB.transform.eulerAngles.z);
            }
        }
	}

    void FixedUpdate ()
    {
        if (_triggerBall) {
            StartCoroutine(Shoot());
            _triggerBall = false;
        }
    }

    private void ShootingLogic ()
    {    
        // Shooting force manipulation
        if (Input.GetMouseButtonDown(0))
        {
            // Both positions start at the press point; the end point is read again when Shoot
            // runs.
            _firstPos = Input.mousePosition; 
            _lastPos = Input.mousePosition; 
        }
        if (Input.GetMouseButtonUp(0))
        {
            // Every release raises both flags, whatever the drag length; Shoot decides whether
            // force is added.
            _triggerBall = true;
            _wasKicked = true;
        }
    }
    private IEnumerator Shoot ()
    {  
        // The end point is sampled here, in the FixedUpdate that started the coroutine, not in the
        // frame of the release.
        _lastPos = Input.mousePosition;

        float absX = Mathf.Abs(_lastPos.x - _firstPos.x);
        float absY = Mathf.Abs(_lastPos.y - _firstPos.y);
        // A drag shorter than _dragDist on both axes ends the coroutine without a kick.
        if (absX > _dragDist || absY > _dragDist)
        {
            if (_canShoot) {
                // Signed components relative to screen height: dragging 540 pixels right on a
                // 1080-pixel screen gives x = 540 / 1080 * 34 = 17, so the force is (17, 10, 15) *
                // _power.
                float x = (_lastPos.x - _firstPos.x) / Screen.height * _factor;
                float y = (_lastPos.y - _firstPos.y) / Screen.height * _factor;

                // Horizontal
                if (absX > absY && _canShoot) 
                {
                    _playerAnimation.CrossFade("shooter");
                    yield return new WaitForSeconds(1.6f);
                    // A release during the wait may have kicked already.
                    if (!_canShoot) yield break;
                    gameObject.GetComponent<AudioSource>().Play();
                    // ResetBall freezes rotation again, so the ball spins freely only during a
                    // shot.
                    _ballRB.freezeRotation = false;
                    if (_lastPos.x > _firstPos.x) {
                        _ballRB.AddForce(new Vector3(x, 10, 15) * _power);
                        _canShoot = false;
                    } else if (_lastPos.x < _firstPos.x) {
                        _ballRB.AddForce(new Vector3(x, 10, 15) * _power);
                        _canShoot = false;
                    }
                }
                else if (absX < absY && _canShoot)
                {
                    // Only upward drags kick here; the side force is random between XPower - 1 and
                    // XPower + 1, and the vertical drag sets the height component.
                    if (_lastPos.y > _firstPos.y)
                    {
                        _playerAnimation.CrossFade("shooter");
                        yield return new WaitForSeconds(1.6f);
                        if (!_canShoot) yield break;
                        gameObject.GetComponent<AudioSource>().Play();
                        _ballRB.freezeRotation = false;
                        _ballRB.AddForce(new Vector3(Random.Range(XPower-1, XPower+1), y, 15) * _power);
                        _canShoot = false;
                    }
                    else if (_lastPos.y < _firstPos.y) 
                    {
                        yield return false;
                    }
                }
                else
                {
                    yield return false;
                }
            }
        }
    }
    
    private void Reset ()
    {
        StartCoroutine(ResetBall ());
    }
    /// <summary>
    /// The part before the first yield runs at once inside StartCoroutine, so the counters are
    /// updated before the caller's game-over check, while IsGoal is cleared only after the
    /// 2.6-second wait.
    /// </summary>
    private IEnumerator ResetBall ()
    {
        // TriggerGoal has already added a goal to TotalShoots, so only a miss is added here, to
        // both counters.
        if (!TriggerGoal.Instance.IsGoal)
        {
            FailedShoots++;
            TotalShoots++;
            // Requested when a miss brings the total to exactly 150.
            if (TotalShoots == 150) {
                GPServices.UnlockShotManiacAchievement();
            }
        }
        Transform backgroundGO = _backgroundAnim.transform.GetChild(2);
        backgroundGO.gameObject.SetActive(true);
        _backgroundAnim.SetBool("IsFadingOut", true);
        // The ball is moved only after the fade has had 2.6 seconds.
        yield return new WaitForSeconds(2.6f);
        gameObject.transform.rotation = Quaternion.identity;
        _playerAnimation.CrossFade("idle");
        _ballRB.velocity  = Vector3.zero;
        _ballRB.angularVelocity = Vector3.zero;
        SetRandomPos(Random.Range(0, 19));
        _ballRB.freezeRotation = true;
        TriggerGoal.Instance.IsGoal = false;
        _backgroundAnim.SetBool("IsFadingOut", false);
        // Allowing the next shot last keeps a release during the fade from kicking the ball before
        // it is placed.
        _canShoot = true;
    }

    /// <summary>
    /// Passes the spawn index to DataLoader, once for a position and once for a rotation.
    /// </summary>
    private void SetRandomPos (int i)
    {
        DataLoader.Instance.ReadVectorPos(i);
        DataLoader.Instance.ReadQuaternionRot(i);
    }

    /// <summary>
    /// Unity runs this trigger handler as a coroutine, so it can wait two seconds before the reset.
    /// </summary>
    IEnumerator OnTriggerEnter (Collider col)
    {
        if (col.gameObject.tag == "Stadium" && _wasKicked)
        {
            // Cleared before the wait, so further contacts of this shot start no second reset.
            _wasKicked = false;
            StartCoroutine(PlaySadAnim());
            yield return new WaitForSeconds(2);
            Reset();
            // Reset has already counted this shot, so the checks include it: KNOCKOUT ends on the
            // first miss, THREE_LIVES on the third, and ONE_HUNDRED when the shot count reaches
            // 100, all checked only when no goal is flagged.
            if (!TriggerGoal.Instance.IsGoal && !GameManager.Instance.IsGameover)
            {
                if (GameManager.Instance.GamemodeType == GameManager.GamemodeTypes.KNOCKOUT && _numberOfFailedShots == 1) {
                    GameManager.Instance.IsGameover = true;
                }
                else if (GameManager.Instance.GamemodeType == GameManager.GamemodeTypes.THREE_LIVES && _numberOfFailedShots == 3) {
                    GameManager.Instance.IsGameover = true;
                }
                else if (GameManager.Instance.GamemodeType == GameManager.GamemodeTypes.ONE_HUNDRED && _numberOfShots == 100) {
                    GameManager.Instance.IsGameover = true;
                }
            }
        }
    }

    IEnumerator OnCollisionEnter (Collision info)
    {
        // Same flow as OnTriggerEnter, for solid contacts with the field, the stadium or a pole.
        if (info.gameObject.tag == "Field" || info.gameObject.tag == "Stadium" || info.gameObject.tag == "Pole")
        {
            if (_wasKicked) {
                _wasKicked = false;
                StartCoroutine(PlaySadAnim());
                yield return new WaitForSeconds(2);
                Reset();

                if (!TriggerGoal.Instance.IsGoal && !GameManager.Instance.IsGameover)
                {
                    if (GameManager.Instance.GamemodeType == GameManager.GamemodeTypes.KNOCKOUT && _numberOfFailedShots == 1) {
                        GameManager.Instance.IsGameover = true;
                    }
                    else if (GameManager.Instance.GamemodeType == GameManager.GamemodeTypes.THREE_LIVES && _numberOfFailedShots == 3) {
                        GameManager.Instance.IsGameover = true;
                    }
                    else if (GameManager.Instance.GamemodeType == GameManager.GamemodeTypes.ONE_HUNDRED && _numberOfShots == 100) {
                        GameManager.Instance.IsGameover = true;
                    }
                }
            }
        } 
    }
    /// <summary>
    /// Started on its own, so its two-second wait does not delay the caller; after a goal the sad
    /// clip is not played.
    /// </summary>
    IEnumerator PlaySadAnim ()
    {
        if (!TriggerGoal.Instance.IsGoal) {
            _playerAnimation.CrossFade("sad");
            yield return new WaitForSeconds(2);
        }
    }
}
