using System;
using UnityEngine;

// The manual drive's controls, read from the input each frame: the left stick (the "Horizontal"
// and "Vertical" axes) in x1 and y1, the right stick ("Mouse X" and "Mouse Y") in x2 and y2 with
// their signs, Space sets fire_Tank and Escape sets Tank to 1, the quit signal.
[Serializable]
public class Control : MonoBehaviour
{
	public static int Tank;

	public float x1;

	public float y1;

	public float x2;

	public float y2;

	public float signX;

	public float signY;

	public bool fire_Tank;

	public virtual void Awake()
	{
		Tank = 0;
	}

	public virtual void Update()
	{
		x1 = Input.GetAxis("Horizontal");
		y1 = Input.GetAxis("Vertical");
		x2 = Input.GetAxis("Mouse X");
		y2 = Input.GetAxis("Mouse Y");
		signX = Mathf.Sign(x2);
		signY = Mathf.Sign(y2);
		if (Input.GetKeyDown(KeyCode.Space))
		{
			fire_Tank = true;
		}
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Tank = 1;
		}
	}
}
