/*
 * Composite effect: after its own base step, Init and Play forward to every child effect in
 * m_effects, from last to first.
 */
using UnityEngine;

public class ActionEffect : AEffect {
   [SerializeField]
   private AEffect[] m_effects;
   public override void Init (GameObject go) {
      base.Init (go);

      for (int i = m_effects.Length - 1; i > -1; i--) {
         m_effects[i].Init (go);
      }
   }
   public override void Play () {
      base.Play ();
      for (int i = m_effects.Length - 1; i > -1; i--) {
         m_effects[i].Play ();
      }
   }
}
