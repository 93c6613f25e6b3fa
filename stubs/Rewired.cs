// Stand-in for the Rewired input library, which can't be had here: each player's stick axes and
// buttons, set by the host in example/ in place of a controller.
using System.Collections.Generic;

namespace Rewired {

	public class Player {
		Dictionary<string, float> axes = new Dictionary<string, float>();
		HashSet<string> pressed = new HashSet<string>();
		public float GetAxis(string name) {
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}
		// True once per press.
		public bool GetButtonDown(string name) { return pressed.Remove(name); }
		public void SetAxis(string name, float value) { axes[name] = value; }
		public void Press(string name) { pressed.Add(name); }
	}

	public class Players {
		Dictionary<int, Player> players = new Dictionary<int, Player>();
		public Player GetPlayer(int id) {
			if (!players.ContainsKey(id)) players[id] = new Player();
			return players[id];
		}
	}

	public static class ReInput {
		public static Players players = new Players();
	}
}
