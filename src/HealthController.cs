using UnityEngine;

/// <summary>
/// The hero's health: it heals healingSpeed points a second up to maxHealth, and damage that takes
/// it to 0 removes the hero.
/// </summary>
public class HealthController : MonoBehaviour {
	public float maxHealth = 100;
	public float healingSpeed = 1;
	private float health;
	
	public float normalizedHealth {get {return health/maxHealth;}}
	
	void Awake () {
		health = maxHealth;
	}
	
	void Update () {
		health = Mathf.Min(health + healingSpeed*Time.deltaTime, maxHealth);
	}
	
	private void ApplyDamage(float val) {
		health -= val;
		if(health <= 0) Destroy(gameObject);
	}
}
