/*
 * Runs a top-down NavMesh demo in which the player tank is AI-driven and steered by the mouse.
 * Start spawns random enemies at Respawn-tagged objects and a navmesh player tank, then raises the
 * camera to height 80 looking straight down. Each frame the camera follows the tank in X and Z
 * while keeping its height. A left click either picks an aim target or sets a move point; a right
 * click asks the manager for a checked spawn, and SafeSpawnCallBack creates that tank only if the
 * spot is clear. Tank events go through CallBackFunc into a 20-slot message ring shown in OnGUI.
 */
using UnityEngine;

[System.Serializable]
public class TKD_NavMeshDemo : MonoBehaviour 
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
	public string[] msgRingBuffer; 
	public int msgIdx; 

	
	// Callback function
	public virtual void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param)
	{
		// param is split on ';'; only OnGetItem reads a token, and a missing or non-numeric second
		// token throws.
		string[] paramToken = param.Split(";"[0] );
		TK_ItemCtl itemObj = null;
		TK_TankCtl targetTank = null;
		
		PutMsg ( Time.time + " Event : " + eid + " from " + tkCtl.tankID) ;
		switch(eid)
		{
		case TK_EVENT.OnHello : 
			tkCtl.SetFlowText (tkCtl.currentArmor + "/" + tkCtl.maxArmor);
			break;
		case TK_EVENT.OnCollision : 
			break;		
		case TK_EVENT.OnReadyToFire :
			break;		
		case TK_EVENT.OnOutOfGas :       // not this event.. this event is for only AI
			break;		
		case TK_EVENT.OnMoveDone :       // not this event.. this event is for only AI (UnNavmesh)
			break; 
		case TK_EVENT.OnHit : 
			tkCtl.SetFlowText (tkCtl.currentArmor + "/" + tkCtl.maxArmor);
			PutMsg ( param  );
			
			break;		
		case TK_EVENT.OnOutOfAmmo: 
			break;
		case TK_EVENT.OnGetItem: 
			upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") + System.Int32.Parse( paramToken[1] ));
			
			break;
		case TK_EVENT.OnDetectTank :
			targetTank = (TK_TankCtl)go.GetComponent(typeof(TK_TankCtl));
			if (targetTank && tkCtl.teamID != targetTank.teamID)
			{
				tkCtl.aimTarget = go.transform;	
				
				// Besides aiming, the detecting tank's move target is reset to its own current
				// position.
				tkCtl.SetMoveTarget (tkCtl.transform.position);
			}						
			break;
		case TK_EVENT.OnDetectItem :
			itemObj = (TK_ItemCtl)go.GetComponent(typeof(TK_ItemCtl));
			if (itemObj && !itemObj.target)
				itemObj.target = tkCtl.transform;
			break;
		case TK_EVENT.OnBye :
			
			// For an enemy death, an item is dropped 3 units above the wreck carrying its gold,
			// and the player's aim is cleared if it was pointing at that tank.
			if (tkCtl != myTankCtl)
			{
				//spawn item
				
				itemObj = (TK_ItemCtl)((GameObject)Instantiate(itemPrefab,
				                                              new Vector3(tkCtl.transform.position.x, tkCtl.transform.position.y + 3 ,tkCtl.transform.position.z),
				                                              tkCtl.transform.rotation)).GetComponent(typeof(TK_ItemCtl));
				itemObj.gold = tkCtl.gold;
				// remove destroyed tank
				if (tkCtl.transform == myTankCtl.aimTarget) myTankCtl.aimTarget = null;
			}
			else
			{
				Debug.Log ("Game Over...");
			}
			
			break;
		default : 
			Debug.Log ("Bad EventID : " + eid + " From " + tkCtl.tankID  );
			break;
		}
		
	}
	
	// Use this for initialization
	public virtual void Start () 
	{
		
		tankMngObj = ( TK_Manager ) GameObject.Find("TankKitManager" ).GetComponent(typeof(TK_Manager)) ;    
		
		msgRingBuffer = new string[20]; //	msg Ring Buffer
		msgIdx = 0; //	index of messageBuffer
		
		myTankID = PlayerPrefs.GetString("myTankID"); 
		// Falls back to TANK0 when no saved choice exists.
		if (myTankID == string.Empty) myTankID = "TANK0";
		
		tmpTankInfoObj = tankMngObj.GetTankInfoByID (myTankID);
		upgradeInfo = new UserUpgradeInfo ();
		upgradeInfo.LoadUpgradeInfo ();
		
		
		
		//Spawn Enemy Tank
		GameObject[]	respawnGO = null;
		respawnGO = GameObject.FindGameObjectsWithTag ("Respawn");
		foreach (GameObject go in respawnGO)
		{
			TK_TankCtl tankCtl2 = null;
			
			// SpawnTank ( FilePath, TeamID, TankInfoID, Position, Rotation);
			tankCtl2 =  tankMngObj.SpawnTank("EnemyTank", "Enemy",  "TANK" + Random.Range(0, 12),
			                                 go.transform.position, go.transform.rotation);
			tankCtl2.autoFireFlag = true; // AI mode 		
			tankCtl2.CallBackFunction = this.CallBackFunc; 	// callback function handler
		}
		
		//space player tank
		// SpawnTank ( FilePath, TeamID, TankInfoID, Position, Rotation);
		myTankCtl =  tankMngObj.SpawnTank("PlayerTank", "Player", myTankID,
		                                  new Vector3(0,0,0), Quaternion.identity	);		
		myTankCtl.CallBackFunction = this.CallBackFunc; 	// callback function handler
		// The player tank runs in AI mode with navmesh movement, so it travels to the targets set
		// by clicks rather than being driven by gear input.
		myTankCtl.autoFireFlag = true; // AI mode 
		myTankCtl.navMeshOn		= true;
		
		
		// apply upgrade info
		tankMngObj.ApplyUpgradeInfo (upgradeInfo, myTankCtl			 );
		
		
		
		currentCamera = Camera.main;		
		//전체를 볼 수 있도록 카메라 위치 조절
		Vector3 camPos = currentCamera.transform.position;
		// Height 80 with a 90° pitch gives a straight-down view of the map; Update keeps this
		// height while following the tank.
		camPos.y = 80;
		currentCamera.transform.position = camPos;
		Vector3 camAngles = currentCamera.transform.eulerAngles;
		camAngles.x = 90;
		currentCamera.transform.eulerAngles = camAngles;
		currentCamera.fov = 70;
		
		//시야 확인용
		lineRenderer = (LineRenderer)gameObject.AddComponent(typeof(LineRenderer));
		lineRenderer.material = new Material(Shader.Find("Particles/Additive"));
		lineRenderer.SetColors(Color.yellow, Color.red);
		lineRenderer.SetWidth(0.2F, 0.2F);
		segments = 36;
		// The vertex count is set once here; DrawCircle only rewrites the 37 positions each frame,
		// and sets the count to 0 once the player tank is gone.
		lineRenderer.SetVertexCount(segments + 1);
	}
	
	
	
	public virtual void  DrawCircle()
	{
		
		float x = default(float);
		float y = 4.0F;
		float z = default(float);
		float angle = 10F;
		if (!myTankCtl)		//말그대로 myTankCrtl이 null, false 일때 -> myTankCtl이 없으면...
			lineRenderer.SetVertexCount(0);
		else 				//each frame마다 함 																	
		{
			for (int i = 0; i < (segments + 1); i++) {
				// Starts at 10° and steps 10°, so the last vertex lands on the first and closes
				// the ring around the tank at hawkeyeRadius, 4 units up.
				x = Mathf.Sin (Mathf.Deg2Rad * angle) * myTankCtl.hawkeyeRadius + myTankCtl.transform.position.x;
				y = myTankCtl.transform.position.y + 4.0F;
				z = Mathf.Cos (Mathf.Deg2Rad * angle) * myTankCtl.hawkeyeRadius + myTankCtl.transform.position.z;
				
				lineRenderer.SetPosition (i, new Vector3 (x, y, z));
				angle += (360.0F / segments);				//36개의 꼭짓점
			}
		}
	}
	
	
	// Update is called once per frame
	public virtual void Update () 
	{
		DrawCircle( );
		if (!myTankCtl) return;
		
		// Height is saved first because the next line moves the camera onto the tank's position,
		// including its Y.
		float camHeight = currentCamera.transform.position.y ;
		//	↓↓ 카메라 세로 위치를 탱크 세로위치로
		currentCamera.transform.position = myTankCtl.gameObject.transform.position;
		//	↑↑ 카메라 세로 위치를 탱크 세로위치로
		Vector3 camPos = currentCamera.transform.position;
		camPos.y = camHeight ;  
		currentCamera.transform.position = camPos;
		RaycastHit hit = new RaycastHit();
		Ray ray = new Ray();
		
		
		if (Input.GetMouseButtonDown(0))
		{
			ray = currentCamera.ScreenPointToRay(Input.mousePosition);
			if ( Physics.Raycast(ray, out hit)) 
			{ 		
				// click target 
				if( (TK_TankCtl) hit.collider.gameObject.GetComponent(typeof (TK_TankCtl) ) )
				{
					
					myTankCtl.aimTarget =  hit.collider.gameObject.transform ; // manual aim 
				}
				else
				{
					myTankCtl.SetMoveTarget (hit.point) ;
					// The object named Cube is moved 3 units above the clicked point to mark the
					// destination.
					GameObject.Find("Cube").transform.position = new Vector3(hit.point.x, hit.point.y + 3.0F, hit.point.z);
				}
				
				
				
				
			}
		}
		
		if (Input.GetMouseButtonDown(1))
		{
			ray = currentCamera.ScreenPointToRay(Input.mousePosition);
			if ( Physics.Raycast(ray, out hit)) 
			{ 					
				// The spawn is only requested here; the manager reports back through
				// SafeSpawnCallBack with the same IDs, position and rotation.
				tankMngObj.SpawnTankSafe("EnemyTank","Enemy","TANK4",hit.point, Quaternion.identity, this.SafeSpawnCallBack );
			}
		}
		
		
		// Scrolling back raises the camera one unit per frame and scrolling forward lowers it; the
		// new height then persists through the follow step.
		if (Input.GetAxis("Mouse ScrollWheel") < 0 ) // back
		{
			camPos = currentCamera.transform.position;
			camPos.y += 1;
			currentCamera.transform.position = camPos;
		}
		if (Input.GetAxis("Mouse ScrollWheel") > 0 ) // forward
		{
			camPos = currentCamera.transform.position;
			camPos.y -= 1;
			currentCamera.transform.position = camPos;
			
		}
		
		
		
		
	}
	
	/// <summary>
	/// Spawns the requested tank only when safe is true, puts it in AI mode, routes its events
	/// here, and makes it the player's aim target.
	/// </summary>
	public virtual  void SafeSpawnCallBack(bool safe, string tankID, string teamID, string tankInfoID , Vector3 pos, Quaternion rot)
	{
		if (safe)
		{
			Debug.Log ("spawn tank on that position. It's safe");
			
			TK_TankCtl tankCtl2 = null;			
			tankCtl2 = tankMngObj.SpawnTank(tankID, teamID, tankInfoID, pos, rot);
			tankCtl2.autoFireFlag = true; // AI mode 
			tankCtl2.CallBackFunction = this.CallBackFunc; 	// callback function handler			
			myTankCtl.aimTarget = tankCtl2.gameObject.transform; // manual aim 
		}
		else
		{
			Debug.Log ("Can't spawn that position. It's not safe");
		}
	}
	
	public virtual void OnGUI () 
	{
		// Tank name and stats come from the I18N object: the name is looked up by the tank info's
		// name, and ST2001 is a format string that takes the twelve values below in order.
		GUI.Label  (new Rect( 120,  50, 240, 50), tankMngObj.ip_I18NObj.GetGlobalString(tmpTankInfoObj.name));		
		string outputStr = string.Format (tankMngObj.ip_I18NObj.GetGlobalString ("ST2001")  ,tmpTankInfoObj.maxArmor, 	
		                        upgradeInfo.GetUpgradeValByKey("ARMOR"),        
		                        tmpTankInfoObj.maxSpeed, 					
		                        upgradeInfo.GetUpgradeValByKey("ENGINE") ,//			(current over base -> blue)
		                        tmpTankInfoObj.reloadTime , 
		                        upgradeInfo.GetUpgradeValByKey("RELOAD"),	// minus				(current over base -> blue)
		                        upgradeInfo.GetUpgradeValByKey("SHELL") , 	//					(current over base -> blue)
		                        tmpTankInfoObj.shellCapacity, 
		                        tmpTankInfoObj.resupplyTime,  		                        
		                        tmpTankInfoObj.maxFuel, 
		                        upgradeInfo.GetUpgradeValByKey("FUEL"),						// percentage (current over base -> blue)
		                        tmpTankInfoObj.gold    
		                        );		
		GUI.Label (new Rect ( 120, 70, 840, 50), outputStr);
		
		float reloadTime = myTankCtl.GetReloadTime();

		if ( GUI.Button (new Rect( Screen.width/2 -100, Screen.height - 60, 200, 50), "Back to Menu")	) 
		{
			Application.LoadLevel("Menu");
		}			
		
		// Shows the ring-buffer log built by PutMsg, limited to 4096 characters.
		GUI.TextArea(new Rect(5, 400, 360, 240), displayBuffer, 4096);
	}
	
	
	public virtual  void PutMsg( string msg)
	{
		string outputBuffer = null;
		// When all 20 slots are full, writing wraps to slot 0 and overwrites the oldest message.
		if (msgIdx < msgRingBuffer.Length)
			msgRingBuffer[msgIdx++] = msg;
		else
		{
			msgIdx = 0;
			msgRingBuffer[msgIdx++] = msg;
		}
		
		int i;
		for ( i = 0; i < 14; i++)	// up to 14 lines
		{
			// Right after a write, msgIdx is at least 1, so n is the slot of the newest message.
			int n = msgIdx - 1 >= 0? msgIdx - 1: msgRingBuffer.Length - 1;
			int j = n - i;
			if (j < 0) j += msgRingBuffer.Length;
			if ( string.IsNullOrEmpty(msgRingBuffer[j])) {
				break;
			}
			// Prepending makes the newest message appear last; the walk stops at the first empty
			// slot, so on a fresh buffer only the messages written so far are shown.
			outputBuffer = msgRingBuffer[j]+ "\n"  + outputBuffer;
		}
		displayBuffer = outputBuffer;
		
	}
	
	public void  Main (){}
	
	
	
	
}
