/*
 * Loads the AES-encrypted level table from resources and uses it to derive the player's level, and
 * the progress within that level, from total experience.
 */
using Fram;
using ZALTANO;
using Newtonsoft.Json;

public class LevelMgr : NormalSingleton<LevelMgr>
{
    private LevelModel levelModel;
    public void InitLevelConfig()
    {
        string jsonData = StringExtend.LoadEncryptionData(LoadManager.Inst.Load<UnityEngine.TextAsset>("Data/LevelData").ToString(), EncryptionType.AES, Global.Inst.LoadEncryptionData);
        levelModel = JsonConvert.DeserializeObject<LevelModel>(jsonData);
    }

    public float GetExp()
    {
        int exp = Global.Inst.userData.sUserData.Exp;
        int i = 0;
        // Stops at the first level whose totalExp is above exp, or at the last entry. With totals
        // 100, 300, 600 and exp 150, i ends at 1, the level becomes 2, exp drops to 50, and the
        // result is 50 divided by level 2's exp.
        while (exp >= levelModel.levelDatas[i].totalExp)
        {
            if (i >= levelModel.levelDatas.Count - 1) break;
            i++;
        }

        if (i > 0)
        {
            Global.Inst.userData.level = i + 1;
            exp -= (int)levelModel.levelDatas[i - 1].totalExp;
        }
        // When i stays 0 the level is not written, so the stored level is used as it is.
        return exp / levelModel.levelDatas[Global.Inst.userData.level - 1].exp;
    }
}
