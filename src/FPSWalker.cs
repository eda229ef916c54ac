/// <summary>
/// Drives a grid-based overworld walker whose position steps in 400-unit cells and which hands off
/// to a battle scene in one corner region. An on-screen button picks a compass heading and starts a
/// coroutine; Update turns the body toward that heading while the coroutine waits, then the
/// coroutine raycasts ahead and steps one cell if the way is clear and inside the map bounds. Each
/// step starts a shared cooldown (timeGo/goGo) that blocks further moves until Update counts it
/// down. After every step PlayerUp checks for the battle region, saves the travel pose and swaps
/// cameras, and BattleEnd later restores the overworld and places the player by outcome.
/// </summary>
[System.Serializable]
[UnityEngine.RequireComponent(typeof(UnityEngine.CharacterController))]
public class FPSWalker : UnityEngine.MonoBehaviour
{
    public float speed;
    public float jumpSpeed;
    public float gravity;
    public static string timeGoStr;
    /// <summary>
    /// Travel position saved by PlayerUp before the jump to the battle area; BattleEnd restores it
    /// after a win.
    /// </summary>
    public UnityEngine.Vector3 pTravel;
    /// <summary>
    /// Travel rotation saved alongside pTravel, restored by BattleEnd after a win.
    /// </summary>
    public UnityEngine.Vector3 rTravel;
    public UnityEngine.RaycastHit hit2;
    public UnityEngine.RaycastHit hit3;
    public UnityEngine.RaycastHit hit3s;
    public bool hod;
    public int hodKuda;
    public UnityEngine.LineRenderer line1;
    public int[] bat1;
    public int[] bat2;
    public int kxb;
    public int kzb;
    public float angel1;
    public float angel;
    /// <summary>
    /// Yaw the body is turning toward; only its y component is read, and each direction button sets
    /// it before starting its move coroutine.
    /// </summary>
    public UnityEngine.Vector3 targetDir;
    public UnityEngine.Texture2D kompas;
    public UnityEngine.Texture2D kompasSt;
    public UnityEngine.GameObject cameraB;
    public UnityEngine.GameObject MainCamera;
    public UnityEngine.RaycastHit hit;
    public UnityEngine.Ray ray;
    private UnityEngine.Vector3 moveDirection;
    private bool grounded;
    private bool TownVisited;
    public float RotateSpeed;
    public UnityEngine.Vector3 rDirection;
    /// <summary>
    /// True from the start of a move coroutine until it finishes; Update only rotates while it is
    /// set, and OnGUI ignores direction clicks while it is set.
    /// </summary>
    public bool TryingToMove;
    public bool RdyToGo;

    /// <summary>
    /// Sets starting values for the public tuning fields; RotateSpeed is in degrees per second, so
    /// a 180-degree turn at 100 takes 1.8 s.
    /// </summary>
    public FPSWalker()
    {
        speed = 6f;
        jumpSpeed = 8f;
        gravity = 20f;
        moveDirection = UnityEngine.Vector3.zero;
        grounded = false;
        RotateSpeed = 100;
    }

    /// <summary>
    /// Cooldown seconds left before the next move, shared by every instance; starting below zero
    /// means goGo stays true and the first move is allowed at once.
    /// </summary>
    public static float timeGo = -0.1f;
    /// <summary>
    /// Unit for the move cooldown; each step sets timeGo to 60 times this, which is 6 seconds at
    /// 0.1.
    /// </summary>
    public static float timeGoConst = 0.1f;
    /// <summary>
    /// Set false by every completed step and back to true by Update once timeGo drops below zero;
    /// OnGUI needs it true to start a move.
    /// </summary>
    public static bool goGo = true;
    /// <summary>
    /// True while on the overworld; PlayerUp clears it when entering battle and BattleEnd sets it
    /// again, and OnGUI draws the travel interface only while it holds.
    /// </summary>
    public static bool travel = true;
    public static bool inTown = false;

    public void Start()
    {
        cameraB.camera.enabled = false;
        MainCamera.camera.enabled = true;
        UnityEngine.Vector3 startPos = transform.position;
        // 200,200 is the centre of the first 400-unit cell, which OnGUI labels -5 / -5.
        startPos.x = 200;
        startPos.z = 200;
        startPos.y = 330;
        transform.position = startPos;
        transform.rotation = UnityEngine.Quaternion.identity;
        transform.rotation = UnityEngine.Quaternion.Euler(new UnityEngine.Vector3(0, 0, 0));
        rDirection = new UnityEngine.Vector3(0, 0, 0);
        TryingToMove = false;
        hod = true;
        TownVisited = false;
        
        // Matches terrains by object name, so renaming them in the scene silently skips these
        // distance settings.
        foreach (UnityEngine.Terrain x in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Terrain)))
        {
            if (x.name == "Island")
            {
                x.treeDistance = 10000;
            }
            if (x.name == "Terrain")
            {
                x.basemapDistance = 4000;
            }
        }
    }

    public void FixedUpdate()
    {
    }

    public void OnDrawGizmos()
    {
        UnityEngine.Gizmos.color = UnityEngine.Color.red;
        // Draws an editor-only grid at the travel height y=330 with lines every 400 units from 0
        // to 4400, matching the step size of the move coroutines. Each inner pass redraws the full
        // line from its start point, so lines overlap rather than forming separate segments.
        for (int i = 0; i < 12; i++)
        {
            for (int j = 0; j < 12; j++)
            {
                UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(i*400, 330, j*400), new UnityEngine.Vector3(i*400, 330, 4400));
                UnityEngine.Gizmos.DrawLine(new UnityEngine.Vector3(i*400, 330, j*400), new UnityEngine.Vector3(4400, 330, j*400));
                
            }
        }
    }

    public void BattleEnd(bool HaveWon)
    {
        // Reverses the switch PlayerUp makes: overworld camera on, battle camera off, sun back on,
        // and travel mode restored.
        cameraB.camera.enabled = false;
        MainCamera.camera.enabled = true;
        UnityEngine.GameObject.Find("Sun").GetComponent<UnityEngine.Light>().enabled = true;
        travel = true;
        TryingToMove = false;
        foreach (UnityEngine.Terrain x in UnityEngine.Object.FindObjectsOfType(typeof(UnityEngine.Terrain)))
        {
            if (x.name == "Island" || x.name == "Terrain")
            {
                x.enabled = true;
            }
        }
        // A loss sends the player to the town cell centre (2200,2200) if it was ever entered,
        // otherwise to the start cell; a win returns them to the pose saved when the battle began.
        if (HaveWon == false)
        {
            if (TownVisited == true)
            {
                transform.position = new UnityEngine.Vector3(2200, 330, 2200);
                transform.eulerAngles = new UnityEngine.Vector3(0, 100, 0);
            }
            else
            {
                transform.position = new UnityEngine.Vector3(200, 330, 200);
                transform.eulerAngles = new UnityEngine.Vector3(0, 0, 0);
            }
        }
        else
        {
            transform.position = pTravel;
            transform.eulerAngles = rTravel;
        }
    }

    public void Update()
    {
        // Counts the shared cooldown down each frame; once it goes negative it is clamped to -0.1
        // so it stays below zero and the HUD timer stays hidden.
        FPSWalker.timeGo -= UnityEngine.Time.deltaTime;
        if (FPSWalker.timeGo < 0)
        {
            FPSWalker.goGo = true;
            FPSWalker.timeGo = -0.1f;
        }
        // Turning happens only here, at RotateSpeed degrees per second, while a move coroutine
        // polls for the yaw to arrive.
        if (TryingToMove == true)
        {

            transform.localEulerAngles = new UnityEngine.Vector3(0, this.TurnTowards(transform.localEulerAngles.y, rDirection.y, RotateSpeed * UnityEngine.Time.deltaTime), 0);
        }
    }

    public void PlayerUp()
    {
        // Battles start only in the corner region with both coordinates above 3200; anywhere else
        // this call changes nothing.
        if ((transform.position.x > 3200) && (transform.position.z > 3200))
        {
            
            cameraB.camera.enabled = true;
            MainCamera.camera.enabled = false;
            UnityEngine.GameObject.Find("Sun").GetComponent<UnityEngine.Light>().enabled = false;
            travel = false;

            // Saved before the player is moved away so BattleEnd can return them here after a win.
            pTravel = new UnityEngine.Vector3(transform.position.x, transform.position.y, transform.position.z);
            rTravel = new UnityEngine.Vector3(transform.rotation.eulerAngles.x, transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);

            // Chooses a battle map from the cell: e.g. x=4200, z=3800 takes the x>4000 branch,
            // fails z>4000, passes z>3600 and gives variant 2, while x=3400 gives 1 whatever z is.
            int MapVariant = -1;
            if (transform.position.x >= 3200 && transform.position.x < 3600) MapVariant = 1;
            if (transform.position.x >= 3600 && transform.position.x < 4000)
                if (transform.position.z > 3600) MapVariant = 2; else MapVariant = 1;

            if (transform.position.x > 4000)
                if (transform.position.z > 4000) MapVariant = 3;
                else if (transform.position.z > 3600) MapVariant = 2; else MapVariant = 1;                
                
            // Parks the player at a fixed spot below the overworld height while the battle camera
            // is in use.
            UnityEngine.Vector3 battlePos = transform.position;
            battlePos.x = 41;
            battlePos.z = 51;
            battlePos.y = -200;
            transform.position = battlePos;
           
            // The chosen variant reaches the battle map through a message to the object named
            // LocalMapPicker, so that object must exist in the scene.
            UnityEngine.GameObject.Find("LocalMapPicker").GetComponent("LocalMapPicker").SendMessage("PickMap", MapVariant);

        }
    }

    public System.Collections.IEnumerator MoveInNWDirection()
    {
            // Mouse look is switched off before turning so it does not fight the rotation Update
            // applies; it is switched back on at the end whether or not a step happened.
            SendMessage("DisableMouseLook");
            TryingToMove = true;

        // Polls every 0.2 s until the yaw is within half a degree of the target; TurnTowards
        // returns the target exactly on its last step, so this ends once Update has finished
        // turning.
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y - rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            // A short pause after turning, before the forward ray is cast.
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
       
        // The step happens only if nothing lies within 600 units straight ahead, which is more
        // than the 400-unit step.
        if (!(UnityEngine.Physics.Raycast(transform.position, fwd, out hit, 600)))
        {
            // Bounds keep the player on the grid: x must stay above 400 and z below 4200, so a
            // north-west step from x=600, z=3800 lands at x=200, z=4200.
            if ((transform.position.x > 400) && (transform.position.z < 4200))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.x -= 400;
                tempPos.z += 400;
                transform.position = tempPos;

                // Starts the 6-second cooldown and checks for a battle only after an actual step;
                // a blocked move skips both.
                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
                PlayerUp();
            }
        }
        
            TryingToMove = false;
            SendMessage("EnableMouseLook");
    }
    
    public System.Collections.IEnumerator MoveInWDirection()
    {
            SendMessage("DisableMouseLook");
            TryingToMove = true;
            
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y - rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
        
        // Same turn-wait-raycast sequence as the other directions; only the bounds test and the
        // offset differ.
        if (!(UnityEngine.Physics.Raycast(transform.position, fwd, out hit, 600)))
        {
            // Steps 400 units toward lower x only while x is above 400, so x never goes below 200
            // from a cell centre.
            if ((transform.position.x > 400))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.x -= 400;
                transform.position = tempPos;

                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
                PlayerUp();
            }
        }
        
            TryingToMove = false;
            SendMessage("EnableMouseLook");
        
    }

    public System.Collections.IEnumerator MoveInSWDirection()
    {
            SendMessage("DisableMouseLook");
            TryingToMove = true;
            
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y - rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
        
        if (!(UnityEngine.Physics.Raycast(transform.position, fwd, out hit, 600)))
        {
            // Both coordinates must exceed 400 so neither drops below the first cell centre.
            if ((transform.position.x > 400) && (transform.position.z > 400))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.x -= 400;
                tempPos.z -= 400;
                transform.position = tempPos;

                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
                PlayerUp();
            }
        }
        
            TryingToMove = false;
            SendMessage("EnableMouseLook");
        
    }

    public System.Collections.IEnumerator MoveInNDirection()
    {
            SendMessage("DisableMouseLook");
            TryingToMove = true;
            
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y - rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
        
        if (!(UnityEngine.Physics.Raycast(transform.position, fwd, out hit, 600)))
        {
            // North changes only z; at z=4200 or above the step is refused.
            if ((transform.position.z < 4200))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.z += 400;
                transform.position = tempPos;
              
                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
               PlayerUp();
            } 
        }
        
            TryingToMove = false;
            SendMessage("EnableMouseLook");
        
    }

    public System.Collections.IEnumerator MoveInSDirection()
    {
            SendMessage("DisableMouseLook");
            TryingToMove = true;
            
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y - rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
        
        if (!(UnityEngine.Physics.Raycast(transform.position, fwd, out hit, 600)))
        {
            // South is refused at z=400 or below, the lowest cell row.
            if ((transform.position.z > 400))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.z -= 400;
                transform.position = tempPos;

                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
                PlayerUp();
            }
        }
        
            TryingToMove = false;
            SendMessage("EnableMouseLook");
        
    }

    public System.Collections.IEnumerator MoveInNEDirection()
    {
            SendMessage("DisableMouseLook");
            TryingToMove = true;
            
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y - rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
        
        if (!(UnityEngine.Physics.Raycast(transform.position, fwd, out hit, 600)))
        {
            // North-east needs room on both axes: x and z must each be below 4200.
            if ((transform.position.x < 4200) && (transform.position.z < 4200))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.x += 400;
                tempPos.z += 400;
                transform.position = tempPos;

                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
                PlayerUp();
            }
        }
       
            
            TryingToMove = false;
            SendMessage("EnableMouseLook");
        
    }

    public System.Collections.IEnumerator MoveInEDirection()
    {
        
            SendMessage("DisableMouseLook");
            TryingToMove = true;
            
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y-rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
       
        if (!(UnityEngine.Physics.Raycast (transform.position, fwd, out hit, 600)))
        {
            // East is refused at x=4200 or above, the last column.
            if ((transform.position.x < 4200))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.x += 400;
                transform.position = tempPos;

                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
                PlayerUp();
            }
        }
        
            
            TryingToMove = false;
            SendMessage("EnableMouseLook");
        
    }

    public System.Collections.IEnumerator MoveInSEDirection()
    {
            SendMessage("DisableMouseLook");
            TryingToMove = true;
            
        while (UnityEngine.Mathf.Abs(transform.eulerAngles.y - rDirection.y) > 0.5)
        {
            yield return new UnityEngine.WaitForSeconds(0.2f);
        }
            yield return new UnityEngine.WaitForSeconds(0.3f);
            UnityEngine.Vector3 fwd = transform.TransformDirection(UnityEngine.Vector3.forward);
        
        if (!(UnityEngine.Physics.Raycast(transform.position, fwd, out hit, 600)))
        {
            // South-east needs x below 4200 and z above 400.
            if ((transform.position.x < 4200) && (transform.position.z > 400))
            {
                UnityEngine.Vector3 tempPos = transform.position;
                tempPos.x += 400;
                tempPos.z -= 400;
                transform.position = tempPos;

                FPSWalker.timeGo = 60 * FPSWalker.timeGoConst;
                FPSWalker.goGo = false;
                PlayerUp();
            }
            
        }
        
            
            TryingToMove = false;
            SendMessage("EnableMouseLook");
        
    }
    
    /// <summary>
    /// Moves an angle in degrees toward a target by at most maxDegreesDelta along the shorter way
    /// round, and returns the target exactly once it is within one step.
    /// </summary>
    public float TurnTowards(float current, float target, float maxDegreesDelta)
    {
        // Wraps the raw difference into [-180,180): current 350, target 10 gives 10-350+180 =
        // -160, wrapped to 200, minus 180 = 20, so it turns +20 rather than -340.
        float delta = UnityEngine.Mathf.Repeat(target - current + 180, 360) - 180;

        float step = maxDegreesDelta * UnityEngine.Mathf.Sign(delta);
        // Snapping to the target here is what lets the coroutines' half-degree test end instead of
        // the angle stepping past its goal.
        if (UnityEngine.Mathf.Abs(step) > UnityEngine.Mathf.Abs(delta)) return target;

        return current + step;
    }
    
    public void OnGUI()
    {
        string xText;
        string zText;

        // Turns a world coordinate into a cell label centred on the town: x=2200 gives
        // (2000/400)-5 = 0, x=200 gives -5; the int cast truncates toward zero.
        int cellX = (int) (((transform.position.x - 200) / 400) - 5);
        int cellZ = (int) (((transform.position.z - 200) / 400) - 5);
        
        // Non-negative numbers get a leading space so they take the same width as a minus sign and
        // the label does not shift.
        if (cellX > -1) xText = " " + cellX; else xText = cellX.ToString();
        if (cellZ > -1) zText = " " + cellZ; else zText = cellZ.ToString();

        string cellLabel = "  " + xText + " / " + zText;
        
        if (travel)
        {
            
            // Rotates GUI drawing by the negative yaw around (284,76), the centre of the 128x128
            // compass rect at (220,12), so the dial turns against the player's heading.
            UnityEngine.GUIUtility.RotateAroundPivot(transform.eulerAngles.y * -1, new UnityEngine.Vector2(284, 76));
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(220, 12, 128, 128), kompas);
            // Undoes the rotation so the overlay and all later controls draw upright.
            UnityEngine.GUIUtility.RotateAroundPivot(transform.eulerAngles.y, new UnityEngine.Vector2(284, 76));
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(220, 12, 128, 128), kompasSt);

            UnityEngine.GUI.Box(new UnityEngine.Rect(10, 140, 64, 40), string.Empty);
            // The countdown shows only while the cooldown is running.
            if (timeGo > 0) UnityEngine.GUI.Label(new UnityEngine.Rect(20, 140, 100, 30), "   " + timeGo.ToString("f2"));
            UnityEngine.GUI.Label(new UnityEngine.Rect(20, 160, 100, 30), cellLabel);

            UnityEngine.GUI.Box(new UnityEngine.Rect(10, 10, 186, 120), "Travel");

            // The button is drawn every frame; a click is ignored if the cooldown is running or a
            // move is already under way.
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(20, 32, 54, 28), "N-W") && (goGo) && (TryingToMove == false))
            {
                // Yaw values use Unity's y rotation with north at 0 and east at 90, matching the
                // axis each coroutine steps along.
                rDirection = new UnityEngine.Vector3(0, 315, 0);
            StartCoroutine("MoveInNWDirection");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(20, 62, 54, 28), "West") && (goGo) && (TryingToMove == false))
            {
                rDirection = new UnityEngine.Vector3(0, 270, 0);
            StartCoroutine("MoveInWDirection");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(20, 92, 54, 28), "S-W") && (goGo) && (TryingToMove == false))
            {
                rDirection = new UnityEngine.Vector3(0, 225, 0);
                StartCoroutine("MoveInSWDirection");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(76, 32, 54, 28), "North") && (goGo) && (TryingToMove == false))
            {
                rDirection = new UnityEngine.Vector3(0, 0, 0);
                StartCoroutine("MoveInNDirection");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(76, 92, 54, 28), "South") && (goGo) && (TryingToMove == false))
            {
                rDirection = new UnityEngine.Vector3(0, 180, 0);
                StartCoroutine("MoveInSDirection");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(132, 32, 54, 28), "N-E") && (goGo) && (TryingToMove == false))
            {
                rDirection = new UnityEngine.Vector3(0, 45, 0);
                StartCoroutine("MoveInNEDirection");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(132, 62, 54, 28), "East") && (goGo) && (TryingToMove == false))
            {
                rDirection = new UnityEngine.Vector3(0, 90, 0);
                StartCoroutine("MoveInEDirection");
            }
            if (UnityEngine.GUI.Button(new UnityEngine.Rect(132, 92, 54, 28), "S-E") && (goGo) && (TryingToMove == false))
            {
                rDirection = new UnityEngine.Vector3(0, 135, 0);
                StartCoroutine("MoveInSEDirection");
            }

            
            // The town is the open box 2000 to 2400 on x and z, i.e. the cell labelled 0 / 0;
            // entering it sets the flag BattleEnd uses to pick where a lost battle sends the
            // player.
            if ((transform.position.x > 2000) && (transform.position.z > 2000) && (transform.position.x < 2400) && (transform.position.z < 2400))
            {
                inTown = true;
                if (TownVisited == false) TownVisited = true;
                
                // The camera sits at 335 inside the town and 380 outside it, and is reset every
                // GUI pass while travelling.
                UnityEngine.Vector3 camPos = MainCamera.camera.transform.position;
                camPos.y = 335;
                MainCamera.camera.transform.position = camPos;
                
                if (UnityEngine.GUI.Button(new UnityEngine.Rect(10, 190, 64, 33), "Bank"))
                {
                }
                if (UnityEngine.GUI.Button(new UnityEngine.Rect(10, 225, 64, 33), "Shop"))
                {
                }
                if (UnityEngine.GUI.Button(new UnityEngine.Rect(10, 260, 64, 33), "Hospital"))
                {
                }
                if (UnityEngine.GUI.Button(new UnityEngine.Rect(10, 295, 64, 33), "Museum"))
                {
                }
            }
            else
            {
                inTown = false;
                UnityEngine.Vector3 camPos = MainCamera.camera.transform.position;
                camPos.y = 380;
                MainCamera.camera.transform.position = camPos;
            }
        }
        

    }
}
