using UnityEngine;

[System.Serializable]
public class GlobalCameraMovement : MonoBehaviour {
	
	public object dx;
	public object dz;
	public int MoveSpeed = 200;
	Rect bounds;
	
	public void  Start (){bounds = new Rect(0,0,0,0);
	
	}

	public void SetBounds (Rect rect){
		this.bounds = rect;
	}
	
	/// <summary>
	/// Reset to boxed ints each frame so the (int) casts below hold.
	/// </summary>
	public void  Update (){dx = 0;
		dz = 0;
		
		if (Input.GetKey(KeyCode.LeftArrow)) {dx = (int)dx+1;
			dz = (int)dz-1;
		}
		if (Input.GetKey(KeyCode.RightArrow)) {dx=(int)dx-1;
			dz=(int)dz+1;
		}
		if (Input.GetKey(KeyCode.UpArrow)) {dx=(int)dx-1;
			dz=(int)dz-1;
		}
		if (Input.GetKey(KeyCode.DownArrow)) {dx=(int)dx+1;
			dz=(int)dz+1;
		}
		
		// Left+Up gives dz -2; this cuts it to -1.
		if (Mathf.Abs((int)dx) > 1) dx = (int)dx/Mathf.Abs((int)dx);
		if (Mathf.Abs((int)dz) > 1) dz = (int)dz/Mathf.Abs((int)dz);
		
		// width and height serve as maximum x and z, and only outward steps stop.
		if (transform.position.x < bounds.x && (int)dx < 0) dx = 0;
		if (transform.position.z < bounds.y && (int)dz < 0) dz = 0;
		if (transform.position.x > bounds.width && (int)dx > 0) dx = 0;
		if (transform.position.z > bounds.height && (int)dz > 0) dz = 0;
		
		transform.Translate(MoveSpeed * (int)dx * Time.deltaTime, 0, MoveSpeed * (int)dz * Time.deltaTime, Space.World);
	}
}
