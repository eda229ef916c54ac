// Stand-in for the Locomotion system's character motors (CharacterMotor, NormalCharacterMotor),
// which no registry serves. The scripts steer a character by setting the desired directions; the
// motor turns and moves it.
using UnityEngine;

public abstract class CharacterMotor : MonoBehaviour
{
	/// <summary>In the character's own space: (0, 0, 1) walks forward.</summary>
	public Vector3 desiredMovementDirection;
	/// <summary>In world space; zero keeps the present heading.</summary>
	public Vector3 desiredFacingDirection;
	public float maxForwardSpeed = 5;
	public Vector3 desiredVelocity { get; protected set; }
}

/// <summary>Faces the flattened desired direction and walks at maxForwardSpeed, with no physics.</summary>
public class NormalCharacterMotor : CharacterMotor
{
	void Update()
	{
		Vector3 facing = desiredFacingDirection;
		facing.y = 0;
		if (facing.sqrMagnitude > 1e-6f) transform.rotation = Quaternion.LookRotation(facing);
		desiredVelocity = transform.rotation * desiredMovementDirection * maxForwardSpeed;
		transform.position += desiredVelocity * Time.deltaTime;
	}
}
