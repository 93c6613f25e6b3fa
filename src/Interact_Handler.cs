/*
 * Handles a player's press on a scene object, with the effect chosen by Event_type. A Treasure
 * toggles between picked up and dropped: pickup writes it into the player's Player_Movement
 * inventory and records the holder in Daddy, and drop clears both and throws the item along the
 * player's last direction. Doors move objectA down 4 or up 3, move it back after 3 seconds, and
 * accept presses again only after 20 seconds through the available flag.
 */
using UnityEngine;

public class Interact_Handler : MonoBehaviour {

	public GameObject objectA;
	public Vector3 startPoint;
	public Vector3 stopPoint;
	public Color obj_color;
	public GameObject Daddy;
	/// <summary>
	/// Together with Daddy this records who holds the treasure; dropItem clears it, and so does
	/// ItemList when a held item falls out of the world.
	/// </summary>
	public bool ishold;

	/// <summary>
	/// Set false by a door press and set back by enable 20 seconds later, so further presses during
	/// that time do nothing.
	/// </summary>
	public bool available = true;

	public enum EventType {Treasure, Ladder, Wall, Door_under, Door_above, Switch};
	public EventType Event_type;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void runScript(GameObject p) {

		if (Event_type == EventType.Treasure) {
			// A held treasure reacts only to its holder; presses from other players are ignored.
			if(ishold && p != Daddy) return;
			// A player already carrying treasure drops it: the inventory is cleared, speed++
			// undoes the speed-- from pickup, and the item is thrown.
			if(p.GetComponent<Player_Movement>().hasTreasure) {
				removeInventory(p);
				p.GetComponent<Player_Movement>().speed++;
				dropItem(p);
			} else {
				p.GetComponent<Player_Movement>().hasTreasure = true;
				p.GetComponent<Player_Movement>().Inventory = gameObject;
				// Carrying costs one speed unit, so the default 5 becomes 4 until the item is
				// dropped or scored.
				p.GetComponent<Player_Movement>().speed--;
				Daddy = p;
				ishold = true;
			}
		}

		if(Event_type == EventType.Ladder) {
			Debug.Log("ladder");
			// The player is moved straight to stopPoint.
			p.transform.position = stopPoint;
		}

		if (Event_type == EventType.Door_under && available == true) {
			available = false;
			
			// Lowers objectA by 4 now, and wait_down raises it by 4 after 3 seconds, so it ends
			// where it started.
			objectA.transform.position = new Vector3(objectA.transform.position.x, 
				objectA.transform.position.y - 4, 
				objectA.transform.position.z);
			Invoke("wait_down", 3F);
			Invoke("enable", 20F);
		}

		if (Event_type == EventType.Door_above && available == true) {
			
			// Mirror of the lower door: up 3 now, and wait_up brings it down 3 after 3 seconds.
			objectA.transform.position = new Vector3(objectA.transform.position.x, 
			                                         objectA.transform.position.y + 3, 
			                                         objectA.transform.position.z);
			available = false;
			Invoke("wait_up", 3F);
			Invoke("enable", 20F);
		}

	}

	public void removeInventory(GameObject p) {
		p.GetComponent<Player_Movement> ().Inventory = null;
		p.GetComponent<Player_Movement> ().hasTreasure = false;
	}

	public void dropItem(GameObject pl) {
		// Releases position while keeping rotation frozen and turns gravity on. lastdir is a unit
		// vector, so the throw starts at 4 units per second.
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
		rigidbody.velocity = pl.GetComponent<Player_Movement>().lastdir*4;
		rigidbody.useGravity = true;
		// One second later X and Z are locked again, so the item stops sliding but can still fall.
		Invoke("freezeMovement", 1F);
		Daddy = null;
		ishold = false;
	}
	
	void freezeMovement(){
		rigidbody.constraints = RigidbodyConstraints.FreezeRotation|RigidbodyConstraints.FreezePositionX|RigidbodyConstraints.FreezePositionZ;
	}

	void wait_down() {
		Debug.Log ("Waiting..");
		objectA.transform.position = new Vector3(objectA.transform.position.x, 
		                                         objectA.transform.position.y + 4, 
		                                         objectA.transform.position.z);
	}

	void wait_up() {
		Debug.Log ("Waiting..");
		objectA.transform.position = new Vector3(objectA.transform.position.x, 
		                                         objectA.transform.position.y - 3, 
		                                         objectA.transform.position.z);
	}

	/// <summary>
	/// Runs 20 seconds after a door press and reopens the door to presses.
	/// </summary>
	void enable() {
		available = true;
	}

}
