/*
 * Spawns a player tank the same way as the basic demo and logs every tank event through
 * CallBackFunc. CallBackFunc is attached to the player tank and to each enemy tank spawned by
 * right-clicking scene geometry. Start must find TankKitManager before Update uses tankMngObj.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[System.Serializable]
public class TKD_Tutorial_2 : MonoBehaviour
{
	public TK_Manager tankMngObj;

	public TK_TankCtl myTankCtl;

	/// <summary>
	/// Maps each TK_EVENT to a Debug.Log line that names the reporting tank. The collision, hit,
	/// item and detection events also name go, the other object, so go must be non-null for those
	/// events. Unlisted IDs fall to the default, which logs the ID and tkCtl.tankID.
	/// </summary>
	public virtual void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param)
	{
		switch (eid)
		{
		case TK_EVENT.OnHello:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnHello : ", tkCtl.gameObject.name));
			break;
		case TK_EVENT.OnCollision:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnCollision : ", tkCtl.gameObject.name), " with gameObject "), go.name));
			break;
		case TK_EVENT.OnReadyToFire:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnReadyToFire : ", tkCtl.gameObject.name));
			break;
		case TK_EVENT.OnOutOfGas:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnOutOfGas : ", tkCtl.gameObject.name));
			break;
		case TK_EVENT.OnMoveDone:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnMoveDone : ", tkCtl.gameObject.name));
			break;
		case TK_EVENT.OnHit:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnHit : ", tkCtl.gameObject.name), " hit by "), go.name));
			break;
		case TK_EVENT.OnOutOfAmmo:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnOutOfAmmo : ", tkCtl.gameObject.name));
			break;
		case TK_EVENT.OnGetItem:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnGetItem : ", tkCtl.gameObject.name), " with item "), go.name));
			break;
		case TK_EVENT.OnDetectTank:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnDetectTank : ", tkCtl.gameObject.name), " with tank "), go.name));
			break;
		case TK_EVENT.OnDetectItem:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnDetectItem : ", tkCtl.gameObject.name), " with item "), go.name));
			break;
		case TK_EVENT.OnBye:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition("Tank OnBye : ", tkCtl.gameObject.name));
			break;
		default:
			Debug.Log(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("Bad EventID : ", eid), " From "), tkCtl.tankID));
			break;
		}
	}

	public virtual void Start()
	{
		tankMngObj = (TK_Manager)GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager));
		myTankCtl = tankMngObj.SpawnTank("PlayerTank", "Player", "TANK0", new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
		myTankCtl.CallBackFunction = CallBackFunc;
		myTankCtl.autoFireFlag = false;
	}

	public virtual void Update()
	{
		if (Input.GetKey(KeyCode.Space))
		{
			myTankCtl.Fire();
		}
		if (Input.GetKey(KeyCode.W))
		{
			myTankCtl.SetGear(1);
		}
		else if (Input.GetKey(KeyCode.S))
		{
			myTankCtl.SetGear(-1);
		}
		else
		{
			// The gear falls back to 0 when neither W nor S is held.
			myTankCtl.SetGear(0);
		}
		if (Input.GetKey(KeyCode.A))
		{
			myTankCtl.BodyRotateByDirection(-1);
		}
		else if (Input.GetKey(KeyCode.D))
		{
			myTankCtl.BodyRotateByDirection(1);
		}
		if (Input.GetKey(KeyCode.LeftArrow))
		{
			myTankCtl.TurnTurret(-1);
		}
		else if (Input.GetKey(KeyCode.RightArrow))
		{
			myTankCtl.TurnTurret(1);
		}
		if (Input.GetKey(KeyCode.UpArrow))
		{
			myTankCtl.MoveGun(-1);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			myTankCtl.MoveGun(1);
		}
		RaycastHit hit = default(RaycastHit);
		Ray ray = default(Ray);
		// GetMouseButtonDown is true only on the frame the right button goes down, so one click
		// spawns at most one tank. It spawns only when the ray from the cursor hits a collider.
		if (Input.GetMouseButtonDown(1))
		{
			ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if (Physics.Raycast(ray, out hit))
			{
				// Random.Range with int arguments excludes the upper bound, so the ID is one of
				// TANK0 through TANK11. The enemy is placed at the hit point with no rotation.
				TK_TankCtl newTank = tankMngObj.SpawnTank("EnemyTank", "Enemy", Boo.Lang.Runtime.RuntimeServices.op_Addition("TANK", UnityEngine.Random.Range(0, 12)), hit.point, Quaternion.identity);
				newTank.CallBackFunction = CallBackFunc;
				// Enemies get the same logging callback and fire automatically, unlike the player
				// tank.
				newTank.autoFireFlag = true;
			}
		}
	}

	public virtual void OnGUI()
	{
		// Centered 200 by 50 button at y 550 that switches to the Menu scene.
		if (GUI.Button(new Rect(Screen.width / 2 - 100, 550f, 200f, 50f), "Goto Menu"))
		{
			Application.LoadLevel("Menu");
		}
	}
}
