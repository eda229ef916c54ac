// The start: the engine's host part. It builds a scene's objects in code, as the scene and prefab
// files would, then runs frames on typed commands, one a line, and prints what the scripts log.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static void Main(string[] args)
	{
		// Any first argument other than "localmap" builds the main scene, because Load checks only
		// for that name. With no argument the main scene is built.
		Load(args.Length > 0 ? args[0] : "main");
		Console.WriteLine("Commands: wait S | press LABEL | click X Y Z | key NAME S | drag DX DY S | send OBJECT MESSAGE [NUMBER] | show");
		string line;
		// ReadLine gives null at the end of input, which ends the program. A command short of
		// words throws IndexOutOfRangeException, a bad number throws FormatException, and a key
		// name outside KeyCode throws ArgumentException. These print their message and the loop
		// goes on; any other exception ends the program.
		while ((line = Console.ReadLine()) != null)
			try { Command(line); }
			catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException || e is FormatException) { Console.WriteLine(e.Message); }
	}

	/// <summary>Builds scene "main" or "localmap" and runs its first frame.</summary>
	public static void Load(string scene)
	{
		Engine.Reset();
		// LayerMask.NameToLayer looks names up in this array, so these indices must agree with the
		// layers the builders below assign: battle-map terrains on 8, enemies on 9 and the hero on
		// 10. WeaponStateController builds its ray mask from the names NPC and Character.
		Engine.LayerNames[0] = "Default";
		Engine.LayerNames[8] = "Terrain";
		Engine.LayerNames[9] = "NPC";
		Engine.LayerNames[10] = "Character";
		if (scene == "localmap") LocalMapScene(); else MainScene();
		Engine.Frame();
	}

	static void MainScene()
	{
		// The walker starts at (200, 330, 200). The tests treat 330 as its height in every cell
		// and this point as the start cell.
		GameObject walker = Make("First Person Controller", new Vector3(200, 330, 200));
		FPSWalker fps = walker.AddComponent<FPSWalker>();
		walker.AddComponent<MouseLook>();
		// The eye sits 50 above the walker. The town tests expect it at y 380 outside a town and
		// at 335 inside one.
		GameObject eye = MakeCamera("Main Camera", new Vector3(200, 380, 200));
		eye.transform.parent = walker.transform;
		// MakeCamera tags both cameras MainCamera, and Camera.main returns the first enabled one
		// with that tag. So the click command projects through whichever of the two is enabled.
		GameObject cameraB = MakeCamera("CameraB", Vector3.zero);
		cameraB.AddComponent<GlobalCameraMovement>();
		cameraB.transform.eulerAngles = new Vector3(45, 225, 0);
		fps.cameraB = cameraB;
		fps.MainCamera = eye;
		fps.kompas = new Texture2D(128, 128);
		fps.kompasSt = new Texture2D(128, 128);

		Make("Sun", Vector3.zero).AddComponent<Light>();
		LocalMapPicker picker = Make("LocalMapPicker", Vector3.zero).AddComponent<LocalMapPicker>();
		Make("TurnPlayer", Vector3.zero).AddComponent<TurnPlayer>();
		Make("A*", Vector3.zero).AddComponent<AstarPath>();
		GameObject icon = Make("PlayerIcon", Vector3.zero);
		icon.AddComponent<GUITexture>();
		icon.AddComponent<GUIText>();
		icon.AddComponent<PlayerIcon>().icon = new Texture2D(100, 100);
		Make("_FontLink", Vector3.zero).AddComponent<FontLink>().font = new Font();
		Make("WalkingPath", Vector3.zero).AddComponent<LineRenderer>();
		Make("AttackPath", Vector3.zero).AddComponent<LineRenderer>();

		// Island and Terrain cover the whole 4400 by 4400 world on layer 0. The four small
		// terrains, 1000 apart on x, are the battle maps on layer 8. Terrain.activeTerrain is the
		// first enabled terrain, so which terrains are enabled decides where AstarPath.Scan lays
		// its grid.
		MakeTerrain("Island", Vector3.zero, new Vector3(4400, 600, 4400), 0);
		MakeTerrain("Terrain", Vector3.zero, new Vector3(4400, 600, 4400), 0);
		for (int i = 0; i < 4; i++) MakeTerrain("Terrain - " + i, new Vector3(i * 1000, 0, 0), new Vector3(750, 100, 750), 8);

		// The hero and every enemy below are inactive prefabs, handed to LocalMapPicker as
		// transforms.
		GameObject hero = Prefab("Hero", "Character", 10);
		hero.AddComponent<CharacterController>();
		hero.AddComponent<NormalCharacterMotor>().maxForwardSpeed = 10;
		hero.AddComponent<Seeker>();
		hero.AddComponent<HealthController>();
		hero.AddComponent<WeaponStateController>();
		hero.AddComponent<TurnPlanner>();
		hero.AddComponent<Animation>();
		GameObject reference = Make("Reference", Vector3.zero);
		reference.transform.parent = hero.transform;
		Make("Spine", Vector3.zero).transform.parent = reference.transform;

		// Sparks is the hit effect all enemies share. The corpse is tagged Body and has a Spine
		// child, which the hit tests expect to land where the coyote's Spine was.
		GameObject sparks = Prefab("Sparks", "Untagged", 0);
		GameObject corpse = Prefab("CoyoteCorpse", "Body", 0);
		Make("Spine", Vector3.zero).transform.parent = corpse.transform;
		picker.HeroPrefab = hero.transform;
		// Enemy sets tag NPC and layer 9 itself, so it overwrites the values passed to Prefab
		// here. Only the coyote gets the corpse.
		picker.CoyotePrefab = Enemy(Prefab("Coyote", "NPC", 9), sparks, corpse).transform;
		picker.RobotPrefab = Enemy(Prefab("Robot", "NPC", 9), sparks, null).transform;
		picker.SentryPrefab = Enemy(Prefab("Sentry", "NPC", 9), sparks, null).transform;
		picker.OrbPrefab = Enemy(Prefab("Orb", "NPC", 9), sparks, null).transform;
		picker.BarrelPrefab = Enemy(Prefab("NewBarrel", "NPC", 9), sparks, null).transform;
	}

	static void LocalMapScene()
	{
		Make("TerrGen", Vector3.zero).AddComponent<TerrGen>();
		// TerrGen must have produced an enabled terrain by the time AddComponent returns.
		// Otherwise activeTerrain is null and this line throws a NullReferenceException that
		// nothing catches.
		Terrain.activeTerrain.gameObject.layer = 8;
		GameObject cameraB = MakeCamera("CameraB", new Vector3(100, 80, 25));
		cameraB.AddComponent<LookBatlle>().cameraB = cameraB;
		cameraB.transform.eulerAngles = new Vector3(90, 0, 0);
		// Objects in this scene are made active and already in place rather than as prefabs. So
		// the hero's tag and layer are set by hand, matching the layer names set in Load.
		GameObject human = Make("Human", new Vector3(100, 16, 20));
		human.tag = "Character";
		human.layer = 10;
		human.AddComponent<CharacterController>();
		human.AddComponent<NormalCharacterMotor>();
		human.AddComponent<Seeker>();
		human.AddComponent<WeaponStateController>();
		human.AddComponent<LocalMapCharacterController>();
		GameObject sparks = Prefab("Sparks", "Untagged", 0);
		// No corpse is passed, so the coyote in this scene has no deadReplacement.
		Enemy(Make("Coyote", new Vector3(80, 16, 45)), sparks, null);
		Enemy(Make("Robot", new Vector3(120, 16, 45)), sparks, null);
		Make("A*", Vector3.zero).AddComponent<AstarPath>();
		Make("_FontLink", Vector3.zero).AddComponent<FontLink>().font = new Font();
	}

	static GameObject Make(string name, Vector3 position)
	{
		GameObject o = new GameObject(name);
		o.transform.position = position;
		return o;
	}

	static GameObject MakeCamera(string name, Vector3 position)
	{
		GameObject o = Make(name, position);
		o.tag = "MainCamera";
		o.AddComponent<Camera>();
		return o;
	}

	/// <summary>Prefabs stay out of the scene: inactive, so nothing finds or runs them.</summary>
	static GameObject Prefab(string name, string tag, int layer)
	{
		GameObject o = new GameObject(name);
		o.SetActive(false);
		o.tag = tag;
		o.layer = layer;
		return o;
	}

	static void MakeTerrain(string name, Vector3 position, Vector3 size, int layer)
	{
		// CreateTerrainGameObject names its object Terrain, so the name is set afterwards. The
		// tests find the battle maps by names such as Terrain - 2.
		GameObject o = Terrain.CreateTerrainGameObject(new TerrainData { size = size });
		o.name = name;
		o.transform.position = position;
		o.layer = layer;
	}

	/// <summary>An enemy's parts; the coyote (the one with a corpse) fights in close combat, the others wander.</summary>
	static GameObject Enemy(GameObject o, GameObject sparks, GameObject corpse)
	{
		o.tag = "NPC";
		o.layer = 9;
		// The radius-1 sphere is what the rays from clicks and shots hit, since the physics checks
		// only colliders and terrains.
		o.AddComponent<SphereCollider>().radius = 1;
		NPCController npc = o.AddComponent<NPCController>();
		HitParser hits = o.AddComponent<HitParser>();
		hits.ArmorValue = 1;
		hits.hitParticles = sparks;
		// The barrel returns here without a motor or any movement script.
		if (o.name == "NewBarrel") return o;
		o.AddComponent<NormalCharacterMotor>();
		// Every enemy except the coyote gets Round_n_Round. The coyote instead gets a Spine child
		// at its own position, an Animation, and a close-combat script whose attack clip is named
		// attack.
		if (o.name != "Coyote") o.AddComponent<Round_n_Round>();
		else
		{
			Make("Spine", o.transform.position).transform.parent = o.transform;
			o.AddComponent<Animation>();
			o.AddComponent<CloseCombatNPC>().AttackAnim = new AnimationClip { name = "attack" };
			// A Unity object tests false when null, which is what the local map scene passes.
			if (corpse) npc.deadReplacement = corpse.transform;
		}
		return o;
	}

	/// <summary>Runs one typed command: wait, press, click, key, drag, send or show.</summary>
	public static void Command(string line)
	{
		// Empty entries are dropped, so extra spaces between words do no harm, and a blank line
		// does nothing.
		string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return;
		switch (w[0])
		{
			case "wait":
				Engine.Run(Number(w[1]));
				break;
			case "press":
				// The label is the rest of the line, so two-word labels match. Buttons match on
				// trimmed text, and of several with the same text the last one recorded is
				// pressed.
				string label = string.Join(" ", w.Skip(1));
				GUIControl[] found = GUI.controls.Where(c => c.kind == "Button" && c.text.Trim() == label).ToArray();
				Rect r = found.LastOrDefault().rect;
				if (found.Length == 0) Console.WriteLine("no button " + label);
				else Click(r.x + r.width / 2, Screen.height - r.y - r.height / 2);
				break;
			case "click":
				// The world point goes through Camera.main to viewport coordinates, then to
				// pixels. A point straight ahead of the camera gives (0.5, 0.5), a click at (512,
				// 384).
				Vector3 v = Camera.main.WorldToViewportPoint(new Vector3(Number(w[1]), Number(w[2]), Number(w[3])));
				Click(v.x * Screen.width, v.y * Screen.height);
				break;
			case "key":
				// The hold time is parsed before the key is added, so a bad number leaves no key
				// held. The key stays held for every frame of the run, then all held keys are
				// released.
				float held = Number(w[2]);
				Input.keysHeld.Add((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
				Engine.Run(held);
				Input.keysHeld.Clear();
				break;
			case "drag":
				// All three numbers are parsed before any input is set. The axes keep the same
				// value in every frame of the drag, so MouseLook turns by sensitivityX times dx
				// each frame. The held button makes GetButton("Fire1") true throughout.
				float dx = Number(w[1]), dy = Number(w[2]), dragged = Number(w[3]);
				Input.mouseHeld = true;
				Input.axes["Mouse X"] = dx;
				Input.axes["Mouse Y"] = dy;
				Engine.Run(dragged);
				Input.mouseHeld = false;
				Input.axes.Clear();
				break;
			case "send":
				Send(w);
				break;
			case "show":
				Show();
				break;
			default:
				Console.WriteLine("unknown command " + w[0]);
				break;
		}
	}

	/// <summary>
	/// The invariant culture reads 0.5 with a dot whatever the machine's locale.
	/// </summary>
	static float Number(string text) { return float.Parse(text, CultureInfo.InvariantCulture); }

	/// <summary>A left click at a screen point: the button goes down for one frame.</summary>
	static void Click(float x, float y)
	{
		Input.mousePosition = new Vector3(x, y, 0);
		// The button counts as gone down for exactly one frame, so GetMouseButtonDown and
		// GUI.Button each see a single click.
		Input.mouseWentDown = true;
		Engine.Frame();
		Input.mouseWentDown = false;
	}

	/// <summary>send OBJECT MESSAGE [NUMBER]; the object's name may hold spaces.</summary>
	static void Send(string[] w)
	{
		float number;
		// Only the last word can be the number. For "send First Person Controller PlayerUp", w has
		// 5 words and none is a number, so message is 4 and the name joins w[1..3]. For "send
		// LocalMapPicker PickMap 0", message is 2 and the name is w[1]. A whole number such as 0
		// or 100 is sent as an int, any other number as a float.
		bool hasNumber = float.TryParse(w[w.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out number);
		int message = w.Length - (hasNumber ? 2 : 1);
		string name = string.Join(" ", w.Skip(1).Take(message - 1));
		GameObject target = GameObject.Find(name);
		if (target == null) Console.WriteLine("no object " + name);
		else if (!hasNumber) target.SendMessage(w[message]);
		else if (number == Math.Floor(number)) target.SendMessage(w[message], (int)number);
		else target.SendMessage(w[message], number);
	}

	static void Show()
	{
		// Lists the controls recorded in the last GUI pass, then the GUITexts that are on and show
		// text, then the name, tag and position of each object the Transform search returns.
		foreach (GUIControl c in GUI.controls) Console.WriteLine(c);
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType(typeof(GUIText)))
			if (t.enabled && t.text != "") Console.WriteLine("GUIText " + t.name + " \"" + t.text + "\"");
		foreach (GameObject o in GameObject.FindObjectsOfType(typeof(Transform)).Select(t => ((Transform)t).gameObject))
			Console.WriteLine(o.name + " [" + o.tag + "] " + o.transform.position);
	}
}
