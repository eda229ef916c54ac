using UnityEngine;
using System.Collections;

/// <summary>
/// Plans one character's turn by moving the real transform along the plotted path as a preview;
/// "Go!" snaps it back to StartingPos before the queued actions are played.
/// </summary>
public class TurnPlanner : MonoBehaviour {
	private bool isPlanning = false;
	private LineRenderer green_lines, yellow_lines;
	private CharacterMotor motor;
	private Vector3 StartingPos;
	private bool canSearchAgain = false;
	private Seeker seeker;
	private ArrayList points;
	private int EndTurnWP;
	private float WalkingAP;
	public float SingleAttackAP = 5;
	private float ShootingAP;
	private int TurnNum;
	private TurnPlayer turn_player;
	private bool PathChanged;
	private ArrayList ActionSequence;
	private GameObject[] NPCs;
	private Camera cam_b;
	private bool NoMouseInput;
	private GameObject HeroCopy;
	private Vector3 StartingRotation;
	private Vector3 StartingFacingDirection;
	private Rect Button_Move, Button_Cancel;
	private float pickNextWaypointDistance = 3;
	private int curr_action;
	
	public bool PlannerActive{
		get{
			return isPlanning;
		}
	}
	
	/// <summary>
	/// Waits one frame before reading the motor and the start pose so other components can finish
	/// their own Start first.
	/// </summary>
	IEnumerator Start () {
		yield return 0;
		motor=GetComponent<CharacterMotor>();
		StartingPos = transform.position;
		StartingRotation = transform.eulerAngles;
		StartingFacingDirection = motor.desiredFacingDirection;
		canSearchAgain = false; //So that it doesn't try to recalculate the path before the object is in place.
		PathChanged = false;
		ActionSequence = new ArrayList();
		points = new ArrayList();
		seeker = transform.GetComponent<Seeker>();
		green_lines = GameObject.Find("WalkingPath").GetComponent<LineRenderer>();
		yellow_lines = GameObject.Find("AttackPath").GetComponent<LineRenderer>();
		cam_b = Camera.main;
		turn_player = GameObject.Find("TurnPlayer").GetComponent<TurnPlayer>();
		StartCoroutine(WaitForAnimation());
		
		//Create rects for buttons
		Button_Move = new Rect(Screen.width-20, Screen.height-65, 20, 65);
		Button_Cancel = new Rect(Screen.width-20, Screen.height-130, 20, 65);
	}
	
	/// <summary>
	/// GUI rects measure y from the top while Input.mousePosition measures it from the bottom,
	/// hence the Screen.height flips.
	/// </summary>
	bool PointToGUI(){ //Returns True if the mouse pointer is over one of the GUI elements
		if(Input.mousePosition.x>Button_Move.xMin && Input.mousePosition.y<Screen.height-Button_Move.yMin && Input.mousePosition.x<Button_Move.xMax && Input.mousePosition.y>Screen.height-Button_Move.yMax){
			return true;
		} else if(Input.mousePosition.x>Button_Cancel.xMin && Input.mousePosition.y<Screen.height-Button_Cancel.yMin && Input.mousePosition.x<Button_Cancel.xMax && Input.mousePosition.y>Screen.height-Button_Cancel.yMax){
			return true;
		} else {
			return false;
		}
	}
	
	void Update() {
		if(isPlanning==true && TurnNum>0 && NoMouseInput==false){
			//If the player clicks the left mouse button raycast to see if he has clicked over a target or a landing point
			if (Input.GetMouseButtonDown(0) && !PointToGUI()){ //Excluded clicks on the gui
				Ray ray = cam_b.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				// Units on the NPC or Character layers take the click first; only a miss falls
				// through to the terrain raycast.
				if (Physics.Raycast (ray, out hit, Mathf.Infinity, 1<<LayerMask.NameToLayer("NPC")|1<<LayerMask.NameToLayer("Character"))) { //If it has hit somebody
					// With 20 attack AP and a 5 AP attack, at most four attacks fit into one turn.
					if(ShootingAP>=SingleAttackAP){ //If he has shooting AP available then add the shot to the buffer.
						ActionClasses.AttackParams AttackParams;
						AttackParams.target = hit.transform;
						ActionSequence.Add(new ActionClasses.Attack(gameObject,AttackParams));
						ShootingAP-=SingleAttackAP;
					}
				} else { // If no target was hit then treat the click as a look there command
					if(GameObject.Find("InfoTexture")){Destroy(GameObject.Find("InfoTexture"));}
					// Layer mask 256 is layer 8 only. canSearchAgain stays false until
					// PathComplete or PathError, so only one path search runs at a time.
					if(canSearchAgain == true && Physics.Raycast (ray, out hit, Mathf.Infinity, 256)) { //check for terrain hit
						Vector3 destination = hit.point;
						canSearchAgain = false;
						seeker.StartPath (seeker.transform.position, destination); //Calculating the path
					}
				}
			}
			
			// Green covers waypoints 0..EndTurnWP, which are reachable this turn; yellow starts at
			// EndTurnWP so the two lines meet there. Points are lifted by 1 on y to draw above the
			// ground.
			if(PathChanged){
				green_lines.SetVertexCount(EndTurnWP+1);
				for(int i=0;i<=EndTurnWP;i++){
					Vector3 tempwp = (Vector3)points[i];
					tempwp.y = tempwp.y+1;
					green_lines.SetPosition(i,tempwp);
				}
				yellow_lines.SetVertexCount(points.Count-EndTurnWP);
				for(int i=EndTurnWP;i<points.Count;i++){
					Vector3 tempwp = (Vector3)points[i];
					tempwp.y = tempwp.y+1;
					yellow_lines.SetPosition(i-EndTurnWP,tempwp);
				}
			}
		}
	}
	
	/// <summary>
	/// Seeker callback. Appends to points the waypoints the remaining WalkingAP can pay for,
	/// cutting the segment that overruns it. Example: 10 AP left and a 25-unit segment puts a point
	/// 10 units along it, and AP drops to 0.
	/// </summary>
	public void PathComplete(Vector3[] newPoints){
		int oldLen = points.Count;
		float distance;
		int i;
		
		canSearchAgain = true;
		
		Vector3 lastStepDirection = Vector3.zero;
		// Once AP falls below 0.5 a click adds nothing: no points and no Move action.
		if(WalkingAP>=0.5f){ //Does not calculate WPs if a minimum distance has not been reached, 0.5 here
			for(i=0; i<newPoints.Length; i++){
				
				if(i==0){
					distance=(newPoints[0]-transform.position).magnitude;
				} else {
					distance=(newPoints[i]-newPoints[i-1]).magnitude;
				}
				
				if(WalkingAP-distance>=0){ //If the AP needed is less than the remaining AP
					points.Add(newPoints[i]);
					WalkingAP-=distance;
				} else { //If it needs more than the available AP
					//calculate the position
					if(i==0){
						// The first segment is measured from the current preview position, which
						// is the previous plan's end point.
						points.Add(transform.position+WalkingAP*(newPoints[i]-transform.position).normalized);
					} else {
						points.Add(newPoints[i-1]+WalkingAP*(newPoints[i]-newPoints[i-1]).normalized);
					}
					//Set WAP to 0
					WalkingAP = 0;
					break;
				}
			}
			
			// Relies on newPoints having at least one entry, which makes points hold at least two,
			// so points[Count-2] exists.
			if(newPoints.Length>0){ //Update the position of the agent only if he's moving
				EndTurnWP = points.Count-1;
				transform.position = (Vector3)points[points.Count-1];
				//Make the agent face the direction of movement at the end of his round.
				lastStepDirection = transform.position-(Vector3)points[points.Count-2];
				lastStepDirection.y = 0;
				// Vector3.Angle returns 0..180; mirroring for negative x gives a 0..360 yaw about
				// +Z.
				float Angle = Vector3.Angle(Vector3.forward,lastStepDirection);
				if(lastStepDirection.x<0){
					Angle = 360-Angle;
				}
				transform.eulerAngles = new Vector3(0,Angle,0);
				motor.desiredFacingDirection = lastStepDirection;
				
				// i still holds the index where the budget ran out, so the unreachable remainder
				// is kept and drawn in yellow.
				for(; i<newPoints.Length; i++){
					points.Add(newPoints[i]);
				}
			}
			
			ActionClasses.MoveParams mp;
			mp.wps = new Vector3[points.Count-oldLen];
			for(i=oldLen; i<points.Count; i++){
				mp.wps[i-oldLen] = (Vector3)points[i];
			}
			mp.start=0;
			// end counts only the waypoints reachable this turn; MoveThere stops there.
			mp.end=EndTurnWP-oldLen+1;
			ActionSequence.Add(new ActionClasses.Move(gameObject,mp));
		}
	}
	
	public void PathError(){
		canSearchAgain = true;
	}
	
	/// <summary>
	/// Deferred one frame after it is started so Start or NewTurn can finish first. Re-enables
	/// input and planning.
	/// </summary>
	IEnumerator WaitForAnimation(){
		yield return 0;
		if(TurnNum==0) CreateHeroDoll();
		NoMouseInput=false;
		isPlanning = true;
		// Starts the first turn; TurnNum is 0 until then and Update ignores clicks.
		if(TurnNum==0) NewTurn();
		canSearchAgain = true;
		PathChanged = true;
	}
	
	void CreateHeroDoll(){
		HeroCopy = new GameObject("HeroCopy");
		MakeCopy(transform.Find("Reference").transform, HeroCopy.transform);
		HeroCopy.transform.position = Vector3.zero;
		HeroCopy.transform.eulerAngles = Vector3.zero;
	}
	
	
	/// <summary>
	/// Copies only the local pose of the hierarchy into empty GameObjects; no components are
	/// copied.
	/// </summary>
	void MakeCopy(Transform src, Transform dst){
		dst.localPosition = src.localPosition;
		dst.localEulerAngles = src.localEulerAngles;
		
		foreach(Transform t in src){
			GameObject obj = new GameObject(t.name);
			obj.transform.parent = dst; 
			MakeCopy(t, obj.transform);
		}
	}
	
	/// <summary>
	/// Children are matched by name; a child with no counterpart in src keeps its pose.
	/// </summary>
	void RestoreTransform(Transform src, Transform dst){
		dst.localPosition = src.localPosition;
		dst.localEulerAngles = src.localEulerAngles;
		
		foreach(Transform t in dst){
			Transform tt = src.Find(t.name);
			if(tt) RestoreTransform(tt, t);
		}
	}
	
	/// <summary>
	/// TurnNum is raised before WaitForAnimation runs, and that coroutine only re-enables input and
	/// planning. The budget is reset to 100 walking and 20 attack AP.
	/// </summary>
	void NewTurn(){
		TurnNum++;
		StartingPos = transform.position;
		isPlanning = true;
		
		canSearchAgain = true;
		PathChanged = true;
		ActionSequence.Clear();
		WalkingAP = 100;
		ShootingAP = 20;
		
		StartCoroutine(WaitForAnimation());
		
		points.Clear();
		points.Add(transform.position);
		EndTurnWP=0;
	}
	
	void OnGUI () {
		if(isPlanning){
			if (GUI.Button(Button_Move, "Go!")) {
				// Hides the plan and puts the unit back at its start pose so the queued actions
				// play from where the turn began.
				isPlanning = false;
				green_lines.SetVertexCount(0);
				yellow_lines.SetVertexCount(0);
				transform.position = StartingPos;
				transform.eulerAngles = StartingRotation;
				motor.desiredFacingDirection = StartingFacingDirection;
				foreach(AnimationState state in animation){
					state.enabled=true;
				}
				turn_player.SendMessage("StartPlayer");
			}
			Rect rect = new Rect(10f,10f,100f,50f);
			GUI.Box(rect,"Move: "+Mathf.Floor(WalkingAP).ToString()+"\n\n"+"Attack: "+Mathf.Floor(ShootingAP).ToString(),GUI.skin.button);
			if(GUI.Button(Button_Cancel, " <-")){
				ResetActionSeq();
			}
		}
	}
	
	/// <summary>
	/// Drops every queued action and the whole budget spent this turn, not only the last step.
	/// </summary>
	void ResetActionSeq(){
		ActionSequence.Clear();
		WalkingAP = 100;
		ShootingAP = 20;
		points.Clear();
		transform.position = StartingPos;
		transform.eulerAngles = StartingRotation;
		motor.desiredFacingDirection = StartingFacingDirection;
		points.Add(transform.position);
		EndTurnWP=0;
		green_lines.SetVertexCount(0);
		yellow_lines.SetVertexCount(0);
	}
	
	void PlayTurn(){
		curr_action = 0;
		PlayAction();
	}
	
	/// <summary>
	/// Each action is expected to call PlayAction when it finishes. Once the list is done,
	/// TurnPlayer is told the turn is over.
	/// </summary>
	void PlayAction(){
		if(curr_action<ActionSequence.Count){
			((ActionClasses.Action)ActionSequence[curr_action]).Animate();
		} else {
			GameObject.Find("TurnPlayer").SendMessage("PlayerTurnFinished");
		}
		curr_action++;
	}
	
	IEnumerator MoveThere(ActionClasses.MoveParams mp){
		motor.desiredMovementDirection = Vector3.forward;
		// Stops early if planning starts again; a waypoint counts as reached within
		// pickNextWaypointDistance (3 units).
		for(int i=0;i<Mathf.Min(mp.wps.Length,mp.end) && isPlanning==false;){
			Vector3 wp = mp.wps[i];
			wp.y = transform.position.y;
			motor.desiredFacingDirection = wp - transform.position;
			if(Vector3.SqrMagnitude(transform.position - wp) < pickNextWaypointDistance*pickNextWaypointDistance) {
				i++;
				Debug.Log(i+"/"+mp.wps.Length);
			}
			yield return new WaitForSeconds(.1f);
		}
		motor.desiredMovementDirection = Vector3.zero;
		SendMessage("PlayAction");
	}
	
}
