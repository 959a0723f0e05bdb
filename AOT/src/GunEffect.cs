/*
 * Groups a gun's fire, reload and empty-clip ActionEffects; each Play method does nothing when its
 * effect is not assigned.
 */
using UnityEngine;
public class GunEffect : AEffect {

    [SerializeField]
    private ActionEffect m_fireEffect;
    [SerializeField]
    private ActionEffect m_reloadEffect;
    [SerializeField]
    private ActionEffect m_emptyEffect;

    public void PlayFireEffect () {
        if (m_fireEffect != null) {
            m_fireEffect.Play ();
        }
    }

    public void PlayReloadEffect () {
        if (m_reloadEffect != null) {
            m_reloadEffect.Play ();
        }
    }

    public void PlayEmptyEffect () {
        if (m_emptyEffect != null) {
            m_emptyEffect.Play ();
        }
    }

    public override void Init (GameObject go) {
        base.Init (go);

        if (m_fireEffect != null) {
            // Each assigned prefab field is replaced with a new instance initialized with the same
            // object, so later Play calls act on that copy.
            m_fireEffect = GameObject.Instantiate (m_fireEffect);
            m_fireEffect.Init (go);
        }

        if (m_reloadEffect != null) {
            m_reloadEffect = GameObject.Instantiate (m_reloadEffect);
            m_reloadEffect.Init (go);
        }

        if (m_emptyEffect != null) {
            m_emptyEffect = GameObject.Instantiate (m_emptyEffect);
            m_emptyEffect.Init (go);
        }
    }
}
