using UnityEngine;

public class Environment_123 : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// This object survives later scene loads instead of being destroyed with its scene.
		DontDestroyOnLoad(this.gameObject);
	}

}
