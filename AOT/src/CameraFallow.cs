/*
 * Keeps a Cinemachine virtual camera following the object tagged Player and shakes it when the
 * "exEf" message arrives, which Granate broadcasts just before exploding. The shake coroutine
 * ramps Perlin noise amplitude from 0 to 1 over 0.2 s, back down over another 0.2 s, then zeroes
 * both gains.
 */
using System.Collections;
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;

public class CameraFallow : MonoBehaviour {

    [SerializeField]
    private CinemachineVirtualCamera m_cinemachineVirtualCamera;

    private Coroutine m_explosionEffect;

    private void Start () {
        Messenger.AddListener ("exEf", GrenateExplosion);
    }

    private void OnDestroy () {
        Messenger.RemoveListener ("exEf", GrenateExplosion);
    }

    private void GrenateExplosion () {
        // A new explosion restarts the shake from zero instead of running two coroutines that both
        // set the gains.
        if (m_explosionEffect != null) {
            StopCoroutine (m_explosionEffect);
        }

        m_explosionEffect = StartCoroutine (ExplosionCameraEffect ());
    }

    private IEnumerator ExplosionCameraEffect () {
        float elaped = 0f;
        float time = 0.2f;
        float percentage = 0f;

        var basicChannelPerlin = m_cinemachineVirtualCamera.GetCinemachineComponent<CinemachineBasicMultiChannelPerlin> ();
        basicChannelPerlin.m_FrequencyGain = 1f;

        while (percentage != 1f) {
            elaped += Time.deltaTime;
            percentage = elaped / time;
            basicChannelPerlin.m_AmplitudeGain = percentage;

            // Clamping after the assignment lets the float loop end on the frame after 0.2 s has
            // passed; at 0.05 s per frame the amplitude goes 0.25, 0.5, 0.75, 1.
            if (percentage > 1) {
                percentage = 1;
            }
            yield return null;
        }

        elaped = 0f;
        percentage = 0f;

        while (percentage != 1f) {
            elaped += Time.deltaTime;
            percentage = elaped / time;
            basicChannelPerlin.m_AmplitudeGain = 1f - percentage;

            if (percentage > 1) {
                percentage = 1;
            }
            yield return null;
        }

        // Frequency was raised to 1 at the start; zeroing both gains leaves the camera still until
        // the next explosion.
        basicChannelPerlin.m_AmplitudeGain = 0f;
        basicChannelPerlin.m_FrequencyGain = 0f;
    }

    private void LateUpdate () {
        // Searched by tag each frame while Follow is empty, so a player that appears later is
        // picked up.
        if (m_cinemachineVirtualCamera.Follow == null) {
            GameObject playerGameObject = GameObject.FindWithTag ("Player");
            m_cinemachineVirtualCamera.Follow = playerGameObject == null ? null : playerGameObject.transform;
        }
    }
}
