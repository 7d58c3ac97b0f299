/*
 * Each frame hands the traffic cars to TCS_RoadPooling.Recycle. Any car more than 25 behind the
 * player jumps ahead by the whole row (eight cars give 200) into a random lane.
 */
using UnityEngine;

public class TCS_TrafficPooling : MonoBehaviour
{
    private static TCS_TrafficPooling _Instance;

    public static TCS_TrafficPooling Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_TrafficPooling>();

            return _Instance;
        }
    }

    public Transform playerVehicle;
    public GameObject[] trafficCars;
    public float[] lanes;
    public float spacing = 25f;

    void Update()
    {
        TCS_RoadPooling.Recycle(trafficCars, playerVehicle, spacing, lanes);
    }
}
