using UnityEngine;

public class DestroyOnLoad : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
        // Keeps this object alive across scene loads from Start onward.
        DontDestroyOnLoad(this.gameObject);
    }
}
