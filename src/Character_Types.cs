using UnityEngine;

/// <summary>
/// Empty component with no behaviour; character kinds are chosen through Player_Movement.CharType
/// instead.
/// </summary>
public class Character_Types : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
