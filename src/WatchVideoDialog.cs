/*
 * Starts a rewarded video with typeAds set to 0; on success it notifies MainControl and hides
 * itself.
 */
using UnityEngine;

public class WatchVideoDialog : MonoBehaviour
{
    public MainControl _main;

    public void WatchVideo()
    {
        AdsVideoController.typeAds = 0;
        AdsVideoController.ShowRewardedVideo();
    }

    public void CloseDialog()
    {
        gameObject.SetActive(false);
    }

    public void WatchVideoSuccess()
    {
        _main.WatchVideoSuccess();
        CloseDialog();
    }
}
