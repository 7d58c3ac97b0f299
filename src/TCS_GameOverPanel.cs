/*
 * Writes a title and a coin count into the game over panel's two texts. Instance searches the
 * scene on first use and keeps the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_GameOverPanel : MonoBehaviour
{
    private static TCS_GameOverPanel _Instance;

    public static TCS_GameOverPanel Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_GameOverPanel>();

            return _Instance;
        }
    }

    public Text titleText;
    public Text coinsText;

    public void Show(string title, int coins)
    {
        titleText.text = title;
        coinsText.text = coins.ToString();
    }
}
