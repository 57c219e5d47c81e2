using UnityEngine;

public class UIModeMenu : MonoBehaviour
{
    /// <summary>
    /// An index of GameManager.GamemodeTypes, with NONE at 0.
    /// </summary>
    public static int GamemodeIndex;

    public void ChooseGamemode(int index)
    {
        GamemodeIndex = index;
    }
}
