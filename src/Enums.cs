using UnityEngine;

/// <summary>
/// 枚举类型，我们把不相关的枚举放在一个枚举回中
/// </summary>
public class Enums
{
}
