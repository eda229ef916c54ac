/*
 * Loads and tears down local battle maps, selected by index. PickMap stores the index and calls
 * LoadMap, which spawns the hero and that map's enemies or props, moves the "CameraB" object,
 * limits its movement bounds, enables the matching terrain and rescans the "A*" pathfinding graph.
 * OnGUI shows an Exit button while EndBattleState is true, and pressing it runs ClearMap, which
 * resets the camera and player icon, destroys the battle objects and tells FPSWalker how the
 * battle ended. An index outside 0 to 3 makes LoadMap return before the terrain and pathfinding
 * steps.
 */
using System;
using UnityEngine;

public class LocalMapPicker : MonoBehaviour {
	/// <summary>
	/// Selects the LoadMap case; also used to build the terrain name, and set to -1 by ClearMap.
	/// </summary>
	public int LocalMap;
	/// <summary>
	/// Only true between CloseLocalMap and the Exit click; OnGUI draws the button only then.
	/// </summary>
	private bool EndBattleState;
	public Transform HeroPrefab;
	public Transform CoyotePrefab;
	public Transform RobotPrefab;
	public Transform SentryPrefab;
	public Transform OrbPrefab;
	public Transform BarrelPrefab;
	/// <summary>
	/// Clears the end-of-battle flag before loading so a leftover Exit button cannot show over the
	/// new map.
	/// </summary>
	public void PickMap(int Map) {
		this.LocalMap = Map;
		this.EndBattleState = false;
		this.LoadMap();
	}
	void Start() {
		this.LocalMap = 0;
		this.EndBattleState = false;
	}
	void Update() {
	}
	void OnGUI() {
		if(this.EndBattleState) {
			// Centres a 100 by 40 button; on an 800 by 600 screen it sits at x 350, y 280.
			Rect ExitButton = new Rect(Screen.width/2 - 50, Screen.height/2 - 20, 100f, 40f);
			if(GUI.Button(ExitButton, "Exit"))
				this.ClearMap();
		}
	}
	private void CloseLocalMap() {
		this.EndBattleState = true;
	}
	/// <summary>
	/// Undoes LoadMap: camera back to the origin with bounds (0, 0, 1, 1), icon reset, tagged
	/// objects destroyed.
	/// </summary>
	private void ClearMap() {
		this.EndBattleState = false;
		GameObject camera = GameObject.Find("CameraB");
		camera.transform.position = Vector3.zero;
		GlobalCameraMovement moveScript = (GlobalCameraMovement)camera.GetComponent("GlobalCameraMovement");
		Rect resetBounds = new Rect(0, 0, 1, 1);
		moveScript.SetBounds(resetBounds);
		PlayerIcon PlIco = (PlayerIcon) GameObject.Find("PlayerIcon").GetComponent(typeof(PlayerIcon));
		PlIco.Reset();
		if(GameObject.Find("HeroCopy"))
			UnityEngine.Object.Destroy(GameObject.Find("HeroCopy"));
		// All three lists are gathered before any Destroy call, so the searches see the full
		// battle set.
		GameObject[] NPC_list = GameObject.FindGameObjectsWithTag("NPC");
		GameObject[] Character_list = GameObject.FindGameObjectsWithTag("Character");
		GameObject[] Body_list = GameObject.FindGameObjectsWithTag("Body");
		foreach(GameObject Go_NPC in NPC_list){
			UnityEngine.Object.Destroy(Go_NPC);
		}
		// Counts the "Character" objects found, so BattleEnd gets true if even one existed when
		// the Exit button was pressed.
		int count = 0;
		foreach(GameObject Go_char in Character_list){
			UnityEngine.Object.Destroy(Go_char);
			count +=1;
		}
		foreach(GameObject Go_body in Body_list){
			UnityEngine.Object.Destroy(Go_body);
		}
		FPSWalker FPSWScript = (FPSWalker)GameObject.Find("First Person Controller").GetComponent("FPSWalker");
		FPSWScript.BattleEnd(count > 0);
		// Leaves no valid map selected until PickMap sets a new one.
		LocalMap = -1;
	}
	private void LoadMap() {
		GameObject camera;
		Transform trans;
		// Looks along (1, 0, -1), a diagonal toward +x and -z; used for the coyotes in map 1 and
		// the robots in map 2.
		Quaternion rotation = new Quaternion();
		Vector3 direction = new Vector3(1, 0, -1);
		rotation.SetLookRotation(direction);
		switch(LocalMap) {
		case 0:
			Vector3 HeroPosition = new Vector3(302, 0.2f, 287);
			// Renaming to "Human" lets PlayerIcon find the hero by name and start showing its
			// health.
			trans = (Transform)Instantiate(HeroPrefab, HeroPosition, Quaternion.identity);
			trans.name = "Human";
			HealthController HC = trans.gameObject.GetComponent(typeof(HealthController)) as HealthController;
			// Each case zeroes healingSpeed on the spawned hero.
			HC.healingSpeed = 0;
			
			Vector3 CoyotePosition = new Vector3(265, 0.2f, 305);
			Instantiate(CoyotePrefab, CoyotePosition, Quaternion.identity);
			Vector3 RobotPosition = new Vector3(186, 4f, 184);
			Instantiate(RobotPrefab, RobotPosition, Quaternion.identity);
			Vector3 SentryPosition = new Vector3(340, 4.8f, 336);
			Instantiate(SentryPrefab, SentryPosition, Quaternion.identity);
			
			camera = GameObject.Find("CameraB");
			Transform BattlefieldTransform = camera.transform;
			Vector3 BattleField = new Vector3(430, 100, 470);
			BattlefieldTransform.position = BattleField;
			GlobalCameraMovement CamScript = (GlobalCameraMovement)camera.GetComponent("GlobalCameraMovement");
			Rect BattlefieldBounds = new Rect(0, 0, 750, 750);
			CamScript.SetBounds(BattlefieldBounds);
			break;
		case 1:
			camera = GameObject.Find("CameraB");
			Transform BattlefieldTransform1 = camera.transform;
			Vector3 BattleField1 = new Vector3(1285, 100, 165);
			BattlefieldTransform1.position = BattleField1;
			GlobalCameraMovement CamScript1 = (GlobalCameraMovement)camera.GetComponent("GlobalCameraMovement");
			Rect BattlefieldBounds1 = new Rect(1040, 40, 1400, 400);
			CamScript1.SetBounds(BattlefieldBounds1);
			
			Vector3 HeroPosition1 = new Vector3(1175, 0.2f, 25);
			trans = (Transform)Instantiate(HeroPrefab, HeroPosition1, Quaternion.identity);
			trans.name = "Human";
			HealthController HC1 = trans.gameObject.GetComponent(typeof(HealthController)) as HealthController;
			HC1.healingSpeed = 0;
			
			// Five coyotes scattered within 10 units of (1025, 175), so x and z each fall between
			// 1015 and 1035, and 165 and 185.
			for(int i = 0; i < 5; i += 1) {
				Vector3 CoyotePosition1 = new Vector3(1025 + (UnityEngine.Random.value - 0.5f)*20
													, 0.2f
													, 175f + (UnityEngine.Random.value - 0.5f)*20);
				trans = (Transform)Instantiate(CoyotePrefab, CoyotePosition1, rotation);
				// Instantiate returns before NPCController.Start runs, so the MaxHP set here, 50
				// to 100, is what Start copies into HitPoints.
				NPCController NC = (NPCController)trans.gameObject.GetComponent(typeof(NPCController));//Apply Random Stats
				NC.MaxHP = 50 + UnityEngine.Random.value*50;
				NormalCharacterMotor NCM = (NormalCharacterMotor)trans.gameObject.GetComponent(typeof(NormalCharacterMotor));
				// Forward speed is random between 2 and 6.
				NCM.maxForwardSpeed = 2 + UnityEngine.Random.value * 4;
			}
			break;
		case 2:
			camera = GameObject.Find("CameraB");
			Transform BattlefieldTransform2 = camera.transform;
			Vector3 BattleField2 = new Vector3(2285, 100, 165);
			BattlefieldTransform2.position = BattleField2;
			GlobalCameraMovement CamScript2 = (GlobalCameraMovement)camera.GetComponent("GlobalCameraMovement");
			Rect BattlefieldBounds2 = new Rect(2040, 40, 2400, 400);
			CamScript2.SetBounds(BattlefieldBounds2);
			
			Vector3 HeroPosition2 = new Vector3(2165, 3.2f, 35);
			trans = (Transform)Instantiate(HeroPrefab, HeroPosition2, Quaternion.identity);
			trans.name = "Human";
			HealthController HC2 = trans.gameObject.GetComponent(typeof(HealthController)) as HealthController;
			HC2.healingSpeed = 0;
			
			Vector3 SentryPosition2 = new Vector3(2016, 15f, 184);
			Instantiate(SentryPrefab, SentryPosition2, Quaternion.AngleAxis(120, Vector3.up));
			
			Vector3 RobotPosition2 = new Vector3(2050, 4f, 154);
			Instantiate(RobotPrefab, RobotPosition2, rotation);
			Vector3 RobotPosition3 = new Vector3(2120, 4f, 170);
			Instantiate(RobotPrefab, RobotPosition3, rotation);
			
			Vector3 BarrelPosition1 = new Vector3(2126.485f, 1.5f, 152.6552f);
			Instantiate(BarrelPrefab, BarrelPosition1, Quaternion.identity);
			Vector3 BarrelPosition2 = new Vector3(2124.503f, 1.5f, 155.2467f);
			Instantiate(BarrelPrefab, BarrelPosition2, Quaternion.identity);
			Vector3 BarrelPosition3 = new Vector3(2122.663f, 1.5f, 150.3990f);
			Instantiate(BarrelPrefab, BarrelPosition3, Quaternion.identity);
			Vector3 BarrelPosition4 = new Vector3(2072.812f, 1.5f, 114.2463f);
			Instantiate(BarrelPrefab, BarrelPosition4, Quaternion.identity);
			Vector3 BarrelPosition5 = new Vector3(2071.485f, 1.5f, 111.2539f);
			Instantiate(BarrelPrefab, BarrelPosition5, Quaternion.identity);
			Vector3 BarrelPosition6 = new Vector3(2074.402f, 1.5f, 110.464f);
			Instantiate(BarrelPrefab, BarrelPosition6, Quaternion.identity);
			Vector3 BarrelPosition7 = new Vector3(2068.822f, 1.5f, 108.1796f);
			Instantiate(BarrelPrefab, BarrelPosition7, Quaternion.identity);
			break;
		case 3://Orb Map
			Vector3 HeroPosition3 = new Vector3(3165, 0.2f, 35);
			trans = (Transform)Instantiate(HeroPrefab, HeroPosition3, Quaternion.identity);
			trans.name = "Human";
			HealthController HC3 = trans.gameObject.GetComponent(typeof(HealthController)) as HealthController;
			HC3.healingSpeed = 0;
			Vector3 OrbPosition = new Vector3(3020, 22, 178);
			Instantiate(OrbPrefab, OrbPosition, Quaternion.identity);
			
			camera = GameObject.Find("CameraB");
			Transform BattlefieldTransform3 = camera.transform;
			Vector3 BattleField3 = new Vector3(3285, 100, 165);
			BattlefieldTransform3.position = BattleField3;
			GlobalCameraMovement CamScript3 = (GlobalCameraMovement)camera.GetComponent("GlobalCameraMovement");
			Rect BattlefieldBounds3 = new Rect(3040, 40, 3400, 400);
			CamScript3.SetBounds(BattlefieldBounds3);
			break;
		// Unknown indices spawn nothing and leave terrain and pathfinding untouched.
		default:
			return;
		}
		//Enable required terrain.
    Terrain[] AllTerrain = (Terrain[])FindObjectsOfType(typeof(Terrain));
    // For map 2 only the terrain named "Terrain - 2" stays enabled; every other terrain is
    // disabled.
    foreach (Terrain terrain in AllTerrain) {
			// Every terrain gets a detail draw distance of 1000.
			terrain.detailObjectDistance = 1000;
      if(terrain.name == "Terrain - "+LocalMap.ToString())
				terrain.enabled = true;
			else
				terrain.enabled = false;
		}
		//Rescan Pathfinding Graph
		AstarPath astar = (AstarPath)GameObject.Find("A*").GetComponent("AstarPath");
		// Runs after the terrain switch so the graph is built on the terrain now enabled.
		astar.Scan(true, 0);
	}
}
