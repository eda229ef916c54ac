/*
 * Drives the program as a player would, through Program.Load and Program.Command, then checks
 * walker and hero positions, the GUI controls recorded in the last pass, cameras and components.
 * The engine, Input and GUI keep their state in static fields, so tests run one at a time and each
 * starts from a freshly loaded main scene. Tests needing another scene, or several loads, call
 * Load again. The helpers read the GUI record or find objects by name, and Until runs frames until
 * a condition holds.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each job run through the start's scenes and typed commands, as a player would.</summary>
public class JobTests
{
	/// <summary>
	/// xUnit makes a new instance for every test, so each test begins on a main scene loaded here.
	/// </summary>
	public JobTests() { Load("main"); }

	static void Load(string scene)
	{
		// FPSWalker's static fields keep their values for the whole test process, so every load
		// resets them before the scene is built.
		FPSWalker.timeGo = -0.1f;
		FPSWalker.goGo = true;
		FPSWalker.travel = true;
		Program.Load(scene);
	}

	static void Do(params string[] commands) { foreach (string c in commands) Program.Command(c); }
	static GameObject Find(string name) { return GameObject.Find(name); }
	static Vector3 At(string name) { return Find(name).transform.position; }
	static string[] Texts(string kind) { return GUI.controls.Where(c => c.kind == kind).Select(c => c.text).ToArray(); }
	static Transform Walker { get { return Find("First Person Controller").transform; } }
	static void Place(float x, float z) { Walker.position = new Vector3(x, 330, z); }
	/// <summary>
	/// The budget box holds two parts split by a blank line, so "Move: 69", a blank line and
	/// "Attack: 20" reads "Move: 69 Attack: 20". It is null when no box starting with Move was
	/// drawn, which the tests use to tell that a turn is playing.
	/// </summary>
	static string Budget { get { return Texts("Box").Where(t => t.StartsWith("Move")).Select(t => t.Replace("\n\n", " ")).FirstOrDefault(); } }
	static float HP(string name) { return Find(name).GetComponent<NPCController>()._HP; }
	static float Health { get { return Find("Human").GetComponent<HealthController>().normalizedHealth; } }

	/// <summary>Runs frames until done holds, at most the given seconds.</summary>
	static bool Until(Func<bool> done, float seconds)
	{
		// Each pass runs one 0.02-second wait and counts Engine.FrameTime towards the limit. done
		// is checked once more at the end, so a condition met on the last pass still counts.
		for (float t = 0; t < seconds && !done(); t += Engine.FrameTime) Do("wait 0.02");
		return done();
	}

	/// <summary>What PlayerUp does to the cameras, for maps picked by message.</summary>
	static void BattleCameras()
	{
		// Camera.main is the first enabled camera tagged MainCamera, so after this the click
		// command projects through CameraB.
		Find("CameraB").GetComponent<Camera>().enabled = true;
		Find("Main Camera").GetComponent<Camera>().enabled = false;
	}

	static void Near(Vector3 expected, Vector3 actual, float within)
	{
		Assert.True((expected - actual).magnitude < within, "expected " + expected + ", was " + actual);
	}

	[Fact]
	public void Travel_TurnsTheShortWayThenStepsOneCellAndCoolsDown()
	{
		// Facing 350, the turn to N-E (45) goes up through 360. After 0.04 s the yaw has risen to
		// between 353 and 355 rather than fallen.
		Walker.eulerAngles = new Vector3(0, 350, 0);
		Do("press N-E", "wait 0.04");
		Assert.InRange(Walker.eulerAngles.y, 353, 355);
		// Dragging during travel leaves the step alone: one diagonal step from (200, 200) ends 400
		// further on both x and z, facing 45.
		Do("drag 5 0 0.2", "wait 1.5");
		Near(new Vector3(600, 330, 600), Walker.position, 0.01f);
		Assert.Equal(45, Walker.eulerAngles.y, 2);
		Assert.Contains("  -4 / -4", Texts("Label"));
		Assert.Contains(Texts("Label"), l => l.StartsWith("   5."));
		// A second step right after the first is refused. After 3.5 more seconds the same press
		// moves 400 north.
		Do("press North", "wait 2");
		Near(new Vector3(600, 330, 600), Walker.position, 0.01f);
		Do("wait 3.5", "press North", "wait 2");
		Near(new Vector3(600, 330, 1000), Walker.position, 0.01f);
		// Once travel is over, dragging turns the walker again.
		Do("drag 1 0 0.1");
		Assert.NotEqual(0, Walker.eulerAngles.y, 1);
	}

	[Fact]
	public void Travel_RefusesStepsOffTheGridOrIntoWhatARayHits()
	{
		// South-west of the start cell lies off the grid, so the walker stays put.
		Do("press S-W", "wait 2");
		Near(new Vector3(200, 330, 200), Walker.position, 0.01f);
		// The rock sits between the start and the cell to the north, so the ray along the step
		// hits it and the step is refused. goGo is still true afterwards.
		GameObject rock = new GameObject("Rock");
		rock.transform.position = new Vector3(200, 330, 750);
		rock.AddComponent<SphereCollider>().radius = 5;
		Do("press North", "wait 2");
		Near(new Vector3(200, 330, 200), Walker.position, 0.01f);
		Assert.True(FPSWalker.goGo);
	}

	[Fact]
	public void Town_ShowsItsPlacesAndLowersTheCamera()
	{
		// One step east from here reaches the town cell at (2200, 2200). Four place buttons follow
		// the eight travel buttons and the eye drops from 380 to 335. Stepping east again leaves
		// the town and restores both.
		Place(1800, 2200);
		Do("press East", "wait 2");
		Assert.Equal(new[] { "Bank", "Shop", "Hospital", "Museum" }, Texts("Button").Skip(8));
		Assert.Equal(335, At("Main Camera").y);
		Do("wait 6", "press East", "wait 2");
		Assert.Equal(8, Texts("Button").Length);
		Assert.Equal(380, At("Main Camera").y);
	}

	[Fact]
	public void BattleStart_SwitchesCamerasAndSunAndPicksTheMapOfTheCell()
	{
		// The step north lands on (3400, 3400), a battle cell. CameraB takes over, the sun goes
		// off, and the cell is kept in pTravel for the way back. The hero appears at map 1's
		// start, and the travel buttons are gone.
		Place(3400, 3000);
		Do("press North", "wait 1.5");
		Assert.True(Find("CameraB").GetComponent<Camera>().enabled);
		Assert.False(Find("Main Camera").GetComponent<Camera>().enabled);
		Assert.False(Find("Sun").GetComponent<Light>().enabled);
		Assert.Equal(new Vector3(3400, 330, 3400), Walker.GetComponent<FPSWalker>().pTravel);
		Near(new Vector3(1175, 0.2f, 25), At("Human"), 0.01f);
		Assert.DoesNotContain("North", Texts("Button"));
	}

	[Fact]
	public void BattleStart_MapByCornerCell()
	{
		// Each row is x, z and the expected map. 0 means the cell holds no battle, so no Human is
		// spawned.
		int[,] cells = { { 3400, 3400, 1 }, { 3400, 4200, 1 }, { 3800, 3400, 1 }, { 3800, 3800, 2 }, { 3800, 4200, 2 },
			{ 4200, 3400, 1 }, { 4200, 3800, 2 }, { 4200, 4200, 3 }, { 3000, 4200, 0 } };
		for (int i = 0; i < cells.GetLength(0); i++)
		{
			Load("main");
			Place(cells[i, 0], cells[i, 1]);
			// PlayerUp is sent directly, without the travel step, so the picked map depends only
			// on the placed cell.
			Do("send First Person Controller PlayerUp");
			Assert.Equal(cells[i, 2], Find("LocalMapPicker").GetComponent<LocalMapPicker>().LocalMap);
			Assert.Equal(cells[i, 2] > 0, Find("Human") != null);
		}
	}

	[Fact]
	public void BattleMaps_SpawnTheMapAndSwitchToItsTerrain()
	{
		// For each map this lists the hero's start and the number of NPC-tagged objects. CameraB
		// ends at (430, 100, 470) on map 0 and at map * 1000 + 285 on x otherwise, e.g. (2285,
		// 100, 165) on map 2. Only that map's terrain stays enabled.
		Vector3[] heroes = { new Vector3(302, 0.2f, 287), new Vector3(1175, 0.2f, 25), new Vector3(2165, 3.2f, 35), new Vector3(3165, 0.2f, 35) };
		int[] enemies = { 3, 5, 10, 1 };
		for (int map = 0; map < 4; map++)
		{
			Load("main");
			BattleCameras();
			Do("send LocalMapPicker PickMap " + map, "wait 0.1");
			Near(heroes[map], At("Human"), 0.01f);
			Assert.Equal(0, Find("Human").GetComponent<HealthController>().healingSpeed);
			Assert.Equal(enemies[map], GameObject.FindGameObjectsWithTag("NPC").Length);
			Assert.Equal(map == 0 ? new Vector3(430, 100, 470) : new Vector3(map * 1000 + 285, 100, 165), At("CameraB"));
			Assert.Equal(new[] { "Terrain - " + map }, ((Terrain[])UnityEngine.Object.FindObjectsOfType(typeof(Terrain))).Where(t => t.enabled).Select(t => t.name));
			Vector3 there = heroes[map] + new Vector3(0, 0, 20);
			// A click 20 further on z walks the hero there, to within one unit.
			Do("click " + there.x + " 0 " + there.z);
			Near(new Vector3(there.x, 0, there.z), At("Human"), 1);
		}
		Load("main");
		// 7 is no map: no hero appears and all six terrains stay enabled.
		Do("send LocalMapPicker PickMap 7", "wait 0.1");
		Assert.Null(Find("Human"));
		Assert.Equal(6, ((Terrain[])UnityEngine.Object.FindObjectsOfType(typeof(Terrain))).Count(t => t.enabled));
	}

	[Fact]
	public void TurnPlanning_SpendsWalkingAndAttackPointsAndDropsThePlan()
	{
		BattleCameras();
		// The hero starts at (302, 0.2, 287), so this click is 30 to the east, and its path spends
		// 31 of the 100 move points.
		Do("send LocalMapPicker PickMap 0", "wait 0.1", "click 332 0 287");
		Assert.Equal("Move: 69 Attack: 20", Budget);
		Near(new Vector3(332, 0, 287), At("Human"), 0.01f);
		// The far click is out of reach. The green move path spends the rest and stops 60 to 70
		// ahead, with the hero's preview standing one unit below its end. The yellow attack path
		// runs from there to the clicked point raised by one.
		Do("click 332 0 450");
		Assert.Equal("Move: 0 Attack: 20", Budget);
		LineRenderer green = Find("WalkingPath").GetComponent<LineRenderer>(), yellow = Find("AttackPath").GetComponent<LineRenderer>();
		Vector3 end = green.GetPosition(green.positionCount - 1);
		Assert.Equal(end, yellow.GetPosition(0));
		Assert.Equal(new Vector3(332, 1, 450), yellow.GetPosition(yellow.positionCount - 1));
		Near(end - Vector3.up, At("Human"), 0.01f);
		Assert.InRange(end.z, 287 + 60, 287 + 70);
		// Five clicks on the coyote at (265, 0.2, 305) spend all 20 attack points.
		for (int i = 0; i < 5; i++) Do("click 265 0.2 305");
		Assert.Equal("Move: 0 Attack: 0", Budget);
		// <- drops the whole plan: both budgets come back, the hero returns to its start and the
		// move path shrinks to one point.
		Do("press <-", "wait 0.02");
		Assert.Equal("Move: 100 Attack: 20", Budget);
		Near(new Vector3(302, 0.2f, 287), At("Human"), 0.01f);
		Assert.Equal(1, green.positionCount);
	}

	[Fact]
	public void TurnPlay_HeroWalksThenAttacksThenTheNextTurnOpens()
	{
		BattleCameras();
		// The plan is a move 30 east and two clicks on the enemy at (340, 4.8, 336), then Go!. The
		// preview is undone first, so the hero stands at its start again before it walks.
		Do("send LocalMapPicker PickMap 0", "wait 0.1", "click 332 0 287", "click 340 4.8 336", "click 340 4.8 336", "press Go!");
		Near(new Vector3(302, 0.2f, 287), At("Human"), 0.01f);
		Do("wait 0.02");
		Assert.Null(Budget);
		Assert.True(Until(() => Find("HitInfo") != null, 10));
		Near(new Vector3(332, 0.2f, 287), At("Human"), 3);
		Assert.Equal("-20", Find("HitInfo").GetComponent<GUIText>().text);
		Assert.True(Until(() => Budget != null, 20));
		// After the attack the Sentry is at 0.6 HP. The next turn opens with full budgets, one
		// Character-tagged hero and one HeroCopy.
		Assert.Equal(0.6f, HP("Sentry(Clone)"), 3);
		Assert.Equal("Move: 100 Attack: 20", Budget);
		Assert.Single(GameObject.FindGameObjectsWithTag("Character"));
		Assert.Single(UnityEngine.Object.FindObjectsOfType(typeof(Transform)), t => t.name == "HeroCopy");
	}

	[Fact]
	public void BattleEnd_WinReturnsTheWalkerToTheSavedCell()
	{
		// North of here is (4200, 4200), map 3, whose only enemy is the Orb. Killing it by message
		// and playing the turn wins. Exit then brings the walker back to the saved cell with the
		// main camera, the sun and the travel buttons.
		Place(4200, 3800);
		Do("press North", "wait 1.5", "send Orb(Clone) ApplyDamage 100", "press Go!");
		Assert.True(Until(() => Texts("Button").Contains("Exit"), 20));
		Do("press Exit", "wait 0.1");
		Near(new Vector3(4200, 330, 4200), Walker.position, 0.01f);
		Assert.True(Find("Main Camera").GetComponent<Camera>().enabled);
		Assert.True(Find("Sun").GetComponent<Light>().enabled);
		Assert.Null(Find("Human"));
		Assert.Null(Find("HeroCopy"));
		Assert.Contains("North", Texts("Button"));
	}

	[Fact]
	public void BattleEnd_LossReturnsToTheTownIfVisitedElseToTheStart()
	{
		foreach (bool town in new[] { false, true })
		{
			Load("main");
			if (town)
			{
				Place(1800, 2200);
				// The wait lets the town visit finish. A loss then returns to (2200, 2200) facing
				// 100, while without the visit it returns to the start cell facing 0.
				Do("press East", "wait 8");
			}
			Place(3400, 3000);
			// 200 damage kills the hero during the first turn.
			Do("press North", "wait 1.5", "press Go!", "send Human ApplyDamage 200", "wait 0.1");
			Assert.Null(Find("Human"));
			Assert.True(Until(() => Texts("Button").Contains("Exit"), 25));
			Do("press Exit", "wait 0.1");
			Near(town ? new Vector3(2200, 330, 2200) : new Vector3(200, 330, 200), Walker.position, 0.01f);
			Assert.Equal(town ? 100 : 0, Walker.eulerAngles.y, 2);
		}
	}

	[Fact]
	public void BattleCamera_ArrowKeysMoveItUntilTheMapBounds()
	{
		Do("send LocalMapPicker PickMap 1", "wait 0.1", "key UpArrow 1");
		Near(new Vector3(1085, 100, 37), At("CameraB"), 0.1f);
		// Three seconds of DownArrow would carry the camera past the map, so it stops at (1401,
		// 100, 401).
		Do("key DownArrow 3");
		Near(new Vector3(1401, 100, 401), At("CameraB"), 0.1f);
	}

	[Fact]
	public void EnemyTurns_CoyoteClosesInAndHitsOthersWanderAllStopOnNewTurn()
	{
		Do("send LocalMapPicker PickMap 0", "wait 0.1", "press Go!");
		// With no plan, Go! leaves the turn to the enemies. Within 16 s the coyote closes to under
		// 4 units and bites the hero, while the robot wanders off its start.
		Assert.True(Until(() => Health < 1, 16));
		Assert.InRange(Health, 0.9f, 0.97f);
		Assert.True((At("Coyote(Clone)") - At("Human")).magnitude < 4);
		Assert.NotEqual(new Vector3(186, 4, 184), At("Robot(Clone)"));
		Assert.True(Until(() => Budget != null, 20));
		Vector3 coyote = At("Coyote(Clone)"), robot = At("Robot(Clone)");
		// Once the next turn opens, neither enemy moves for a second.
		Do("wait 1");
		Assert.Equal(coyote, At("Coyote(Clone)"));
		Assert.Equal(robot, At("Robot(Clone)"));
		// A turn played while the last turn's loops still wait runs one loop each, not two.
		CloseCombatNPC bite = Find("Coyote(Clone)").GetComponent<CloseCombatNPC>();
		// One damage a bite out of maxHealth 100 is 0.01 of health. With healing off, the expected
		// 0.03 over 2.9 s is three bites.
		bite.LowDmg = bite.HighDmg = 1;
		bite.AttackRange = 100;
		Find("Human").GetComponent<HealthController>().healingSpeed = 0;
		CharacterMotor wander = Find("Robot(Clone)").GetComponent<CharacterMotor>();
		float health = Health;
		Do("send Coyote(Clone) PlayTurn", "send Robot(Clone) PlayTurn", "wait 0.1");
		Do("send Coyote(Clone) NewTurn", "send Robot(Clone) NewTurn", "send Coyote(Clone) PlayTurn", "send Robot(Clone) PlayTurn");
		Vector3 facing = wander.desiredFacingDirection;
		Do("wait 2.9");
		Assert.Equal(health - 0.03f, Health, 3);
		Assert.Equal(facing, wander.desiredFacingDirection);
	}

	[Fact]
	public void Hits_ScaleByArmourShowARisingLabelAndKillIntoACorpse()
	{
		BattleCameras();
		Do("send LocalMapPicker PickMap 0", "wait 0.1");
		GameObject coyote = Find("Coyote(Clone)");
		// Armour 0.5 halves the shot's power of 20 to 10, which the label shows as -10.
		coyote.GetComponent<HitParser>().ArmorValue = 0.5f;
		Find("Human").GetComponent<WeaponStateController>().aimTarget = coyote.transform;
		Do("send Human Fire 1", "wait 0.1");
		Assert.Equal(0.9f, HP("Coyote(Clone)"), 3);
		GameObject label = Find("HitInfo");
		Assert.Equal("-10", label.GetComponent<GUIText>().text);
		float y = label.transform.position.y;
		Do("wait 0.5");
		Assert.True(label.transform.position.y > y);
		// The spark effect is parented to the coyote it hit, and the label is gone 1.2 s after the
		// shot.
		Assert.Equal(coyote.transform, Find("Sparks(Clone)").transform.parent);
		Do("wait 0.7");
		Assert.Null(Find("HitInfo"));
		coyote.GetComponent<HitParser>().ArmorValue = 1;
		// With full armour, five more shots kill it. The corpse that replaces it carries the Body
		// tag, and its Spine lands where the coyote's was: (265, 0.2, 305) plus the offset of 1
		// set here, (265, 1.2, 305).
		coyote.transform.Find("Spine").localPosition = new Vector3(0, 1, 0);
		for (int i = 0; i < 5; i++) Do("send Human Fire 1");
		Do("wait 0.1");
		Assert.Null(Find("Coyote(Clone)"));
		GameObject corpse = Find("CoyoteCorpse(Clone)");
		Assert.Equal("Body", corpse.tag);
		Assert.Equal(new Vector3(265, 1.2f, 305), corpse.transform.Find("Spine").position);
	}

	[Fact]
	public void HeroHealth_FallsHealsShowsOnTheIconAndDeathRemovesTheHero()
	{
		Do("send LocalMapPicker PickMap 0", "wait 0.1", "send Human ApplyDamage 30", "wait 0.02");
		GUIText percent = Find("PlayerIcon").GetComponent<GUIText>();
		// The icon shows the health as a percentage and as a red fill in its texture, with black
		// above the fill.
		Assert.Equal("68.83%", percent.text);
		Texture2D icon = (Texture2D)Find("PlayerIcon").GetComponent<GUITexture>().texture;
		Assert.Equal(new Color(1, 0, 0), icon.GetPixel(50, 13 + 53));
		Assert.Equal(Color.black, icon.GetPixel(50, 13 + 54));
		// Ten points a second for one second brings health to about 0.8.
		Find("Human").GetComponent<HealthController>().healingSpeed = 10;
		Do("wait 1");
		Assert.Equal(0.8f, Health, 2);
		Do("send Human ApplyDamage 100", "wait 0.02");
		Assert.Null(Find("Human"));
		// Once the hero is dead, closing the map and pressing Exit clears the percentage and hides
		// the icon.
		Do("send LocalMapPicker CloseLocalMap", "wait 0.02", "press Exit", "wait 0.02");
		Assert.Equal("", percent.text);
		Assert.False(Find("PlayerIcon").GetComponent<GUITexture>().enabled);
	}

	[Fact]
	public void LocalMap_WalksAClickedPathShootsAClickedEnemyAndDragsTheCamera()
	{
		Load("localmap");
		// This terrain comes from TerrGen: 1500 by 1500 and 15 high.
		Assert.Equal(new Vector3(1500, 15, 1500), Terrain.activeTerrain.terrainData.size);
		float ground = Terrain.activeTerrain.SampleHeight(new Vector3(130, 0, 20));
		// The click is aimed at the ground height, so the camera ray meets the terrain at (130,
		// 20). After 8 s the hero stands within 5 of that point on the ground plane.
		Do("wait 0.1", "click 130 " + ground + " 20", "wait 8");
		Vector3 human = At("Human");
		Near(new Vector3(130, 0, 20), new Vector3(human.x, 0, human.z), 5);
		// Clicking the coyote shoots it, and its HP falls to 0.8.
		Do("click 80 16 45", "wait 0.1");
		Assert.Equal(0.8f, HP("Coyote"), 3);
		// Dragging moves CameraB: 30 on Mouse X takes its x from 100 to 50.
		Do("drag 30 0 0.1");
		Assert.Equal(50, At("CameraB").x);
		Do("drag -30 -30 1");
		Assert.Equal(new Vector3(150, 80, 60), At("CameraB"));
	}
}
