using UnityEngine;
using UnityEngine.UI;

public class Fading : MonoBehaviour {
	public float fadeTime=1f;
	void Awake()
	{
		// The overlay starts clear.
		GetComponent<Image>().CrossFadeAlpha(0f,0f,false);
	}
	/// <summary>
	/// 1 fades the overlay to opaque, -1 back to clear. Returns fadeTime, which the callers wait out.
	/// </summary>
	public float BeginFade(int direction)
	{
		GetComponent<Image>().CrossFadeAlpha(direction==1?1f:0f,fadeTime,false);
		return fadeTime;
	}
}
