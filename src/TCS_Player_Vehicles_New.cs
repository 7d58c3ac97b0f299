using UnityEngine;

public class TCS_Player_Vehicles_New : MonoBehaviour
{
    // The showroom's own copies of the player vehicles, in the order of TCS_PlayerVehicles.
    public TCS_PlayerVehicles.Vehicles[] vehicles;
}
