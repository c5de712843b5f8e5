/*
 * Holds food-stall configuration loaded from encrypted resources, along with the player's list of
 * stalls. InitData reads two AES-encrypted JSON text assets and uses Newtonsoft to deserialize
 * them into the config sheet and the level-experience table. The stall list comes either from the
 * server through InitConfigData, or from InitLocalConfigData, which builds six default stalls and
 * also hands them to the global user data. Each lookup by ID needs its load step first:
 * GetStarFoodStall needs InitData, and GetFoodStall needs one of the two stall-list initializers.
 */
using System.Collections.Generic;
using System.Linq;
using ZALTANO.JsonUtil;
using ZALTANO;
using Fram;
using UnityEngine;
using ZALTANO.Message;

public class FoodStallsData
{
    #region Property

    private FoodStallsConfigSheet foodStallsConfigSheet;
    private FoodStallsDatas foodStallsDatas;
    Dictionary<int, FoodStallConfig> foodStallsDic = new Dictionary<int,FoodStallConfig>();

    public StallLevelExpData m_stallLevelExpData { get; private set; }
    #endregion
    #region method

    public void InitData()
    {
        InitConfigSheetData();
    }

    private void InitConfigSheetData()
    {
        string stallConfigJson = FileUtils.LoadTextFileByResourses("Data/stallConfig");
        // The text is decrypted through the LoadEncryptionData extension, using the AES type and a
        // value from Fram.Global. The parser then reads the decrypted text, not the raw asset.
        stallConfigJson = stallConfigJson.LoadEncryptionData(EncryptionType.AES, NormalSingleton<Fram.Global>.Inst.LoadEncryptionData, null);
        foodStallsConfigSheet = JsonReaderUtil.JsonToDataClass_Newtonsoft<FoodStallsConfigSheet>(stallConfigJson);

        string stallExpJson = FileUtils.LoadTextFileByResourses("Data/StallExpData");
        stallExpJson = stallExpJson.LoadEncryptionData(EncryptionType.AES, NormalSingleton<Fram.Global>.Inst.LoadEncryptionData, null);
        m_stallLevelExpData = JsonReaderUtil.JsonToDataClass_Newtonsoft<StallLevelExpData>(stallExpJson);

        AddStallDataToDic();
    }

    /// <summary>
    /// 用服务器数据初始化
    /// </summary>
    public void InitConfigData(FoodStall[] foodStalls)
    {
        // Creates the container on first use. The server array is stored as given and replaces any
        // earlier stall list.
        if(foodStallsDatas == null)
        {
            foodStallsDatas = new FoodStallsDatas();
        }
        foodStallsDatas.foodStallConfigs = foodStalls;
    }

    /// <summary>
    /// 用本地存储的数据初始化
    /// </summary>
    public FoodStall[] InitLocalConfigData()
    {
        if (foodStallsDatas == null)
        {
            foodStallsDatas = new FoodStallsDatas();
        }

        foodStallsDatas.foodStallConfigs = new FoodStall[6];//写死6个摊位

        int index = 0;
        int stallID = 10001;
        // Builds stalls with IDs 10001 to 10006. index and i advance together, so slot i gets ID
        // 10001 + i.
        for (int i = 0; i < foodStallsDatas.foodStallConfigs.Length; i++)
        {
            foodStallsDatas.foodStallConfigs[index] = GetNewStall(i, stallID);
            index++;
            stallID++;
        }

        JsonReaderUtil.DataToJson_Newtonsoft(foodStallsDatas);

        // The global user data receives this array as well as the local container.
        NormalSingleton<Global>.Inst.userData.cUserData.foodStallConfigs = foodStallsDatas.foodStallConfigs;

        return foodStallsDatas.foodStallConfigs;
    }


    internal FoodStallConfig GetStarFoodStall(int stallID)
    {
        // Linear search of the config sheet, so foodStallsConfigSheet must already be loaded by
        // InitData. An unknown ID logs an error and returns null.
        FoodStallConfig foodStallConfig = foodStallsConfigSheet.foodStallConfigs.ToList().Find((stallData) =>
        {
            return stallData.stallID == stallID;
        });

        if (foodStallConfig == null) {
            Debug.LogError(string.Format("{0}: FoodStallConfig is NULL *****************", this.GetType()));        
        }

        return foodStallConfig;
    }

    private FoodStall GetNewStall(int index, int stallID)
    {
        FoodStall foodStall = new FoodStall();
        foodStall.ID = stallID;
        foodStall.stallLevel = 1;
        // Slots 0 and 1 start unlocked (isLock 0), and slots 2 to 5 start locked.
        if(index >= 2)
        {
            foodStall.isLock = 1;
        }
        else
        {
            foodStall.isLock = 0;
        }
        
        foodStall.exp = 0;
        foodStall.characters = new List<StallPosCharacterData>();
        return foodStall;
    }

    private void AddStallDataToDic()
    {
    }

    public FoodStall GetFoodStall(int id)
    {
        // Returns null when no stall has the ID. foodStallsDatas must first be set by
        // InitConfigData or InitLocalConfigData, otherwise this throws a NullReferenceException.
        return foodStallsDatas.foodStallConfigs.ToList().Find((value) =>
        {
            return value.ID == id;
        });
    }

    public void SetFoodStall(FoodStall foodStall)
    {
        // The search runs over the stalls in the global user data, not over foodStallsDatas, and
        // local game data is saved afterwards.
        FoodStall f = NormalSingleton<Global>.Inst.userData.cUserData.foodStallConfigs.ToList().Find((value) =>
        {
            return value.ID == foodStall.ID;
        });

        DataSaveUtil.SaveLocalGameData();
    }

    public FoodStallsDatas GetFoodStallsDatas()
    {
        // Returns null until one of the stall-list initializers has run.
        if(foodStallsDatas != null)
        {
            return foodStallsDatas;
        }
        return null;
    }
    #endregion
}
