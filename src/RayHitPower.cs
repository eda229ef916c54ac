/*
 * Bundles a ray, the raycast hit it produced and a power value.
 */
using UnityEngine;

public class RayHitPower {
	public Ray ray;
	public RaycastHit hit;
	public float power;

	public RayHitPower(Ray ray, RaycastHit hit, float power)
	{
		this.ray = ray;
		this.hit = hit;
		this.power = power;
	}
}
