// Stand-in for Cinemachine 2.x (Unity package, not rebuilt): a virtual camera's targets and its noise gains; after the scripts' LateUpdate it keeps the main camera at the Follow target plus the offset the camera had when following began (no noise, no damping).
using System.Collections;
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
        private Vector3 m_Offset;

        public Transform Follow
        {
            get { return m_Follow; }
            set
            {
                m_Follow = value;
                if (value != null && Camera.main != null) m_Offset = Camera.main.transform.position - value.position;
            }
        }

        // The pipeline components live on the camera's own object here.
        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase
        {
            return GetComponent<T>();
        }

        // At the end of each frame, so after every LateUpdate.
        private IEnumerator Start()
        {
            while (true)
            {
                yield return new WaitForEndOfFrame();
                if (m_Follow != null && Camera.main != null) Camera.main.transform.position = m_Follow.position + m_Offset;
            }
        }
    }
}
