using System;
using UnityEngine;

// An item that carries gold. Once a tank claims it as target, it flies to the tank from within the
// tank's magnetRadius, and the tank gets it with OnGetItem, whose param is "name;gold".
[Serializable]
public class TK_ItemCtl : MonoBehaviour
{
	public int gold;

	public Transform target;

	public float speed = 10f;

	public virtual void Update()
	{
		if (!target)
		{
			return;
		}
		TK_TankCtl tkCtl = target.GetComponent<TK_TankCtl>();
		Vector3 to = target.position - transform.position;
		if (tkCtl.currentArmor <= 0)
		{
			// a dead tank gets nothing; another tank may claim the item
			target = null;
		}
		else if (to.magnitude < 1.5f)
		{
			tkCtl.SendEvent(TK_EVENT.OnGetItem, gameObject, gameObject.name + ";" + gold);
			Destroy(gameObject);
		}
		else if (to.magnitude <= tkCtl.magnetRadius)
		{
			transform.position = transform.position + to.normalized * Math.Min(speed * Time.deltaTime, to.magnitude);
		}
	}
}
