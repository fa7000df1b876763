/*
 * Spawns a player tank through the scene's TK_Manager, hooks a shared event handler into it, and
 * then drives it each frame from keyboard and mouse input. Tank events arrive in CallBackFunc,
 * which logs them, refreshes the armor label on hello and hit, and turns the detection of an
 * other-team tank into an aim target. Right-click spawns enemy tanks that report to the same
 * handler. Left-click either aims at a clicked tank or sends the player tank to the clicked ground
 * point.
 */
using System;
using System.Runtime.CompilerServices;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class TKD_Tutorial_3 : MonoBehaviour
{
    public TK_Manager tankMngObj;
    public TK_TankCtl myTankCtl;
    /// <summary>
    /// Every tank spawned here gets this handler, so tkCtl tells which tank raised eid; go is the
    /// other object involved, and param is not read.
    /// </summary>
    public virtual void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param)
    {
        switch (eid)
        {
            case TK_EVENT.OnHello:
                Debug.Log("Tank OnHello : " + tkCtl.gameObject.name);
                // Shows current/max armor over the tank, such as "80/100"; OnHit refreshes it
                // again so the label tracks damage.
                tkCtl.SetFlowText(tkCtl.currentArmor + "/" + tkCtl.maxArmor);
                break;
            case TK_EVENT.OnCollision:
                Debug.Log("Tank OnCollision : " + tkCtl.gameObject.name + " with gameObject " + go.name);
                break;
            case TK_EVENT.OnReadyToFire:
                Debug.Log("Tank OnReadyToFire : " + tkCtl.gameObject.name);
                break;
            case TK_EVENT.OnOutOfGas:
                Debug.Log("Tank OnOutOfGas : " + tkCtl.gameObject.name);
                break;
            case TK_EVENT.OnMoveDone:
                Debug.Log("Tank OnMoveDone : " + tkCtl.gameObject.name);
                break;
            case TK_EVENT.OnHit:
                Debug.Log("Tank OnHit : " + tkCtl.gameObject.name + " hit by " + go.name);
                tkCtl.SetFlowText(tkCtl.currentArmor + "/" + tkCtl.maxArmor);
                break;
            case TK_EVENT.OnOutOfAmmo:
                Debug.Log("Tank OnOutOfAmmo : " + tkCtl.gameObject.name);
                break;
            case TK_EVENT.OnGetItem:
                Debug.Log("Tank OnGetItem : " + tkCtl.gameObject.name + " with item " + go.name);
                break;
            case TK_EVENT.OnDetectTank:
                Debug.Log("Tank OnDetectTank : " + tkCtl.gameObject.name + " with tank " + go.name);
                // Reads the detected object's TK_TankCtl and sets the aim target only when its
                // teamID differs, so allies are seen but never targeted.
                if (tkCtl.teamID != ((TK_TankCtl)go.GetComponent(typeof(TK_TankCtl))).teamID)
                    tkCtl.aimTarget = go.transform;
                break;
            case TK_EVENT.OnDetectItem:
                Debug.Log("Tank OnDetectItem : " + tkCtl.gameObject.name + " with item " + go.name);
                break;
            case TK_EVENT.OnBye:
                Debug.Log("Tank OnBye : " + tkCtl.gameObject.name);
                break;
            default:
                Debug.Log("Bad EventID : " + eid + " From " + tkCtl.tankID);
                break;
        }
    }
    public virtual void Start()
    {
        // Start needs a scene object named TankKitManager that carries a TK_Manager, because every
        // spawn goes through it.
        this.tankMngObj = (TK_Manager)GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager));
        this.myTankCtl = this.tankMngObj.SpawnTank("PlayerTank", "Player", "TANK0", new Vector3(0, 0, 0), Quaternion.Euler(0, 180, 0));
        // Without this assignment the player tank's events would not reach CallBackFunc.
        this.myTankCtl.CallBackFunction = CallBackFunc;
        this.myTankCtl.autoFireFlag = true;
    }
    public virtual void Update()
    {
        if (Input.GetKey(KeyCode.Space))
            myTankCtl.Fire();
        // Gear goes back to 0 on any frame where neither W nor S is held, so the tank stops when
        // the keys are released; W wins if both are held.
        if (Input.GetKey(KeyCode.W))
            myTankCtl.SetGear(1);
        else
            if (Input.GetKey(KeyCode.S))
                myTankCtl.SetGear(-1);
            else
                myTankCtl.SetGear(0);
        // Unlike gear, body rotation, turret and gun calls are made only while a key is held, and
        // nothing resets them.
        if (Input.GetKey(KeyCode.A))
            myTankCtl.BodyRotateByDirection(-1);
        else
            if (Input.GetKey(KeyCode.D))
                myTankCtl.BodyRotateByDirection(1);
        if (Input.GetKey(KeyCode.LeftArrow))
            myTankCtl.TurnTurret(-1);
        else
            if (Input.GetKey(KeyCode.RightArrow))
                myTankCtl.TurnTurret(1);
        if (Input.GetKey(KeyCode.UpArrow))
            myTankCtl.MoveGun(-1);
        else
            if (Input.GetKey(KeyCode.DownArrow))
                myTankCtl.MoveGun(1);
        RaycastHit hit = new RaycastHit();
        Ray ray = new Ray();
        if (Input.GetMouseButtonDown(1))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                // Random.Range with int bounds excludes 12, so the tank info ID is one of TANK0 to
                // TANK11.
                TK_TankCtl newTank = this.tankMngObj.SpawnTank("EnemyTank", "Enemy", "TANK" + UnityEngine.Random.Range(0, 12), hit.point, Quaternion.identity);
                newTank.CallBackFunction = CallBackFunc;
                newTank.autoFireFlag = true;
            }
        }
        if (Input.GetMouseButtonDown(0))
        {
            ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (Physics.Raycast(ray, out hit))
            {
                // A clicked collider that has a TK_TankCtl becomes the aim target; any other hit
                // counts as ground to drive to.
                if (hit.collider.gameObject.GetComponent(typeof(TK_TankCtl)) as TK_TankCtl)
                    myTankCtl.aimTarget = hit.collider.gameObject.transform;
                else
                {
                    myTankCtl.SetMoveTarget(hit.point);
                    // Moves the object named Cube to 3 units above the destination as a marker.
                    GameObject.Find("Cube").transform.position = new Vector3(hit.point.x, hit.point.y + 3, hit.point.z);
                }
            }
        }
    }
}
