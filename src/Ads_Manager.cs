/*
 * Shows a ready video ad, then loads the named scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Ads_Manager : MonoBehaviour
{
    public void Show_Ad_Load_Level(string SceneName)
    {
        AdNetwork.Game_Over_Pause_Ads();
        SceneManager.LoadScene(SceneName);
    }
}
