// Does the part of Unity's editor and player: builds the Menu and GamePlay scenes and the prefabs from
// the game's classes, starts the player, and plays taps, joystick and button presses into it.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Scenes
{
	/// <summary>
	/// Prefabs must run before Menu, whose level tiles load the level prefabs by the paths Prefabs
	/// registers; the single Step then runs a first frame, in which MenuManagerT.Start pushes the
	/// initial menu.
	/// </summary>
	public static void Start()
	{
		Engine.Reset();
		Engine.scenes["Menu"] = Menu;
		Engine.scenes["GamePlay"] = GamePlay;
		Engine.Load(Prefabs);
		Engine.Load(Menu);
		Engine.Step();
	}

	public static void Wait(float seconds)
	{
		// The step count is rounded from seconds over the step time: with a step of 0.02 s,
		// Wait(0.05) gives 2.5, which Math.Round takes to 2, and anything under half a step runs
		// no step.
		for (int i = 0; i < Math.Round(seconds / Engine.stepTime); i++) Engine.Step();
	}

	public static void Tap()
	{
		// The release is set before the step so the scripts stepped in that frame see it.
		Input.mouseUp = true;
		Engine.Step();
	}

	// What a tap on a button wired to that object's method does (NGUI's OnClick, or a button's event).
	public static void Press(string objectName, string method, string value = null)
	{
		// GameObject.Find yields null for a missing or inactive object, which falls through to the
		// message below.
		GameObject target = GameObject.Find(objectName);
		foreach (MonoBehaviour script in target ? target.GetComponents<MonoBehaviour>() : new MonoBehaviour[0])
		{
			// Components are tried in order, and the first with a method of that name, public or
			// not, is the only one called.
			MethodInfo info = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (info == null) continue;
			Type type = info.GetParameters().Select(p => p.ParameterType).FirstOrDefault();
			// Only the first parameter gets a value, parsed from the text: an enum by member name,
			// as "LevelSelection" for PushMenu, anything else by Convert.ChangeType in the
			// invariant culture; a method without parameters gets null arguments.
			object[] args = type == null ? null : new[] { type.IsEnum ? Enum.Parse(type, value) : Convert.ChangeType(value, type, CultureInfo.InvariantCulture) };
			info.Invoke(script, args);
			return;
		}
		Console.WriteLine("No active " + objectName + " with " + method);
	}

	public static void Show()
	{
		foreach (MonoBehaviour m in Object.FindObjectsOfType<MonoBehaviour>())
		{
			// The first matching case wins, so the GiraffeBeacon case must stay above plain
			// UI2DSprite; its z angle is negated, so -90 prints as 90 degrees right. Orb and
			// energy controllers both match PickupController.
			string shown = m switch
			{
				UILabel label => "\"" + label.text + "\"",
				UIProgressBar bar => "value " + bar.value.ToString("0.00", CultureInfo.InvariantCulture),
				UITexture texture => "texture " + (texture.mainTexture ? texture.mainTexture.name : "none"),
				UI2DSprite when m.CompareTag("GiraffeBeacon") => "arrow points " + (0 - m.transform.localEulerAngles.z).ToString("0", CultureInfo.InvariantCulture) + " degrees right",
				UI2DSprite => "sprite",
				AnimalController animal => "player, facing " + animal.transform.localEulerAngles.y.ToString("0", CultureInfo.InvariantCulture)
					+ ", animator" + (animal.animator.enabled ? "" : " (stopped)") + string.Join("", animal.animator.parameters.Select(p => " " + p.Key + "=" + p.Value)),
				LoverController => "partner",
				PickupController pickups => string.Join(", ", pickups.spawnedObjects.Select(p => p.name + " " + p.transform.position)),
				_ => null
			};
			// Components that no case matches map to null and print nothing.
			if (shown != null) Console.WriteLine(m.name + " " + m.transform.position + " " + shown);
		}
	}

	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject o = new GameObject(name);
		if (parent) o.transform.parent = parent.transform;
		o.transform.localPosition = Vector3.zero;
		// Activity is set last; objects built inactive stay out of GameObject.Find until something
		// shows them.
		o.SetActive(active);
		return o;
	}

	static T Add<T>(string name, GameObject parent = null, bool active = true) where T : Component
	{
		return Make(name, parent, active).AddComponent<T>();
	}

	static UILabel Label(string name, GameObject parent, string text = "")
	{
		UILabel label = Add<UILabel>(name, parent);
		label.text = text;
		return label;
	}

	static GameObject Prefab(string path) { return (GameObject)Resources.Load(path, typeof(GameObject)); }

	static void Sounds()
	{
		// The order is the clip index: OrbController plays clip 0, so "pickup" must stay first.
		string[] names = { "pickup", "run", "sfx2", "sfx3", "walk", "sfx5", "click" };
		Add<SoundManager>("SoundManager").clips = names.Select(n => new AudioClip { name = n }).ToArray();
	}

	static T Menu<T>(string name, GameObject manager, GameManager.GameState state) where T : BaseMenu
	{
		// Menus start inactive under the manager; the state is what MenuManagerT.PushMenu finds
		// them by.
		T menu = Add<T>(name, manager, false);
		menu.state = state;
		return menu;
	}

	static void Menu()
	{
		// Only the Menu scene builds a GameManager; the tag is what the tests count to check that
		// one lives across scenes.
		Add<GameManager>("GameManager").gameObject.tag = "GameManager";
		Sounds();
		MenuManagerT manager = Add<MenuManagerT>("MenuManagerT");

		CrossPromoSplashScript splash = Menu<CrossPromoSplashScript>("CrossPromoSplash", manager.gameObject, GameManager.GameState.CrossPromoMenu);
		splash.HouseAdBanner = Make("SplashBanner", splash.gameObject);

		BaseMenu main = Menu<BaseMenu>("MainMenu", manager.gameObject, GameManager.GameState.MainMenu);
		Label("Title", main.gameObject, "Main menu");
		HouseAdBanner banner = Add<HouseAdBanner>("HouseAdBanner", main.gameObject);
		banner.transform.position = new Vector3(50, 300, 0);
		banner.gravity = BannerGravity.bottom;
		TweenPosition tween = banner.gameObject.AddComponent<TweenPosition>();
		tween.from = banner.transform.position;
		tween.to = new Vector3(50, 200, 0);
		banner.textures = Enumerable.Range(1, 10).Select(i => new Texture { name = "GameIcon" + i }).ToArray();
		banner.list = Enumerable.Range(1, 4).Select(i => Add<BannerObject>("BannerSlot" + i, banner.gameObject, false).gameObject).ToArray();
		foreach (GameObject slot in banner.list) slot.AddComponent<UITexture>();

		BaseMenu levels = Menu<BaseMenu>("LevelSelection", manager.gameObject, GameManager.GameState.LevelSelection);
		Label("BackButton", levels.gameObject, "Back");
		GameObject grid = Make("LevelGrid", levels.gameObject);
		// With five to a line, UIGrid.Reposition puts the i-th active tile, counting from 0, at
		// column i % 5 and row i / 5: Level7Tile is i = 6, so column 1, row 1, at (200, -200, 0)
		// with 200-unit cells.
		grid.AddComponent<UIGrid>().maxPerLine = 5;
		grid.AddComponent<RearraneGrid>();
		for (int n = 1; n <= 30; n++)
		{
			LevelHUD tile = Add<LevelHUD>("Level" + n + "Tile", grid);
			// The tile reads its level from the prefab registered for that number, so Prefabs has
			// to have run.
			tile.level = Prefab("Prefabs/Levels/Level" + n).GetComponent<LevelController>();
			tile.levelNameLabel = Label("Level" + n + "Name", tile.gameObject);
			tile.requiredOrbsLabel = Label("Level" + n + "Orbs", tile.gameObject);
			tile.lockSprite = Add<UI2DSprite>("Level" + n + "Lock", tile.gameObject);
		}
		// As the editor does once the grid's values are set.
		grid.SendMessage("OnValidate");

		BaseMenu loading = Menu<BaseMenu>("LoadingScreen", manager.gameObject, GameManager.GameState.LoadingScreen);
		Label("LoadingLabel", loading.gameObject, "Loading...");
		// The splash is first; PushMenu skips null entries, so the array still works once the
		// splash is gone.
		manager.menus = new[] { splash, main, levels, loading };
	}

	static void GamePlay()
	{
		Sounds();

		HUDRenderer hud = Add<HUDRenderer>("HUD");
		hud.energyLabel = Label("EnergyLabel", hud.gameObject);
		hud.orbLabel = Label("OrbLabel", hud.gameObject);
		hud.timeLabel = Label("TimeLabel", hud.gameObject);
		hud.energyBar = Add<UIProgressBar>("EnergyBar", hud.gameObject);
		hud.orbBar = Add<UIProgressBar>("OrbBar", hud.gameObject);

		MenuManager menus = Add<MenuManager>("MenuManager");
		menus.gameInfoMenu = Make("GameInfo", menus.gameObject, false);
		menus.gameInfoLabel = Label("GameInfoLabel", menus.gameInfoMenu);

		// No spawn points are given: the first SpawnPickup calls InitializeSpawnPoints, which for
		// orbs reads them from the player animal's level.
		OrbController orbs = Add<OrbController>("OrbController");
		orbs.pickupPrefab = Prefab("Prefabs/Orb");
		orbs.particlePrefab = Prefab("Prefabs/PickupEffect");
		EnergyController energy = Add<EnergyController>("EnergyController");
		energy.pickupPrefab = Prefab("Prefabs/Energy");
		energy.particlePrefab = orbs.particlePrefab;

		LoverController lover = Add<LoverController>("Lover");
		// The partner stands 10 units back along z, and its trigger reaches 1.5 units, so a player
		// at the origin is outside it.
		lover.transform.position = new Vector3(0, 0, -10);
		Collider trigger = lover.gameObject.AddComponent<Collider>();
		trigger.isTrigger = true;
		trigger.radius = 1.5f;
		lover.msgMenu = Make("LoverMessage", lover.gameObject, false);
		lover.msgLabel = Label("LoverMessageLabel", lover.msgMenu);
		lover.arrow = Add<UI2DSprite>("LoverArrow", lover.gameObject, false).gameObject;
		lover.gameUpNextButton = Make("NextButton", lover.gameObject);
		lover.gameUpReplayButton = Make("ReplayButton", lover.gameObject);
		// The replay button starts at x 9.57; once the last level is cleared, the tests expect it
		// at -9.57 and no next button.
		lover.gameUpReplayButton.transform.localPosition = new Vector3(9.57f, -5, 0);

		DirectionalBeacon beacon = Add<DirectionalBeacon>("DirectionalBeacon");
		beacon.controller = orbs;
		beacon.lover = lover.gameObject;
		beacon.arrow = Add<UI2DSprite>("GuidanceArrow", beacon.gameObject).gameObject;
		beacon.arrow.tag = "GiraffeBeacon";
	}

	// Placeholder numbers: level n needs 1 + n / 10 orbs, ten units apart straight ahead, in 60 seconds.
	static void Prefabs()
	{
		for (int n = 1; n <= 30; n++)
		{
			GameObject level = Make("Level" + n);
			level.tag = "Level";
			LevelController controller = level.AddComponent<LevelController>();
			controller.number = n;
			// Integer division: levels 1 to 9 need one orb, 10 to 19 two, 20 to 29 three, and 30
			// four.
			controller.requiredOrb = 1 + n / 10;
			controller.time = 60;
			// Level 12, needing two orbs, gets points at z 10 and z 20.
			controller.orbSpawnPoints = Enumerable.Range(1, controller.requiredOrb).Select(i => Point("OrbPoint" + i, level, 0, 10 * i)).ToArray();
			controller.energySpawnPoitns = new[] { Point("EnergyPoint1", level, 4, 6), Point("EnergyPoint2", level, -4, 12) };
			Engine.Prefab("Prefabs/Levels/Level" + n, level);
		}

		GameObject zebra = Make("Zebra1");
		// The Player tag is what PickupController and the tests' Touch find the animal by.
		zebra.tag = "Player";
		AnimalController animal = zebra.AddComponent<AnimalController>();
		animal.character = zebra.AddComponent<CharacterController>();
		animal.animator = zebra.AddComponent<Animator>();
		animal.controller = Make("Joystick", zebra, false);
		animal.energyMeter = animal.maxEnergy;
		animal.energyValue = 1;
		// PlayerRelativeControl gets the AnimalController and CharacterController from its own
		// object, so all three must share the zebra.
		zebra.AddComponent<PlayerRelativeControl>();
		Engine.Prefab("Prefabs/Zebra/Zebra1", zebra);

		Engine.Prefab("Prefabs/Orb", Make("Orb"));
		Engine.Prefab("Prefabs/Energy", Make("Energy"));
		Engine.Prefab("Prefabs/PickupEffect", Add<EffectScriptSample>("PickupEffect").gameObject);
	}

	static GameObject Point(string name, GameObject level, float x, float z)
	{
		GameObject point = Make(name, level);
		point.transform.position = new Vector3(x, 0, z);
		return point;
	}
}
