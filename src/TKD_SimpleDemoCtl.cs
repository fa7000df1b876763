/*
 * Spawns one player tank with ID TANK0 through the TK_Manager on the TankKitManager object, then
 * drives it from held keys every frame. It also draws a button that loads the Menu scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[System.Serializable]
public class TKD_SimpleDemoCtl : MonoBehaviour
{
	public TK_Manager tankMngObj;

	public TK_TankCtl myTankCtl;

	public virtual void Start()
	{
		tankMngObj = (TK_Manager)GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager));
		myTankCtl = tankMngObj.SpawnTank("PlayerTank", "Player", "TANK0", new Vector3(0f, 0f, 0f), Quaternion.Euler(0f, 180f, 0f));
		// With auto fire off, the tank shoots only while Space is held.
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
			// The gear returns to 0 when neither W nor S is held. The other key pairs make no call
			// when idle.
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
	}

	public virtual void OnGUI()
	{
		// The 200-wide button sits at x = half the screen width minus 100, which centers it, at y
		// 550.
		if (GUI.Button(new Rect(Screen.width / 2 - 100, 550f, 200f, 50f), "Goto Menu"))
		{
			Application.LoadLevel("Menu");
		}
	}
}
