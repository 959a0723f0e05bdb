using UnityEngine;

public class CameraShake : MonoBehaviour {

    public Animator CamerShakeAnimator;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ShakeCamera()
    {
        // The animator controller needs a trigger parameter with exactly this name.
        CamerShakeAnimator.SetTrigger("CameraShakeTrigger");
    }
}
