/*
 * Shared helpers: a tween-timed delayed call passed to Loom, a coroutine building a sprite from a
 * downloaded texture, and atlas lookups that return null until LoadAtlas runs. Also an in-place
 * sort by one key and checks on reward and chip data.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using ZALTANO;
using UnityEngine.Networking;

public static class Utils
{

    static SpriteAtlas atlas;
    
    public static void InvokeDelay(Action<object> callBack, object obj, float delay)
    {
        // The empty tween from 1 to 1 only serves as a timer of delay seconds; on completion the
        // callback, argument and delay are handed to Loom.QueueOnMainThread.
        DOTween.To(x =>
        {
        }, 1, 1, delay).OnComplete(() =>
        {
            Loom.QueueOnMainThread(callBack, obj, delay);
           
        });

    }

    public static IEnumerator LoadLocalImage(string url, Image _image = null, Action<Sprite> callBack=null)
    {
        UnityWebRequest www = UnityWebRequestTexture.GetTexture(url);
       yield return www.SendWebRequest();
        // On error the message is only logged and the callback is not invoked; the request is
        // disposed on both paths.
        if (www.isNetworkError || www.isHttpError)
        {
            Debug.Log ( www.error );
        }
        else
        {
            Texture2D texture2D = ((DownloadHandlerTexture)www.downloadHandler).texture;
            // The sprite spans the whole texture, with its pivot at the bottom-left corner.
            Sprite sprite = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height),
                new Vector2(0f, 0f));
            if (_image)
            {
                _image.sprite = sprite;
            }
            callBack?.Invoke(sprite);
        }
        www.Dispose();
    }

    public static void LoadAtlas()
    {
        atlas = LoadManager.Inst.Load<SpriteAtlas>("Sprite/Sprites");
    }


   internal static Sprite GetSprite(string spriteName)
   {
       if (atlas==null)
       {
           return null;
       }
       return atlas.GetSprite(spriteName);
    }
   
   public static void CompareTo(Dictionary<string, float>[] data, string key)
   {
       for (int i = 0; i < data.Length; i++)
       {
           for (int j = 0; j < data.Length - 1 - i; j++)
           {
               // Bubble sort ascending by key, where >= also swaps equal values. For values 3,1,2
               // the first pass gives 1,3,2 and then 1,2,3.
               if (data[j][key] >= data[j + 1][key])
               {
                   Dictionary<string, float> d = data[j];
                   data[j] = data[j + 1];
                   data[j + 1] = d;
               }
           }
       }
   }
   
   public static void ShowReward(this List<AniParams> aniParams, int rewardNum,UICurrencyCollect.CollectType collectType)
   {
       // Zero rewards add no animation entry.
       if (rewardNum != 0)
       {
           var aniParam = new AniParams
           {
               valueCount = rewardNum, collectType = collectType
           };
           aniParams.Add(aniParam);
       }
   }

   public static bool CheckChipDataNull(Dictionary<string, string>[] chipsData)
   {
       // Returns true when the array is empty or every entry is null.
       for (int i = 0; i < chipsData.Length; i++)
       {
           if (chipsData[i]!=null)
           {
               return false;
           }
       }
       return true;
   }


}
