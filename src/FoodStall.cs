/*
 * Serializable save record for one food stall: its ID, level, lock flag, experience and the
 * characters placed at it.
 */
using System.Collections.Generic;
using UnityEngine;
using ZALTANO;

[System.Serializable]
public class FoodStall 
{
    public int ID;

    public int stallLevel = 1;
    public int isLock = 1;// 0 解锁 1 未解锁
    public int exp;
    public List<StallPosCharacterData> characters;

    public StallPosCharacterData GetCharactersLastCountData(int index)
    {
        // An out-of-range index returns null instead of throwing; for example, with three
        // characters, index 3 gives null. characters itself must be non-null.
        if (index < 0 || index >= characters.Count)
        {
            return null;
        }

        return characters[index];
    }

    public FoodStall() { }
}
