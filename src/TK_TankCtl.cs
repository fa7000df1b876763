using System;
using System.Collections.Generic;
using UnityEngine;

// The handler of a tank's events. go is the other object of the event, or the tank itself.
public delegate void TK_CallBackFunction(TK_EVENT eid, TK_TankCtl tkCtl, GameObject go, string param);

// A tank: it drives on its fuel, turns its body, turret and gun, fires its shells, takes hits,
// detects the tanks and items within hawkeyeRadius, and tells CallBackFunction of each. With
// autoFireFlag it aims at aimTarget and fires by itself.
[Serializable]
public class TK_TankCtl : MonoBehaviour
{
	public string tankID;

	public string teamID;

	public TK_CallBackFunction CallBackFunction;

	public int maxArmor;

	public int currentArmor;

	public float maxSpeed;

	// degrees a second
	public float turnSpeed = 60f;

	public float turretSpeed = 90f;

	public float gunSpeed = 20f;

	public float maxFuel;

	public float currentFuel;

	// fuel burnt for each unit driven
	public float fuelRate = 0.2f;

	public int shellCapacity;

	public int currentShellCount;

	public float reloadTime;

	public float resupplyTime;

	public int shellDamage = 20;

	public int gold;

	public float hawkeyeRadius = 25f;

	// how near the tank draws in the items that it claimed
	public float magnetRadius = 8f;

	public Transform aimTarget;

	public Vector3 lastAimPosition;

	public bool autoFireFlag;

	public bool navMeshOn;

	public Transform turret;

	public Transform gun;

	private int gear;

	private float turretAngle;

	private float gunAngle;

	private bool reloading;

	private float readyTime;

	private bool moving;

	private Vector3 moveTarget;

	private Vector3 lastPosition;

	private GameObject lastCollision;

	private GameObject flowTextObj;

	private TextMesh flowText;

	private Dictionary<GameObject, float> detectTimes = new Dictionary<GameObject, float>();

	public virtual void Start()
	{
		lastPosition = transform.position;
		SendEvent(TK_EVENT.OnHello, gameObject, tankID);
	}

	public virtual void Update()
	{
		if (currentArmor <= 0)
		{
			return;
		}
		BurnFuel();
		if (reloading && Time.time >= readyTime)
		{
			reloading = false;
			if (currentShellCount == 0)
			{
				currentShellCount = shellCapacity;
			}
			SendEvent(TK_EVENT.OnReadyToFire, gameObject, tankID);
		}
		if (gear != 0)
		{
			Drive(gear);
		}
		else if (moving)
		{
			MoveToTarget();
		}
		Aim();
		foreach (TK_TankCtl tkCtl in FindObjectsOfType(typeof(TK_TankCtl)))
		{
			if (tkCtl != this && tkCtl.currentArmor > 0)
			{
				Detect(TK_EVENT.OnDetectTank, tkCtl.gameObject);
			}
		}
		foreach (TK_ItemCtl itemCtl in FindObjectsOfType(typeof(TK_ItemCtl)))
		{
			Detect(TK_EVENT.OnDetectItem, itemCtl.gameObject);
		}
	}

	public virtual void OnDestroy()
	{
		if (flowTextObj)
		{
			Destroy(flowTextObj);
		}
	}

	// Every event goes to CallBackFunction, where one is set; a dead tank tells nothing more than the
	// hit that killed it and its OnBye.
	public virtual void SendEvent(TK_EVENT eid, GameObject go, string param)
	{
		if (CallBackFunction != null && (currentArmor > 0 || eid == TK_EVENT.OnHit || eid == TK_EVENT.OnBye))
		{
			CallBackFunction(eid, this, go, param);
		}
	}

	// 1 drives forward, -1 back and 0 stops, at maxSpeed.
	public virtual void SetGear(int gear)
	{
		this.gear = gear;
	}

	public virtual void BodyRotateByDirection(float direction)
	{
		if (currentArmor > 0)
		{
			transform.rotation = transform.rotation * Quaternion.Euler(0f, direction * turnSpeed * Time.deltaTime, 0f);
		}
	}

	public virtual void TurnTurret(float direction)
	{
		if (currentArmor > 0)
		{
			turretAngle += direction * turretSpeed * Time.deltaTime;
			turret.localRotation = Quaternion.Euler(0f, turretAngle, 0f);
		}
	}

	// -1 raises the gun and 1 lowers it, between 20 degrees up and 5 down.
	public virtual void MoveGun(float direction)
	{
		if (currentArmor > 0)
		{
			gunAngle = Mathf.Clamp(gunAngle + direction * gunSpeed * Time.deltaTime, -20f, 5f);
			gun.localRotation = Quaternion.Euler(gunAngle, 0f, 0f);
		}
	}

	// Fires a shell out of the gun when reloaded. The last shell starts the resupply instead of the
	// reload, and the tank is ready again with a full load.
	public virtual void Fire()
	{
		if (currentArmor <= 0 || reloading || currentShellCount <= 0)
		{
			return;
		}
		GameObject shell = new GameObject("Shell");
		shell.transform.position = gun.position + gun.forward * 3f;
		shell.transform.rotation = gun.rotation;
		shell.AddComponent<TK_ShellCtl>().owner = this;
		currentShellCount--;
		reloading = true;
		readyTime = Time.time + (currentShellCount > 0 ? reloadTime : resupplyTime);
		if (currentShellCount == 0)
		{
			SendEvent(TK_EVENT.OnOutOfAmmo, gameObject, tankID);
		}
	}

	// the seconds left until the tank can fire, 0 when it can
	public virtual float GetReloadTime()
	{
		return reloading ? Math.Max(0f, readyTime - Time.time) : 0f;
	}

	// Drives to the point and tells OnMoveDone there; with navMeshOn the navigation agent drives.
	public virtual void SetMoveTarget(Vector3 target)
	{
		if (currentFuel <= 0f)
		{
			return;
		}
		moveTarget = target;
		moving = !navMeshOn;
		if (navMeshOn)
		{
			NavMeshAgent agent = GetComponent<NavMeshAgent>();
			if (!agent)
			{
				agent = gameObject.AddComponent<NavMeshAgent>();
			}
			agent.speed = maxSpeed;
			agent.SetDestination(target);
		}
	}

	// Shows the text above the tank, on an object that follows it.
	public virtual void SetFlowText(string text)
	{
		if (!flowTextObj)
		{
			flowTextObj = new GameObject("FlowText");
			flowTextObj.transform.position = transform.position;
			flowTextObj.AddComponent<FollowTransform>().targetTransform = transform;
			GameObject textObj = new GameObject(tankID + "Text");
			textObj.transform.parent = flowTextObj.transform;
			textObj.transform.localPosition = new Vector3(0f, 4f, 0f);
			flowText = textObj.AddComponent<TextMesh>();
		}
		flowText.text = text;
	}

	// A shell of shooter's has hit the tank. At armor 0 it says OnBye, stops, and is gone 8 s later.
	public virtual void Hit(TK_TankCtl shooter, int damage)
	{
		if (currentArmor <= 0)
		{
			return;
		}
		currentArmor = Math.Max(0, currentArmor - damage);
		SendEvent(TK_EVENT.OnHit, shooter.gameObject, shooter.tankID + " hit " + tankID + " for " + damage + ", armor " + currentArmor + "/" + maxArmor);
		if (currentArmor == 0)
		{
			Stop();
			SendEvent(TK_EVENT.OnBye, gameObject, tankID);
			Destroy(gameObject, 8f);
		}
	}

	private void Stop()
	{
		gear = 0;
		moving = false;
		NavMeshAgent agent = GetComponent<NavMeshAgent>();
		if (agent)
		{
			agent.SetDestination(transform.position);
		}
	}

	private void BurnFuel()
	{
		float moved = Vector3.Distance(transform.position, lastPosition);
		lastPosition = transform.position;
		if (moved == 0f || currentFuel <= 0f)
		{
			return;
		}
		currentFuel = Math.Max(0f, currentFuel - moved * fuelRate);
		if (currentFuel == 0f)
		{
			Stop();
			SendEvent(TK_EVENT.OnOutOfGas, gameObject, tankID);
		}
	}

	// One step along the body's facing; a step into another object is not taken, and the first
	// such step tells OnCollision.
	private void Drive(float direction)
	{
		if (currentFuel <= 0f)
		{
			return;
		}
		float step = maxSpeed * Time.deltaTime;
		Vector3 dir = transform.forward * direction;
		RaycastHit hit;
		if (Physics.Raycast(transform.position + Vector3.up, dir, out hit, step + 2.5f))
		{
			if (hit.collider.gameObject != lastCollision)
			{
				lastCollision = hit.collider.gameObject;
				SendEvent(TK_EVENT.OnCollision, lastCollision, lastCollision.name);
			}
			return;
		}
		lastCollision = null;
		transform.position = transform.position + dir * step;
	}

	private void MoveToTarget()
	{
		Vector3 to = moveTarget - transform.position;
		to.y = 0f;
		if (to.magnitude < 1f)
		{
			moving = false;
			SendEvent(TK_EVENT.OnMoveDone, gameObject, tankID);
			return;
		}
		float delta = Mathf.DeltaAngle(transform.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
		BodyRotateByDirection(Mathf.Clamp(delta / (turnSpeed * Time.deltaTime), -1f, 1f));
		if (Mathf.Abs(delta) < 30f)
		{
			Drive(1f);
		}
	}

	// The turret turns to aimTarget in AI mode, else to lastAimPosition once it is set; in AI mode
	// the tank fires when the turret points at its target.
	private void Aim()
	{
		Vector3 point;
		if (autoFireFlag && aimTarget)
		{
			point = aimTarget.position;
		}
		else if (lastAimPosition != Vector3.zero)
		{
			point = lastAimPosition;
		}
		else
		{
			return;
		}
		Vector3 to = point - turret.position;
		float delta = Mathf.DeltaAngle(turret.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
		TurnTurret(Mathf.Clamp(delta / (turretSpeed * Time.deltaTime), -1f, 1f));
		if (autoFireFlag && aimTarget && Mathf.Abs(delta) < 2f)
		{
			Fire();
		}
	}

	// Tells of a tank or item within hawkeyeRadius, at most once a second for each.
	private void Detect(TK_EVENT eid, GameObject go)
	{
		float lastTime;
		if (Vector3.Distance(go.transform.position, transform.position) > hawkeyeRadius || (detectTimes.TryGetValue(go, out lastTime) && Time.time < lastTime + 1f))
		{
			return;
		}
		detectTimes[go] = Time.time;
		SendEvent(eid, go, go.name);
	}
}
