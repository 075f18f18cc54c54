// Stand-in for the effects pack's camera shake: there is no renderer, so it only says so.
using UnityEngine;

public class RFX4_CameraShake : MonoBehaviour
{
    public void PlayShake()
    {
        Debug.Log("the camera shakes");
    }
}
