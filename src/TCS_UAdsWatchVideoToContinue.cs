/*
 * Plays the rewarded video, and continues the game only when it was watched to the end. A skipped
 * or failed video changes nothing.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class TCS_UAdsWatchVideoToContinue : MonoBehaviour
{
    public void ShowContent()
    {
        Advertisement.Show("rewardedVideo", new ShowOptions { resultCallback = HandleShowResult });
    }

    void HandleShowResult(ShowResult result)
    {
        if (result == ShowResult.Finished)
            TCS_GameplayHandler.Instance.ContinueToGame();
    }
}
