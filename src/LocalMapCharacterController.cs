/*
 * Moves the player character on the local map from mouse clicks. A left click on the NPC or
 * Character layer aims the weapon at the hit object and sends Fire. A click on terrain inside the
 * terrain size asks the Seeker for a path. The public callbacks PathComplete and PathError
 * re-enable clicking, and PathComplete also stores the waypoints and starts movement. Start loops
 * forever, re-running FindPoint every SearchWaypointFrequency seconds to advance the waypoint,
 * while Update steers the motor toward it as long as bMoving is set.
 */
using System;
using System.Collections;
using UnityEngine;
using ActionClasses;

public class LocalMapCharacterController : MonoBehaviour {
	
	private CharacterMotor motor;
	public bool defaultIsWalk; //If this controller controls an npc with a local controller this bool controls
	//starting behavior.
	
	private Vector3 Dest;
	private bool bMoving; //True when moving to target this frame -as opposed to before target has been computed with pathfinding -or idle
	private bool PlaningTurn; //For turnbased stuff
	
	private WeaponStateController wsc;
	
	//PF
	private Seeker seeker;
    private Vector3 waypointPosition;
    private Vector3[] points;
	private int curpoint;
	public float walkMultiplier = 0.5f;
	public float pickNextWaypointDistance = 3;
	public float SearchWaypointFrequency = 0.2f;
	public float maxStop = 4;
	/// <summary>
	/// Cleared when a terrain path is requested and set again by either path callback; until then,
	/// every new click is ignored, including clicks on targets.
	/// </summary>
	private bool canSearchAgain = true;

	public IEnumerator Start () {

        wsc = (WeaponStateController)GetComponent(typeof(WeaponStateController));
              
		motor = GetComponent(typeof(CharacterMotor)) as CharacterMotor;
		if (motor == null)
		{
			Debug.Log("Motor is null!!");
		}
		
		Dest = Vector3.zero;
		bMoving = false;
		canSearchAgain = true;
	
		seeker = GetComponent(typeof(Seeker)) as Seeker;
		waypointPosition = transform.position;
		curpoint = 0;
        while (true)
        {
            FindPoint(curpoint);
            
            yield return new WaitForSeconds(SearchWaypointFrequency);
        }
	}
	
	public void PathComplete(Vector3[] newPoints) 
    { 
        canSearchAgain = true;
		points = newPoints;
		bMoving = true;
		FindPoint(0);	
    }
    public void PathError() 
    { 
       canSearchAgain = true;
    }
	
	private void Stop()
	{
		bMoving = false;
		motor.desiredMovementDirection = Vector3.zero;
	}
	
	//-------------------------------
	public void FindPoint(int cpoint)
	{
	    curpoint = cpoint;
	
		// No path, an empty path or an index past the end stops the character where it stands;
		// stepping past the last waypoint is how a finished walk ends.
		if (points == null || points.Length == 0 || curpoint >= points.Length)
		{
			waypointPosition = transform.position;
			Stop();
			return;		
		}
		
		if (points.Length==1)
		{
			waypointPosition = points[0];
		}
		{
			waypointPosition = points[curpoint];
		}

		Vector3 lookdir = waypointPosition;//Without rot -might look strange
		lookdir.y = transform.position.y; //But alright if we look mouse dir, no need to turn around..
		// Inner waypoints are passed once the character is within pickNextWaypointDistance of
		// them, and the call recurses to test the next one at once; the last waypoint uses maxStop
		// instead. For example, with maxStop 4 the walk ends under 4 units from it, measured at
		// the character's own height because lookdir.y was replaced.
		if (curpoint < points.Length - 1)
		{
			Vector3 distToNext = transform.position - lookdir;
			if (distToNext.sqrMagnitude < pickNextWaypointDistance * pickNextWaypointDistance)
			{
				curpoint++;
				FindPoint(curpoint);
			}
		}
		else if ( (transform.position - lookdir).sqrMagnitude < maxStop*maxStop)
		{
			curpoint++;
			FindPoint(curpoint);
		}
	}
	
	void Update ()
	{
		Boolean clickInGui = false;
		
		// Matches the Do move button at Rect(10,10,100,50): GUI y runs down while mouse y runs up,
		// so the button covers mouse x 10 to 110 and y from Screen.height-60 to Screen.height-10.
		if (Input.mousePosition.x > 10 && Input.mousePosition.y < Screen.height - 10)
		{
			if (Input.mousePosition.x < 110 && Input.mousePosition.y > Screen.height - 60)
			{
				clickInGui = true;
			}
		}
		
		if (Input.GetMouseButtonDown(0) && canSearchAgain && !clickInGui )
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if (Physics.Raycast(ray, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("NPC")) | (1 << LayerMask.NameToLayer("Character"))))
			{
				// A moving character is stopped before firing; bIdle tells Fire whether it was
				// already standing still.
				Boolean bIdle = motor.desiredVelocity.sqrMagnitude < 0.1f;
				if (!bIdle)
				{
					Stop();
				}
				
				wsc.aimTarget = hit.transform;
				
				SendMessage("Fire", bIdle);
			}
	        //Hit terrain?
			else if (Physics.Raycast(ray, out hit, Mathf.Infinity, (1 << LayerMask.NameToLayer("Terrain"))))
			{
				Vector3 dest = hit.point;
				if (dest.x >= 0 && dest.x <= Terrain.activeTerrain.terrainData.size.x)
				{
					if (dest.z >= 0 && dest.z < Terrain.activeTerrain.terrainData.size.z)
					{
						Dest = dest;
						canSearchAgain = false;
						seeker.StartPath(seeker.transform.position, Dest);
					}
				}
			}
		}
		else if (bMoving)
		{
            
			Vector3 myPos = transform.position;
			myPos.y = 0;
            motor.desiredMovementDirection = Vector3.forward;
            motor.desiredFacingDirection = waypointPosition - myPos;
        }
	}
	
	public void OnGUI()
	{
		Rect testbutton = new Rect(10, 10, 100, 50);
		if (GUI.Button(testbutton, "Do move"))
		{
		}
	}
	
}
