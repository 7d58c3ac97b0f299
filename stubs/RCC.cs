// Stand-in for the Realistic Car Controller package (RCC_Camera, RCC_CarControllerV3, RCC_CreateAudioSource) and ChopperController: what the game calls, no driving model.
using UnityEngine;

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;
    public float distance = 6f;
    public float height = 2f;

    public void SetPlayerCar(GameObject car)
    {
        playerCar = car;
    }

    void LateUpdate()
    {
        if (playerCar)
            transform.position = playerCar.transform.position - playerCar.transform.forward * distance + Vector3.up * height;
    }
}

public class RCC_CarControllerV3 : MonoBehaviour
{
    public float highspeedsteerAngle = 40f;
    public float NoS = 100f;
    public bool canControl;
    public bool engineRunning = true;
    public bool lightsOn;

    void EnableController()
    {
        canControl = true;
    }

    void DisableController()
    {
        canControl = false;
    }

    void EnableEngine()
    {
        engineRunning = true;
    }

    void DisableEngine()
    {
        engineRunning = false;
    }

    void EnableLights()
    {
        lightsOn = true;
    }
}

public class RCC_CreateAudioSource
{
    /// <summary>
    /// minDistance, maxDistance and playNow are ignored here, so the source gets neither distance
    /// and never starts playing, whereas the package's version sets both distances and plays at
    /// once when playNow is true.
    /// </summary>
    public static AudioSource NewAudioSource(GameObject go, string audioName, float minDistance, float maxDistance, float volume, AudioClip audioClip, bool loop, bool playNow, bool destroyAfterFinished)
    {
        GameObject audioObject = new GameObject(audioName);
        audioObject.transform.position = go.transform.position;
        audioObject.transform.parent = go.transform;
        AudioSource source = audioObject.AddComponent<AudioSource>();
        source.clip = audioClip;
        source.volume = volume;
        source.loop = loop;
        if (destroyAfterFinished)
            Object.Destroy(audioObject, audioClip.length);
        return source;
    }
}

public class ChopperController : MonoBehaviour
{
}
