/*
 * A scoring zone. When a player carrying treasure enters its trigger, checkTreasure tests whether
 * the carried item's kind matches the character: Adventurer with Totem, Pirate with Chest, Robot
 * with Heart, Knight with Grail. A match adds 100 to the score, reloads level 0, destroys the
 * item, clears the inventory and gives back the speed taken at pickup. A mismatch only logs.
 */
using UnityEngine;

public class Score_Handler : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private bool checkTreasure(GameObject player, GameObject treasure) {
		// The item kind is read from the player's Inventory; the treasure argument is not
		// consulted.
		if((player.GetComponent<Player_Movement>().Character == Player_Movement.CharType.Adventurer && player.GetComponent<Player_Movement>().Inventory.GetComponent<ItemList>().Item == ItemList.item_type.Totem) || 
		   (player.GetComponent<Player_Movement>().Character == Player_Movement.CharType.Pirate && player.GetComponent<Player_Movement>().Inventory.GetComponent<ItemList>().Item == ItemList.item_type.Chest) ||
		   (player.GetComponent<Player_Movement>().Character == Player_Movement.CharType.Robot && player.GetComponent<Player_Movement>().Inventory.GetComponent<ItemList>().Item == ItemList.item_type.Heart) ||
		   (player.GetComponent<Player_Movement>().Character == Player_Movement.CharType.Knight && player.GetComponent<Player_Movement>().Inventory.GetComponent<ItemList>().Item == ItemList.item_type.Grail)) {
			return true;
		}
		return false;
	}

	void OnTriggerEnter(Collider other){
		// Only a named player with Player_Movement can score.
		GameObject p = GameObject.Find (other.name);
		// The component check screens out objects without Player_Movement, and hasTreasure ensures
		// Inventory is set before checkTreasure reads it.
		if(p.GetComponent<Player_Movement>() && p.GetComponent<Player_Movement>().hasTreasure) {
			if(checkTreasure(p, p.GetComponent<Player_Movement>().Inventory)) {
				p.GetComponent<Player_Movement>().score += 100;
				Application.LoadLevel(0);
				Destroy(p.GetComponent<Player_Movement>().Inventory);
				p.GetComponent<Player_Movement>().Inventory = null;
				p.GetComponent<Player_Movement>().hasTreasure = false;
				// Offsets the speed-- applied by Interact_Handler when the treasure was picked up.
				p.GetComponent<Player_Movement>().speed++;
			} else {
				Debug.Log("WRONG TREASURE");
			}
		}
	}
}
