using UnityEngine;
using System.Collections;

/// <summary>
/// The hero's weapon: a shot is a ray from the hero to aimTarget, and the object it hits gets
/// OnHit with the shot's power.
/// </summary>
public class WeaponStateController : MonoBehaviour {
	public Transform aimTarget;
	public float power = 20;
	public float AttackPause = 0.5f;
	
	void Fire(bool idle) {
		if(!aimTarget) return;
		Ray ray = new Ray(transform.position, aimTarget.position - transform.position);
		RaycastHit hit;
		if(Physics.Raycast(ray, out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("NPC")|1<<LayerMask.NameToLayer("Character"))) {
			hit.transform.gameObject.SendMessage("OnHit", new RayHitPower(ray, hit, power), SendMessageOptions.DontRequireReceiver);
		}
	}
	
	/// <summary>
	/// TurnPlanner's Attack action. PlayAction comes after a pause, once TurnPlanner has counted
	/// this action; sent at once, it would play the same action again.
	/// </summary>
	IEnumerator AttackTarget(ActionClasses.AttackParams AttackParams) {
		aimTarget = AttackParams.target;
		Fire(true);
		yield return new WaitForSeconds(AttackPause);
		SendMessage("PlayAction");
	}
}
