/*
 * Pans a camera while Fire1 is held: each frame, horizontal mouse motion moves the camera on
 * cameraB along x and vertical motion along z, then x is clamped to 50–150 and z to -10–60. Start
 * only freezes rotation on an attached rigidbody.
 */
using UnityEngine;


[System.Serializable]
[AddComponentMenu("Camera-Control/Look Battle")]
public class LookBatlle : MonoBehaviour {

    public GameObject cameraB;

    public GameObject particle;
	
	
	public void  LateUpdate ()
	 {
		 
	  }
	  

	  
	  public void  Start (){
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;
	}
	
	  
  public void  Update (){
    
    	

		  
 
  		   //move when left-click
	if (Input.GetButton("Fire1"))
 	 {
		
		// The axes are not scaled by frame time; a Mouse X of 0.5 shifts x by -1.
		Vector3 position = cameraB.camera.transform.position;
		position.x -= Input.GetAxis("Mouse X") * 2;
		cameraB.camera.transform.position = position;
		position = cameraB.camera.transform.position;
		position.z -= Input.GetAxis("Mouse Y") * 2;
		cameraB.camera.transform.position = position;
		// Clamping runs after both moves, so an x of 49 becomes 50.
		if(cameraB.camera.transform.position.x < 50)
		{
			position = cameraB.camera.transform.position;
			position.x = 50;
			cameraB.camera.transform.position = position;
		}
		if(cameraB.camera.transform.position.x > 150)
		{
			position = cameraB.camera.transform.position;
			position.x = 150;
			cameraB.camera.transform.position = position;
		}
		if(cameraB.camera.transform.position.z < -10)
		{
			position = cameraB.camera.transform.position;
			position.z = -10;
			cameraB.camera.transform.position = position;
		}
		if(cameraB.camera.transform.position.z > 60)
		{
			position = cameraB.camera.transform.position;
			position.z = 60;
			cameraB.camera.transform.position = position;
		}
		 
  		}
  }
}
