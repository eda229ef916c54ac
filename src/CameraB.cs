using UnityEngine;


/// <summary>
/// Empty Start and Update, so attaching this adds no behaviour.
/// </summary>
[System.Serializable]
public class CameraB : MonoBehaviour {
	
	// Use this for initialization
	 public void Start () {
	
	}
	
	// Update is called once per frame
	 public void Update () {
	
	}
}
