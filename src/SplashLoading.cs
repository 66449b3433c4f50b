/*
 * Logs the splash screen, waits ten seconds, requests an interstitial, then loads Menu four
 * seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using ConsoliDLL;

public class SplashLoading : MonoBehaviour
{
	void Start ()
    {
	    StartCoroutine(LoadSplash());
        ConsoliAds.Instance.LogScreen(Application.loadedLevelName);
	}
	
	IEnumerator LoadSplash()
    {
        yield return new WaitForSeconds(10);
        ConsoliAds.Instance.ShowInterstitial(0);
        yield return new WaitForSeconds(4);
        SceneManager.LoadScene("Menu");
    }

    
}
