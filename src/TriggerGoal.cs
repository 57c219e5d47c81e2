/*
 * Counts a goal when the ball enters this trigger and plays the player's happy clip. It also sets
 * IsGoal, which PlayerShooting reads to skip the miss count and the sad clip, and which it clears
 * when it resets the ball.
 */
using UnityEngine;
using GooglePlayGames;

public class TriggerGoal : MonoBehaviour
{
    [SerializeField]
    private Animation _playerAnimation;
    private int _goals;
    private bool _isGoal;

    private static TriggerGoal _instance = null;
    public static TriggerGoal Instance
    {
        get
        {
            if (_instance == null) {
                _instance = FindObjectOfType<TriggerGoal>();
            }
            return _instance;
        }
    }
    public bool IsGoal
    {
        get { return _isGoal; }
        set { _isGoal = value; }
    }
    void OnTriggerEnter (Collider col)
    {
        if (col.gameObject.tag == "Ball")
        {
            _playerAnimation.CrossFade("happy");
            _goals++;
            // The shot is counted here because ResetBall only counts misses.
            PlayerShooting.Instance.TotalShoots++;
            IsGoal = true;
            UIIngame.Instance.Goals = _goals.ToString();

            if (_goals == 100) {
                GPServices.UnlockGoalFarmerAchievement();
            }
        }
    }
}
