/*
 * Tracks an NPC's hit points and removes it once they reach zero. Start fills HitPoints from
 * MaxHP, ApplyDamage lowers them with no clamp, and Update calls Die once, guarded by IsAlive. Die
 * can leave a corpse posed like the NPC.
 */
using System;
using UnityEngine;

public class NPCController : MonoBehaviour {

	private float HitPoints;
	private float WalkingAP;
	private float AttackAP;
	private bool IsAlive;
	public float MaxHP = 100;
	public bool bAlive {get {return IsAlive;}}
	public string DeathAnim ="Fall_down_die";
	public Transform deadReplacement;

	/// <summary>
	/// Health as a fraction clamped at zero: 25 of 50 gives 0.5, and -10 gives 0.
	/// </summary>
	public float _HP {get {return Mathf.Max(HitPoints/this.MaxHP, 0);}}
	
	private void Die() {
		base.SendMessage("CloseInfo"); //Auto close info box
		if(deadReplacement) {
			Transform corpse = (Transform)Instantiate(deadReplacement, transform.position, transform.rotation);
			// Children are matched by name, so the corpse takes the pose of every same-named part.
			CopyTransformsRecurse(transform, corpse);
		}
		UnityEngine.Object.Destroy(gameObject);
	}

	private void CopyTransformsRecurse(Transform src, Transform dst) {
		dst.position = src.position;
		dst.rotation = src.rotation;
		foreach (Transform child in dst) {
			// Match the transform with the same name
			Transform curSrc = src.Find(child.name);
			if (curSrc) {
				CopyTransformsRecurse(curSrc, child);
			}
		}
	}
	
	void Start() {
		IsAlive = true;
		HitPoints = MaxHP;
	}

	void Update() {
		if(HitPoints <= 0 && IsAlive && DeathAnim != null) {
			IsAlive = false;
			Die();
		}
	}

	private void ApplyDamage(float val) {
		HitPoints -= val;
	}
}
