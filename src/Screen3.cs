/*
 * Draws ten buttons on each OnGUI call and sets the matching flag on a click; no flag is cleared
 * here.
 */
using System;
using UnityEngine;

// The buttons of the Upgrade & Setting screen: each sets its flag, which TKD_SettingCtl acts on
// and clears.
[Serializable]
public class Screen3 : MonoBehaviour
{
	public bool next_Tank;

	public bool back_Tank;

	public bool shell_Tank;

	public bool reload_Tank;

	public bool hawk_Tank;

	public bool speed_Tank;

	public bool armor_Tank;

	public bool fuel_Tank;

	public bool magnet_Tank;

	public bool grease_Tank;

	public virtual void OnGUI()
	{
		if (GUI.Button(new Rect(20f, 20f, 100f, 40f), "Back"))
		{
			back_Tank = true;
		}
		// x = Screen.width - 120 leaves the button's right edge 20 px from the screen's: 904 to
		// 1004 at width 1024.
		if (GUI.Button(new Rect(Screen.width - 120, 20f, 100f, 40f), "Next"))
		{
			next_Tank = true;
		}
		// Eight upgrade buttons, 50 px apart from y 100 to 450, labelled with the keys of
		// TK_Data.upgradeInfoTable.
		if (GUI.Button(new Rect(20f, 100f, 120f, 40f), "SHELL"))
		{
			shell_Tank = true;
		}
		if (GUI.Button(new Rect(20f, 150f, 120f, 40f), "RELOAD"))
		{
			reload_Tank = true;
		}
		if (GUI.Button(new Rect(20f, 200f, 120f, 40f), "HAWKEYE"))
		{
			hawk_Tank = true;
		}
		if (GUI.Button(new Rect(20f, 250f, 120f, 40f), "ENGINE"))
		{
			speed_Tank = true;
		}
		if (GUI.Button(new Rect(20f, 300f, 120f, 40f), "ARMOR"))
		{
			armor_Tank = true;
		}
		if (GUI.Button(new Rect(20f, 350f, 120f, 40f), "FUEL"))
		{
			fuel_Tank = true;
		}
		if (GUI.Button(new Rect(20f, 400f, 120f, 40f), "MAGNET"))
		{
			magnet_Tank = true;
		}
		if (GUI.Button(new Rect(20f, 450f, 120f, 40f), "GREASE"))
		{
			grease_Tank = true;
		}
	}
}
