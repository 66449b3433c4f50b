/*
 * Briefly flashes a blood overlay: hidden instantly at start, showBlood shows it fully, then fades
 * over one scaled second.
 */
using UnityEngine;

public class PlayerBlood : MonoBehaviour
{
	void Start ()
    {
        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0f, 0f, false);
	}

    public void showBlood()
    {
        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(1f, 0f, true);
        GetComponent<UnityEngine.UI.Image>().CrossFadeAlpha(0f, 1f, false);
    }	
}
