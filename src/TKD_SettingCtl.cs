/*
 * Drives a tank selection and upgrade screen. It spawns one display tank from the kit manager and
 * lets keyboard input drive it. Every frame it turns button flags set on screen3 into tank
 * switches or upgrade purchases, then rewrites all the TextMesh labels. Start builds tankIDarr
 * from the manager's tankInfoTable keys and restores the saved tank ID from PlayerPrefs; Update
 * and GUI_Update rely on tankMngObj, myTankCtl and tankIDarr being set by it. Upgrade levels and
 * the gold balance are read and written through upgradeInfo, whose id is set to the current tank
 * ID. Purchase prices come from the manager's per-upgrade cost arrays.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
[System.Serializable]
public class TKD_SettingCtl : MonoBehaviour
{
	public Screen3 screen3;

	public TextMesh gold;

	public TextMesh nameTank;

	public TextMesh armor;

	public TextMesh armorUp;

	public TextMesh armorCost;

	public TextMesh speed;

	public TextMesh speedUp;

	public TextMesh speedCost;

	public TextMesh reload;

	public TextMesh reloadUp;

	public TextMesh reloadCost;

	public TextMesh shellT;

	public TextMesh shellTCost;

	public TextMesh shellC;

	public TextMesh resuply;

	public TextMesh fuel;

	public TextMesh fuelUp;

	public TextMesh fuelCost;

	public TextMesh goldTank;

	public TextMesh hawkUp;

	public TextMesh hawkCost;

	public TextMesh magnetUp;

	public TextMesh magnetCost;

	public TextMesh greaseUp;

	public TextMesh greaseCost;

	public TK_Manager tankMngObj;

	public TK_TankCtl myTankCtl;

	public UserUpgradeInfo upgradeInfo;

	/// <summary>
	/// Tank IDs in the enumeration order of tankInfoTable.Keys. SpawnTank reads the ID at myTankIdx
	/// from here, so this must be filled before the first spawn.
	/// </summary>
	public UnityScript.Lang.Array tankIDarr = new UnityScript.Lang.Array();

	/// <summary>
	/// Position of the shown tank in tankIDarr; GUI_Update wraps it around in both directions.
	/// </summary>
	public int myTankIdx;

	public string myTankID;

	/// <summary>
	/// SpawnTank registers this as the tank's CallBackFunction. Its body is empty, so tank events
	/// arrive here and are dropped.
	/// </summary>
	public virtual void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param)
	{
	}

	public virtual void Start()
	{
		// PlayerPrefs.GetInt returns 0 for a missing key, so this branch runs only until START has
		// been stored as 1.
		int init = PlayerPrefs.GetInt("START");
		if (init == 0)
		{
			PlayerPrefs.SetInt("START", 1);
			upgradeInfo.ResetAllData();
		}
		tankMngObj = (TK_Manager)GameObject.Find("TankKitManager").GetComponent(typeof(TK_Manager));
		upgradeInfo = new UserUpgradeInfo();
		myTankID = PlayerPrefs.GetString("myTankID");
		// An empty saved ID means no tank was chosen before, so TANK0 is used and the upgrade data
		// is reset.
		if (myTankID == string.Empty)
		{
			myTankID = "TANK0";
			upgradeInfo.ResetAllData();
		}
		// Setting id before LoadUpgradeInfo ties the loaded upgrade levels to the selected tank.
		upgradeInfo.id = myTankID;
		upgradeInfo.LoadUpgradeInfo();
		int n = 0;
		// Records the position of the saved ID. If no key matches, myTankIdx keeps its previous
		// value, which is 0 unless set in the inspector.
		foreach (object tankID in tankMngObj.tankInfoTable.Keys)
		{
			tankIDarr.Push(tankID.ToString());
			if (myTankID == tankID.ToString())
			{
				myTankIdx = n;
			}
			n++;
		}
		// SpawnTank reads tankIDarr[myTankIdx], so it has to come after the loop. GUI_Update then
		// fills the labels before the first frame.
		SpawnTank();
		GUI_Update();
	}

	public virtual void SpawnTank()
	{
		// DestroyImmediate removes the previous tank at once, so only one display tank exists when
		// the new one spawns in the same frame.
		if (myTankCtl)
		{
			DestroyImmediate(myTankCtl.gameObject);
		}
		myTankID = tankIDarr[myTankIdx].ToString();
		// Saving the ID here makes the next Start reopen on the tank shown last.
		PlayerPrefs.SetString("myTankID", myTankID);
		// Spawns at the world origin, rotated 230 degrees about the world up axis.
		myTankCtl = tankMngObj.SpawnTank("DemoTank", "Demo", tankIDarr[myTankIdx].ToString(), new Vector3(0f, 0f, 0f), Quaternion.AngleAxis(230f, Vector3.up));
		myTankCtl.CallBackFunction = CallBackFunc;
		myTankCtl.reloadTime = 1;
		// With auto fire off, the tank fires only through the Space check in Update.
		myTankCtl.autoFireFlag = false;
	}

	public virtual void Update()
	{
		// GetKey is true on every frame a key is held, so fire, drive and aim act continuously. W
		// and S set gear 1 or -1, and the gear goes back to 0 when neither is held. The A/D and
		// arrow pairs make no call when neither key of the pair is held.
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
		// Labels are rebuilt every frame, and this call is also where screen3's button flags get
		// handled.
		GUI_Update();
	}

	public virtual void GUI_Update()
	{
		// tInfo is read here, before any switch below changes myTankID. The base-stat labels use
		// this value for the rest of the call.
		TankInfo tInfo = tankMngObj.GetTankInfoByID(myTankID);
		UpgradeInfo upInfo = null;
		int curUpgValue = 0;
		string upgradeName = null;
		upgradeInfo.id = myTankID;
		// The else-if chain handles one screen3 flag per call and clears it. Any other flag that
		// is set stays true and is handled on a later frame.
		if (screen3.next_Tank)
		{
			myTankIdx++;
			// With 3 IDs, index 2 plus one becomes 3, which is past the last index 2, so it resets
			// to 0.
			if (myTankIdx > tankIDarr.length - 1)
			{
				myTankIdx = 0;
			}
			SpawnTank();
			upgradeInfo.id = myTankID;
			// Loads the upgrade values for the new ID so that purchases and labels use that tank's
			// data.
			upgradeInfo.LoadUpgradeInfo();
			screen3.next_Tank = false;
		}
		else if (screen3.back_Tank)
		{
			myTankIdx--;
			// Going back from index 0 gives -1, which wraps to the last ID (index 2 with 3 IDs).
			if (0 > myTankIdx)
			{
				myTankIdx = tankIDarr.length - 1;
			}
			SpawnTank();
			upgradeInfo.id = myTankID;
			upgradeInfo.LoadUpgradeInfo();
			screen3.back_Tank = false;
		}
		else if (screen3.shell_Tank)
		{
			upgradeName = "SHELL";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			// A purchase needs the level to be below upInfo.max and enough gold for cost[level],
			// which is the price of the next level. For example, at level 2 with cost[2] = 300 and
			// 500 gold, the tank goes to level 3 with 200 gold. If either test fails nothing
			// changes, but the flag is still cleared. The branches below repeat this with other
			// keys.
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				// SHELL passes an empty mark, so its level label is the bare number rather than
				// +n.
				GetUpgradeButton(upgradeName, shellT, shellTCost, string.Empty);
			}
			screen3.shell_Tank = false;
		}
		else if (screen3.reload_Tank)
		{
			upgradeName = "RELOAD";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				GetUpgradeButton(upgradeName, reloadUp, reloadCost, "+");
			}
			screen3.reload_Tank = false;
		}
		else if (screen3.hawk_Tank)
		{
			upgradeName = "HAWKEYE";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				// HAWKEYE, MAGNET and GREASE use GetUpgradeButton1, which writes the level in the
				// (n/10) form.
				GetUpgradeButton1(upgradeName, hawkUp, hawkCost);
			}
			screen3.hawk_Tank = false;
		}
		else if (screen3.speed_Tank)
		{
			upgradeName = "ENGINE";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				GetUpgradeButton(upgradeName, speedUp, speedCost, "+");
			}
			screen3.speed_Tank = false;
		}
		else if (screen3.armor_Tank)
		{
			upgradeName = "ARMOR";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				GetUpgradeButton(upgradeName, armorUp, armorCost, "+");
			}
			screen3.armor_Tank = false;
		}
		else if (screen3.fuel_Tank)
		{
			upgradeName = "FUEL";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				GetUpgradeButton(upgradeName, fuelUp, fuelCost, "+");
			}
			screen3.fuel_Tank = false;
		}
		else if (screen3.magnet_Tank)
		{
			upgradeName = "MAGNET";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				GetUpgradeButton1(upgradeName, magnetUp, magnetCost);
			}
			screen3.magnet_Tank = false;
		}
		else if (screen3.grease_Tank)
		{
			upgradeName = "GREASE";
			upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
			curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
			if (upInfo.max > curUpgValue && upgradeInfo.GetUpgradeValByKey("GOLD") >= upInfo.cost[curUpgValue])
			{
				upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") - upInfo.cost[curUpgValue]);
				curUpgValue++;
				upgradeInfo.SetUpgradeValByKey(upgradeName, curUpgValue);
				GetUpgradeButton1(upgradeName, greaseUp, greaseCost);
			}
			screen3.grease_Tank = false;
		}
		// From here every label is rewritten on each call. The tank name goes through
		// tankMngObj.ip_I18NObj.GetGlobalString, and RuntimeServices.op_Addition joins a prefix
		// with a string or a number.
		nameTank.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, tankMngObj.ip_I18NObj.GetGlobalString(tInfo.name));
		armor.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, tInfo.maxArmor);
		armorUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", upgradeInfo.GetUpgradeValByKey("ARMOR"));
		// Shows max once the level reaches the upgrade's max, otherwise $ plus the price of the
		// next level; ARMOR at level 1 with cost[1] = 200 shows $200. The ternary evaluates only
		// one branch, so cost is not indexed once the level is at or above max.
		armorCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("ARMOR") >= tankMngObj.GetUpgradeInfoByID("ARMOR").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("ARMOR").cost[upgradeInfo.GetUpgradeValByKey("ARMOR")]));
		speed.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, tInfo.maxSpeed);
		speedUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", upgradeInfo.GetUpgradeValByKey("ENGINE"));
		speedCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("ENGINE") >= tankMngObj.GetUpgradeInfoByID("ENGINE").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("ENGINE").cost[upgradeInfo.GetUpgradeValByKey("ENGINE")]));
		reload.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, tInfo.reloadTime);
		reloadUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", upgradeInfo.GetUpgradeValByKey("RELOAD"));
		reloadCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("RELOAD") >= tankMngObj.GetUpgradeInfoByID("RELOAD").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("RELOAD").cost[upgradeInfo.GetUpgradeValByKey("RELOAD")]));
		shellT.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("SHELL"));
		shellTCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("SHELL") >= tankMngObj.GetUpgradeInfoByID("SHELL").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("SHELL").cost[upgradeInfo.GetUpgradeValByKey("SHELL")]));
		shellC.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, tInfo.shellCapacity);
		resuply.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, tInfo.resupplyTime);
		fuel.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, tInfo.maxFuel);
		fuelUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("+", upgradeInfo.GetUpgradeValByKey("FUEL"));
		fuelCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("FUEL") >= tankMngObj.GetUpgradeInfoByID("FUEL").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("FUEL").cost[upgradeInfo.GetUpgradeValByKey("FUEL")]));
		goldTank.text = Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tInfo.gold);
		gold.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("GOLD"));
		// Shows (n/10). The 10 is fixed text, not read from the upgrade's max.
		hawkUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", upgradeInfo.GetUpgradeValByKey("HAWKEYE")), "/10)");
		hawkCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("HAWKEYE") >= tankMngObj.GetUpgradeInfoByID("HAWKEYE").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("HAWKEYE").cost[upgradeInfo.GetUpgradeValByKey("HAWKEYE")]));
		magnetUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", upgradeInfo.GetUpgradeValByKey("MAGNET")), "/10)");
		magnetCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("MAGNET") >= tankMngObj.GetUpgradeInfoByID("MAGNET").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("MAGNET").cost[upgradeInfo.GetUpgradeValByKey("MAGNET")]));
		greaseUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", upgradeInfo.GetUpgradeValByKey("GREASE")), "/10)");
		greaseCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, upgradeInfo.GetUpgradeValByKey("GREASE") >= tankMngObj.GetUpgradeInfoByID("GREASE").max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", tankMngObj.GetUpgradeInfoByID("GREASE").cost[upgradeInfo.GetUpgradeValByKey("GREASE")]));
	}

	/// <summary>
	/// Rebuilds one upgrade's two labels from its current level. The level label is mark plus
	/// level, so + and 3 give +3. The cost label shows the next price or max, by the same rule
	/// GUI_Update uses.
	/// </summary>
	public virtual void GetUpgradeButton(string upgradeName, TextMesh textUp, TextMesh textCost, string mark)
	{
		UpgradeInfo upInfo = null;
		int curUpgValue = 0;
		upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
		curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
		textUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, mark), curUpgValue);
		textCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, curUpgValue >= upInfo.max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", upInfo.cost[curUpgValue]));
	}

	/// <summary>
	/// Same as GetUpgradeButton, except that the level label takes the (n/10) form, so level 4
	/// gives (4/10).
	/// </summary>
	public virtual void GetUpgradeButton1(string upgradeName, TextMesh textUp, TextMesh textCost)
	{
		UpgradeInfo upInfo = null;
		int curUpgValue = 0;
		upInfo = tankMngObj.GetUpgradeInfoByID(upgradeName);
		curUpgValue = upgradeInfo.GetUpgradeValByKey(upgradeName);
		textUp.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(Boo.Lang.Runtime.RuntimeServices.op_Addition("(", curUpgValue), "/10)");
		textCost.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(string.Empty, curUpgValue >= upInfo.max ? "max" : Boo.Lang.Runtime.RuntimeServices.op_Addition("$", upInfo.cost[curUpgValue]));
	}
}
