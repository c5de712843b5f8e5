/*
 * Plain record for one character placed at a stall, kept in FoodStall.characters.
 */
using UnityEngine;
using ZALTANO;

public class StallPosCharacterData 
{
	public int characterID;
    public long growTime;
    public int pathType;
}
