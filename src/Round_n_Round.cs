/*
 * Drives an NPC's turns. PlayTurn sets it moving forward and starts a coroutine that picks a
 * random facing every 3 seconds while PlayingTurn holds; NewTurn and death stop the movement.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Round_n_Round : MonoBehaviour {

	private bool PlayingTurn;
	private CharacterMotor motor;
	private NPCController npccon;

	void Start() {
		motor = this.GetComponent(typeof(CharacterMotor)) as CharacterMotor;
		if(motor == null) Debug.Log("Motor is null!!");
		npccon = (NPCController)this.GetComponent("NPCController");
		PlayingTurn = false;
	}

	void Update() {
		if(!npccon.bAlive && PlayingTurn) {
			motor.desiredMovementDirection = Vector3.zero;
			PlayingTurn = false;
		}
	}

	private void NewTurn() {
		if(npccon.bAlive) {//Stop wandering and stand still if battle is going on
			motor.desiredMovementDirection = Vector3.zero;
			PlayingTurn = false;
		}
	}

	private IEnumerator Wandering() {
		while(PlayingTurn) {
			motor.desiredFacingDirection = new Vector3(UnityEngine.Random.value - 0.5f, 0, UnityEngine.Random.value - 0.5f);
			yield return new WaitForSeconds(3f);
		}
	}

	private void PlayTurn() {
		if(npccon.bAlive) {
			PlayingTurn = true;
			motor.desiredMovementDirection = Vector3.forward;
			// Stopping existing coroutines first keeps repeated PlayTurn calls from running
			// several Wandering loops at once.
			this.StopAllCoroutines();
			this.StartCoroutine(Wandering());
		}
	}
}
