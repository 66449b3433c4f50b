/*
 * Shows the level's briefing lines one at a time as typed text, with a sound for each letter.
 * Start shows the first line. Each later re-enable of this object moves to the next line while any
 * remain. The sibling Play button stays hidden while typing and appears when a line finishes.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
public class InstructionText : MonoBehaviour {
	public AudioSource typeSound;
	private string message;
	private Text textComp;
	public float letterPause = 0.2f;
	int currentInstrucion;
	public string[] currentLevelInstructions;
	bool StartCalled=false;
	GameObject InstructionPlayButton;
	void OnEnable()
	{
		// Acts only after Start has run and while a next line exists: with two lines, index 0
		// moves to 1, and further re-enables do nothing.
		if(StartCalled&&currentInstrucion+1<currentLevelTotalInstruction())
		{
			currentInstrucion++;
			this.gameObject.GetComponent<Text>().text=currentLevelInstructions[currentInstrucion];
			typeSound = this.GetComponent<AudioSource>();
			textComp = this.GetComponent<Text>();
			message = textComp.text;
			textComp.text = string.Empty;
			InstructionPlayButton.SetActive(false);
			StartCoroutine(TypeText());
			StartCalled=true;
		}
	}
	void Start()
	{
		InstructionPlayButton=this.transform.parent.FindChild("Play").gameObject;
		InstructionPlayButton.SetActive(false);
		currentLevelInstructions=Instruction(int.Parse(SceneManager.GetActiveScene().name.Substring(5)));
		currentInstrucion=0;
		this.gameObject.GetComponent<Text>().text=currentLevelInstructions[currentInstrucion];
		typeSound = this.GetComponent<AudioSource>();
		textComp = this.GetComponent<Text>();
		// The full line is kept in message and the visible text is emptied, so TypeText can
		// rebuild it letter by letter.
		message = textComp.text;
		textComp.text = string.Empty;
		
		StartCoroutine(TypeText());
		StartCalled=true;
	}
	#region PublicFunction
	public int currentLevelTotalInstruction()
	{
		// Rebuilds the array from the scene's level number on every call before returning its
		// length.
		currentLevelInstructions=Instruction(int.Parse(SceneManager.GetActiveScene().name.Substring(5)));
		return currentLevelInstructions.Length;
	}
	#endregion
	IEnumerator TypeText () 
	{
		// Adds one character every letterPause seconds (0.2 by default), so a 20-character line
		// takes about 4 seconds.
		foreach (char letter in message.ToCharArray()) 
		{
			textComp.text += letter;
			typeSound.Play ();
			yield return new WaitForSeconds (letterPause);
		}
		InstructionPlayButton.SetActive(true);
	}
	/// <summary>
	/// Levels 1 to 8 have fixed lines, and any other number gets one end-of-levels line, so the
	/// array is never empty.
	/// </summary>
	string[] Instruction(int Level)
	{
		if(Level==1)
		{
			return new string[]
			{
				"There has been illegal activity going on in the Grand Temple.",
				"Find out what's going on."
			};
		}
		else if(Level==2)
		{
			return new string[]
			{
				"Go and meet the Master."
			};
		}
		else if(Level==3)
		{
			return new string[]
			{
				"You have been kicked out of the brotherhood. You have to get your title back in the brotherhood.",
				"Go and meet the Master Yoshito."
			};
		}
		else if(Level==4)
		{
			return new string[]
			{
				"Find the second secret ingredient and get it back to Master Yoshito. Don't get caught!",
				"Location have been marked on the map."
			};
		}
		else if(Level==5)
		{
			return new string[]
			{
				"Got your sword, meet the Master Ryu and ask him to get your blades.",
				"Location have been marked on the map."
			};
		}
		else if(Level==6)
		{
			return new string[]
			{
				"Kill all enemy ninjas."
			};
		}
		else if(Level==7)
		{
			return new string[]
			{
				"Meet the master Ryu and inform him about your progress."
			};
		}
		else if(Level==8)
		{
			return new string[]
			{
				"Go inside the temple and kill Master Gaara."
			};
		}
		else
		{
			return new string[]
			{
				"No more Levels are available"
			};
		}
	}
}
