/*
 * On the level-complete screen, unlocks the next level in saved preferences and, from level 8 on,
 * shows the final message instead of the Next button.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameComplete : MonoBehaviour {
	GameObject Text;
	GameObject NextButton;
	// Use this for initialization
	void Start () {
		// The scene name minus its first five characters gives the level, so "level3" sets
		// UnlockLevel4 to 1.
		int leveldig=int.Parse(SceneManager.GetActiveScene ().name.Substring(5));
		PlayerPrefs.SetInt("UnlockLevel"+(leveldig+1).ToString(),1);
		
		Text=this.transform.FindChild ("Complete").gameObject;
		NextButton=this.transform.FindChild("Next").gameObject;
		
		if(int.Parse(SceneManager.GetActiveScene ().name.Substring(5))>=8)
		{
			Text.SetActive(true);
			NextButton.SetActive(false);
		}
		else
		{
			Text.SetActive(false);
			NextButton.SetActive(true);
		}
	}
}
