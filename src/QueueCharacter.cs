/*
 * Keeps an ordered list of waiting characters without duplicates and gives each one its index when
 * added. RefreshCharacterPos renumbers the characters from 0 in list order. StartCharacterEat
 * starts up to peopleNum characters from the front, skipping any already eating or finished, and
 * awaits each start in turn.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

/// <summary>
/// 等待队列
/// </summary>
public class QueueCharacter
{
    private List<Character> characters = new List<Character>();

    /// <summary>
    /// 队列增加角色
    /// </summary>
    /// <param name="character"></param>
    public void AddCharacter(Character character)
    {
        if (!this.characters.Contains(character))
        {
            this.characters.Add(character);
            // The index is the new count minus one, so the first character gets 0.
            character.SetStallCharacterIndex(GetCount - 1);
        }
    }

    /// <summary>
    /// 队列移除角色
    /// </summary>
    /// <param name="character"></param>
    public void RemoveCharacter(Character character)
    {
        if (characters.Contains(character))
        {
            // The remaining characters keep their old indexes until RefreshCharacterPos renumbers
            // them.
            this.characters.Remove(character);
        }
    }

    /// <summary>
    /// 获取等待队列中的角色
    /// </summary>
    /// <param name="index">小于列表长度</param>
    /// <returns></returns>
    public Character GetCharacter(int index)
    {
        if (this.IsNull || index >= this.GetCount)
        {
            return null;
        }

        return this.characters[index];
    }

    public int GetCount => this.characters.Count;

    public bool IsNull => GetCount <= 0;

    public bool IsNotNull => GetCount > 0;

    /// <summary>
    /// 刷新等待队列中角色的位置
    /// </summary>
    public async Task RefreshCharacterPos()
    {
        if (this.IsNull) return;
        for (int i = 0; i < this.characters.Count; i++)
        {
            // One end-of-frame wait runs before each character, so three characters span three
            // frame ends.
            await new WaitForEndOfFrame();
            this.characters[i].RefreshPos();
            this.characters[i].RefreshStallCharacterIndex(i);
        }
    }

    /// <summary>
    /// 开始排队进食
    /// </summary>
    /// <param name="peopleNum">进入的人数</param>
    /// <returns></returns>
    public async Task StartCharacterEat(int peopleNum)
    {
        if (this.IsNull) return;
        for (int i = 0; i < peopleNum; i++)
        {
            // Example: peopleNum 4 with 2 queued checks only indexes 0 and 1.
            if (i >= this.characters.Count)
            {
                break;
            }
            if (!this.characters[i].isEating() && !this.characters[i].isEatOver())
            {
                await this.characters[i].StartEat();
            }
        }
    }
}
