using System;
using System.Collections.Generic;
using Boo.Lang;
using UnityEngine;

// The answer of SpawnTankSafe: whether the point is safe, with the arguments to spawn the tank.
public delegate void TK_SpawnCallBack(bool safe, string tankID, string teamID, string tankInfoID, Vector3 pos, Quaternion rot);

// The tank kit, a component of the "TankKitManager" object: its tables, its strings, and the tanks
// that it spawns.
[Serializable]
public class TK_Manager : MonoBehaviour
{
	public Dictionary<string, TankInfo> tankInfoTable = TK_Data.tankInfoTable;

	public TK_I18N ip_I18NObj = new TK_I18N();

	// a point is safe to spawn on when no tank stands nearer than this
	public float safeDistance = 6f;

	public virtual TankInfo GetTankInfoByID(string tankInfoID)
	{
		return tankInfoTable[tankInfoID];
	}

	public virtual UpgradeInfo GetUpgradeInfoByID(string upgradeID)
	{
		return TK_Data.upgradeInfoTable[upgradeID];
	}

	// Builds a tank of blank placeholder parts, a body with a turret and its gun, inside one collider.
	public virtual TK_TankCtl SpawnTank(string tankID, string teamID, string tankInfoID, Vector3 pos, Quaternion rot)
	{
		TankInfo tInfo = GetTankInfoByID(tankInfoID);
		GameObject tank = new GameObject(tankID);
		tank.transform.position = pos;
		tank.transform.rotation = rot;
		BoxCollider box = tank.AddComponent<BoxCollider>();
		box.center = new Vector3(0f, 1.25f, 0f);
		box.size = new Vector3(3f, 2.5f, 5f);
		GameObject body = AddPart("Body", tank.transform, new Vector3(0f, 0.5f, 0f));
		GameObject turret = AddPart("Turret", body.transform, new Vector3(0f, 1.5f, 0f));
		TK_TankCtl tkCtl = tank.AddComponent<TK_TankCtl>();
		tkCtl.tankID = tankID;
		tkCtl.teamID = teamID;
		tkCtl.turret = turret.transform;
		tkCtl.gun = AddPart("Gun", turret.transform, new Vector3(0f, 0f, 1f)).transform;
		tkCtl.maxArmor = tkCtl.currentArmor = tInfo.maxArmor;
		tkCtl.maxSpeed = tInfo.maxSpeed;
		tkCtl.reloadTime = tInfo.reloadTime;
		tkCtl.shellCapacity = tkCtl.currentShellCount = tInfo.shellCapacity;
		tkCtl.resupplyTime = tInfo.resupplyTime;
		tkCtl.maxFuel = tkCtl.currentFuel = tInfo.maxFuel;
		tkCtl.gold = tInfo.gold;
		return tkCtl;
	}

	private GameObject AddPart(string partName, Transform parent, Vector3 localPosition)
	{
		GameObject part = new GameObject(partName);
		part.transform.parent = parent;
		part.transform.localPosition = localPosition;
		part.transform.localRotation = Quaternion.identity;
		return part;
	}

	public virtual void SpawnTankSafe(string tankID, string teamID, string tankInfoID, Vector3 pos, Quaternion rot, ICallable callback)
	{
		SpawnTankSafe(tankID, teamID, tankInfoID, pos, rot, (safe, a, b, c, p, r) => callback.Call(new object[] { safe, a, b, c, p, r }));
	}

	// Answers whether pos is safe; the caller spawns the tank from the answer.
	public virtual void SpawnTankSafe(string tankID, string teamID, string tankInfoID, Vector3 pos, Quaternion rot, TK_SpawnCallBack callback)
	{
		bool safe = true;
		foreach (TK_TankCtl tkCtl in FindObjectsOfType(typeof(TK_TankCtl)))
		{
			if (Vector3.Distance(tkCtl.transform.position, pos) < safeDistance)
			{
				safe = false;
			}
		}
		callback(safe, tankID, teamID, tankInfoID, pos, rot);
	}

	// Raises the tank's stats by the levels of its upgrades.
	public virtual void ApplyUpgradeInfo(UserUpgradeInfo upgradeInfo, TK_TankCtl tkCtl)
	{
		tkCtl.maxArmor = tkCtl.currentArmor = tkCtl.maxArmor + upgradeInfo.GetUpgradeValByKey("ARMOR") * 20;
		tkCtl.maxSpeed += upgradeInfo.GetUpgradeValByKey("ENGINE") * 0.5f;
		tkCtl.reloadTime *= 1f - upgradeInfo.GetUpgradeValByKey("RELOAD") * 0.1f;
		tkCtl.shellCapacity = tkCtl.currentShellCount = tkCtl.shellCapacity + upgradeInfo.GetUpgradeValByKey("SHELL") * 2;
		tkCtl.maxFuel = tkCtl.currentFuel = tkCtl.maxFuel * (1f + upgradeInfo.GetUpgradeValByKey("FUEL") * 0.1f);
		tkCtl.hawkeyeRadius += upgradeInfo.GetUpgradeValByKey("HAWKEYE") * 2;
		tkCtl.magnetRadius += upgradeInfo.GetUpgradeValByKey("MAGNET") * 2;
		tkCtl.turnSpeed += upgradeInfo.GetUpgradeValByKey("GREASE") * 6;
	}
}
