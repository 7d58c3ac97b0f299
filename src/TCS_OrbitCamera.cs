/*
 * Orbits this camera around target in LateUpdate, which runs after every Update of the frame. Yaw
 * x grows every frame by xSpeed*0.02 plus 20 degrees per second. smoothX and smoothY ease toward x
 * and y, and the camera sits distance units behind target along that rotation. Start seeds x and y
 * from the current angles.
 */
using UnityEngine;

public class TCS_OrbitCamera : MonoBehaviour
{
	public Transform target;

	public float x;
	public float y;
	public float smoothX;
	public float smoothY;
	public float distance = 10.0f;
	public float xSpeed = 5.0f;
	public float ySpeed = 120.0f;
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	void Start()
	{
		Vector3 angles = transform.eulerAngles;
		x = angles.y;
		y = angles.x;

		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
	}

	void LateUpdate()
	{
		if (target)
		{
			x += xSpeed * 0.02f + 20f * Time.deltaTime;

			smoothX = Mathf.Lerp(smoothX, x, Time.deltaTime * 5f);
			smoothY = Mathf.Lerp(smoothY, y, Time.deltaTime * 5f);

			y = ClampAngle(y, yMinLimit, yMaxLimit);
			Quaternion rotation = Quaternion.Euler(smoothY, smoothX, 0);
			Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;
			transform.rotation = rotation;
			transform.position = position;
		}
	}

	/// <summary>
	/// Wraps by 360 at most once, then clamps: with the default limits, -400 becomes -40 and then
	/// -20.
	/// </summary>
	static float ClampAngle(float angle, float min, float max)
	{
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;

		return Mathf.Clamp(angle, min, max);
	}
}
