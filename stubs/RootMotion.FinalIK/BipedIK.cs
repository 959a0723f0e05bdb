// Stand-in for Final IK (asset, not rebuilt): a biped's aim solver holds its weight; no bones are solved.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolver
    {
        public float IKPositionWeight = 1f;

        public void SetIKPositionWeight(float weight) { IKPositionWeight = Mathf.Clamp(weight, 0f, 1f); }
    }

    [Serializable]
    public class IKSolverAim : IKSolver { }

    [Serializable]
    public class BipedIKSolvers
    {
        public IKSolverAim aim = new IKSolverAim();
    }

    public class BipedIK : MonoBehaviour
    {
        public BipedIKSolvers solvers = new BipedIKSolvers();
    }
}
