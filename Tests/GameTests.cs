/*
 * Drives the example game through Scenes and checks it by object state and by the lines it prints
 * to the captured console. The constructor prepares each run, and the helpers Play, StartPlay,
 * Touch and Clear act as a player choosing a level, tapping to begin, walking onto an object and
 * finishing the level. Tests run one at a time, since the console writer, the environment
 * variables and the singleton statics are shared by all of them.
 */
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the example's scenes afresh, with empty PlayerPrefs and nothing installed.
public class GameTests
{
	/// <summary>
	/// Sound, analytics and URL lines all collect here for Printed to search.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	public GameTests()
	{
		string prefs = Path.Combine(Path.GetTempPath(), "game-tests-prefs.txt");
		// A fixed temp path, deleted first so no level unlocked by an earlier test survives;
		// File.Delete does nothing when the file is missing.
		File.Delete(prefs);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Environment.SetEnvironmentVariable("INSTALLED_PACKAGES", null);
		// OneGameManagerLivesAcrossScenes leaves this true, and while it is true Instance gives
		// null instead of making a manager.
		Singleton<GameManager>.applicationIsQuitting = false;
		// Output is redirected before Scenes.Start so the start-up lines, such as the splash's
		// screen view, are captured.
		Console.SetOut(output);
		Scenes.Start();
	}

	string Printed { get { return output.ToString(); } }

	/// <summary>
	/// The object must be active and found, or GetComponent runs on null and throws.
	/// </summary>
	static string Text(string name) { return GameObject.Find(name).GetComponent<UILabel>().text; }

	static AnimalController Play(int level)
	{
		// Level selection is pushed by enum name; only level 1 is open on fresh prefs, so tests of
		// higher levels set MaxLevel first.
		Scenes.Press("MenuManagerT", "PushMenu", "LevelSelection");
		Scenes.Press("Level" + level + "Tile", "PlayButtonPressed");
		Scenes.Wait(0.04f);
		return Object.FindObjectOfType<AnimalController>();
	}

	static void StartPlay()
	{
		// The wait comes before the tap because a tap made right after loading leaves the info
		// panel up, as PlayStartsOnceOnATapAfterTheFirstSecond checks.
		Scenes.Wait(1);
		Scenes.Tap();
	}

	static void Touch(GameObject target)
	{
		// Putting the player on the target makes their distance 0, inside the pickup radius or the
		// partner's trigger, and one step lets FixedUpdate see it.
		GameObject.FindGameObjectWithTag("Player").transform.position = target.transform.position;
		Engine.Step();
	}

	static void Clear(AnimalController animal)
	{
		// Meeting the required orbs first makes the partner clear the level instead of asking for
		// more.
		animal.level.collectedOrb = animal.level.requiredOrb;
		Touch(GameObject.Find("Lover"));
	}

	[Fact]
	public void StartUpHandsOverToTheMainMenu()
	{
		Assert.Contains("Analytics screen view: CrossPromoSplash", Printed);
		// A null first entry means the splash is already gone when start-up ends.
		Assert.True(MenuManagerT.Instance.menus[0] == null);
		Assert.Equal(GameManager.GameState.MainMenu, GameManager.Instance.initialState);
		Assert.NotNull(GameObject.Find("MainMenu"));
	}

	[Fact]
	public void BannerFillsFourSlotsWithGamesNotInstalledByPriority()
	{
		BannerModel top = Object.FindObjectOfType<HouseAdBanner>().bannerList[0];
		// The top banner's game is marked installed and the scenes are rebuilt, so that game must
		// be left out and logged.
		Environment.SetEnvironmentVariable("INSTALLED_PACKAGES", top.packageId);
		Scenes.Start();
		Scenes.Wait(1);
		HouseAdBanner banner = Object.FindObjectOfType<HouseAdBanner>();
		Assert.True(banner.transform.position == new Vector3(0, -200, 0));
		Assert.Equal(new[] { 45, 40, 35, 30 }, banner.list.Select(s => s.GetComponent<BannerObject>().banner.priority));
		Assert.Equal(new[] { "GameIcon2", "GameIcon4", "GameIcon1", "GameIcon3" }, banner.list.Select(s => s.GetComponent<UITexture>().mainTexture.name));
		Assert.All(banner.list, s => Assert.True(s.activeSelf));
		Assert.Contains("App is already installed" + top.name, Printed);
	}

	[Fact]
	public void BannerTapOpensTheStoreAndLogsIt()
	{
		string url = Object.FindObjectOfType<HouseAdBanner>().list[0].GetComponent<BannerObject>().banner.targetUrl;
		Scenes.Press("BannerSlot1", "OnClick");
		new GameObject("EmptySlot").AddComponent<BannerObject>();
		// A slot with no banner is pressed too; the single URL match shows that it opens nothing.
		Scenes.Press("EmptySlot", "OnClick");
		Assert.Single(Regex.Matches(Printed, "Open URL: " + Regex.Escape(url)));
		Assert.Contains("Analytics event: CrossPromo / MarketURL / " + url + " / 0", Printed);
	}

	[Fact]
	public void LevelSelectShowsEachLevelAndItsLock()
	{
		Scenes.Press("MenuManagerT", "PushMenu", "LevelSelection");
		Scenes.Wait(0.1f);
		Assert.Equal("Level 10", Text("Level10Name"));
		// Level 10 needs 1 + 10 / 10 = 2 orbs.
		Assert.Equal("2", Text("Level10Orbs"));
		Assert.Null(GameObject.Find("Level1Lock"));
		Assert.NotNull(GameObject.Find("Level2Lock"));
		Assert.True(GameObject.Find("Level7Tile").transform.localPosition == new Vector3(200, -200, 0));
	}

	[Fact]
	public void PlayLoadsAnUnlockedLevelOnly()
	{
		Scenes.Press("MenuManagerT", "PushMenu", "LevelSelection");
		Scenes.Press("Level2Tile", "PlayButtonPressed");
		// Level 2 is locked on fresh prefs, so the press saves no CurrentLevel and plays no click.
		Assert.Equal(0, PlayerPrefs.GetInt("CurrentLevel", 0));
		Assert.DoesNotContain("Sound: play click", Printed);
		Scenes.Press("Level1Tile", "PlayButtonPressed");
		Assert.Contains("Sound: play click", Printed);
		Engine.Step();
		Assert.NotNull(GameObject.Find("Level1(Clone)"));
	}

	[Fact]
	public void BackShowsThePreviousMenu()
	{
		Scenes.Press("MenuManagerT", "PushMenu", "LevelSelection");
		Scenes.Press("LevelSelection", "BackBtnPressed");
		Assert.NotNull(GameObject.Find("MainMenu"));
		Assert.Null(GameObject.Find("LevelSelection"));
		Assert.Contains("Sound: play click", Printed);
	}

	[Fact]
	public void GameplayLoadsTheChosenLevelAndAnimal()
	{
		PlayerPrefs.SetInt("MaxLevel", 12);
		AnimalController animal = Play(12);
		Assert.Equal(12, animal.level.number);
		Assert.Contains("Analytics screen view: GamePlay", Printed);
		// Level 12 needs two orbs, so two are spawned, along with one energy pickup.
		Assert.Equal(2, Object.FindObjectOfType<OrbController>().spawnedObjects.Count);
		Assert.Single(Object.FindObjectOfType<EnergyController>().spawnedObjects);
		Assert.Equal("Level 12: collect 2 orbs", Text("GameInfoLabel"));
		Assert.Same(animal.gameObject, Object.FindObjectOfType<DirectionalBeacon>().beacon);
		Assert.Contains("Zalnotia saysNot Windows Phone", Printed);
	}

	[Fact]
	public void PlayStartsOnceOnATapAfterTheFirstSecond()
	{
		AnimalController animal = Play(1);
		// This tap comes too soon after loading, so the info panel stays.
		Scenes.Tap();
		Assert.NotNull(GameObject.Find("GameInfo"));
		StartPlay();
		Assert.Null(GameObject.Find("GameInfo"));
		Assert.NotNull(GameObject.Find("Joystick"));
		Assert.Equal(59, animal.level.time);
		Scenes.Tap();
		Scenes.Wait(1.5f);
		Assert.Equal(58, animal.level.time);
		Assert.Equal(9, animal.energyMeter);
	}

	[Fact]
	public void JoystickMovesAndTurnsTheAnimalWithFootsteps()
	{
		AnimalController animal = Play(1);
		Input.vertical = 1;
		Scenes.Wait(0.5f);
		// At runSpeed 5 for 0.5 s the animal covers about 2.5 units, past the asserted 2.
		Assert.True(animal.transform.position.z > 2);
		Assert.Equal(true, animal.animator.parameters["isWalking"]);
		Assert.Contains("Sound: play run (loop)", Printed);
		Input.vertical = 0.3f;
		Scenes.Wait(0.1f);
		Assert.Contains("Sound: play walk (loop)", Printed);
		Input.vertical = 0;
		Input.horizontal = 1;
		Scenes.Wait(0.5f);
		// turnSpeed 180 degrees a second for 0.5 s gives 90.
		Assert.Equal(90, animal.transform.localEulerAngles.y, 0.1);
		Assert.Contains("Sound: stop walk", Printed);
	}

	[Fact]
	public void EnergyPickupRestoresEnergyAndRunning()
	{
		AnimalController animal = Play(1);
		EnergyController energy = Object.FindObjectOfType<EnergyController>();
		// An empty meter makes PlayerRelativeControl tired, so it can only walk.
		animal.energyMeter = 0;
		Input.vertical = 1;
		Scenes.Wait(0.1f);
		Assert.Contains("Sound: play walk (loop)", Printed);
		GameObject first = energy.spawnedObjects[0];
		Touch(first);
		Assert.Equal(2, animal.energyMeter);
		Assert.Contains("Sound: play pickup", Printed);
		// The pickup now listed stands elsewhere: with two energy points SpawnPickup takes index
		// nextSpawnPoint % 2, so turns alternate between them.
		Assert.False(energy.spawnedObjects[0].transform.position == first.transform.position);
		Assert.NotNull(GameObject.Find("PickupEffect(Clone)"));
		Scenes.Wait(0.1f);
		Assert.Contains("Sound: play run (loop)", Printed);
	}

	[Fact]
	public void EnergyStaysWithinBoundsAndDrainsInLivePlayOnly()
	{
		AnimalController animal = Play(1);
		StartPlay();
		Scenes.Wait(12);
		// Twelve seconds of live play drain the meter to 0 and no lower.
		Assert.Equal(0, animal.energyMeter);
		animal.energyMeter = 9;
		Touch(Object.FindObjectOfType<EnergyController>().spawnedObjects[0]);
		Assert.Equal(10, animal.energyMeter);
		GameManager.Instance.isGamePaused = true;
		Scenes.Wait(2);
		Assert.Equal(10, animal.energyMeter);
	}

	[Fact]
	public void TouchingAnOrbCollectsIt()
	{
		PlayerPrefs.SetInt("MaxLevel", 10);
		AnimalController animal = Play(10);
		OrbController orbs = Object.FindObjectOfType<OrbController>();
		Touch(orbs.spawnedObjects[0]);
		Engine.Step();
		Assert.Equal(1, animal.level.collectedOrb);
		Assert.Single(orbs.spawnedObjects);
		Assert.Equal("1/2", Text("OrbLabel"));
		Assert.Equal(0.5f, GameObject.Find("OrbBar").GetComponent<UIProgressBar>().value);
	}

	[Fact]
	public void ArrowPointsAtTheOrbThenThePartner()
	{
		AnimalController animal = Play(1);
		GameObject arrow = GameObject.Find("GuidanceArrow");
		// Facing 90 degrees, with level 1's single orb point built at (0, 0, 10), the arrow turns
		// 90; after the orb is taken the animal stands there with the partner behind it at (0, 0,
		// -10), so the arrow turns to -90.
		animal.transform.localEulerAngles = new Vector3(0, 90, 0);
		Engine.Step();
		Assert.Equal(90, arrow.transform.localEulerAngles.z, 0.1);
		Touch(Object.FindObjectOfType<OrbController>().spawnedObjects[0]);
		Engine.Step();
		Assert.Equal(-90, arrow.transform.localEulerAngles.z, 0.1);
		Clear(animal);
		Engine.Step();
		Assert.False(arrow.activeSelf);
	}

	[Fact]
	public void PartnerAsksForTheMissingOrbsThenClearsTheLevel()
	{
		AnimalController animal = Play(1);
		GameObject lover = GameObject.Find("Lover");
		Touch(lover);
		Assert.Equal("You don't have enough orbs, you need 1 more orbs.", Text("LoverMessageLabel"));
		Assert.Null(GameObject.Find("LoverArrow"));
		Scenes.Press("Lover", "onMsgMenuClicked");
		Assert.Null(GameObject.Find("LoverMessage"));
		// The level object was built at the origin, 10 units from the partner and outside its 1.5
		// trigger, so this walks the player away.
		Touch(animal.level.gameObject);
		Touch(lover);
		Assert.NotNull(GameObject.Find("LoverMessage"));
		Touch(animal.level.gameObject);
		Assert.Null(GameObject.Find("LoverMessage"));
		Clear(animal);
		Assert.NotNull(GameObject.Find("LoverArrow"));
		Assert.True(GameManager.Instance.isGameUp);
		Assert.False(animal.GetComponent<PlayerRelativeControl>().enabled);
		Assert.Equal(true, animal.animator.parameters["isIdle"]);
		Assert.Equal(2, PlayerPrefs.GetInt("MaxLevel", 1));
		Assert.Contains("Analytics event: GamePlay / Level:1pass / pass / 0", Printed);
	}

	[Fact]
	public void LastLevelHasNoNextAndMaxLevelNeverDrops()
	{
		PlayerPrefs.SetInt("MaxLevel", 30);
		Clear(Play(30));
		Assert.Null(GameObject.Find("NextButton"));
		Assert.Equal(-9.57f, GameObject.Find("ReplayButton").transform.localPosition.x);
		Assert.Contains("Level:30pass", Printed);
		// Scenes.Start does not delete the prefs file, so MaxLevel 30 carries over and clearing
		// level 1 must not lower it.
		Scenes.Start();
		Clear(Play(1));
		Assert.Equal(30, PlayerPrefs.GetInt("MaxLevel", 1));
	}

	[Fact]
	public void HudShowsEnergyAndClockUntilTheGameIsOver()
	{
		AnimalController animal = Play(1);
		animal.level.time = 125;
		Engine.Step();
		Assert.Equal("2:05", Text("TimeLabel"));
		Assert.Equal("10.0/10", Text("EnergyLabel"));
		GameManager.Instance.isGameUp = true;
		animal.level.time = 100;
		Engine.Step();
		// While the level is up, the clock label stays frozen.
		Assert.Equal("2:05", Text("TimeLabel"));
		GameManager.Instance.isGameUp = false;
		animal.level.time = 0;
		Engine.Step();
		Assert.Equal("0:00", Text("TimeLabel"));
		Assert.True(GameManager.Instance.isGameOver);
	}

	[Fact]
	public void ClockOutLogsTheFailureOnceAndStopsTheAnimal()
	{
		PlayerPrefs.SetInt("MaxLevel", 3);
		AnimalController animal = Play(3);
		animal.level.time = 3;
		Input.vertical = 1;
		StartPlay();
		// With 3 seconds on the clock, four seconds of play run it out and must log one failure,
		// not one per frame.
		Scenes.Wait(4);
		Assert.Equal(0, animal.level.time);
		Assert.Single(Regex.Matches(Printed, "Level:3Failed"));
		Assert.False(animal.animator.enabled);
		Assert.False(animal.character.enabled);
		Assert.Equal("Sound: stop run", Printed.Split('\n').Last(l => l.StartsWith("Sound:")).Trim());
	}

	[Fact]
	public void HeadBangPlaysUnlessPaused()
	{
		AnimalController animal = Play(1);
		GameManager.Instance.isGamePaused = true;
		Input.vertical = 1;
		// The animal is the prefab's instance, so Press finds it by its (Clone) name.
		Scenes.Press("Zebra1(Clone)", "InvokeActionAnimation");
		Scenes.Wait(0.1f);
		Assert.False(animal.animator.parameters.ContainsKey("HeadBang"));
		Assert.True(animal.character.velocity == Vector3.zero);
		GameManager.Instance.isGamePaused = false;
		Scenes.Press("Zebra1(Clone)", "InvokeActionAnimation");
		Assert.Equal(true, animal.animator.parameters["HeadBang"]);
	}

	[Fact]
	public void OneGameManagerLivesAcrossScenes()
	{
		GameManager manager = GameManager.Instance;
		Application.LoadLevel("Menu");
		Scenes.Wait(0.1f);
		Assert.Single(GameObject.FindGameObjectsWithTag("GameManager"));
		Assert.Same(manager, GameManager.Instance);
		manager.isGameOver = manager.isGamePaused = manager.isGameUp = true;
		manager.ResetManager();
		Assert.False(manager.isGameOver || manager.isGamePaused || manager.isGameUp);
		GameManager.GameState told = GameManager.GameState.GamePlay;
		manager.GameStateChanged += state => told = state;
		manager.ChangeGameStateTo(GameManager.GameState.LevelSelection);
		Assert.Equal(GameManager.GameState.LevelSelection, told);
		// Destroying the manager sets the quitting flag, which the constructor clears for the next
		// test.
		Object.Destroy(manager.gameObject);
		Engine.Step();
		Assert.True(Singleton<GameManager>.applicationIsQuitting);
	}

	[Fact]
	public void PackageManagerIsMadeOnce()
	{
		Assert.Same(PackageManager.instance, PackageManager.instance);
	}

	class SpeedProbe : NcEffectBehaviour
	{
		public float speed;
		public override void OnUpdateEffectSpeed(float fSpeedRate, bool bRuntime) { speed = fSpeedRate; }
	}

	[Fact]
	public void EffectSpeedReachesTheLinkedObjectAtRunTimeOnly()
	{
		GameObject parent = new GameObject("Effect");
		SpeedProbe probe = new GameObject("Linked").AddComponent<SpeedProbe>();
		NcDetachObject.Create(parent, probe.gameObject);
		// A call not flagged as run-time must not reach the linked object.
		parent.GetComponent<NcDetachObject>().OnUpdateEffectSpeed(3, false);
		Assert.Equal(0, probe.speed);
		// AdjustSpeedRuntime passes true, so this call does.
		NcEffectBehaviour.AdjustSpeedRuntime(parent, 2);
		Assert.Equal(2, probe.speed);
		new GameObject("Inactive").AddComponent<NcDontActive>();
		Engine.Step();
		Assert.Null(GameObject.Find("Inactive"));
	}
}
