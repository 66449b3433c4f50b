using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test loads the host's scenes through the stand-in's scene loading, lets frames pass and calls the
// scripts as the host's commands do; what the stand-ins print is read back from the console.
public class GameTests
{
	/// <summary>
	/// Takes everything written to the console during a test; the constructor points Console at it.
	/// </summary>
	readonly StringWriter log = new StringWriter();

	/// <summary>
	/// xUnit builds a new instance for each test, so this runs before each one. Destroy only marks
	/// the leftover objects: the next frame skips their Start and coroutines and removes them
	/// before any new scene is built, even the ones DontDestroyOnLoad kept.
	/// </summary>
	public GameTests()
	{
		foreach (GameObject left in Engine.Objects)
		{
			Object.Destroy(left);
		}
		PlayerPrefs.DeleteAll();
		Time.timeScale = 1;
		System.Console.SetOut(log);
	}

	// The log holds what was printed since the last load.
	void Load(string scene)
	{
		// Program.Load builds and wakes the scene in a 0 s frame; the following 0.1 s frame sends
		// Start, so each test begins with every script started.
		log.GetStringBuilder().Clear();
		Program.Load(scene);
		Do("wait 0.1");
	}

	static void Do(params string[] commands)
	{
		foreach (string command in commands)
		{
			Program.Command(command);
		}
	}

	string Log => log.ToString();
	/// <summary>
	/// "win" and "lose" mean interstitials 4 and 5 were printed. A log holding both gives
	/// "winlose", so a result of exactly "win" also shows that no loss was printed.
	/// </summary>
	string Result => (Log.Contains("ShowInterstitial 4") ? "win" : "") + (Log.Contains("ShowInterstitial 5") ? "lose" : "");
	static string Scene => SceneManager.GetActiveScene().name;
	/// <summary>
	/// Find skips objects that are inactive or sit under an inactive parent, so Active is false for
	/// those; Any still finds them by name and throws if there is none.
	/// </summary>
	static bool Active(string name) => GameObject.Find(name) != null;
	static GameObject Any(string name) => Engine.Objects.First(o => o.name == name);
	static string Text(string parent) => Any(parent).transform.FindChild("Text").GetComponent<Text>().text;
	static bool Interactable(string name) => Any(name).GetComponent<Button>().interactable;
	static Image Image(string name) => Any(name).GetComponent<Image>();

	/// <summary>
	/// Loading and the instruction get 12 s before Play, and the assertion checks that the player
	/// screen is up 2.5 s later.
	/// </summary>
	void PlayLevel2()
	{
		Load("level2");
		Do("wait 12", "ManageScene Play", "wait 2.5");
		Assert.True(Active("PlayerScreen"));
	}

	[Fact]
	public void SplashShowsAnInterstitialThenLoadsTheMenu()
	{
		Load("Splash");
		Assert.Contains("LogScreen Splash", Log);
		// The interstitial must come between 9.5 s and 10.5 s after the load's frames, and the
		// menu only after 13.8 s but by 14.8 s.
		Do("wait 9.5");
		Assert.DoesNotContain("ShowInterstitial 0", Log);
		Do("wait 1");
		Assert.Contains("ShowInterstitial 0", Log);
		Do("wait 3.3");
		Assert.Equal("Splash", Scene);
		Do("wait 1");
		Assert.Equal("Menu", Scene);
	}

	[Fact]
	public void MenuLoadsWithABannerThenFadesToTheMainMenu()
	{
		Load("Menu");
		Assert.True(Active("Loading"));
		Assert.False(Active("MainMenu"));
		Assert.Contains("ShowBanner 8", Log);
		Do("wait 10.9");
		Assert.True(Active("Loading"));
		Assert.InRange(Image("Fade").alpha, 0.8f, 0.95f);
		Do("wait 0.5");
		Assert.True(Active("MainMenu"));
		Assert.False(Active("Loading"));
		Do("wait 1");
		Assert.Equal(0, Image("Fade").alpha);
	}

	[Fact]
	public void SettingsOpenKeepTheQualityAndClose()
	{
		Load("Menu");
		// SettingEnter is a method of the MainMenuSceneManager on the object named SceneManager;
		// Graphics reads 1 although nothing was stored beforehand.
		Do("wait 12", "SceneManager SettingEnter", "wait 0.1");
		Assert.False(Active("Setting"));
		Assert.Equal(1, PlayerPrefs.GetInt("Graphics"));
		Assert.True(Interactable("LowQ"));
		Assert.False(Interactable("HighQ"));
		// "SettingPanel LowQ" calls the Setting script's LowQ method, not its lowQ field, because
		// GetMethod matches the name exactly.
		Do("SettingPanel LowQ");
		Assert.Equal(0, PlayerPrefs.GetInt("Graphics", 1));
		Assert.False(Interactable("LowQ"));
		Assert.True(Interactable("HighQ"));
		Do("SceneManager SettingExit");
		Assert.False(Active("SettingPanel"));
		Assert.True(Active("Setting"));
	}

	[Fact]
	public void QualityChoiceFollowsTheStoredValueAndIgnoresOthers()
	{
		PlayerPrefs.SetInt("Graphics", 0);
		Load("Menu");
		Do("SceneManager SettingEnter", "wait 0.1");
		Assert.False(Interactable("LowQ"));
		Assert.True(Interactable("HighQ"));
		// A stored 5 matches neither choice, so both buttons stay usable and Play later sets no
		// quality level.
		PlayerPrefs.SetInt("Graphics", 5);
		Load("Menu");
		Do("SceneManager SettingEnter", "wait 0.1");
		Assert.True(Interactable("LowQ"));
		Assert.True(Interactable("HighQ"));
		Any("LevelSelection").GetComponent<LevelSelection>().Play();
		Do("wait 0.1");
		Assert.DoesNotContain("Quality level", Log);
	}

	[Fact]
	public void LinksOpenTheirAddresses()
	{
		Load("Menu");
		Do("SceneManager PrivacyPolicy", "SceneManager MoreApp", "SceneManager RateUs", "SceneManager DownloadPart2");
		Assert.Equal(new[]
		{
			"OpenURL http://games.example/privacy.html",
			"OpenURL https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en",
			"OpenURL market://details?id=com.example.fatal.ninja.warrior",
			"OpenURL market://details?id=com.example.ninja.revenge.prison.escape.survival"
		}, Log.Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("OpenURL")));
	}

	[Fact]
	public void ExitQuitsTheGame()
	{
		Load("Menu");
		// Engine.Quit is static, and the constructor does not reset it.
		Engine.Quit = false;
		Do("SceneManager Exit_me");
		Assert.True(Engine.Quit);
	}

	[Fact]
	public void LevelSelectionOpensUnlockedLevelsAndPlaysThem()
	{
		PlayerPrefs.SetInt("UnlockLevel3", 1);
		PlayerPrefs.SetInt("Graphics", 1);
		Load("Menu");
		Do("wait 12", "SceneManager LevelSelection", "wait 9.5");
		Assert.Contains("ShowInterstitial 1", Log);
		Assert.True(Active("LevelSelection"));
		Assert.False(Active("Loading_2"));
		// Level1 is open with no key stored, Level3 is open through UnlockLevel3, and Level2, with
		// no key, stays locked.
		Assert.True(Interactable("Level1"));
		Assert.False(Interactable("Level2"));
		Assert.True(Interactable("Level3"));
		// "touch 2" passes 2 as an int argument; a locked level shows Locked instead of Play.
		Do("LevelSelection touch 2");
		Assert.True(Active("Locked"));
		Assert.False(Active("Play"));
		Do("LevelSelection touch 3");
		Assert.True(Active("Play"));
		Assert.False(Active("Locked"));
		// Taken while LevelSelection is active: once MainMenu hides it, Command can no longer find
		// it by name, so Play is called directly.
		LevelSelection selection = Any("LevelSelection").GetComponent<LevelSelection>();
		Do("LevelSelection MainMenu", "wait 2.5");
		Assert.True(Active("MainMenu"));
		Assert.False(Active("LevelSelection"));
		selection.Play();
		Do("wait 0.1");
		Assert.Contains("Quality level 1", Log);
		Assert.Contains("HideBanner", Log);
		Assert.Contains("ShowInterstitial 2", Log);
		Assert.Equal("level3", Scene);
	}

	[Fact]
	public void LevelStartsWithLoadingThenTypesEachInstruction()
	{
		// Set to 0 first, to show that loading a level puts the time scale back to 1.
		Time.timeScale = 0;
		Load("level1");
		Assert.Equal(1, Time.timeScale);
		Assert.Contains("LogScreen level1", Log);
		Assert.True(Active("Loading"));
		Assert.False(Active("InstructionPanel"));
		Assert.False(Active("PlayerScreen"));
		Do("wait 6.5");
		Assert.False(Active("Loading"));
		string typed = Text("InstructionPanel");
		Assert.InRange(typed.Length, 1, 5);
		// Assert.StartsWith takes the expected start first, so this checks that the typed part is
		// a prefix of the sentence.
		Assert.StartsWith(typed, "There has been illegal activity going on in the Grand Temple.");
		Assert.False(Active("Play"));
		Do("wait 13");
		Assert.Equal("There has been illegal activity going on in the Grand Temple.", Text("InstructionPanel"));
		Do("ManageScene Play", "wait 6");
		Assert.Equal("Find out what's going on.", Text("InstructionPanel"));
		Assert.True(Active("Play"));
		// 86 is 61 plus 25, the lengths of the two instructions, which matches one sound per typed
		// character.
		Assert.Equal(86, Any("InstructionPanel").transform.FindChild("Text").GetComponent<AudioSource>().playCount);
		Do("ManageScene Play", "wait 1.5");
		Assert.False(Active("InstructionPanel"));
		Assert.True(Active("PlayerScreen"));
	}

	[Fact]
	public void InstructionsStopAdvancingAfterTheLast()
	{
		Load("level1");
		Do("wait 20", "ManageScene Play", "wait 6");
		InstructionText typer = Any("InstructionPanel").transform.FindChild("Text").GetComponent<InstructionText>();
		// Turning it off and on sends OnEnable again, which must not move past the last
		// instruction.
		typer.enabled = false;
		typer.enabled = true;
		Do("wait 6");
		Assert.Equal("Find out what's going on.", Text("InstructionPanel"));
		Assert.True(Active("Play"));
	}

	[Fact]
	public void PauseFreezesTimeAndResumeWorksOnlyWhilePaused()
	{
		PlayLevel2();
		// Resume comes right after pause, before the 2.5 s wait, and the game still ends up
		// paused.
		Do("ManageScene pause", "ManageScene Resume", "wait 2.5");
		Assert.True(Active("PauseScreen"));
		Assert.False(Active("PlayerScreen"));
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("ShowInterstitial 3", Log);
		Do("ManageScene Resume", "wait 2.5");
		Assert.True(Active("PlayerScreen"));
		Assert.False(Active("PauseScreen"));
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void Level4PickupsAndTheMasterSwordShowTheirLines()
	{
		Load("level4");
		Do("wait 7", "GM PickUpVase");
		Assert.Equal("Subtitle 0", Text("Subtitle"));
		Do("wait 9.1", "GM PickUpSwordByPlayer");
		Assert.Equal("Subtitle 3", Text("Subtitle"));
		Do("wait 3.1", "GM CollideWithMasterSword_Level4 SubCOllider (1)");
		Assert.Equal("Subtitle 4", Text("Subtitle"));
		Assert.Equal(new Vector3(10, -1, 20), Any("Sword(Clone)").transform.position);
	}

	[Fact]
	public void Level5ThirdKillShowsItsLinesAndTheFourthWins()
	{
		Load("level5");
		// Two kills show nothing; the third starts the lines at index 9 and hides the controls.
		Do("wait 7", "GM EnemyDie", "GM EnemyDie");
		Assert.False(Active("Subtitle"));
		Do("GM EnemyDie");
		Assert.Equal("Subtitle 9", Text("Subtitle"));
		Assert.False(Any("LeftAnalog").activeSelf);
		Assert.False(Any("Minimap").activeSelf);
		Assert.False(Image("Attack").enabled);
		Do("wait 1.1");
		Assert.Equal("Go and Meet Master Ryu.", Text("Instruction"));
		Assert.True(Image("Instruction").enabled);
		Do("wait 5");
		Assert.Equal("Subtitle 11", Text("Subtitle"));
		Do("wait 3");
		Assert.False(Active("Subtitle"));
		Assert.True(Any("LeftAnalog").activeSelf);
		Assert.True(Any("Minimap").activeSelf);
		Assert.Equal("", Result);
		Do("GM EnemyDie");
		Assert.Equal("win", Result);
	}

	[Fact]
	public void Levels6And7WinOnTheFifthKill()
	{
		foreach (string level in new[] { "level6", "level7" })
		{
			Load(level);
			Do("GM EnemyDie", "GM EnemyDie", "GM EnemyDie", "GM EnemyDie");
			Assert.Equal("", Result);
			Do("GM EnemyDie");
			Assert.Equal("win", Result);
		}
	}

	[Fact]
	public void Level8OpensTheGateAndWinsByDeathOnlyAfterItsLines()
	{
		Load("level8");
		// Five kills open the gate and start the lines, and dying before the lines end loses.
		Do("wait 7", "GM EnemyDie", "GM EnemyDie", "GM EnemyDie", "GM EnemyDie", "GM EnemyDie");
		Assert.True(Active("TempleOutGate"));
		Assert.Equal("Subtitle 0", Text("Subtitle"));
		Do("GM PlayerDie");
		Assert.Equal("lose", Result);
		Load("level8");
		Assert.False(Active("TempleOutGate"));
		Do("wait 7", "GM EnemyDie", "GM EnemyDie", "GM EnemyDie", "GM EnemyDie");
		Assert.False(Active("TempleOutGate"));
		// After 9.1 s the lines started by the fifth kill are over, so SubtitleCollider has set
		// Level8IsEnded and the death then wins.
		Do("GM EnemyDie", "wait 9.1");
		Assert.Equal("", Result);
		Do("GM PlayerDie", "wait 4.5");
		Assert.Equal("win", Result);
		Assert.True(Active("Complete"));
		Assert.False(Active("Next"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel9"));
	}

	[Fact]
	public void DetectionLosesOnlyOnLevels3And4()
	{
		for (int level = 1; level <= 8; level++)
		{
			Load("level" + level);
			Do("GM DetectedByEnemy");
			Assert.Equal(level == 3 || level == 4 ? "lose" : "", Result);
		}
	}

	[Fact]
	public void Level2GateBarsTheWayOnlyWithASword()
	{
		Load("level2");
		Transform gate = Any("Cube").transform;
		// With false the gate Cube sits at y 100 and no warning shows; with true it drops to 0 and
		// the warning appears.
		Do("GM GateCollider false");
		Assert.Equal(100, gate.position.y);
		Assert.Equal("", Text("Instruction"));
		Assert.False(Image("Instruction").enabled);
		Do("GM GateCollider true");
		Assert.Equal(0, gate.position.y);
		Assert.Equal("Please drop your weapon outside this area.", Text("Instruction"));
		Assert.True(Image("Instruction").enabled);
	}

	[Fact]
	public void OnlyTheFirstResultCountsAndShowsItsScreen()
	{
		Load("level1");
		Do("GM EnemyDie");
		Assert.Equal("", Result);
		// After the first win, PlayerDie changes nothing. The win screen is still hidden 1.9 s
		// later and is up 2.5 s after that, with the game stopped.
		Do("GM EnemyDie", "GM PlayerDie", "wait 1.9");
		Assert.Equal("win", Result);
		Assert.False(Active("GameWin"));
		Do("wait 2.5");
		Assert.True(Active("GameWin"));
		Assert.True(Active("Next"));
		Assert.False(Active("Complete"));
		Assert.False(Active("GameOver"));
		Assert.Equal(1, PlayerPrefs.GetInt("UnlockLevel2"));
		Assert.Equal(0, Time.timeScale);
		Load("level3");
		// Here the death comes first, so the kill after it does not turn the loss into a win.
		Do("GM PlayerDie", "GM EnemyDie", "wait 4.5");
		Assert.Equal("lose", Result);
		Assert.True(Active("GameOver"));
		Assert.False(Active("GameWin"));
	}

	[Fact]
	public void LeavingALevelLoadsTheNextTheSameOrTheMenu()
	{
		Load("level3");
		Do("ManageScene NextLevel");
		Assert.Equal("level4", Scene);
		Do("ManageScene Restart");
		// Engine.Load prints this line for each load, so a count of two means Restart reloaded
		// level4.
		Assert.Equal(2, Log.Split('\n').Count(l => l.Trim() == "Scene level4 loaded"));
		Time.timeScale = 0;
		Do("ManageScene MainMenu");
		Assert.Equal("Menu", Scene);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void TempleMovesThePlayerInAndOut()
	{
		Load("level8");
		Transform player = Any("Player").transform;
		Vector3 outside = new Vector3(-121.47f, -0.36f, 50.42f);
		Do("wait 7", "ManageScene GetOffTemple", "wait 4.1");
		Assert.Equal(outside, Any("Main Camera").transform.position);
		Assert.Equal(0, Image("Fade").alpha);
		Do("ManageScene EnterInTemple", "wait 1.6");
		Vector3 inside = new Vector3(981.5f, 1000f, 969.5f);
		Assert.Equal(inside, player.position);
		Assert.Equal(inside, Any("Main Camera").transform.position);
		// LookAt leaves the facing as the unit vector toward its target, so the player faces the
		// temple front at (990, 1000, 990).
		Assert.Equal((new Vector3(990, 1000, 990) - inside).normalized, player.forward);
		Assert.Equal(1, Image("Fade").alpha);
		Do("wait 2.5");
		Assert.Equal(0, Image("Fade").alpha);
		Do("ManageScene GetOffTemple", "wait 1.6");
		Assert.Equal(outside, player.position);
		Assert.Equal(outside, Any("Main Camera").transform.position);
		Assert.Equal((new Vector3(-100, 0, 60) - outside).normalized, player.forward);
	}

	[Fact]
	public void SubtitlesHideTheControlsAndFrameTheSpeaker()
	{
		Load("level3");
		Do("wait 7", "GM PickUpVase");
		Assert.True(Active("Subtitle"));
		Assert.Equal("Subtitle 6", Text("Subtitle"));
		Assert.False(Any("LeftAnalog").activeSelf);
		Assert.False(Image("LeftAnalog").enabled);
		Assert.False(Image("Attack").enabled);
		Assert.False(Any("Minimap").activeSelf);
		Transform camera = Any("SubtitleCamera").transform;
		// The camera ends at (10, 2.5, 26.5), 2.5 above the speaker at (10, 0, 20) and 6.5 along z
		// from it, unparented. Its facing toward the speaker is (0, -2.5, -6.5) normalized.
		Assert.Equal(new Vector3(10, 2.5f, 26.5f), camera.position);
		Assert.Null(camera.parent);
		Assert.Equal(new Vector3(0, -2.5f, -6.5f).normalized, camera.forward);
		Do("wait 3.1");
		Assert.False(Active("Subtitle"));
		Assert.True(Any("LeftAnalog").activeSelf);
		Assert.True(Image("Attack").enabled);
		Assert.True(Any("Minimap").activeSelf);
	}

	[Fact]
	public void MasterBladeHandsOverOnlyToThePlayer()
	{
		Load("level5");
		// The blade's own collider is not the player's, so the blade stays; only the Player's
		// collider hands it over.
		Do("wait 7", "MasterBlade OnTriggerEnter MasterBlade");
		Assert.True(Active("MasterBlade"));
		Do("MasterBlade OnTriggerEnter Player");
		Assert.False(Active("MasterBlade"));
		Assert.Equal(new Vector3(30, 1, 40), Any("Blade(Clone)").transform.position);
		Assert.Equal("Subtitle 0", Text("Subtitle"));
	}

	[Fact]
	public void BloodSnapsOpaqueAndFadesOverASecond()
	{
		PlayLevel2();
		Assert.Equal(0, Image("Blood").alpha);
		Do("Blood showBlood");
		// Image.Tick moves alpha in a straight line, so 0.5 s into the 1 s fade it is about 0.5,
		// and after 1.1 s it is snapped to exactly 0.
		Assert.Equal(1, Image("Blood").alpha);
		Do("wait 0.5");
		Assert.InRange(Image("Blood").alpha, 0.4f, 0.6f);
		Do("wait 0.6");
		Assert.Equal(0, Image("Blood").alpha);
	}

	[Fact]
	public void EnvironmentSurvivesTheNextLoad()
	{
		Load("level1");
		Do("ManageScene NextLevel");
		Assert.Equal("level2", Scene);
		// Level 2 builds no Environment_123, so this is the one from level 1; Engine.Load keeps
		// only roots that DontDestroyOnLoad marked.
		Assert.True(Active("Environment_123"));
	}
}
