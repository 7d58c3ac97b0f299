/*
 * Every frame points this object straight down (90° pitch, no roll) while following the root's
 * yaw.
 */
using UnityEngine;
public class TCS_ProjectorRotation : MonoBehaviour
{
    void Start () {
		
	}
	
	void Update () {
		transform.eulerAngles = new Vector3(90f , transform.root.eulerAngles.y , 0f);
	}
}
