/*
 * Keeps an object roaming near its starting point. Each frame it eases toward a target, and once
 * it is close enough a new random target is chosen, then clamped per axis to the start position
 * plus or minus BoundingVolume.
 */
using UnityEngine;

public class SimpleMoveExample : MonoBehaviour
{
    public Vector3 BoundingVolume = new Vector3(3, 1, 3);

    public float Speed = 10;

    private Vector3 m_previous;
    private Vector3 m_target;

    private Vector3 m_originalPosition;

    // Use this for initialization
    void Start()
    {
        this.m_originalPosition = transform.position;

        this.m_previous = transform.position;
        this.m_target = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        // Interpolation always starts from last frame's position, so each frame covers a fraction
        // of what remains; that fraction, deltaTime times Speed, is capped at 1 by Slerp.
        this.transform.position = Vector3.Slerp(m_previous, m_target, Time.deltaTime * Speed);

        this.m_previous = transform.position;

        // Within 0.1 units of the target, a new target is picked 0.7 to 4 units away in a random
        // direction.
        if (Vector3.Distance(m_target, transform.position) < 0.1f)
        {
            this.m_target = transform.position + (Random.onUnitSphere * Random.Range(0.7f, 4.0f));
            // With the default BoundingVolume (3,1,3), the target stays within 3 units of the
            // start on x and z and 1 unit on y.
            this.m_target.Set(Mathf.Clamp(m_target.x, this.m_originalPosition.x - this.BoundingVolume.x,
                                        this.m_originalPosition.x + this.BoundingVolume.x),
                            Mathf.Clamp(m_target.y, this.m_originalPosition.y - this.BoundingVolume.y,
                                        this.m_originalPosition.y + this.BoundingVolume.y),
                            Mathf.Clamp(m_target.z, this.m_originalPosition.z - this.BoundingVolume.z,
                                        this.m_originalPosition.z + this.BoundingVolume.z));
        }
    }

}
