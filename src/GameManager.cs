/*
 * Applies per-level rules to game events, using the level number parsed from the scene name. Other
 * scripts call the public methods when enemies die, the player dies or is detected, or items are
 * picked up. These forward to the scene manager for win or loss, or to a subtitle collider for
 * dialogue. Enemy deaths go into one shared counter whose threshold differs by level. Start must
 * run first, because the methods use the references it looks up.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameManager : MonoBehaviour {
	
	public int enemyDie=0;
	public bool Level8IsEnded;
	public int level;
	ManageScene MS;
	GameObject MasterCollider;
	GameObject TempleOutGate;
	public GameObject Sword;
	public GameObject Blade;
	Text InstructionText;
	void Start()
	{
		// Scene names are "level" plus a number, so "level5" gives 5; any other form makes
		// int.Parse throw.
		level=int.Parse(SceneManager.GetActiveScene ().name.Substring(5));
		MS=GameObject.Find ("ManageScene").GetComponent<ManageScene>();
		MasterCollider=GameObject.Find("SubCOllider (1)");
		
		InstructionText=GameObject.Find ("Instruction").transform.FindChild("Text").GetComponent<Text>();
		InstructionText.text=string.Empty;
		InstructionText.transform.parent.GetComponent<Image>().enabled=false;
		
		if(level==2)
		{
			// Gate is assigned only here, and GateCollider uses it.
			Gate=GameObject.Find("Lock").transform.FindChild("Cube").gameObject;
		}
		else if(level==8)
		{
			TempleOutGate=GameObject.Find("TempleOutGate");
			TempleOutGate.SetActive(false);
		}
	}
	public void EnemyDie()
	{
		enemyDie++;
		// Level 1 wins at the second kill, so the shared counter is compared to each level's own
		// threshold.
		if(level==1&&enemyDie>=2)
		{
			MS.gameWin();
		}
		else if(level==5)
		{
			// At level 5 the third kill starts dialogue and shows the hint, and the fourth or
			// later kill wins.
			if(enemyDie==3)
			{
				MasterCollider.GetComponent<SubtitleCollider>().AfterKillEnemy_Level5(9,11);
				Instruction_2("Go and Meet Master Ryu.");
			}
			else if(enemyDie>=4)
			{
				MS.gameWin();
			}
		}
		else if(level==6&&enemyDie==5)
		{
			MS.gameWin();
		}
		else if(level==7&&enemyDie==5)
		{
			MS.gameWin();
		}
		else if(level==8&&enemyDie==5)
		{
			MasterCollider.GetComponent<SubtitleCollider>().AfterKillEnemy_Level8(0,2);
			TempleOutGate.SetActive(true);
			Instruction_2("Go and Meet Master Ryu.");
		}
	}
	public void PlayerDie()
	{
		// Once the level 8 ending flag is set, the player's death counts as a win instead of a
		// loss.
		if(Level8IsEnded)
		{
			MS.gameWin();
		}
		else
		{
			MS.gameOver();
		}
	}
	public void Instruction_2(string instruction)
	{
		StartCoroutine(Instruction2_Play(instruction));
	}
	/// <summary>
	/// Waits one second, shows the hint panel for fifteen seconds, then clears and hides it; each
	/// call runs its own coroutine.
	/// </summary>
	IEnumerator Instruction2_Play(string instruction)
	{
		yield return new WaitForSeconds(1);
		InstructionText.transform.parent.GetComponent<Image>().enabled=true;
		InstructionText.text=instruction;
		yield return new WaitForSeconds(15);
		InstructionText.text=string.Empty;
		InstructionText.transform.parent.GetComponent<Image>().enabled=false;
	}
	public void DetectedByEnemy()
	{
		if(level==3)
		{
			MS.gameOver();
		}
		if(level==4)
		{
			MS.gameOver();
		}
	}
	public void PickUpSwordByPlayer()
	{
		if(level==4)
		{
			MasterCollider.GetComponent<SubtitleCollider>().PickUpSword_Level4(3,3);
		}
		else if(level==5)
		{
			MasterCollider.GetComponent<SubtitleCollider>().PickUpBlade_Level5(12,12);
		}
	}
	public void PickUpVase()
	{
		if(level==3)
		{
			MasterCollider.GetComponent<SubtitleCollider>().AfterPickUpVase_Level3(6,6);
		}
		else if(level==4)
		{
			MasterCollider.GetComponent<SubtitleCollider>().AfterPickUpVase_Level4(0,2);
		}
	}
	public void CollideWithMasterSword_Level4(Transform T)
	{
		GameObject Swordinstant=Instantiate(Sword,T.position,Quaternion.identity)as GameObject;
		// Places the spawned sword one unit below the pickup's position.
		Swordinstant.transform.Translate(new Vector3(0,-1,0));
		MasterCollider.GetComponent<SubtitleCollider>().CollideWithMasterSword_Level4();
	}
	public void CollideWithMasterBlade_Level5(Transform T)
	{
		GameObject Bladeinstant=Instantiate(Blade,T.position,Quaternion.identity)as GameObject;
		Bladeinstant.transform.Translate(new Vector3(0,-1,0));
		MasterCollider.GetComponent<SubtitleCollider>().CollideWithMasterBlade_Level5();
	}
	GameObject Gate;
	
	public void GateCollider(bool CollideWithSword)
	{
		// True shows a warning and moves the gate to Y 0; false hides it and moves the gate to Y
		// 100, keeping X and Z. Gate is only set at level 2.
		if(CollideWithSword)
		{
			InstructionText.transform.parent.GetComponent<Image>().enabled=true;
			InstructionText.text="Please drop your weapon outside this area.";
			Gate.transform.position=new Vector3(Gate.transform.position.x,0,Gate.transform.position.z);
		}
		else
		{
			InstructionText.text=string.Empty;
			InstructionText.transform.parent.GetComponent<Image>().enabled=false;
			Gate.transform.position=new Vector3(Gate.transform.position.x,100,Gate.transform.position.z);
		}
	}
}
