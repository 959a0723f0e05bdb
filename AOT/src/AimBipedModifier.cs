/*
 * Animator state behaviour that on each update sets the BipedIK aim weight from m_recoilWeight,
 * using the BipedIK cached on first state entry.
 */
using UnityEngine;
using RootMotion.FinalIK;

public class AimBipedModifier : StateMachineBehaviour {

    private BipedIK m_bipedIk;
    [SerializeField]
    private AnimationCurve m_recoilWeight;

    public override void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        Debug.Log ("OnStateEnter");
        if (m_bipedIk == null) {
            m_bipedIk = animator.GetComponent<BipedIK> ();
        }
    }
    override public void OnStateUpdate (Animator animator, AnimatorStateInfo stateInfo, int layerIndex) {
        // Only the fractional part is used, so the curve replays each loop: normalizedTime 2.3
        // evaluates at 0.3.
        m_bipedIk.solvers.aim.SetIKPositionWeight (m_recoilWeight.Evaluate (stateInfo.normalizedTime - Mathf.Floor (stateInfo.normalizedTime)));
    }
}
