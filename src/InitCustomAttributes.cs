/*
 * At startup, finds every BindPrefab attribute on the exported types of its declaring assembly and
 * passes each one, with its type, to BindUtil.Bind.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Reflection;
using System;

public class InitCustomAttributes : IInit
{
    public void Init()
    {
        InitData<BindPrefab>(BindUtil.Bind);
    }

    private void InitData<T>(Action<T, Type> callBack) where T : class
    {
        // Only public types of the assembly that defines T are scanned; passing true also returns
        // inherited attributes.
        IEnumerable<Type> types = Assembly.GetAssembly(typeof(T)).GetExportedTypes();
        foreach (var item in types)
        {
            foreach (var attribute in Attribute.GetCustomAttributes(item, true))
            {
                if (attribute is T)
                {
                    T bindComponent = attribute as T;
                    callBack.Invoke(bindComponent, item);
                }
            }
        }
    }
}
