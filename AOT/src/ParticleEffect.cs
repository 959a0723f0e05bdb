/*
 * Init instantiates the particle prefab as a child, keeps it in the field, and Play plays it with
 * its child systems.
 */
using UnityEngine;
public class ParticleEffect : AEffect {

    [SerializeField]
    private ParticleSystem m_particleBase;

    public override void Init (GameObject go) {
        base.Init (go);
        m_particleBase = Instantiate (m_particleBase, this.transform, false);
    }

    public override void Play () {
        base.Play ();
        m_particleBase.Play (true);
    }
}
