using System;
using UnityEngine;

// A shell: it flies straight on from the gun, and the first tank in its way, other than its own,
// is hit. Anything else stops it too.
[Serializable]
public class TK_ShellCtl : MonoBehaviour
{
	public TK_TankCtl owner;

	public float speed = 60f;

	public float lifeTime = 2f;

	public virtual void Update()
	{
		float step = speed * Time.deltaTime;
		RaycastHit hit;
		if (Physics.Raycast(transform.position, transform.forward, out hit, step))
		{
			TK_TankCtl tkCtl = hit.collider.GetComponent<TK_TankCtl>();
			if (tkCtl != owner)
			{
				if (tkCtl)
				{
					tkCtl.Hit(owner, owner.shellDamage);
				}
				Destroy(gameObject);
				return;
			}
		}
		transform.position = transform.position + transform.forward * step;
		lifeTime -= Time.deltaTime;
		if (lifeTime <= 0f)
		{
			Destroy(gameObject);
		}
	}
}
