/*
 * Each frame counts the inactive AI cars, and once all of them are inactive and the game has
 * started, it ends the game as a win.
 */
using UnityEngine;

public class TCS_ArenaHandler : MonoBehaviour
{
    private static TCS_ArenaHandler _Instance;

    public static TCS_ArenaHandler Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_ArenaHandler>();

            return _Instance;
        }
    }

    public GameObject playerVehicle;
    public GameObject[] aiCars;
    public int diedAICars;

    void Update()
    {
        // The count restarts every frame, so a car that is made active again stops counting.
        diedAICars = 0;

        foreach (GameObject aiCar in aiCars)
        {
            if (!aiCar.activeSelf)
                diedAICars++;
        }

        if (diedAICars == aiCars.Length && TCS_GameplayHandler.Instance.gameStarted)
            TCS_GameplayHandler.Instance.GameOver(TCS_GameplayHandler.GameOverState.Win);
    }
}
