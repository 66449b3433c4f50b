// Builds each scene by name, as shared/SCENES.md lays them out, in place of Unity's scene files: only the
// objects, names, tags, children, components and inspector fields that the scripts look up or use.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
	/// <summary>
	/// A name "level" plus a number builds that level: "level3" gives Substring(5) "3" and then
	/// Level(3). An unknown name only prints a line, and since Engine.Load has already removed the
	/// old roots, the scene stays empty.
	/// </summary>
	public static void Build(string name)
	{
		if (name == "Splash")
		{
			Make("Splash").AddComponent<SplashLoading>();
		}
		else if (name == "Menu")
		{
			Menu();
		}
		else if (name.StartsWith("level"))
		{
			Level(int.Parse(name.Substring(5)));
		}
		else
		{
			Console.WriteLine("No scene named " + name);
		}
	}

	/// <summary>
	/// The parent is set before SetActive, so activeInHierarchy already counts it. Scripts get
	/// Awake when Engine.Load wakes the new roots after the build, and an object made inactive is
	/// woken only when SetActive(true) is later called on it.
	/// </summary>
	static GameObject Make(string name, GameObject parent = null, bool active = true)
	{
		GameObject made = new GameObject(name);
		made.transform.SetParent(parent?.transform);
		made.SetActive(active);
		return made;
	}

	/// <summary>
	/// In level scenes the returned object is not kept, so it can be reached only by its name,
	/// "Fade".
	/// </summary>
	static GameObject Fade()
	{
		GameObject fade = Make("Fade");
		fade.AddComponent<Image>();
		fade.AddComponent<Fading>();
		return fade;
	}

	/// <summary>
	/// The menu's panels hang off one MainMenuSceneManager. Setting sits under MainMenu, so hiding
	/// the menu hides it too, and LevelSelection shares the manager's overlay.
	/// </summary>
	static void Menu()
	{
		MainMenuSceneManager manager = Make("SceneManager").AddComponent<MainMenuSceneManager>();
		manager.Fading = Fade();
		manager.loadingGO = Make("Loading");
		manager.loading_2GO = Make("Loading_2");
		manager.mainMenuGO = Make("MainMenu");
		manager.SettingGO = Make("Setting", manager.mainMenuGO);
		manager.SettingPanel = Make("SettingPanel");
		Setting setting = manager.SettingPanel.AddComponent<Setting>();
		setting.lowQ = Make("LowQ", manager.SettingPanel).AddComponent<Button>();
		setting.highQ = Make("HighQ", manager.SettingPanel).AddComponent<Button>();
		manager.levelSelectionGO = Make("LevelSelection");
		LevelSelection selection = manager.levelSelectionGO.AddComponent<LevelSelection>();
		// Range(1, 8) gives eight children, Level1 to Level8, each with a Button.
		selection.LevelsImage = Enumerable.Range(1, 8).Select(i => Make("Level" + i, manager.levelSelectionGO)).ToArray();
		foreach (GameObject level in selection.LevelsImage)
		{
			level.AddComponent<Button>();
		}
		// Play and Locked start hidden.
		selection.playButton = Make("Play", manager.levelSelectionGO, false);
		selection.txt = Make("Locked", manager.levelSelectionGO, false);
		selection.Fading = manager.Fading;
		Make("Exit").AddComponent<exit>();
	}

	/// <summary>
	/// Every level gets the same objects whatever its number, and only level 1 adds
	/// Environment_123. InstructionPanel, GameWin with its Complete and Next, and GameOver start
	/// hidden.
	/// </summary>
	static void Level(int level)
	{
		GameManager gameManager = Make("GM").AddComponent<GameManager>();
		gameManager.Sword = Make("Sword");
		gameManager.Blade = Make("Blade");
		ManageScene manageScene = Make("ManageScene").AddComponent<ManageScene>();
		Fade();
		manageScene.Loading = Make("Loading");
		manageScene.Instruction = Make("InstructionPanel", null, false);
		// Several objects are named "Text", so GameObject.Find would return only the first active
		// one; the tests read each through its parent's FindChild.
		GameObject instructionText = Make("Text", manageScene.Instruction);
		instructionText.AddComponent<Text>();
		instructionText.AddComponent<AudioSource>();
		instructionText.AddComponent<InstructionText>();
		Make("Play", manageScene.Instruction);
		manageScene.PlayerScreen = Make("PlayerScreen");
		manageScene.MobileControl = Make("MobileControl", manageScene.PlayerScreen);
		GameObject leftAnalog = Make("LeftAnalog", manageScene.MobileControl);
		leftAnalog.AddComponent<Image>();
		leftAnalog.AddComponent<InvectorJoystick>();
		Make("Attack", manageScene.MobileControl).AddComponent<Image>();
		manageScene.Minimap = Make("Minimap", manageScene.PlayerScreen);
		GameObject blood = Make("Blood", manageScene.PlayerScreen);
		blood.AddComponent<Image>();
		blood.AddComponent<PlayerBlood>();
		GameObject hud = Make("Instruction");
		hud.AddComponent<Image>();
		Make("Text", hud).AddComponent<Text>();
		manageScene.PauseScreen = Make("PauseScreen");
		manageScene.GameWin = Make("GameWin", null, false);
		manageScene.GameWin.AddComponent<GameComplete>();
		Make("Complete", manageScene.GameWin, false);
		Make("Next", manageScene.GameWin, false);
		manageScene.GameOver = Make("GameOver", null, false);
		Make("Text", Make("Subtitle")).AddComponent<Text>();
		GameObject master = Make("SubCOllider (1)");
		master.transform.position = new Vector3(10, 0, 20);
		// Thirteen lines, "Subtitle 0" to "Subtitle 12", so subtitle indexes 0 to 12 are valid.
		master.AddComponent<SubtitleCollider>().subtitles = Enumerable.Range(0, 13).Select(i => "Subtitle " + i).ToArray();
		Make("SubtitleCamera").AddComponent<SubtitleCamera>();
		GameObject player = Make("Player");
		// The tag and the Collider let the Player be found by tag and passed to trigger methods;
		// Program's Argument turns the name into this Collider.
		player.tag = "Player";
		player.AddComponent<Collider>();
		Make("Main Camera").tag = "MainCamera";
		Make("Temple_Front").transform.position = new Vector3(990, 1000, 990);
		Make("TempleOutside_Front").transform.position = new Vector3(-100, 0, 60);
		Make("Cube", Make("Lock"));
		Make("TempleOutGate");
		GameObject masterBlade = Make("MasterBlade");
		masterBlade.transform.position = new Vector3(30, 2, 40);
		masterBlade.AddComponent<Blade_level3>();
		masterBlade.AddComponent<Collider>();
		if (level == 1)
		{
			Make("Environment_123").AddComponent<Environment_123>();
		}
	}
}
