/*
 * Runs a top-down tank demo. Start spawns an auto-firing enemy tank at every object tagged
 * "Respawn", then the player's tank at the origin, and sends every tank's events to CallBackFunc.
 * Update keeps the camera over the player tank and turns left clicks into aim or move orders. A
 * right click asks for a checked enemy spawn, whose answer comes back through SafeSpawnCallable to
 * SafeSpawnCallBack. PutMsg keeps a 20-slot ring of event messages in displayBuffer, which OnGUI
 * shows below the localized tank stats.
 */
using System;

using UnityEngine;

using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
 
[Serializable]
public class TKD_AutoDCtl : MonoBehaviour
{
public TK_Manager tankMngObj;
public TK_TankCtl myTankCtl;
public String myTankID;
public Camera currentCamera;
public TankInfo tmpTankInfoObj;
public UserUpgradeInfo upgradeInfo;
public GameObject itemPrefab;
public LineRenderer lineRenderer;
/// <summary>
/// Circle resolution for DrawCircle. The line renderer holds segments + 1 points, so the last point
/// lands back on the first and closes the ring.
/// </summary>
public int segments;
public String displayBuffer; 
public String[] msgRingBuffer;
/// <summary>
/// Slot just after the newest message in msgRingBuffer; it wraps to 0 once it reaches the array
/// length.
/// </summary>
public int msgIdx;

/// <summary>
/// Turns the six positional ICallable arguments into a typed SafeSpawnCallBack call; a wrong type
/// or a shorter array throws at the cast or index.
/// </summary>
private sealed class SafeSpawnCallable : ICallable
{
private readonly TKD_AutoDCtl owner;

public SafeSpawnCallable(TKD_AutoDCtl owner) {
this.owner = owner;
}

public object Call(object[] args) {
owner.SafeSpawnCallBack((bool)args[0], (String)args[1], (String)args[2], (String)args[3], (Vector3)args[4], (Quaternion)args[5]);
return null;
}
}

/// <summary>
/// tkCtl is the reporting tank, go is the other object involved, and param is a ';'-separated
/// string that some cases read by field.
/// </summary>
public void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param) {
String[] para = param.Split(";"[0]);
TK_ItemCtl itemObj = null;
TK_TankCtl tankObj = null; 

//for debug
PutMsg(Time.time + " Event : " + eid + " from " + tkCtl.tankID);

switch(eid) {
case TK_EVENT.OnHello : 
tkCtl.SetFlowText(tkCtl.currentArmor + "/" + tkCtl.maxArmor);
break;
case TK_EVENT.OnCollision : 
break;
case TK_EVENT.OnReadyToFire : 
break;
case TK_EVENT.OnOutOfGas : 
break;
case TK_EVENT.OnMoveDone :
break;
case TK_EVENT.OnHit : 
tkCtl.SetFlowText(tkCtl.currentArmor + "/" + tkCtl.maxArmor);
PutMsg(param);
break;
case TK_EVENT.OnOutOfAmmo :
break;
case TK_EVENT.OnGetItem :
// The gold amount is the second field of param, so "x;50" adds 50 to the saved GOLD value.
upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") + UnityBuiltins.parseInt( para[1] ) );
break;
case TK_EVENT.OnDetectTank :
tankObj = go.GetComponent<TK_TankCtl>();
// Only a tank from another team becomes the aim target.
if ( tankObj && tkCtl.teamID != tankObj.teamID ) tkCtl.aimTarget = go.transform;
break;
case TK_EVENT.OnDetectItem :
itemObj = go.GetComponent<TK_ItemCtl>();
// The first tank to detect an item claims it; later detections leave the target as it is.
if ( itemObj && !itemObj.target ) itemObj.target = tkCtl.transform;
break;
case TK_EVENT.OnBye :
if ( tkCtl != myTankCtl ) {
// On OnBye, a non-player tank drops an item 3 units above its position, carrying its gold. The
// player's aim is cleared if it pointed at that tank.
itemObj = ((GameObject)Instantiate(itemPrefab, new Vector3(tkCtl.transform.position.x, tkCtl.transform.position.y+3, tkCtl.transform.position.z), tkCtl.transform.rotation)).GetComponent<TK_ItemCtl>();
itemObj.gold = tkCtl.gold;
if ( tkCtl.transform == myTankCtl.aimTarget ) myTankCtl.aimTarget = null;
}
else {
Debug.Log("Game Over...");
}
break;
default:
Debug.Log("Bad EventID : " + eid + " From " + tkCtl.tankID);
break;
}
}

public void Start () {
// Every spawn below depends on this manager, so this lookup has to come first.
tankMngObj = GameObject.Find("TankKitManager").GetComponent<TK_Manager>();
msgRingBuffer = new String[20];
msgIdx = 0;

myTankID = PlayerPrefs.GetString("myTankID");
// PlayerPrefs returns an empty string for a missing key, so a first run falls back to TANK0.
if ( myTankID == String.Empty ) myTankID = "TANK0";
tmpTankInfoObj = tankMngObj.GetTankInfoByID(myTankID);

upgradeInfo = new UserUpgradeInfo();
upgradeInfo.LoadUpgradeInfo();

GameObject[] respawnObjs = GameObject.FindGameObjectsWithTag("Respawn");
foreach( GameObject respawnObj in respawnObjs) {
// The int overload of Random.Range excludes 12, so enemies use TANK0 through TANK11.
TK_TankCtl tkCtl = tankMngObj.SpawnTank("EnemyTank", "Enemy", "TANK"+UnityEngine.Random.Range(0,12), respawnObj.transform.position, respawnObj.transform.rotation);
tkCtl.autoFireFlag = true;
tkCtl.CallBackFunction = CallBackFunc;
}

myTankCtl = tankMngObj.SpawnTank("PlayerTank", "Player", myTankID, new Vector3(0, 0, 0), Quaternion.identity);
myTankCtl.CallBackFunction = CallBackFunc;
myTankCtl.autoFireFlag = true;

tankMngObj.ApplyUpgradeInfo(upgradeInfo, myTankCtl);

// upstair
currentCamera = Camera.main;
Vector3 camPos = currentCamera.transform.position;
// A height of 22 with a 90-degree pitch looks straight down; Update keeps this height while
// following the tank.
camPos.y = 22;
currentCamera.transform.position = camPos;
Vector3 camAngles = currentCamera.transform.eulerAngles;
camAngles.x = 90;
currentCamera.transform.eulerAngles = camAngles;
currentCamera.fov = 70;

lineRenderer = gameObject.AddComponent<LineRenderer>();
lineRenderer.material = new Material(Shader.Find( "Particles/Additive" ));
lineRenderer.SetColors( Color.yellow, Color.red );
lineRenderer.SetWidth( 0.2f, 0.2f );
segments = 36;
lineRenderer.SetVertexCount( segments + 1 );
}

public void DrawCircle() {
float x = 0;
float y = 4;
float z;
// Starting at 10 degrees and stepping 360/36 = 10, point 36 sits at 370 degrees, the same spot as
// point 0.
float angle = 10;

if ( !myTankCtl ) {
lineRenderer.SetVertexCount(0);
return;
}

for ( int i = 0; i < (segments + 1); i ++) {
x = Mathf.Sin (Mathf.Deg2Rad * angle) * myTankCtl.hawkeyeRadius + myTankCtl.transform.position.x;
y = myTankCtl.transform.position.y + 4;
z = Mathf.Cos (Mathf.Deg2Rad * angle) * myTankCtl.hawkeyeRadius + myTankCtl.transform.position.z;

lineRenderer.SetPosition (i, new Vector3(x,y,z) );
angle += (360f / segments);
}
}

public void Update () {
DrawCircle();

if ( !myTankCtl ) return;

float camHeight = currentCamera.transform.position.y;
// Copying the tank's position and then restoring the saved height makes the camera follow only in
// x and z.
currentCamera.transform.position = myTankCtl.gameObject.transform.position;
Vector3 camPos = currentCamera.transform.position;
camPos.y = camHeight;
currentCamera.transform.position = camPos;

Ray ray;
RaycastHit hit;

if ( Input.GetMouseButtonDown(0) ) {
ray = currentCamera.ScreenPointToRay(Input.mousePosition);
if ( Physics.Raycast( ray, out hit ) ) {
if ( hit.collider.gameObject.GetComponent<TK_TankCtl>() ) {
myTankCtl.aimTarget = hit.collider.gameObject.transform;
}
else {
myTankCtl.SetMoveTarget(hit.point);
// Marks the move target with the scene object named "Cube", raised 3 units above the clicked
// point.
GameObject.Find("Cube").transform.position = new Vector3(hit.point.x, hit.point.y+3, hit.point.z);
}
}
}

if ( Input.GetMouseButtonDown(1) ) {
ray = currentCamera.ScreenPointToRay(Input.mousePosition);
if ( Physics.Raycast( ray, out hit ) )
tankMngObj.SpawnTankSafe("EnemyTank", "Enemy", "TANK4", hit.point, Quaternion.identity, new SafeSpawnCallable(this));
}

// Scrolling down raises the camera one unit in each frame the wheel axis is negative; scrolling up
// lowers it.
if ( Input.GetAxis("Mouse ScrollWheel") < 0 ) {
camPos = currentCamera.transform.position;
camPos.y += 1;
currentCamera.transform.position = camPos;
}
if ( Input.GetAxis("Mouse ScrollWheel") > 0 ) {
camPos = currentCamera.transform.position;
camPos.y -= 1;
currentCamera.transform.position = camPos;
}
}

public void SafeSpawnCallBack(bool safe, String tankID, String teamID, String tankInfoID, Vector3 pos, Quaternion rot) {
if ( safe ) {
Debug.Log("spawn tank on that position. It's safe");
TK_TankCtl tkCtl = tankMngObj.SpawnTank(tankID, teamID, tankInfoID, pos, rot);
tkCtl.autoFireFlag = true;
tkCtl.CallBackFunction = CallBackFunc;
myTankCtl.aimTarget = tkCtl.gameObject.transform;
}
else {
Debug.Log("Can't spawn that position. It's not safe");
}
}

public void OnGUI () {
GUI.Label(new Rect(Screen.width/2-100, 10,200,50), tankMngObj.ip_I18NObj.GetLocalString("ST0000"));
GUI.Label(new Rect(120,50,240,50),tankMngObj.ip_I18NObj.GetGlobalString(tmpTankInfoObj.name)) ;
// The ST2001 pattern gets twelve values in this fixed order, mixing base stats with saved upgrade
// levels. Reordering them changes which placeholder each one fills.
String outputStr = String.Format(tankMngObj.ip_I18NObj.GetGlobalString("ST2001"), tmpTankInfoObj.maxArmor, upgradeInfo.GetUpgradeValByKey("ARMOR"),
tmpTankInfoObj.maxSpeed, upgradeInfo.GetUpgradeValByKey("ENGINE"), tmpTankInfoObj.reloadTime, upgradeInfo.GetUpgradeValByKey("RELOAD"),
upgradeInfo.GetUpgradeValByKey("SHELL"), tmpTankInfoObj.shellCapacity, tmpTankInfoObj.resupplyTime, tmpTankInfoObj.maxFuel,
upgradeInfo.GetUpgradeValByKey("FUEL"),tmpTankInfoObj.gold);
GUI.Label(new Rect(120,70,840,50),outputStr);
GUI.Label(new Rect(120,120,500,50),
String.Format(tankMngObj.ip_I18NObj.GetLocalString("ST0003"), myTankCtl.currentFuel, myTankCtl.maxFuel, myTankCtl.currentShellCount, myTankCtl.shellCapacity));

float reloadTime = myTankCtl.GetReloadTime();
if ( reloadTime == 0 )
GUI.Label(new Rect(120,100,200,50), tankMngObj.ip_I18NObj.GetLocalString("ST0001"));
else
GUI.Label(new Rect(120,100,200,50), String.Format(tankMngObj.ip_I18NObj.GetLocalString("ST0002"), reloadTime));

if (GUI.Button(new Rect(Screen.width/2-100, Screen.height-60,200,50), "Back to Menu"))
Application.LoadLevel("Menu");

GUI.TextArea(new Rect(5,400,360,240), displayBuffer, 4096);
}

public void PutMsg(String msg) {
String outputBuffer = null;
if ( msgIdx < msgRingBuffer.Length ) {
msgRingBuffer[msgIdx++] = msg;
}
else {
msgIdx = 0;
msgRingBuffer[msgIdx++] = msg;
}
// Walks back up to 14 slots from the newest, prepending each, so the oldest shown message comes
// first. A null or empty slot ends the walk. After 3 messages, msgIdx is 3 and slots 2, 1 and 0
// are read. Index -1 then wraps to 19, which is still null, so the walk stops.
for ( int i=0; i < 14; i++ ) {
int idx = msgIdx-1 >=0 ? msgIdx-1 : msgRingBuffer.Length-1;
int ringIdx = idx-i;
if ( ringIdx < 0 ) ringIdx += msgRingBuffer.Length;
if ( String.IsNullOrEmpty(msgRingBuffer[ringIdx]) ) break;
outputBuffer = msgRingBuffer[ringIdx] + "\n" + outputBuffer;
}
displayBuffer = outputBuffer;
}
}
