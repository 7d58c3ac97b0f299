/*
 * Animates emergency lights from Time.time. In siren mode the two light groups alternate short
 * pulses and the headlights blink briefly every 4 seconds. In flash mode group one gives one pulse
 * per second. Lights rise fast (rate 50) and fade more slowly (rate 10).
 */
using UnityEngine;

public class TCS_LightsSiren : MonoBehaviour
{
    public bool sirenOn;
    public bool flashLightsOn;

    public Light[] lightGroup1;
    public Light[] lightGroup2;
    public Light[] headLights;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (sirenOn)
        {

            // Both tests compare whole numbers, so Approximately acts as an exact check. Group one
            // pulses only in even whole seconds, on every third 1/20-second tick. At Time.time 4.2
            // the tick is 84 and 84 % 3 is 0, so it brightens; at 4.1 the tick is 82, so it fades.
            if (Mathf.Approximately(((int)Time.time % 2), 0) && Mathf.Approximately(((int)(Time.time * 20) % 3), 0))
            {

                foreach (Light light in lightGroup1)
                    light.intensity = Mathf.Lerp(light.intensity, 3f, Time.deltaTime * 50f);

            }
            else
            {

                foreach (Light light in lightGroup1)
                    light.intensity = Mathf.Lerp(light.intensity, 0f, Time.deltaTime * 10f);

                // This branch covers odd seconds and off-beat ticks. Group two therefore pulses on
                // every third tick of odd seconds and fades on the other ticks.
                if (Mathf.Approximately(((int)(Time.time * 20) % 3), 0))
                {

                    foreach (Light light in lightGroup2)
                        light.intensity = Mathf.Lerp(light.intensity, 3f, Time.deltaTime * 50f);

                }
                else
                {

                    foreach (Light light in lightGroup2)
                        light.intensity = Mathf.Lerp(light.intensity, 0f, Time.deltaTime * 10f);

                }

            }

            // (int)(Time.time * 10) % 40 is 0 for one tenth of a second in every 4 seconds, which
            // makes a short headlight blink.
            if (Mathf.Approximately(((int)(Time.time * 10) % 40), 0))
            {

                foreach (Light light in headLights)
                    light.intensity = Mathf.Lerp(light.intensity, 3f, Time.deltaTime * 50f);

            }
            else
            {

                foreach (Light light in headLights)
                    light.intensity = Mathf.Lerp(light.intensity, 0f, Time.deltaTime * 10f);

            }

        }

        if (flashLightsOn)
        {

            // Group one brightens only on ticks that are multiples of 20, the first 1/20 second of
            // each whole second. It fades on odd ticks and is left alone on the other even ticks.
            // With both modes on, this block runs after the siren block and writes to the same
            // lights.
            if (Mathf.Approximately((int)(Time.time * 20) % 2, 0))
            {

                if (Mathf.Approximately((int)(Time.time * 20) % 20, 0))
                {

                    foreach (Light light in lightGroup1)
                        light.intensity = Mathf.Lerp(light.intensity, 3f, Time.deltaTime * 50f);

                }

            }
            else
            {

                foreach (Light light in lightGroup1)
                    light.intensity = Mathf.Lerp(light.intensity, 0f, Time.deltaTime * 10f);

            }

        }

    }

}
