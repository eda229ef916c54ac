using UnityEngine;
using System.Collections;

public class TurnPlayer : MonoBehaviour {
	public float MinTurnTime = 16; //Minimum time given for a single turn.
	public float MaxTurnTime = 22; //Maximum time length for a turn.
	private GameObject[] NPC;
	private GameObject[] Players;
	private bool PlayerRdy;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {

	}
	
	void PlayerTurnFinished(){
		PlayerRdy = true;
	}
	
	void StartPlayer(){
		StartCoroutine(PlayerCycle());
	}
	
	/// <summary>
	/// Turn length is at least MinTurnTime. After that it ends on PlayerTurnFinished or after about
	/// another (Max-Min)*5 polls of 0.2 s each.
	/// </summary>
	IEnumerator PlayerCycle(){
		NPC = GameObject.FindGameObjectsWithTag("NPC");
		Players = GameObject.FindGameObjectsWithTag("Character");
		//Play Players Turn:
		PlayerRdy = false;
		foreach(GameObject npc in NPC){
			npc.SendMessage("PlayTurn");
		}
		foreach(GameObject p in Players){ //should the player be able to play the turn regardless of the presence of enemies?
			p.SendMessage("PlayTurn");
		}
		yield return new WaitForSeconds(MinTurnTime);
		for(float f=0;f<=(MaxTurnTime-MinTurnTime)*5;f++){ //Cycle for checking if the player has finished its turns accelerating it only if all characters have finished.
			if(PlayerRdy){
				break;
			}
			yield return new WaitForSeconds(0.2f);
		}
		//At the end of the round make all the characters end their round (after the player has finished his).
		NPC = GameObject.FindGameObjectsWithTag("NPC");
		int targets = 0;
		foreach(GameObject npc in NPC){
			// Objects with this name get NewTurn but are not counted as targets.
			if(npc.name!="NewBarrel(Clone)"){ //Temporary hack, the object should be destroctible regardless - Problem is that the new turn artificially increases targets.
				targets++;
			}
			npc.SendMessage("NewTurn");
		}
		
		bool BigBoom = false;
		if(GameObject.Find("Rocket(Clone)")){ 
			BigBoom = true;
		}
		// Waits until no rocket is left before the next turn.
		while(GameObject.Find("Rocket(Clone)")){ //Hacky.
			yield return new WaitForSeconds(0.33f);
		}
		
		if(BigBoom){
			yield return new WaitForSeconds(0.2f); //wait for Debris to be destroyed
		}
		
		Players = GameObject.FindGameObjectsWithTag("Character"); //addded for the sake of when characters die during a turn
		int stillPlaying = 0;
		// With no targets left, players get no new turn.
		if(targets > 0){
			foreach(GameObject p in Players){ //should the player be able to play the turn regardless of the presence of enemies?
				stillPlaying++;
				p.SendMessage("NewTurn");
			}
		}
		
		// The local map closes once there are no targets or no characters left.
		if(targets==0 || stillPlaying==0){
			GameObject.Find("LocalMapPicker").SendMessage("CloseLocalMap");
		}
	}
}
