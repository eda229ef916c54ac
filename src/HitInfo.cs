using UnityEngine;

public class PosAndValue
{
	public string value;
	public Vector3 pos;
	
	public PosAndValue(string text, Vector3 p)
	{
		value = text;
		pos   = p;
	}
}

public class HitInfo : MonoBehaviour {
	
	private Camera camera_b;
	public  Font font;
	
	private string TextToDisplay = "";
	
	private float x;
	private float end_y;
	
	void Start () {
		GUIText guito = (GUIText)GetComponent(typeof(GUIText));
		guito.anchor = TextAnchor.MiddleCenter;
		GameObject gol = GameObject.Find("_FontLink"); //Enormous hack here. Because the set values and pos method
		//can not accept any parameters, a different way of giving out the font to this object is necessary. Was best
		//found to make a fake-object with the font attached and to find it this early.
		//So the fontlink is copied to this GUIText - not against the laws of logic, just confusing:
		guito.font = ((FontLink)gol.GetComponent(typeof(FontLink))).font;
	}
	
	void SetValueAndPos(PosAndValue pav)
	{
		TextToDisplay = pav.value;
		GUIText guito = (GUIText)GetComponent(typeof(GUIText));
		guito.text = pav.value;

		camera_b = Camera.allCameras[0];
		// Takes the first camera unless it is not named CameraB, then the second, so at least two
		// cameras must exist in that case.
		if (camera_b.name != "CameraB") // We want the second camera, this is either 1 or zero and I dont think theres 2 cams.
		{
			camera_b = Camera.allCameras[1];
		}
		
		//Set the position:
		Vector3 vpp = camera_b.WorldToViewportPoint(pav.pos); //WorldToViewportPoint returns a vector3 though we only have a 2D origo 
		vpp.z = 0;                                            // to work with and therefore the z must be zero or it wont show properly.
		// The label rises 0.1 viewport units and is then destroyed; moving deltaTime/10 per frame,
		// that takes about one second.
		end_y = vpp.y + 0.1f;
		transform.position = vpp;
	}												

	void Update () {
		// Nothing moves until SetValueAndPos has set the text, so end_y is set before rising
		// starts.
		if (TextToDisplay != "")
		{
			if (transform.position.y <= end_y)
			{
				transform.Translate(Vector2.up * Time.deltaTime / 10);
			}
			else
			{
				Destroy(transform.gameObject);
			}
		}
	}
}
