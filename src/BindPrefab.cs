/*
 * Attribute for classes that carries a prefab path and a priority, which defaults to 100 when none
 * is given.
 */
using UnityEngine;
using System;

[AttributeUsage(AttributeTargets.Class)]
public class BindPrefab : Attribute
{
    /// <summary>
    /// 预制体绑定
    /// </summary>
    /// <param name="path">预制体路径</param>
    /// <param name="priority">优先级</param>
    public BindPrefab(string path, int priority = 100)
    {
        this.Path = path;
        this.Priority = priority;
    }
    public string Path { get; }
    public int Priority { get; }
}
