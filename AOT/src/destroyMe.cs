using UnityEngine;

public class destroyMe : MonoBehaviour {
    public float deathtimer=10f;
    private float timer;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
        // Scaled time, so the countdown pauses with timeScale 0.
        this.timer += Time.deltaTime;

        if (this.timer >= this.deathtimer)
        {
            Destroy(this.gameObject);
        }
	}
}
