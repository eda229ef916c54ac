using UnityEngine;
using System.Collections;

public class CloseCombatNPC : MonoBehaviour
{
	private bool PlayingTurn;
	private CharacterMotor motor;
	private NPCController npccon;
	public AnimationClip AttackAnim;
    private Transform target;
	
	public float LowDmg = 3;
	public float HighDmg = 10;
	public float AttackRange = 4;
	public float AttackPause = 2;

	void Start ()
	{
		motor = GetComponent(typeof(CharacterMotor)) as CharacterMotor;
		if (motor == null)
		{
			Debug.Log("Motor is null!!");
		}

		npccon = (NPCController)GetComponent("NPCController");
		target = GameObject.FindWithTag("Character").transform;
		PlayingTurn = false;
	}

	void Update()
	{
		if ( ! npccon.bAlive)
		{
			if (PlayingTurn)
			{
				motor.desiredMovementDirection = Vector3.zero;
	            PlayingTurn = false;
			}
		}
	}
	
	void NewTurn()
	{
		if (npccon.bAlive)
		{
			motor.desiredMovementDirection = Vector3.zero;
			PlayingTurn = false;
		}
	}

	/// <summary>
	/// Runs only while PlayingTurn is true; NewTurn or death clears it, and the loop exits at its
	/// next check after the current wait.
	/// </summary>
	IEnumerator AttackTarget()
	{
		while (PlayingTurn)
		{
			Vector3 myPos = transform.position;
			myPos.y = 0;
			Vector3 tgt = target.position;
			tgt.y = 0;
	
			// Distance is measured on the ground plane, so a height difference never puts the
			// target out of reach.
			if ( (tgt-myPos).magnitude < AttackRange)
			{
				if (AttackAnim)
				{
					animation[AttackAnim.name].enabled = true;
					animation[AttackAnim.name].wrapMode = WrapMode.Once;
					animation[AttackAnim.name].weight = 1;
					// Damage lies between LowDmg and HighDmg; with defaults 3 and 10, a
					// Random.value of 0.5 gives 6.5.
					target.gameObject.SendMessage("ApplyDamage", Random.value*(HighDmg - LowDmg) + LowDmg, SendMessageOptions.DontRequireReceiver);
					yield return new WaitForSeconds(AttackPause); //enough to let the attack anim finish
				}
				else
				{
					yield return new WaitForSeconds(1); //enough to let the attack anim finish
				}
			}
			else
			{
				// Out of range it only updates facing; the movement direction set in PlayTurn
				// stays in effect.
				motor.desiredFacingDirection = tgt - myPos;
				yield return new WaitForSeconds(1); //Without this pause it kills my computer ;)
			}
		}
	}

	void PlayTurn()
	{
		if (npccon.bAlive)
		{
	        PlayingTurn = true;
			motor.desiredMovementDirection = Vector3.forward;
			// PlayingTurn must be set before the coroutine starts, or its loop exits at once. A loop
			// still waiting from the last turn is stopped first.
			StopAllCoroutines();
			StartCoroutine(AttackTarget());
		}
	}
}
