// Stand-in for the engine's standard-asset MouseLook: turns its object's yaw by the Mouse X axis
// while it is on. FPSWalker switches it with the DisableMouseLook and EnableMouseLook messages.
using UnityEngine;

public class MouseLook : MonoBehaviour
{
	public float sensitivityX = 15;
	bool on = true;

	void Update()
	{
		if (on) transform.localEulerAngles += new Vector3(0, Input.GetAxis("Mouse X") * sensitivityX, 0);
	}

	void DisableMouseLook() { on = false; }
	void EnableMouseLook() { on = true; }
}
