/*
 * Shows an error by writing the message into the text and activating the panel. Instance searches
 * the scene on first use and keeps the result.
 */
using UnityEngine;
using UnityEngine.UI;

public class TCS_Error : MonoBehaviour
{
    public enum ErrorType
    {
        NotEnoughCoins
    };

    static TCS_Error _Instance;
    public static TCS_Error Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = GameObject.FindObjectOfType<TCS_Error>();

            return _Instance;
        }
    }

    public GameObject errorPanel;
    public Text errorText;

    public void ShowError(string message, ErrorType errorType)
    {
        errorText.text = message;
        errorPanel.SetActive(true);
    }
}
