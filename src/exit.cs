/*
 * Quits the application when Exit_Call is invoked.
 */
using UnityEngine;

public class exit : MonoBehaviour {
	public void Exit_Call()
	{
		Application.Quit();
	}
}
