// Stand-in for Cinemachine 2.x (Unity package, not rebuilt): a virtual camera's targets and its noise gains; it moves no camera.
using UnityEngine;

namespace Cinemachine
{
    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public sealed class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain = 1f;
        public float m_FrequencyGain = 1f;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        [SerializeField] private Transform m_Follow;

        public Transform Follow { get { return m_Follow; } set { m_Follow = value; } }

        // The pipeline components live on the camera's own object here.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponent<T>();
        }
    }
}
