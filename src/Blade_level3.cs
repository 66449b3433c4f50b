/*
 * On player contact, asks the manager to spawn the blade, then removes this trigger.
 */
using UnityEngine;

public class Blade_level3 : MonoBehaviour {
	void OnTriggerEnter(Collider C)
	{
		if(C.gameObject.CompareTag ("Player"))
		{
			GameObject.Find ("GM").GetComponent<GameManager>().CollideWithMasterBlade_Level5(transform);
			Destroy(this.gameObject);
		}
	}
}
