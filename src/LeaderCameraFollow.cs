using UnityEngine;

public class LeaderCameraFollow : MonoBehaviour {
	
	public Transform target;
	
	private Vector3 offset;
	
	// Use this for initialization
	void Start () {
		// Starting camera position is kept as the offset from the target.
		offset = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Camera stays put until some player first leads.
		if (target)
			transform.position = target.position + offset;
	}
}
