/*
 * Shows the score of g's Player_Movement in this object's UI Text, every frame.
 */
using UnityEngine;

public class ScoreScript : MonoBehaviour {

	public GameObject g;
	private Player_Movement ply;

	void Awake() 
	{
		ply = g.GetComponent<Player_Movement>();
	}
	
	void Update() 
	{
		GetComponent<UnityEngine.UI.Text>().text = ply.score + "";
	}
}
