/*
 * Spawns bubble objects: the constructor caches the shared bubble root and the bubble prefab.
 * CreatBubble clones the prefab at a given transform, then gives the clone a random tilt and type.
 */
using DG.Tweening;
using LitJson;
using System;
using UnityEngine;
using UnityEngine.UI;

public class BubbleMgr : MonoBehaviour
{
	Transform root;
	GameObject bubble;
	public BubbleMgr()
	{
		root = GameObject.Find("GameRoot/GameRootBg/BubbleRoot").GetComponent<Transform>();
		bubble = NormalSingleton<LoadManager>.Inst.Load<GameObject>("Prefabs/Bubble");
	}

	public void CreatBubble(Transform trans)
	{
		var go = Instantiate(bubble);
		go.transform.SetParent(trans);
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.zero;
		// The position is zeroed under trans first, and the default SetParent keeps world
		// position, so the bubble stays on trans's spot under the shared root.
		go.transform.SetParent(root);
		int rotZ = UnityEngine.Random.Range(-60, 60);
		go.transform.localRotation = Quaternion.Euler(0, 0, rotZ);
		var bubbleItem = go.GetComponent<BubbleItem>();
		int bubbleTypeIndex = UnityEngine.Random.Range(0, 4);
		bubbleItem.Creat((BubbleType)bubbleTypeIndex);
	}
}
