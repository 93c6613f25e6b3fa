/*
 * Each test drives level 0 the way the host does, feeding "PLAYER X Y BUTTONS FRAMES" lines to
 * Program.Step, then checks positions, scores, inventories and enabled flags of scene objects. The
 * constructor gives every test a freshly loaded level, and Run captures what the game printed so
 * sounds and messages can be checked. Positions are compared as Vector3 strings with two decimals.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's scene is static: one class, so the tests run one at a time, each from a fresh level 0.
public class GameTests {

	/// <summary>
	/// Registers Level0 once, as index 0, which each test's LoadLevel(0) loads.
	/// </summary>
	static GameTests() { Application.levels.Add(Program.Level0); }

	public GameTests() {
		// leaderscore is static and outlives level loads, so a value set by one test would leak
		// into the next.
		Player_Movement.leaderscore = 0;
		Application.LoadLevel(0);
		// As in Main, the requested level comes into being at a frame, so Find works only after
		// this.
		Engine.Frame();
	}

	// Feeds the start's input lines and gives back what was printed.
	static string Run(params string[] lines) {
		StringWriter output = new StringWriter();
		// The output is not restored, so each Run replaces the previous capture.
		Console.SetOut(output);
		// Player 0 drives Player1, since playerId is i - 1. Step zeroes the stick afterwards, but
		// a pressed button stays pending until read.
		foreach (string line in lines) Program.Step(line);
		return output.ToString();
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	static Player_Movement Player(int i) { return Find("Player" + i).GetComponent<Player_Movement>(); }

	static string At(string name) { return Find(name).transform.position.ToString(); }

	[Fact]
	public void Stick_moves_the_player_turned_45_degrees_and_a_fall_puts_it_back() {
		// Twenty frames of stick X = 1 move Player1 2 units along (0.71, 0, -0.71). Camera1 moves
		// by the same (1.41, 0, -1.41), from (-6, 8, -6) to (-4.59, 8, -7.41).
		Run("0 1 0 - 20", "0 0 0 - 1");
		Assert.Equal("(1.41, 0.00, -1.41)", At("Player1"));
		Assert.Equal("(0.71, 0.00, -0.71)", Player(1).transform.TransformDirection(new Vector3(0, 0, 1)).ToString());
		Assert.Equal("(-4.59, 8.00, -7.41)", At("Camera1"));
		Assert.Equal("(2.00, 0.00, 0.00)", At("Player2"));
		// The diagonal walk leaves the 20 by 20 ground. After the fall, position and speed are
		// expected back at their starting values, even though speed was set to 4.
		Run("0 1 1 - 120");
		Player(1).speed = 4;
		Run("0 0 0 - 200");
		Assert.Equal("(0.00, 0.00, 0.00)", At("Player1"));
		Assert.Equal(5, Player(1).speed);
	}

	[Fact]
	public void A_jumps_from_the_ground_only() {
		Assert.Contains("sound jump", Run("0 0 0 A 1"));
		Assert.True(Find("Player1").transform.position.y > 0);
		Run("0 0 0 - 10");
		Assert.DoesNotContain("sound jump", Run("0 0 0 A 1"));
	}

	[Fact]
	public void X_picks_up_a_treasure_and_throws_it_along_the_last_direction() {
		Find("Totem").transform.position = Vector3.zero;
		Run("0 0 0 - 1", "0 0 0 X 2");
		Assert.Equal("Totem", Player(1).Inventory.name);
		Assert.Equal(4, Player(1).speed);
		// While a treasure is held it sits 1.8 above the carrier, and speed drops from 5 to 4.
		Assert.Equal("(0.00, 1.80, 0.00)", At("Totem"));
		Run("0 1 1 - 5", "0 0 0 X 1");
		Assert.Null(Player(1).Inventory);
		Assert.Equal(5, Player(1).speed);
		Run("0 0 0 - 60");
		Vector3 thrown = Find("Totem").transform.position;
		// Compared to two decimal places. The second check shows the throw has come to rest.
		Assert.Equal(0.4 + 4, thrown.x, 2);
		Assert.Equal(0, thrown.y);
		Run("0 0 0 - 20");
		Assert.Equal(thrown.x, Find("Totem").transform.position.x);
	}

	[Fact]
	public void A_held_treasure_stays_with_its_carrier_who_ignores_new_triggers() {
		Find("Totem").transform.position = Vector3.zero;
		Find("Player2").transform.position = new Vector3(0.5f, 0, 0);
		Run("0 0 0 - 1", "0 0 0 X 1", "1 0 0 X 1");
		Assert.Equal("Totem", Player(1).Inventory.name);
		Assert.Null(Player(2).Inventory);
		// This is the ladder's position, yet X neither climbs nor keeps the treasure.
		Find("Player1").transform.position = new Vector3(-4, 0, 0);
		Run("0 0 0 - 1", "0 0 0 X 1");
		Assert.Equal("(-4.00, 0.00, 0.00)", At("Player1"));
		Assert.Null(Player(1).Inventory);
	}

	/// <summary>
	/// Puts Player1 on the treasure, picks it up, then walks toward the Goal at z = 8. Returns the
	/// output so messages can be checked.
	/// </summary>
	static string Deliver(string treasure) {
		Find(treasure).transform.position = new Vector3(0, 0, 6);
		Find("Player1").transform.position = new Vector3(0, 0, 6);
		return Run("0 0 0 - 1", "0 0 0 X 1", "0 -1 1 - 20");
	}

	[Fact]
	public void Delivering_its_own_treasure_scores_100_and_loads_level_0_anew() {
		Deliver("Totem");
		Assert.Equal(100, Player(1).score);
		Assert.Equal(5, Player(1).speed);
		Assert.Null(Find("Totem"));
		// The delivery requested a reload, and this frame performs it, restoring the Totem and a
		// zero score.
		Assert.Contains("Loading level 0", Run("0 0 0 - 1"));
		Assert.NotNull(Find("Totem"));
		Assert.Equal(0, Player(1).score);
	}

	[Fact]
	public void The_wrong_treasure_scores_nothing() {
		Assert.Contains("WRONG TREASURE", Deliver("Chest"));
		Assert.Equal(0, Player(1).score);
		Assert.Equal("Chest", Player(1).Inventory.name);
		Assert.False(Application.isLoadingLevel);
		Assert.DoesNotContain("Exception", Run("0 0 0 X 15"));
	}

	[Fact]
	public void X_at_the_ladder_puts_the_player_at_its_stop_point() {
		Run("0 -1 -1 - 40", "0 0 0 X 1");
		Assert.Equal("(-8.00, 3.00, 0.00)", At("Player1"));
	}

	[Fact]
	public void Door_switches_move_their_doors_and_back_at_most_once_in_20_seconds() {
		Run("0 1 -1 - 40", "0 0 0 X 1");
		Assert.Equal("(0.00, -2.00, -8.00)", At("DoorUnder"));
		// The door returns after 150 frames. The press at 270 falls within the cooldown and does
		// nothing, while the press after 860 more frames works.
		Assert.Contains("Waiting..", Run("0 0 0 - 150"));
		Assert.Equal("(0.00, 2.00, -8.00)", At("DoorUnder"));
		Run("0 0 0 X 1");
		Assert.Equal("(0.00, 2.00, -8.00)", At("DoorUnder"));
		Run("0 0 0 - 860", "0 0 0 X 1");
		Assert.Equal("(0.00, -2.00, -8.00)", At("DoorUnder"));
		Run("0 1 1 - 40", "0 0 0 X 1");
		Assert.Equal("(4.00, 5.00, -8.00)", At("DoorAbove"));
		Run("0 0 0 - 150");
		Assert.Equal("(4.00, 2.00, -8.00)", At("DoorAbove"));
	}

	[Fact]
	public void B_punches_the_other_player_for_a_point_and_stops_it_for_a_while() {
		// Fifteen diagonal frames bring Player1 next to Player2. A punch scores 1 and spawns a Pow
		// clone, which is gone 17 frames later, while Player2 is re-enabled 3 frames after that.
		Assert.Contains("sound punch", Run("0 1 1 - 15", "0 0 0 B 1"));
		Assert.Equal(1, Player(1).score);
		Assert.NotNull(Find("Pow(Clone)"));
		Run("0 0 0 - 17");
		Assert.Null(Find("Pow(Clone)"));
		Assert.False(Player(2).enabled);
		Run("0 0 0 - 3");
		Assert.True(Player(2).enabled);
	}

	[Fact]
	public void FollowCamera_follows_a_player_whose_score_passes_the_leader() {
		// A score equal to leaderscore does not move the camera. Passing it brings x to Player2's
		// 2.
		Player_Movement.leaderscore = 3;
		Player(2).score = 3;
		Run("0 0 0 - 1");
		Assert.Equal("(0.00, 10.00, -10.00)", At("FollowCamera"));
		Player(2).score = 4;
		Run("0 0 0 - 2");
		Assert.Equal("(2.00, 10.00, -10.00)", At("FollowCamera"));
	}

	[Fact]
	public void Score_text_shows_the_score() {
		Player(2).score = 7;
		Run("0 0 0 - 1");
		Assert.Equal("7", Find("Score2").GetComponent<UnityEngine.UI.Text>().text);
	}

	[Fact]
	public void Treasures_start_at_a_spawn_and_a_fallen_one_goes_back() {
		string[] spawns = { At("Spawn1"), At("Spawn2") };
		Assert.Contains(At("Totem"), spawns);
		Find("Totem").transform.position = Vector3.zero;
		Run("0 0 0 - 1", "0 0 0 X 1");
		// x = 12 lies beyond the ground's edge at 10, so the carrier falls. The treasure is
		// expected back at a spawn and free for Player2.
		Find("Player1").transform.position = new Vector3(12, 0, 0);
		Run("0 0 0 - 140");
		Assert.Contains(At("Totem"), spawns);
		Assert.Null(Player(1).Inventory);
		Find("Player2").transform.position = Find("Totem").transform.position;
		Run("1 0 0 - 1", "1 0 0 X 1");
		Assert.NotNull(Player(2).Inventory);
	}
}
