/*
 * Spawns character objects from the shared "PlayPool" pool and returns their Character component;
 * despawned objects go back to the same pool.
 */
using ZALTANO;
using UnityEngine;
public class CharacterMgr
{
    public void InitData()
    {
    }

    public Character SpawnCharacter(GameObject character, Transform parent = null)
    {
        return PoolManager.Inst.GameObjectSpawn("PlayPool", character, parent).GetComponent<Character>();
    }

    public void CharacterDespawn(GameObject character)
    {
        PoolManager.Inst.GameObjectDespawn("PlayPool", character);
    }
}
