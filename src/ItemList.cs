/*
 * Puts a treasure item at a random object tagged Spawns on wake, and again whenever it falls below
 * y = -30; if it was held, the holder's inventory is cleared first. Item is the treasure kind that
 * Score_Handler matches against a character.
 */
using UnityEngine;

public class ItemList : MonoBehaviour {

	public enum item_type {Totem, Chest, Heart, Grail};
	public item_type Item;

	private GameObject startSpawn;
	private GameObject[] spawnpoints;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		if(transform.position.y < -30) { 
			if(GetComponent<Interact_Handler>().ishold){
				GetComponent<Interact_Handler>().removeInventory(GetComponent<Interact_Handler>().Daddy);
				GetComponent<Interact_Handler>().ishold = false;
			}
			Respawn();
		}
	}

	void Awake() {
		spawnpoints = GameObject.FindGameObjectsWithTag ("Spawns");
		startSpawn = spawnpoints [Random.Range (0, spawnpoints.Length)];
		transform.position = startSpawn.transform.position;
	}

	public void Respawn() {
		// The tagged objects are looked up again on each respawn, so the choice uses the spawns
		// present at that moment.
		spawnpoints = GameObject.FindGameObjectsWithTag ("Spawns");
		startSpawn = spawnpoints [Random.Range (0, spawnpoints.Length)];
		transform.position = startSpawn.transform.position;
	}

}
