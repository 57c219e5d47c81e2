/*
 * Shows an ad only when one is ready; otherwise the call does nothing.
 */
using UnityEngine;

public class VideoAdsManager : MonoBehaviour
{
    public void ShowVideoAd()
    {
        if (UnityEngine.Advertisements.Advertisement.IsReady())
            UnityEngine.Advertisements.Advertisement.Show();
    }
}
