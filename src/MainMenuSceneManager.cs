/*
 * Drives the main menu's panels: a loading panel at startup, then the main menu, settings and
 * level selection. Panel switches run as coroutines that fade, swap which panels are active, and
 * fade again, waiting out the time each fade call returns. Other buttons open store or web pages,
 * or pass exit on to another component.
 */
using UnityEngine;
using System.Collections;

public class MainMenuSceneManager : MonoBehaviour {
	public GameObject levelSelectionGO;
	public GameObject mainMenuGO;
	public GameObject loadingGO;
	public GameObject loading_2GO;
	public GameObject Fading;
	public float fadeTime;
	public GameObject SettingPanel;
	public GameObject SettingGO;

	public void SettingEnter()
	{
		SettingGO.SetActive (false);
		SettingPanel.SetActive(true);
	}
	public void SettingExit()
	{
		SettingPanel.SetActive(false);
		SettingGO.SetActive (true);
	}
	// Use this for initialization
	void Start () {
		
		levelSelectionGO.SetActive(false);
		SettingPanel.SetActive(false);
		mainMenuGO.SetActive(false);
		loading_2GO.SetActive(false);
		loadingGO.SetActive(true);
		ConsoliAds.Instance.ShowBanner(8);
		StartCoroutine("Loading");
	}
	
	IEnumerator Loading()
	{
		// The startup loading panel stays up for a fixed ten seconds before the first fade.
		yield return new WaitForSeconds(10);
		// BeginFade returns a time in seconds that is waited out, so the panels swap only after
		// this fade completes.
		fadeTime=Fading.GetComponent<Fading>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		
		loadingGO.SetActive(false);
		levelSelectionGO.SetActive(false);
		mainMenuGO.SetActive(true);
		fadeTime=Fading.GetComponent<Fading>().BeginFade(-1);
		yield return new WaitForSeconds(fadeTime);
	}
	public void PrivacyPolicy()
	{
		Application.OpenURL("http://games.example/privacy.html");
	}
	public void MoreApp()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Studio&hl=en");
	}
	public void Exit_me()
	{
		FindObjectOfType<exit>().Exit_Call();
	}
	
	public void RateUs()
	{
		Application.OpenURL("market://details?id=com.example.fatal.ninja.warrior");
	}
	public void DownloadPart2()
	{
		Application.OpenURL("market://details?id=com.example.ninja.revenge.prison.escape.survival");
	}
	public void LevelSelection()
	{
		StartCoroutine("WaitForFade");
	}
	/// <summary>
	/// Goes from the main menu to a second loading panel, shows an interstitial ad, waits five
	/// seconds, then fades into level selection; this takes four fades plus five seconds.
	/// </summary>
	IEnumerator WaitForFade()
	{
		fadeTime=Fading.GetComponent<Fading>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		mainMenuGO.SetActive(false);
		loading_2GO.SetActive(true);
		fadeTime=Fading.GetComponent<Fading>().BeginFade(-1);
		yield return new WaitForSeconds(fadeTime);
		
		ConsoliAds.Instance.ShowInterstitial(1);
		yield return new WaitForSeconds(5);
		
		fadeTime=Fading.GetComponent<Fading>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		loading_2GO.SetActive(false);
		levelSelectionGO.SetActive(true);
		fadeTime=Fading.GetComponent<Fading>().BeginFade(-1);
		yield return new WaitForSeconds(fadeTime);
	}
	public void MainMenu()
	{
		StartCoroutine("MainMenuTimer");
	}
	/// <summary>
	/// Hides both loadingGO and levelSelectionGO, so it returns to the main menu from either panel.
	/// </summary>
	IEnumerator MainMenuTimer()
	{
		fadeTime=Fading.GetComponent<Fading>().BeginFade(1);
		yield return new WaitForSeconds(fadeTime);
		loadingGO.SetActive(false);
		levelSelectionGO.SetActive(false);
		mainMenuGO.SetActive(true);
		fadeTime=Fading.GetComponent<Fading>().BeginFade(-1);
		yield return new WaitForSeconds(fadeTime);
	}
}
