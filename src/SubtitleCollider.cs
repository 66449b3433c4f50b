/*
 * Shows a run of this object's subtitles on ManageScene's subtitle screen, one line every
 * subtitleTime seconds, with the SubtitleCamera turned to this object, and then turns the screen
 * off. The public methods only pick the index range. The level 8 one also sets the GameManager's
 * Level8IsEnded once its lines are over.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SubtitleCollider : MonoBehaviour {
	public string[] subtitles;
	public float subtitleTime=3f;
	/// <summary>
	/// -1 makes the first range-less call show index 0; each line shown updates it.
	/// </summary>
	int lastSubtitle=-1;
	ManageScene MS;
	void Start()
	{
		MS=GameObject.Find("ManageScene").GetComponent<ManageScene>();
	}
	public void AfterPickUpVase_Level3(int first,int last)
	{
		StartCoroutine(ShowSubtitles(first,last,false));
	}
	public void AfterPickUpVase_Level4(int first,int last)
	{
		StartCoroutine(ShowSubtitles(first,last,false));
	}
	public void PickUpSword_Level4(int first,int last)
	{
		StartCoroutine(ShowSubtitles(first,last,false));
	}
	public void AfterKillEnemy_Level5(int first,int last)
	{
		StartCoroutine(ShowSubtitles(first,last,false));
	}
	public void PickUpBlade_Level5(int first,int last)
	{
		StartCoroutine(ShowSubtitles(first,last,false));
	}
	public void AfterKillEnemy_Level8(int first,int last)
	{
		// Once these lines end, the player's death wins level 8.
		StartCoroutine(ShowSubtitles(first,last,true));
	}
	// These two carry no range: each shows the one line after the last one shown.
	public void CollideWithMasterSword_Level4()
	{
		StartCoroutine(ShowSubtitles(lastSubtitle+1,lastSubtitle+1,false));
	}
	public void CollideWithMasterBlade_Level5()
	{
		StartCoroutine(ShowSubtitles(lastSubtitle+1,lastSubtitle+1,false));
	}
	IEnumerator ShowSubtitles(int first,int last,bool endsLevel8)
	{
		MS.SubtitleOn();
		FindObjectOfType<SubtitleCamera>().CameraMove(this.gameObject);
		Text subtitleText=MS.SubtitleScreen.transform.FindChild("Text").GetComponent<Text>();
		// Both ends count: (9, 11) shows three lines, 9 s in all at 3 s each.
		for(int i=first;i<=last;i++)
		{
			lastSubtitle=i;
			subtitleText.text=subtitles[i];
			yield return new WaitForSeconds(subtitleTime);
		}
		MS.SubtitleOff();
		if(endsLevel8)
		{
			FindObjectOfType<GameManager>().Level8IsEnded=true;
		}
	}
}
