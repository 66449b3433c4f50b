/*
 * Level-select menu that unlocks buttons from saved preferences, shows Play or a locked note for
 * the chosen level, and loads that scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class LevelSelection : MonoBehaviour {
	public int LevelNumber=1;
	public GameObject txt;
	public GameObject playButton;
	public GameObject[] LevelsImage;
	MainMenuSceneManager mainMenuSceneManager;
	// Use this for initialization
	void Start () {
		mainMenuSceneManager=GameObject.Find("SceneManager").GetComponent<MainMenuSceneManager>();
		
		PlayerPrefs.SetInt("UnlockLevel1",1);//Make sure Level 1 is Opened by default
		// Keys UnlockLevel1 to UnlockLevel8 map to LevelsImage indices 0 to 7; a missing key reads
		// 0, so that button stays disabled.
		for(int i=1;i<9;i++)
		{
			if(PlayerPrefs.GetInt("UnlockLevel"+(i))==1)
			{
				LevelsImage[i-1].GetComponent<Button>().interactable=true;
			}
			else
			{
				LevelsImage[i-1].GetComponent<Button>().interactable=false;
			}
		}
	}
	public GameObject Fading;
	public void touch(int level)
	{
		
		LevelNumber=level;
		int val= PlayerPrefs.GetInt ("UnlockLevel"+LevelNumber.ToString ());
		
		if(val==1)
		{
			playButton.SetActive(true);
			txt.SetActive(false);
		}
		else
		{
			playButton.SetActive(false);
			txt.SetActive(true);
		}
	}
	public void Play()
	{
		// A saved graphics value of 1 or 0 becomes the quality level; any other value leaves
		// quality unchanged.
		if(PlayerPrefs.GetInt("Graphics")==1)
		{
			QualitySettings.SetQualityLevel (1);
		}
		else if(PlayerPrefs.GetInt("Graphics")==0)
		{
			QualitySettings.SetQualityLevel (0);
		}
		ConsoliAds.Instance.HideBanner();
		ConsoliAds.Instance.ShowInterstitial(2);
		SceneManager.LoadSceneAsync ("level"+LevelNumber);
		Fading.GetComponent<Fading>().BeginFade(1);
	}
	public void MainMenu()
	{
		mainMenuSceneManager.MainMenu();
	}
}
