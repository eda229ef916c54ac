/*
 * Turns a ray hit into damage feedback: OnHit scales the hit power by ArmorValue, sends
 * ApplyDamage and AggroChar to this object's own components, spawns a floating HitInfo label
 * showing the damage, and parents optional hit particles to this object.
 */
using UnityEngine;


public class HitParser : MonoBehaviour {
	
	public GameObject hitParticles;
	public float      ArmorValue;
	
	void Start () {
	
	}
	
	private void OnHit(RayHitPower rayAndHit)
	{
		float Dmg = ArmorValue * rayAndHit.power;
		SendMessage("ApplyDamage", Dmg, SendMessageOptions.DontRequireReceiver);
		SendMessage("AggroChar", SendMessageOptions.DontRequireReceiver);
		
		GameObject hitinfo = new GameObject("HitInfo");
		hitinfo.AddComponent<HitInfo>();
		hitinfo.AddComponent(typeof(GUIText));
		
		// The int cast drops the fraction, so 4.8 damage shows as -4.
		PosAndValue pav = new PosAndValue( "-" + ((int)Dmg), transform.position);
		hitinfo.SendMessage("SetValueAndPos", pav);
	
		if (hitParticles)
		{
			GameObject particles = Instantiate(hitParticles, rayAndHit.hit.point, Quaternion.LookRotation(-rayAndHit.ray.direction)) as GameObject;
			particles.transform.parent = transform;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}	
}
