using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Heart box: its BoxItems (children of the box) spring out of the box centre when it opens and
/// back into it when it closes, on a damped spring. A tap on an open item reports its index.
/// </summary>
public class DampBox : MonoBehaviour
{
	public List<BoxItem> itemList = new List<BoxItem>();
	public ED_Void OpenFinishEvent;
	public ED_Void_I clickCall;
	public float stiffness = 120f;
	public float damping = 12f;

	bool open;
	bool moving;
	float value;
	float speed;
	Vector3[] openPos;
	Vector3[] openScale;

	public bool IsOpen { get { return open; } }

	void Awake()
	{
		itemList.AddRange(GetComponentsInChildren<BoxItem>());
		openPos = new Vector3[itemList.Count];
		openScale = new Vector3[itemList.Count];
		for (int i = 0; i < itemList.Count; i++)
		{
			itemList[i].box = this;
			itemList[i].index = i;
			openPos[i] = itemList[i].transform.localPosition;
			openScale[i] = itemList[i].transform.localScale;
		}
		Apply(0f);
	}

	void Update()
	{
		if (!moving)
			return;
		float target = open ? 1f : 0f;
		speed += (stiffness * (target - value) - damping * speed) * Time.deltaTime;
		value += speed * Time.deltaTime;
		if (Mathf.Abs(target - value) < 0.002f && Mathf.Abs(speed) < 0.02f)
		{
			value = target;
			moving = false;
			Apply(value);
			if (open && OpenFinishEvent != null)
				OpenFinishEvent();
			return;
		}
		Apply(value);
	}

	// Items sit at the box centre, scale 0 and hidden at 0, at their scene pose at 1 (overshoot allowed).
	void Apply(float v)
	{
		for (int i = 0; i < itemList.Count; i++)
		{
			Transform t = itemList[i].transform;
			t.localPosition = openPos[i] * v;
			t.localScale = openScale[i] * (v < 0f ? 0f : v);
			itemList[i].gameObject.SetActive(open || moving);
		}
	}

	public void Switch()
	{
		if (open)
			ForceClose();
		else
			ForceOpen();
	}

	public void ForceOpen()
	{
		if (open)
			return;
		open = true;
		moving = true;
		Apply(value);
	}

	public void ForceClose()
	{
		if (!open)
			return;
		open = false;
		moving = true;
	}

	public void OnItemClick(BoxItem item)
	{
		if (open && clickCall != null)
			clickCall(item.index);
	}
}
