/*
 * Runs a top-down demo round: Start loads the player's chosen tank ID and saved upgrades, spawns
 * an enemy at each Respawn-tagged object, then spawns and upgrades the player tank, with every
 * tank reporting to CallBackFunc. Each frame the camera follows the player tank at a fixed height,
 * a LineRenderer circle marks its hawkeyeRadius, and mouse clicks aim, move or request a safe
 * enemy spawn. Events are written into a 20-slot message ring, and PutMsg rebuilds the text that
 * OnGUI shows next to tank stats and upgrade values. Destroyed enemies drop gold items, and
 * picking one up adds its amount to the GOLD upgrade value.
 */
using System;
using System.Text;
using System.Linq;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TKD_WaypointGuideDemoCtl : MonoBehaviour
{
    public TK_Manager tankMngObj;
    public TK_TankCtl myTankCtl;
    public string myTankID;
    public Camera currentCamera;
    public TankInfo tmpTankInfoObj;
    public UserUpgradeInfo upgradeInfo;
    public GameObject itemPrefab;
    public LineRenderer lineRenderer;
    public int segments;
    public string displayBuffer;
    /// <summary>
    /// Holds the last 20 event messages, overwritten in a circle; entries stay null until first
    /// written, which PutMsg uses to find where history ends.
    /// </summary>
    public string[] msgRingBuffer;
    /// <summary>
    /// Slot the next message goes to; after a write it points one past the newest message.
    /// </summary>
    public int msgIdx;

    /// <summary>
    /// Adapts SafeSpawnCallBack to the ICallable that SpawnTankSafe takes, unpacking args in the
    /// order safe, tankID, teamID, tankInfoID, position, rotation.
    /// </summary>
    private class SafeSpawnCallable : ICallable
    {
        private readonly TKD_WaypointGuideDemoCtl owner;
        public SafeSpawnCallable(TKD_WaypointGuideDemoCtl owner)
        {
            this.owner = owner;
        }
        public object Call(object[] args)
        {
            owner.SafeSpawnCallBack((bool)args[0], (string)args[1], (string)args[2], (string)args[3], (Vector3)args[4], (Quaternion)args[5]);
            return null;
        }
    }

    public virtual void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param)
    {
        // param is split on ';' and only OnGetItem reads it, taking para[1] as the gold amount.
        string[] para = param.Split(';');
        TK_ItemCtl itemObj = null;
        TK_TankCtl tankObj = null;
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
            case TK_EVENT.OnOutOfGas:
                break;
            case TK_EVENT.OnMoveDone:
                break;
            case TK_EVENT.OnHit:
                tkCtl.SetFlowText(tkCtl.currentArmor + "/" + tkCtl.maxArmor);
                PutMsg(param);
                break;
            case TK_EVENT.OnOutOfAmmo:
                break;
            case TK_EVENT.OnGetItem:
                // Adds the picked-up amount to GOLD; with param "x;50" and GOLD at 100, GOLD
                // becomes 150.
                upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") + UnityBuiltins.parseInt(para[1]));
                break;
            case TK_EVENT.OnDetectTank:
                tankObj = (TK_TankCtl)go.GetComponent(typeof(TK_TankCtl));
                if (tankObj && tkCtl.teamID != tankObj.teamID)
                {
                    tkCtl.aimTarget = go.transform;
                    // Setting the move target to the tank's own position stops it so it engages
                    // where it stands.
                    tkCtl.SetMoveTarget(tkCtl.transform.position);
                }
                break;
            case TK_EVENT.OnDetectItem:
                itemObj = (TK_ItemCtl)go.GetComponent(typeof(TK_ItemCtl));
                // Only an item with no target yet is assigned, so the first tank to detect it
                // claims it.
                if (itemObj && !itemObj.target)
                    itemObj.target = tkCtl.transform;
                break;
            case TK_EVENT.OnBye:
                if (tkCtl != this.myTankCtl)
                {
                    // A destroyed enemy leaves an item 3 units above where it died, carrying that
                    // tank's gold.
                    itemObj = (TK_ItemCtl)((GameObject)MonoBehaviour.Instantiate(this.itemPrefab, new Vector3(tkCtl.transform.position.x, tkCtl.transform.position.y + 3, tkCtl.transform.position.z), tkCtl.transform.rotation)).GetComponent(typeof(TK_ItemCtl));
                    itemObj.gold = tkCtl.gold;
                    // Clears the player's aim so it does not stay on a destroyed tank.
                    if (tkCtl.transform == myTankCtl.aimTarget)
                        myTankCtl.aimTarget = null;
                }
                else
                    Debug.Log("Game Over...");
                break;
            default:
                Debug.Log("Bad EventID : " + eid + " From " + tkCtl.tankID);
                break;
        }
    }
    public virtual void Start()
    {
        this.tankMngObj = (TK_Manager)GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager));
        this.msgRingBuffer = new string[20];
        this.msgIdx = 0;
        this.myTankID = PlayerPrefs.GetString("myTankID");
        // With no saved choice in PlayerPrefs, TANK0 is used.
        if (myTankID == string.Empty)
            myTankID = "TANK0";
        tmpTankInfoObj = this.tankMngObj.GetTankInfoByID(this.myTankID);
        this.upgradeInfo = new UserUpgradeInfo();
        this.upgradeInfo.LoadUpgradeInfo();
        GameObject[] respawnObjs = GameObject.FindGameObjectsWithTag("Respawn");
        foreach (GameObject respawnObj in respawnObjs)
        {
            TK_TankCtl tkCtl = this.tankMngObj.SpawnTank("EnemyTank", "Enemy", "TANK" + UnityEngine.Random.Range(0, 12), respawnObj.transform.position, respawnObj.transform.rotation);
            tkCtl.autoFireFlag = true;
            tkCtl.CallBackFunction = CallBackFunc;
        }
        this.myTankCtl = this.tankMngObj.SpawnTank("PlayerTank", "Player", this.myTankID, new Vector3(0, 0, 0), Quaternion.identity);
        this.myTankCtl.CallBackFunction = CallBackFunc;
        this.myTankCtl.autoFireFlag = true;
        // Upgrades are applied only after the player tank exists, since they act on its
        // TK_TankCtl.
        this.tankMngObj.ApplyUpgradeInfo(this.upgradeInfo, this.myTankCtl);
        this.currentCamera = Camera.main;
        Vector3 camPos = this.currentCamera.transform.position;
        // Places the camera 80 units high, pitched 90 degrees to look straight down; Update keeps
        // this height while following.
        camPos.y = 80;
        this.currentCamera.transform.position = camPos;
        Vector3 camAngles = this.currentCamera.transform.eulerAngles;
        camAngles.x = 90;
        this.currentCamera.transform.eulerAngles = camAngles;
        this.currentCamera.fov = 70;
        this.lineRenderer = (LineRenderer)this.gameObject.AddComponent(typeof(LineRenderer));
        this.lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
        this.lineRenderer.SetColors(Color.yellow, Color.red);
        this.lineRenderer.SetWidth(0.2f, 0.2f);
        this.segments = 36;
        // One vertex more than segments lets the last point repeat the first and close the circle.
        this.lineRenderer.SetVertexCount(this.segments + 1);
    }
    public virtual void DrawCircle()
    {
        float x = 0f;
        float y = 4.0f;
        float z = 0f;
        // The angle starts at 10 degrees and steps 360/36 = 10 per vertex, so vertex 36 lands at
        // 370, the same place as vertex 0.
        float angle = 10.0f;
        if (!this.myTankCtl)
            this.lineRenderer.SetVertexCount(0);
        else
        {
            for (int i = 0; i < (this.segments + 1); i++) {
                // A point sits on a circle of hawkeyeRadius around the tank in the x/z plane; with
                // radius 20 at 90 degrees, x is the tank's x plus 20 and z is the tank's z.
                x = Mathf.Sin(Mathf.Deg2Rad * angle) * this.myTankCtl.hawkeyeRadius + this.myTankCtl.transform.position.x;
                y = this.myTankCtl.transform.position.y + 4.0f;
                z = Mathf.Cos(Mathf.Deg2Rad * angle) * this.myTankCtl.hawkeyeRadius + this.myTankCtl.transform.position.z;
                this.lineRenderer.SetPosition(i, new Vector3(x, y, z));
                angle = angle + 360.0f / this.segments;
            }
        }
    }
    public virtual void Update()
    {
        DrawCircle();
        if (!this.myTankCtl)
            return;
        // The camera jumps to the tank and then gets its old height back, so it follows only in x
        // and z.
        float camHeight = this.currentCamera.transform.position.y;
        this.currentCamera.transform.position = this.myTankCtl.gameObject.transform.position;
        Ray ray = new Ray();
        RaycastHit hit = new RaycastHit();
        Vector3 camPos = this.currentCamera.transform.position;
        camPos.y = camHeight;
        this.currentCamera.transform.position = camPos;
        if (Input.GetMouseButtonDown(0))
        {
            ray = currentCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                if (hit.collider.gameObject.GetComponent(typeof(TK_TankCtl)) as TK_TankCtl)
                    myTankCtl.aimTarget = hit.collider.gameObject.transform;
                else
                {
                    myTankCtl.SetMoveTarget(hit.point);
                    GameObject.Find("Cube").transform.position = new Vector3(hit.point.x, hit.point.y + 3, hit.point.z);
                }
            }
        }
        if (Input.GetMouseButtonDown(1))
        {
            ray = currentCamera.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                // The spawn is not immediate: the manager later calls SafeSpawnCallable with the
                // same values, and SafeSpawnCallBack spawns only if the spot is reported safe.
                tankMngObj.SpawnTankSafe("EnemyTank", "Enemy", "TANK4", hit.point, Quaternion.identity, new SafeSpawnCallable(this));
            }
        }
        // Scrolling back raises the camera by 1 and scrolling forward lowers it by 1, with no
        // limit.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            camPos = this.currentCamera.transform.position;
            camPos.y += 1;
            this.currentCamera.transform.position = camPos;
        }
        if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            camPos = this.currentCamera.transform.position;
            camPos.y -= 1;
            this.currentCamera.transform.position = camPos;
        }
    }
    public virtual void SafeSpawnCallBack(bool safe, string tankID, string teamID, string tankInfoID, Vector3 pos, Quaternion rot)
    {
        if (safe)
        {
            Debug.Log("spawn tank on that position. It's safe");
            TK_TankCtl tkCtl = this.tankMngObj.SpawnTank(tankID, teamID, tankInfoID, pos, rot);
            tkCtl.autoFireFlag = true;
            tkCtl.CallBackFunction = CallBackFunc;
            // A safely spawned enemy becomes the player's aim target at once.
            this.myTankCtl.aimTarget = tkCtl.gameObject.transform;
        }
        else
            Debug.Log("Can't spawn that position. It's not safe");
    }
    public virtual void OnGUI()
    {
        GUI.Label(new Rect(120, 50, 240, 50), this.tankMngObj.ip_I18NObj.GetGlobalString(this.tmpTankInfoObj.name));
        // Fills the localized format string under key ST2001 with 12 values mixing base tank stats
        // and their upgrade levels, so its placeholders must match this argument order.
        string outputStr = string.Format(this.tankMngObj.ip_I18NObj.GetGlobalString("ST2001"), this.tmpTankInfoObj.maxArmor, this.upgradeInfo.GetUpgradeValByKey("ARMOR"), this.tmpTankInfoObj.maxSpeed, this.upgradeInfo.GetUpgradeValByKey("ENGINE"), this.tmpTankInfoObj.reloadTime, this.upgradeInfo.GetUpgradeValByKey("RELOAD"), this.upgradeInfo.GetUpgradeValByKey("SHELL"), this.tmpTankInfoObj.shellCapacity, this.tmpTankInfoObj.resupplyTime, this.tmpTankInfoObj.maxFuel, this.upgradeInfo.GetUpgradeValByKey("FUEL"), this.tmpTankInfoObj.gold);
        GUI.Label(new Rect(120, 70, 840, 50), outputStr);
        float reloadTime = myTankCtl.GetReloadTime();
        if (GUI.Button(new Rect(Screen.width / 2 - 100, Screen.height - 60, 200, 50), "Back to Menu"))
            Application.LoadLevel("Menu");
        // Shows the text PutMsg built, capped at 4096 characters.
        GUI.TextArea(new Rect(5, 400, 360, 240), displayBuffer, 4096);
    }
    /// <summary>
    /// Writes msg at msgIdx, going back to slot 0 once all 20 are full, then walks backward from
    /// the newest message over at most 14 entries, prepending each so the newest line ends up at
    /// the bottom. The walk stops at the first empty slot.
    /// </summary>
    public virtual void PutMsg(string msg)
    {
        string outputBuffer = null;
        if (msgIdx < msgRingBuffer.Length)
            msgRingBuffer[msgIdx++] = msg;
        else
        {
            msgIdx = 0;
            msgRingBuffer[msgIdx++] = msg;
        }
        int iter = 0;
        while (iter < 14) {
            // Index of the newest message minus iter, wrapping below 0. After 3 writes msgIdx is
            // 3, so slots 2, 1 and 0 are read, then slot 19 is empty and the walk stops; after a
            // wrap with msgIdx 2, iter 3 gives -2, which becomes 18.
            int ringIdx = (msgIdx - 1 >= 0 ? msgIdx - 1 : msgRingBuffer.Length - 1) - iter;
            if (ringIdx < 0)
                ringIdx += msgRingBuffer.Length;
            if (string.IsNullOrEmpty(msgRingBuffer[ringIdx]))
            {
                break;
            }
            outputBuffer = msgRingBuffer[ringIdx] + "\n" + outputBuffer;
            iter++;
        }
        displayBuffer = outputBuffer;
    }
}
