// The host: what Unity's scene and the controllers would do. It builds level 0 in code, reads one
// "PLAYER X Y BUTTONS FRAMES" line a step from standard input, and prints the players and the level.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Rewired;

public static class Program {

	public static void Main() {
		Application.levels.Add(Level0);
		Application.LoadLevel(0);
		Engine.Frame();
		Print();
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim() == "") continue;
			Step(line);
			Print();
		}
	}

	// The player's stick and buttons (A, B, X, or -) for that many frames; the step ends early at a
	// frame that asks for a level, so the next frame loads it.
	public static void Step(string line) {
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		Player p = ReInput.players.GetPlayer(int.Parse(w[0]));
		p.SetAxis("L_XAxis", float.Parse(w[1], CultureInfo.InvariantCulture));
		p.SetAxis("L_YAxis", float.Parse(w[2], CultureInfo.InvariantCulture));
		foreach (char c in w[3].Trim('-')) p.Press(c.ToString());
		for (int i = int.Parse(w[4]); i > 0; i--) {
			Engine.Frame();
			if (Application.isLoadingLevel) break;
		}
		p.SetAxis("L_XAxis", 0);
		p.SetAxis("L_YAxis", 0);
	}

	static void Print() {
		for (int i = 1; i <= 2; i++) {
			Player_Movement m = GameObject.Find("Player" + i).GetComponent<Player_Movement>();
			Console.WriteLine(m.name + " at " + m.transform.position + " facing " + m.transform.TransformDirection(new Vector3(0, 0, 1))
				+ " cam " + m.cam.transform.position + " speed " + m.speed + " score " + m.score + " text " + GameObject.Find("Score" + i).GetComponent<UnityEngine.UI.Text>().text
				+ " holds " + (m.Inventory ? m.Inventory.name : "-") + (m.enabled ? "" : " (stopped)"));
		}
		string[] names = { "Totem", "Chest", "DoorUnder", "DoorAbove", "FollowCamera", "Pow(Clone)" };
		Console.WriteLine(string.Join(" ", names.Select(GameObject.Find).Where(o => o != null).Select(o => o.name + " " + o.transform.position)));
	}

	// Level 0, as its scene would hold it.
	public static void Level0() {
		Make("Ground", new Vector3(0, -1, 0), new Vector3(20, 2, 20), true);
		Make("Platform", new Vector3(-8, 1, 0), new Vector3(4, 4, 4), true);
		Make("Spawn1", new Vector3(0, 0, 4)).tag = "Spawns";
		Make("Spawn2", new Vector3(4, 0, 4)).tag = "Spawns";
		GameObject pow = Make("Pow", Vector3.zero);
		pow.AddComponent<Pow>();
		pow.SetActive(false);
		AudioClip[] sounds = { new AudioClip { name = "jump" }, new AudioClip { name = "punch" } };
		for (int i = 1; i <= 2; i++) {
			GameObject p = Make("Player" + i, new Vector3(2 * i - 2, 0, 0), new Vector3(1, 2, 1));
			p.tag = "Player";
			p.AddComponent<Rigidbody>();
			p.AddComponent<Renderer>();
			p.AddComponent<Animator>();
			Player_Movement m = p.AddComponent<Player_Movement>();
			m.cam = Make("Camera" + i, new Vector3(-6, 8, -6));
			m.Character = (Player_Movement.CharType)(i - 1);
			m.playerId = i - 1;
			m.pow = pow;
			m.sounds = sounds;
			GameObject score = Make("Score" + i, Vector3.zero);
			score.AddComponent<UnityEngine.UI.Text>();
			score.AddComponent<ScoreScript>().g = p;
		}
		foreach (ItemList.item_type item in new[] { ItemList.item_type.Totem, ItemList.item_type.Chest }) {
			GameObject treasure = Interact(item.ToString(), Interact_Handler.EventType.Treasure, Vector3.zero).gameObject;
			treasure.AddComponent<Rigidbody>().useGravity = false;
			treasure.AddComponent<ItemList>().Item = item;
		}
		Interact("Ladder", Interact_Handler.EventType.Ladder, new Vector3(-4, 0, 0)).stopPoint = new Vector3(-8, 3, 0);
		Interact("SwitchUnder", Interact_Handler.EventType.Door_under, new Vector3(0, 0, -4)).objectA = Make("DoorUnder", new Vector3(0, 2, -8));
		Interact("SwitchAbove", Interact_Handler.EventType.Door_above, new Vector3(4, 0, -4)).objectA = Make("DoorAbove", new Vector3(4, 2, -8));
		Make("Goal", new Vector3(0, 0, 8), new Vector3(2, 1, 2)).AddComponent<Score_Handler>();
		Make("FollowCamera", new Vector3(0, 10, -10)).AddComponent<LeaderCameraFollow>();
	}

	// An object at that place; with a size, also a box: a trigger unless solid.
	static GameObject Make(string name, Vector3 position, Vector3? size = null, bool solid = false) {
		GameObject o = new GameObject(name);
		o.transform.position = position;
		if (size != null) {
			Collider box = o.AddComponent<Collider>();
			box.size = size.Value;
			box.isTrigger = !solid;
		}
		return o;
	}

	static Interact_Handler Interact(string name, Interact_Handler.EventType type, Vector3 position) {
		GameObject o = Make(name, position, new Vector3(1, 2, 1));
		o.tag = "Interact";
		Interact_Handler handler = o.AddComponent<Interact_Handler>();
		handler.Event_type = type;
		return handler;
	}
}
