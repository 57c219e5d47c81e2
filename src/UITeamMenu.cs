using UnityEngine;
using UnityEngine.UI;

public class UITeamMenu : MonoBehaviour
{
    public static string ChoosenTeamName;
    public static int TeamIndex;

    [SerializeField] private Image _playerImage;

    /// <summary>
    /// The index is the team's line in TextFiles/Core.
    /// </summary>
    public void ChooseTeam(int index)
    {
        TeamIndex = index;
        ChoosenTeamName = DataLoader.Instance.ReadCoreLines(index);
        _playerImage.sprite = TeamManager.Instance.GetPlayerImage(index);
    }
}
