/*
 * Shows a "video" ad only when the ad service reports it ready, and builds the store page address
 * from this app's identifier.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public static class AdNetwork
{
    public static void Game_Over_Pause_Ads()
    {
        if (Advertisement.IsReady("video"))
            Advertisement.Show("video", null);
    }

    public static string rateUsLink()
    {
        return "https://play.google.com/store/apps/details?id=" + Application.identifier;
    }
}
