using UnityEngine;

public class TCS_RoadPooling : MonoBehaviour
{
    private static TCS_RoadPooling _Instance;

    public static TCS_RoadPooling Instance
    {
        get
        {
            if (_Instance == null)
                _Instance = FindObjectOfType<TCS_RoadPooling>();

            return _Instance;
        }
    }

    public Transform reference;
    public GameObject[] roads;
    public float roadLength = 100f;

    void Update()
    {
        Recycle(roads, reference, roadLength, null);
    }

    // Each piece that the reference has left one spacing behind moves to the front of the row, into one of the lanes if any, active again.
    public static void Recycle(GameObject[] pieces, Transform reference, float spacing, float[] lanes)
    {
        if (!reference)
            return;

        foreach (GameObject piece in pieces)
        {
            Vector3 position = piece.transform.position;

            if (position.z < reference.position.z - spacing)
            {
                float x = lanes == null ? position.x : lanes[Random.Range(0, lanes.Length)];
                piece.transform.position = new Vector3(x, position.y, position.z + pieces.Length * spacing);
                piece.SetActive(true);
            }
        }
    }
}
