/*
 * Cycles the showroom lighting through random colours. Every 3 seconds ChangeColors picks a new
 * target colour, and each frame Update eases the emissive material, its global illumination
 * emission and every Light under lightsMain toward that target.
 */
using UnityEngine;

public class TCS_LightsShowroom : MonoBehaviour
{
    public Material illuminMaterial;
    public GameObject lightsMain;
    Light[] parentLights;

    float red;
    float green;
    float blue;

    // Use this for initialization
    void Start()
    {
        // Includes any Light on lightsMain itself, not only on its children.
        parentLights = lightsMain.GetComponentsInChildren<Light>();

        InvokeRepeating("ChangeColors", 3f, 3f);
    }

    void ChangeColors()
    {
        red = Random.Range(0f, 1f);
        green = Random.Range(0f, 1f);
        blue = Random.Range(0f, 1f);
    }

    // Update is called once per frame
    void Update()
    {
        // Each channel moves deltaTime/3 of the remaining gap, about 0.0056 per frame at 60 frames
        // per second, so the colour glides instead of jumping. The lights are lerped from the
        // already updated material colour, so they stay one step ahead of it.
        Color a = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1f);
        illuminMaterial.color = a;

        DynamicGI.SetEmissive(lightsMain.GetComponent<MeshRenderer>(), a);

        if (parentLights.Length > 0)
        {

            foreach (Light light in parentLights)
                light.color = new Color(Mathf.Lerp(illuminMaterial.color.r, red, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.g, green, Time.deltaTime / 3f), Mathf.Lerp(illuminMaterial.color.b, blue, Time.deltaTime / 3f), 1f);

        }


    }
}
