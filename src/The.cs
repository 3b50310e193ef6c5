using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The class. Contains general purpose objects for easy access
/// </summary>
public static class The {
	/// The game logic.
	public static GameLogic gameLogic {
		get;
		private set;
	}
	/// The network logic.
	public static NetworkLogic networkLogic {
		get;
		private set;
	}
	/// In Arena: The lanes for normal mobs
	/// In Defense: Either the defense ride path
	/// or the river though, if used for the entities
	public static Graph Graph {
		get;
		private set;
	}
	/// The graph for movement on the ground.
	public static PlayerGraph AllGraph {
		get;
		private set;
	}
	/// The players
	public static Players Players {
		get;
		private set;
	}
	/// Represents all alive entities on the map
	public static UnitContainer Cells {
		get;
		private set;
	}
	/// General UI object.
	public static UI ui {
		get;
		private set;
	}
	/// Public camera object
	public static Camera camera {
		get;
		private set;
	}

	public static Multiplayer Multiplayer;

	/// <summary>
	/// Sets all attributes above.
	/// </summary>
	public static void Set(GameLogic gl, NetworkLogic nl, PrefabConfigList plist, List<PrefabConfig> pc, Graph g, PlayerGraph ag, UI userInterface){
		gameLogic = gl;
		networkLogic = nl;
		PrefabLibrary.Add (plist, pc);
		Graph = g;
		AllGraph = ag;
		Cells = new UnitContainer ();
		ui = userInterface;
		// Needs a camera tagged MainCamera, because Camera.main is null otherwise and the next
		// line would throw.
		camera = Camera.main;
		camera.backgroundColor = Color.black;
	}
	/// <summary>
	/// Frees all memory. Will flush the statistics
	/// </summary>
	public static void OnGameEnd () {
		// Multiplayer and camera are left untouched by the reset below.
		StatisticCollector.Flush ();
		gameLogic = null;
		networkLogic = null;
		Graph = null;
		Cells = null;
		Players = null;
		AllGraph = null;
		ui = null;
	}
	/// <summary>
	/// Creates the players and detects the game type.
	/// </summary>
	public static void CreatePlayers(){
		Players = new Players ();
		Players.DetectGameType ();
	}
	/// <summary>
	/// Creates the players without detecting the game type
	/// </summary>
	public static void CreateCustomPlayers(){
		// The game type stays whatever a new Players instance holds.
		Players = new Players ();
	}
}
