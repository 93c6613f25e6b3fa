/*
 * Drives one player from the Rewired controller picked by playerId. Each frame it turns the left
 * stick into a direction rotated 45 degrees, rebuilds the horizontal velocity from it, and handles
 * jump (A), interact (X) and punch (B). Trigger enter and exit record the nearby interactable and
 * the nearby player. The static leaderscore passes the follow camera to whoever reaches the
 * highest score.
 */
using UnityEngine;
using System.Collections;
using Rewired;

public class Player_Movement : MonoBehaviour {

	public enum CharType {Adventurer, Pirate, Robot, Knight};

	public GameObject cam;
	public CharType Character;

	private Vector3 offset;

	public float speed = 5f;
	public Vector3 lastdir;
	public float jump_speed = 280f;
	public int health = 100;
	private Vector3 start_pos;
	private Animator ani;

	public GameObject pow;

	private bool inAir;
	private bool canJump;
	public int score;
	/// <summary>
	/// Shared by every player: the highest score reached so far.
	/// </summary>
	public static int leaderscore;
	public bool hasTreasure;
	public GameObject Inventory;
    private bool canInteract;
    private bool canPunch;
	private GameObject Interact;
	private GameObject other_p;
	public GameObject victim;
	public AudioClip[] sounds;

	//rewired
	Player p;
	public int playerId;
	public PlayerNum pNum;

	void Awake() {
		// The camera's starting position becomes an offset that Update keeps relative to the
		// player.
		offset = cam.transform.position;
		start_pos = new Vector3 (transform.position.x, transform.position.y, transform.position.z);
	}

	// Use this for initialization
	void Start () {
		ani = GetComponentInChildren<Animator> ();
		renderer.material.color = Color.red;
		p = ReInput.players.GetPlayer (playerId);
	}

	void OnTriggerEnter(Collider other){
		if(hasTreasure)
			return;
		if (other.tag == "Interact") {
			canInteract = true;
			Interact = GameObject.Find(other.name);
		}
		if (other.tag == "Player") {
			other_p = GameObject.Find(other.name);
			canPunch = true;
		}
	}

	void OnTriggerExit(Collider other){
		if(hasTreasure)
			return;
		if (other.tag == "Interact") {
		    canInteract = false;
			Interact = null;
		}
		if (other.tag == "Player") {
			other_p = null;
			canPunch = false;
		}
	}

	private Vector2 lStick = Vector2.zero;
	private Vector3 movedir = Vector3.zero;

	void Update () {
		if (score > leaderscore) {
			leaderscore = score;
			GameObject.Find ("FollowCamera").GetComponent<LeaderCameraFollow> ().target = transform;
		}
		if (hasTreasure) {
			Inventory.transform.position = new Vector3(transform.position.x, transform.position.y+1.8f, transform.position.z);
		}
		cam.transform.position = transform.position + offset;
		// Horizontal velocity is zeroed every frame and rebuilt from input below, so movement has
		// no momentum; vertical velocity is kept for gravity and jumps.
		rigidbody.velocity = new Vector3 (0, rigidbody.velocity.y, 0);

		lStick = new Vector2 (p.GetAxis ("L_XAxis"), p.GetAxis ("L_YAxis"));
		lStick.Normalize ();
		// Stick y maps to world x and stick x to negative world z. For example, full right (1,0)
		// gives (0,0,-1), which the -45 degree turn below makes (0.707,0,-0.707).
		movedir = new Vector3 (lStick.y, movedir.y, -lStick.x);
		movedir.Normalize ();

		movedir = Quaternion.AngleAxis (-45f, Vector3.up) * movedir;

		if(p.GetButtonDown("A")) {
			jump();
		}

		if (p.GetButtonDown ("X") && canInteract) {
			Interact.GetComponent<Interact_Handler>().runScript(this.gameObject);
		}

		if (p.GetButtonDown ("B") && canPunch) {
			// The victim's script is disabled for 0.4 seconds because its own Update would
			// otherwise zero the knockback velocity on the next frame.
			victim = other_p;
			score++;
			Instantiate(pow, transform.position, Quaternion.identity);
			AudioSource.PlayClipAtPoint(sounds[1], Vector3.zero);
			victim.GetComponent<Player_Movement>().enabled = false;
			victim.rigidbody.velocity = lastdir*4;
			Invoke("enable_pl", 0.4F);
		}

		// Ground check with a 0.5 unit ray. inAir latches it, and jumpDelay clears the latch after
		// 0.6 seconds, so the check and the Landed trigger repeat at most every 0.6 seconds.
		if (!inAir && Physics.Raycast(transform.position, transform.TransformDirection(Vector3.down), 0.5F)) {
			inAir = true;
			canJump = true;
			StartCoroutine("jumpDelay");
		}

		if(lStick != Vector2.zero) {
			ani.SetFloat("MoveSpeed", speed);
			transform.rotation = Quaternion.LookRotation(movedir);
			// lastdir sets both dropped item and punch direction.
			lastdir = movedir;
			if (hasTreasure) {
				Inventory.transform.rotation = Quaternion.LookRotation(movedir);
			}
		}
		else{
			ani.SetFloat("MoveSpeed", 0);
		}

		// With the stick released, movedir is zero, so only the vertical velocity remains.
		rigidbody.velocity += movedir*speed;

		// Falling below -50 returns the player to the Awake position and restores speed to 5,
		// which also removes any carry penalty.
		if (transform.position.y < -50F) {
			transform.position = start_pos;
			speed = 5;
		}
	}

	private IEnumerator jumpDelay(){
		yield return new WaitForSeconds(0.6F);
		ani.SetTrigger("Landed");
		inAir = false;
	}

	private void jump() {
		if(canJump) {
			AudioSource.PlayClipAtPoint(sounds[0], Vector3.zero);
			ani.SetTrigger("Jump");
			canJump = false;
			rigidbody.AddForce (new Vector3(0, jump_speed, 0));
		}
	}

	private void enable_pl() {
		victim.GetComponent<Player_Movement> ().enabled = true;
	}

}
