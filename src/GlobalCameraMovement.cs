/*
 * Moves this object across the world x and z axes from the arrow keys. Each key adds a diagonal
 * step, each axis is clamped to one unit, and outward steps past the rectangle given to SetBounds
 * are blocked.
 */
using UnityEngine;

[System.Serializable]
public class GlobalCameraMovement : MonoBehaviour {
	
	public int dx;
	public int dz;
	public int MoveSpeed = 200;
	Rect bounds;
	
	/// <summary>
	/// Until SetBounds runs, zero bounds block outward moves. A SetBounds call made before Start is
	/// overwritten here.
	/// </summary>
	public void  Start (){bounds = new Rect(0,0,0,0);
	
	}

	public void SetBounds (Rect rect){
		this.bounds = rect;
	}
	
	public void  Update (){dx = 0;
		dz = 0;
		
		if (Input.GetKey(KeyCode.LeftArrow)) {dx = dx+1;
			dz = dz-1;
		}
		if (Input.GetKey(KeyCode.RightArrow)) {dx=dx-1;
			dz=dz+1;
		}
		if (Input.GetKey(KeyCode.UpArrow)) {dx=dx-1;
			dz=dz-1;
		}
		if (Input.GetKey(KeyCode.DownArrow)) {dx=dx+1;
			dz=dz+1;
		}
		
		// Left+Up gives dz -2; this cuts it to -1.
		if (Mathf.Abs(dx) > 1) dx = dx/Mathf.Abs(dx);
		if (Mathf.Abs(dz) > 1) dz = dz/Mathf.Abs(dz);
		
		// width and height serve as maximum x and z, and only outward steps stop.
		if (transform.position.x < bounds.x && dx < 0) dx = 0;
		if (transform.position.z < bounds.y && dz < 0) dz = 0;
		if (transform.position.x > bounds.width && dx > 0) dx = 0;
		if (transform.position.z > bounds.height && dz > 0) dz = 0;
		
		// For example, dx 1 at speed 200 over a 0.02 s frame moves 4 units.
		transform.Translate(MoveSpeed * dx * Time.deltaTime, 0, MoveSpeed * dz * Time.deltaTime, Space.World);
	}
}
