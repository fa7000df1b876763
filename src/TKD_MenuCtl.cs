/*
 * Draws a column of seven 200×50 buttons, centred horizontally and spaced 60 px apart starting 150
 * px from the top. Clicking a button loads the scene named in its LoadLevel call, which is not
 * always the button's caption.
 */
using System;
using UnityEngine;

[Serializable]
public class TKD_MenuCtl : MonoBehaviour 
{
	public virtual void OnGUI () 
	{
		// Base offset for the column; each button's Y is this value plus 100, 160, 220 and so on.
		int BtnTopY 	= 50 ;
		
		//Test1 Load SimpleDemo
		if (GUI.Button (new Rect( Screen.width/2 -100, BtnTopY + 100, 200, 50), "Simple Demo")	) 
		{
			Application.LoadLevel("SimpleDemo");
		}	
		
		if (GUI.Button (new Rect( Screen.width/2 -100, BtnTopY + 160, 200, 50), "Auto Dirve")	) 
		{
			Application.LoadLevel("AutoDDemo");
		}	
		
			
		if ( GUI.Button (new Rect( Screen.width/2 -100, BtnTopY + 220, 200, 50), "Manual Drive") ) 
		{
			Application.LoadLevel("ManualDDemo");
		}	
		
			
		if ( GUI.Button (new Rect( Screen.width/2 -100, BtnTopY + 280, 200, 50), "Upgrade & Setting")) 
		{
			Application.LoadLevel("Setting");
		}	
		
		
		if ( GUI.Button (new Rect( Screen.width/2 -100, BtnTopY + 340, 200, 50), "Bypass Demo")) 
		{
			Application.LoadLevel("BypassGuideDemo");
		}	
		
		if ( GUI.Button (new Rect( Screen.width/2 -100, BtnTopY + 400, 200, 50), "Waypoint Demo")) 
		{
			Application.LoadLevel("WaypointGuideDemo");
		}	
		
		if ( GUI.Button (new Rect( Screen.width/2 -100, BtnTopY + 460, 200, 50), "NavMesh Demo")) 
		{
			Application.LoadLevel("NavMeshDemo");
		}			
		
	}


 	public void Main ()
   	{
		
	} 
}
