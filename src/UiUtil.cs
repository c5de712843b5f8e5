/*
 * Caches UiUtilData wrappers for RectTransforms under this object, keyed by name or path. Init
 * must run first, because it creates the dictionary and fills it from direct children. Get then
 * returns cached entries or finds and caches new ones.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiUtil : MonoBehaviour
{
	public void Init()
	{
		_datas = new Dictionary<string, UiUtilData>();
		var rects = GetComponent<RectTransform>();
		// Enumerating a RectTransform yields only its direct children, and two children with the
		// same name make Add throw.
		foreach (RectTransform item in rects)
		{
			_datas.Add(item.name, new UiUtilData(item));
		}
	}

	public UiUtilData Get(string name)
	{
		if (_datas.ContainsKey(name))
		{
			return _datas[name];
		}
		else
		{
			var tran = transform.Find(name);
			if (tran == null)
			{
				Debug.LogError($"无法按照路径查找到物体，路径为：{name}");
				return null;
			}
			_datas.Add(name, new UiUtilData(tran.GetComponent<RectTransform>()));
		}
		return _datas[name];
	}

	public UiUtilData Get()
	{
		if (_datas.ContainsKey(this.transform.name))
		{
			return _datas[this.transform.name];
		}
		else
		{
			_datas.Add(transform.name, new UiUtilData(transform.GetComponent<RectTransform>()));
		}
		return _datas[this.transform.name];
	}

	private Dictionary<string, UiUtilData> _datas;
}
