/*
 * Drives a top-down tank scene from a camera 80 units up. Start spawns auto-firing enemies at
 * every "Respawn" object and the player tank at the origin, and hooks them all to CallBackFunc.
 * Update follows the player and handles clicks: a left click aims or moves, and a right click
 * requests a checked spawn. The spawn result returns through SafeSpawnCallable into
 * SafeSpawnCallBack. PutMsg rebuilds displayBuffer from a message ring each time, and OnGUI draws
 * it next to the tank's stat line.
 */
using System;

using UnityEngine;

using Boo.Lang;
using Boo.Lang.Runtime;
using UnityScript.Lang;
 
[Serializable]
public class TKD_BypassGuideDemoCtl : MonoBehaviour
{
public TK_Manager tankMngObj;
public TK_TankCtl myTankCtl;
public String myTankID;
public Camera currentCamera;
public TankInfo tmpTankInfoObj;
public UserUpgradeInfo upgradeInfo;
public GameObject itemPrefab;
public LineRenderer lineRenderer;
public int segments;
public String displayBuffer; 
/// <summary>
/// Holds the 20 most recent messages, overwritten in order once msgIdx wraps.
/// </summary>
public String[] msgRingBuffer;
public int msgIdx;

private sealed class SafeSpawnCallable : ICallable
{
private readonly TKD_BypassGuideDemoCtl owner;

public SafeSpawnCallable(TKD_BypassGuideDemoCtl owner) {
this.owner = owner;
}

/// <summary>
/// Unboxes the arguments in the order bool, three strings, Vector3, Quaternion; any other order
/// fails the casts.
/// </summary>
public object Call(object[] args) {
owner.SafeSpawnCallBack((bool)args[0], (String)args[1], (String)args[2], (String)args[3], (Vector3)args[4], (Quaternion)args[5]);
return null;
}
}

public void CallBackFunc(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param) {
// Fields are split on ';'. Only OnGetItem reads para[1], so other events do not need a second
// field.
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
upgradeInfo.SetUpgradeValByKey("GOLD", upgradeInfo.GetUpgradeValByKey("GOLD") + UnityBuiltins.parseInt( para[1] ) );
break;
case TK_EVENT.OnDetectTank :
tankObj = go.GetComponent<TK_TankCtl>();
// Same-team detections leave aimTarget unchanged.
if ( tankObj && tkCtl.teamID != tankObj.teamID ) tkCtl.aimTarget = go.transform;
break;
case TK_EVENT.OnDetectItem :
itemObj = go.GetComponent<TK_ItemCtl>();
// The item keeps the first tank that detected it as its target.
if ( itemObj && !itemObj.target ) itemObj.target = tkCtl.transform;
break;
case TK_EVENT.OnBye :
if ( tkCtl != myTankCtl ) {
// The dropped item inherits the destroyed enemy's gold. Clearing the player's aim stops it from
// tracking the removed tank.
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
tankMngObj = GameObject.Find("TankKitManager").GetComponent<TK_Manager>();
msgRingBuffer = new String[20];
msgIdx = 0;

myTankID = PlayerPrefs.GetString("myTankID");
// A missing PlayerPrefs key yields an empty string, which selects TANK0.
if ( myTankID == String.Empty ) myTankID = "TANK0";
tmpTankInfoObj = tankMngObj.GetTankInfoByID(myTankID);

upgradeInfo = new UserUpgradeInfo();
upgradeInfo.LoadUpgradeInfo();

GameObject[] respawnObjs = GameObject.FindGameObjectsWithTag("Respawn");
foreach( GameObject respawnObj in respawnObjs) {
TK_TankCtl tkCtl = tankMngObj.SpawnTank("EnemyTank", "Enemy", "TANK"+UnityEngine.Random.Range(0,12), respawnObj.transform.position, respawnObj.transform.rotation);
tkCtl.autoFireFlag = true;
tkCtl.CallBackFunction = CallBackFunc;
}

myTankCtl = tankMngObj.SpawnTank("PlayerTank", "Player", myTankID, new Vector3(0, 0, 0), Quaternion.identity);
myTankCtl.CallBackFunction = CallBackFunc;
myTankCtl.autoFireFlag = true;

// Runs after LoadUpgradeInfo and after the player tank exists, because it needs both.
tankMngObj.ApplyUpgradeInfo(upgradeInfo, myTankCtl);

// upstair
currentCamera = Camera.main;
Vector3 camPos = currentCamera.transform.position;
// The camera starts 80 units up, looking straight down through a 90-degree pitch.
camPos.y = 80;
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
float angle = 10;

if ( !myTankCtl ) {
// Without a player tank, the circle is hidden by setting the vertex count to zero.
lineRenderer.SetVertexCount(0);
return;
}

for ( int i = 0; i < (segments + 1); i ++) {
// Each point sits hawkeyeRadius from the tank on the x-z plane, 4 units above it.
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
// Moving to the tank and then restoring the stored height keeps the player centred without
// changing zoom.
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
// The "Cube" object shows where the tank was sent, 3 units above the hit.
GameObject.Find("Cube").transform.position = new Vector3(hit.point.x, hit.point.y+3, hit.point.z);
}
}
}

if ( Input.GetMouseButtonDown(1) ) {
ray = currentCamera.ScreenPointToRay(Input.mousePosition);
if ( Physics.Raycast( ray, out hit ) )
tankMngObj.SpawnTankSafe("EnemyTank", "Enemy", "TANK4", hit.point, Quaternion.identity, new SafeSpawnCallable(this));
}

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
// The new enemy is made the player's target at once.
myTankCtl.aimTarget = tkCtl.gameObject.transform;
}
else {
Debug.Log("Can't spawn that position. It's not safe");
}
}

public void OnGUI () {
GUI.Label(new Rect(120,50,240,50),tankMngObj.ip_I18NObj.GetGlobalString(tmpTankInfoObj.name)) ;
// The twelve values fill the ST2001 placeholders in exactly this order.
String outputStr = String.Format(tankMngObj.ip_I18NObj.GetGlobalString("ST2001"), tmpTankInfoObj.maxArmor, upgradeInfo.GetUpgradeValByKey("ARMOR"),
tmpTankInfoObj.maxSpeed, upgradeInfo.GetUpgradeValByKey("ENGINE"), tmpTankInfoObj.reloadTime, upgradeInfo.GetUpgradeValByKey("RELOAD"),
upgradeInfo.GetUpgradeValByKey("SHELL"), tmpTankInfoObj.shellCapacity, tmpTankInfoObj.resupplyTime, tmpTankInfoObj.maxFuel,
upgradeInfo.GetUpgradeValByKey("FUEL"),tmpTankInfoObj.gold);
GUI.Label(new Rect(120,70,840,50),outputStr);
float reloadTime = myTankCtl.GetReloadTime();

if (GUI.Button(new Rect(Screen.width/2-100, Screen.height-60,200,50), "Back to Menu"))
Application.LoadLevel("Menu");

// The log text area caps input at 4096 characters.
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
// After wrapping, for example with msgIdx at 1, slot 0 is the newest. Slots 19 down to 7 follow,
// giving 14 lines, oldest first.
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
