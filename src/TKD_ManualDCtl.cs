/*
 * Runs a manual-drive tank scene: it spawns AI enemies at every Respawn-tagged object and a player
 * tank at the origin, then drives the player tank each frame from the `control` input. The left
 * stick sets gear and turning through a 0.25 deadzone. The right stick moves an on-screen
 * crosshair, and a ray cast from that crosshair sets where the tank aims. Tank events from every
 * spawned tank come back through CallBackFunc, which logs them into a ring buffer and handles
 * hits, pickups, detection and deaths. Once the player's armor reaches zero, or LateUpdate sees
 * Control.Tank set to 1, a fixed-step timer loads the Setting scene after about 7.3 seconds.
 */
using UnityEngine;

[System.Serializable]
public class TKD_ManualDCtl : MonoBehaviour 
{

    /// <summary>
    /// Input source polled every Update; x1/y1 drive the tank, x2/y2 with signX/signY move the
    /// crosshair, and fire_Tank is a one-shot fire request that Update clears.
    /// </summary>
    public Control control;

    public TextMesh fuel; 
    public TextMesh shell; 
    public TextMesh gold; 
    public TextMesh Text; 

    public Texture2D aim; 

    /// <summary>
    /// Milliseconds banked while the scene is ending; Update drains it in timeStep chunks, so
    /// UpdateLogic's tick rate does not depend on frame rate.
    /// </summary>
    float ellipsedTime;
    float timeStep;
    int t;
    bool quit;
    /// <summary>
    /// Crosshair position in screen pixels with a bottom-left origin, as ScreenPointToRay expects;
    /// OnGUI flips Y for drawing.
    /// </summary>
    float xT;
    float yT;

    public TK_Manager tankMngObj;
    public TK_TankCtl myTankCtl;
    public string myTankID;
    public Camera currentCamera;
    public TankInfo tmpTankInfoObj;
    public UserUpgradeInfo upgradeInfo;
    public GameObject itemPrefab;
    public LineRenderer lineRenderer;
    public int segments;
    /// <summary>
    /// Time.time before which the crosshair raycast is skipped, so aiming updates at most ten times
    /// a second.
    /// </summary>
    public float aimByMouseTick;


    public string displayBuffer;
    /// <summary>
    /// Holds the last 20 messages; msgIdx is the slot the next message will be written to.
    /// </summary>
    public string[] msgRingBuffer; 
    public int msgIdx; 

    public virtual void Awake()
    {
        // One logic tick every 666.67 ms, so UpdateLogic runs 1.5 times per second.
        timeStep = 1000.0F / 1.5F;
        t = 0;
        quit = false;
    }

    // Callback function
    public virtual  void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param)
    {
        // Tokens are separated by ';'; only OnGetItem reads them.
        string[] paramToken = param.Split(";"[0]);
        TK_ItemCtl itemObj = null;
        TK_TankCtl targetTank = null;

        // Every event is logged before it is dispatched, including the ones that do nothing below.
        PutMsg(Time.time + " Event : " + eid + " from " + tkCtl.tankID);
        switch (eid)
        {
            case TK_EVENT.OnHello:
                tkCtl.SetFlowText(tkCtl.currentArmor + "/" + tkCtl.maxArmor);
                break;
            case TK_EVENT.OnCollision:
                break;		
            case TK_EVENT.OnReadyToFire:
                break;		
            case TK_EVENT.OnOutOfGas:       // not this event.. this event is for only AI
                break;		
            case TK_EVENT.OnMoveDone:       // not this event.. this event is for only AI (UnNavmesh)
                break; 
            case TK_EVENT.OnHit:
                tkCtl.SetFlowText(tkCtl.currentArmor + "/" + tkCtl.maxArmor);
                PutMsg(param);

                break;		
            case TK_EVENT.OnOutOfAmmo:
                break;
            case TK_EVENT.OnGetItem:
                // Adds the integer after the first ';' to the saved GOLD value; a param without a
                // second token or with a non-numeric one throws, and gold is left unchanged.
                upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") + System.Int32.Parse(paramToken[1]));

                break;
            case TK_EVENT.OnDetectTank:  // affect to AI in AI folder
                targetTank = (TK_TankCtl)go.GetComponent(typeof(TK_TankCtl));
                // Only a tank from another team becomes the detecting tank's aim target; the last
                // such detection wins.
                if (targetTank && tkCtl.teamID != targetTank.teamID)
                    tkCtl.aimTarget = go.transform;
                break;
            case TK_EVENT.OnDetectItem: // affect to AI but not implemented
                itemObj = (TK_ItemCtl)go.GetComponent(typeof(TK_ItemCtl));
                // The first tank to detect a free item claims it; later detectors leave the target
                // alone.
                if (itemObj && !itemObj.target)
                    itemObj.target = tkCtl.transform;
                break;
            case TK_EVENT.OnBye:

                if (tkCtl != myTankCtl)
                {
                    //spawn item
                    itemObj = (TK_ItemCtl)((GameObject)Instantiate(itemPrefab,
                    new Vector3(tkCtl.transform.position.x, tkCtl.transform.position.y + 3, tkCtl.transform.position.z),
                    tkCtl.transform.rotation)).GetComponent(typeof(TK_ItemCtl));
                    // The dropped item carries the destroyed tank's gold, which OnGetItem later
                    // adds to GOLD.
                    itemObj.gold = tkCtl.gold;
                }
                else
                {
                    Debug.Log("Game Over...");
                }

                break;
            default:
                Debug.Log("Bad EventID : " + eid + " From " + tkCtl.tankID);
                break;
        }

    }

    // Use this for initialization
    public virtual void Start()
    {
        // Crosshair starts horizontally centred and three quarters of the way up the screen.
        xT = Screen.width / 2F;
        yT = Screen.height / 4F * 3;

        tankMngObj = (TK_Manager)GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager));


        msgRingBuffer = new string[20]; //	msg Ring Buffer
        msgIdx = 0; //	index of messageBuffer

        myTankID = PlayerPrefs.GetString("myTankID");
        // Falls back to TANK0 when no tank was chosen and saved earlier.
        if (myTankID == string.Empty) myTankID = "TANK0";

        tmpTankInfoObj = tankMngObj.GetTankInfoByID(myTankID);
        upgradeInfo = new UserUpgradeInfo();
        upgradeInfo.id = myTankID;
        upgradeInfo.LoadUpgradeInfo();


        //Spawn Enemy Tank
        GameObject[] respawnGO = null;
        respawnGO = GameObject.FindGameObjectsWithTag("Respawn");
        foreach (GameObject go in respawnGO)
        {
            TK_TankCtl tankCtl2 = null;

            // SpawnTank ( FilePath, TeamID, TankInfoID, Position, Rotation);
            tankCtl2 = tankMngObj.SpawnTank("EnemyTank", "Enemy", "TANK" + Random.Range(0, 12),
            go.transform.position, go.transform.rotation);
            tankCtl2.autoFireFlag = true; // AI mode 		
            tankCtl2.CallBackFunction = this.CallBackFunc; 	// callback function handler
        }

        //space player tank
        // SpawnTank ( FilePath, TeamID, TankInfoID, Position, Rotation);
        myTankCtl = tankMngObj.SpawnTank("PlayerTank", "Player", myTankID,
            new Vector3(0, 0, 0), Quaternion.identity);
        myTankCtl.CallBackFunction = this.CallBackFunc; 	// callback function handler
        myTankCtl.autoFireFlag = false; // not AI mode 


        //자신의 탱크에 업그레이드 적용
        tankMngObj.ApplyUpgradeInfo(upgradeInfo, myTankCtl);



        currentCamera = Camera.main;
        lineRenderer = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
        lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
        lineRenderer.SetColors(Color.yellow, Color.red);
        lineRenderer.SetWidth(0.2F, 0.2F);
        // 36 segments give 37 vertices, with the last one repeating the first to close the ring.
        segments = 36;

    }


    public virtual  void DrawCircle()
    {

        float x = default(float);
        float y = 4.0F;
        float z = default(float);
        float angle = 10F;
        if (!myTankCtl)
            lineRenderer.SetVertexCount(0);
        else
        {
            lineRenderer.SetVertexCount(segments + 1);
            for (int i = 0; i < (segments + 1); i++)
            {
                // Vertices start at 10° and step 360/36 = 10°, so vertex 36 lands on 370°, the
                // same point as vertex 0, at hawkeyeRadius around the tank and 4 units above it.
                x = Mathf.Sin(Mathf.Deg2Rad * angle) * myTankCtl.hawkeyeRadius + myTankCtl.transform.position.x;
                y = myTankCtl.transform.position.y + 4.0F;
                z = Mathf.Cos(Mathf.Deg2Rad * angle) * myTankCtl.hawkeyeRadius + myTankCtl.transform.position.z;

                lineRenderer.SetPosition(i, new Vector3(x, y, z));
                angle += (360.0F / segments);
            }
        }
    }


    // Update is called once per frame
    public virtual void Update()
    {

        // The detection ring is shown only while the camera is above height 12.
        if (currentCamera.transform.position.y > 12)
            DrawCircle();
        else
            lineRenderer.SetVertexCount(0);

        RaycastHit hit = new RaycastHit();
        Ray ray = new Ray();

        // Everything below needs the player tank, so nothing else runs once it has been destroyed.
        if (!myTankCtl) return;

        // Squaring the stick gives fine control near centre while keeping direction through the
        // sign: x2 = 0.5 moves 1.25 px a frame, x2 = 1 moves 5 px; the result is clamped to the
        // screen.
        xT += control.signX * control.x2 * control.x2 * 5.0F;
        if (xT < 0) xT = 0;
        else if (xT > Screen.width) xT = Screen.width;
        yT += control.signY * control.y2 * control.y2 * 5.0F;
        if (yT < 0) yT = 0;
        else if (yT > Screen.height) yT = Screen.height;

        if (Time.time > aimByMouseTick)
        {
            aimByMouseTick = Time.time + 0.1F;		// 0.1 sec	
            // The ray from the crosshair sets lastAimPosition only when it hits a collider; a miss
            // keeps the old aim point.
            ray = currentCamera.ScreenPointToRay(new Vector3(xT, yT, 0));
            if (Physics.Raycast(ray, out hit))
                myTankCtl.lastAimPosition = hit.point;
        }


        //카메라 세로 위치를 탱크 세로위치로
        currentCamera.transform.position = myTankCtl.gameObject.transform.position;
        //카메라 뒤로 10만큼
        currentCamera.transform.position = currentCamera.transform.position - myTankCtl.gameObject.transform.forward * 10;
        // The camera trails 10 units behind the tank along its forward axis and sits 5 units above
        // it, looking at a point 1 unit above the tank.
        Vector3 camPos = currentCamera.transform.position;
        camPos.y = myTankCtl.gameObject.transform.position.y + 5;
        currentCamera.transform.position = camPos;
        currentCamera.transform.LookAt(myTankCtl.gameObject.transform.position + myTankCtl.gameObject.transform.up * 1);

        if (control.fire_Tank)
        {
            myTankCtl.Fire();
            // Clearing the flag means one press fires one shot, even if Fire is refused while
            // reloading.
            control.fire_Tank = false;
        }

        // 전진 후진 정지
        if (0.25F < control.y1)
            myTankCtl.SetGear(1);
        else if (control.y1 < -0.25F)
            myTankCtl.SetGear(-1);
        else
            myTankCtl.SetGear(0);



        // 좌우회전
        if (control.x1 < -0.25F)
            myTankCtl.BodyRotateByDirection(-1);
        else if (0.25F < control.x1)
            myTankCtl.BodyRotateByDirection(1);




        //	↓↓ GUI 갱신
        GUI_Update();


        //퀘스트 관련 코드 임
        if (myTankCtl.currentArmor == 0 || quit)
        {
            // Accumulates in milliseconds to match timeStep; a long frame can run several ticks in
            // one pass of the loop.
            ellipsedTime += Time.deltaTime * 1000;
            while (ellipsedTime >= timeStep)
            {
                ellipsedTime -= timeStep;
                UpdateLogic();
            }
        }
    }



    public virtual  void LateUpdate()
    {

        // Control.Tank == 1 latches quit, and nothing here clears it; any other value is reset to
        // 0.
        if (Control.Tank == 1)
        {
            quit = true;
        }
        else
        {
            Control.Tank = 0;
        }
    }




    public virtual  void UpdateLogic()
    {

        // t starts at 0 and counts up on ten ticks; the eleventh tick sees 10 and loads Setting,
        // about 11 × 0.667 ≈ 7.3 s after the timer starts.
        if (t == 10)
        {
            t = 0;
            Application.LoadLevel("Setting");
        }
        else
        {
            t++;
        }
    }


    public virtual  void GUI_Update()
    {
        int f = 0;
        // Fuel is truncated toward zero for display, so 12.9 shows as 12.
        f = (int)myTankCtl.currentFuel;
        fuel.text = string.Empty + f + "/" + myTankCtl.maxFuel;
        shell.text = string.Empty + myTankCtl.currentShellCount + "/" + myTankCtl.shellCapacity;
        gold.text = string.Empty + this.upgradeInfo.GetUpgradeValByKey("GOLD");

        // Shows the raw crosshair coordinates.
        Text.text = string.Empty + xT + "/" + yT;
    }


    public virtual  void OnGUI()
    {

        // GUI space has its origin at the top-left, so Y is flipped; the 100×100 texture is offset
        // by 50 to centre it on the crosshair.
        GUI.Label(new Rect(xT - 50, Screen.height - yT - 50, 100, 100), aim);

    }

    public virtual  void PutMsg(string msg)
    {
        string outputBuffer = null;
        // After slot 19 is written, the next message wraps to slot 0 and overwrites the oldest.
        if (msgIdx < msgRingBuffer.Length)
            msgRingBuffer[msgIdx++] = msg;
        else
        {
            msgIdx = 0;
            msgRingBuffer[msgIdx++] = msg;
        }

        int i;
        for (i = 0; i < 14; i++)
        {
            // msgIdx is at least 1 after the write, so n is the slot just written, which is the
            // newest message.
            int n = msgIdx - 1 >= 0 ? msgIdx - 1 : msgRingBuffer.Length - 1;
            int j = n - i;
            if (j < 0) j += msgRingBuffer.Length;
            if (string.IsNullOrEmpty(msgRingBuffer[j]))
            {
                break;
            }
            // Walks back from the newest message and prepends each older one, stopping at an empty
            // slot or after 14; after three messages m0..m2 the result is "m0\nm1\nm2\n".
            outputBuffer = msgRingBuffer[j] + "\n" + outputBuffer;
        }
        displayBuffer = outputBuffer;
    }


    public void Main()
    {
    }
}
