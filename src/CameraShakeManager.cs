/*
 * Keeps a static instance through which other objects fire a Cinemachine impulse at one global
 * force.
 */
using UnityEngine;
using Cinemachine;

public class CameraShakeManager : MonoBehaviour
{
    private float globalShakeForce = 1f;
    public static CameraShakeManager instance;

    private void Awake()
    {
        // Later copies leave the first instance in place.
        if (instance == null) 
        { 
            instance = this;
        }
    }

    public void CameraShake(CinemachineImpulseSource impulseSource)
    {
        impulseSource.GenerateImpulseWithForce(globalShakeForce);
    }
}
