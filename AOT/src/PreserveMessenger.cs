/*
 * Keeps its GameObject alive across scene loads.
 */
using UnityEngine;

public sealed class PreserveMessenger : MonoBehaviour
{
	void Awake ()
	{
		DontDestroyOnLoad(gameObject); 
	}
}
