/*
 * Toggles a child star object that Init finds once; Show and Hide need Init first.
 */
using UnityEngine;

public class StarItem : MonoBehaviour
{
	GameObject star;
	public bool InitItem;
	public void Init()
	{
		if (InitItem)
		    return;
		star = transform.Find("star").gameObject;
		InitItem = true;
	}
	public void Show()
	{
		star.gameObject.SetActive(true);
	}

	public void Hide()
	{
		star.gameObject.SetActive(false);
	}
}
