using UnityEngine;

public class Pow : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The punch effect removes itself after 0.3 seconds.
		Invoke ("Die", 0.3F);
	}

	private void Die() {
		Destroy (gameObject);
	}
}
