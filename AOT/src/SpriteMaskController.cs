/*
 * Sends the sprite's inner UV rectangle to the _CustomUVS shader property whenever the component
 * is enabled, in edit mode as well.
 */
using UnityEngine;
using UnityEngine.Sprites;

[ExecuteInEditMode]
public class SpriteMaskController : MonoBehaviour
{
    private SpriteRenderer m_spriteRenderer;
    private Vector4 m_uvs;

    void OnEnable()
    {
        m_spriteRenderer = this.GetComponent<SpriteRenderer>();
        m_uvs = DataUtility.GetInnerUV(m_spriteRenderer.sprite);

        // Because this is the shared material, every renderer that uses it sees the same value.
        m_spriteRenderer.sharedMaterial.SetVector("_CustomUVS", m_uvs);
    }
}
