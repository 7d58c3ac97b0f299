/*
 * Each frame hands the coins to TCS_RoadPooling.Recycle. Any coin the player has passed by more
 * than 30 jumps ahead by the whole row (four coins give 120) into a random lane, active again.
 */
using UnityEngine;

public class TCS_CoinsPooling : MonoBehaviour
{
    private static TCS_CoinsPooling _Instance;

    public static TCS_CoinsPooling Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_CoinsPooling>();

            return _Instance;
        }
    }

    public Transform playerVehicle;
    public GameObject[] coins;
    public float[] lanes;
    public float spacing = 30f;

    void Update()
    {
        TCS_RoadPooling.Recycle(coins, playerVehicle, spacing, lanes);
    }
}
