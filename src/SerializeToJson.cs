/*
 * Wraps lists and dictionaries in serializable classes so Unity's JsonUtility, which cannot write
 * a bare List or any Dictionary, can handle them. A list goes inside an object with one field. A
 * dictionary is split into parallel key and value lists in OnBeforeSerialize and rebuilt in
 * OnAfterDeserialize. The static helpers pair each wrapper with ToJson or FromJson, and a nested
 * MonoBehaviour logs direct and wrapped output side by side.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SerializeToJson
{
    [System.Serializable]
    public class  SerializationList<T>
    {
        /// <summary>
        /// The field name becomes the JSON key, so a wrapped list is written as {"target":[...]}.
        /// </summary>
        [SerializeField]
        private List<T> target;
        public List<T> ToList()
        { return target; }
        public SerializationList(List<T> target)
        {
            this.target = target;
        }
    }
    
    [System.Serializable]
    public class SerializeDictionary<TKey, TValue> : ISerializationCallbackReceiver
    {
        [SerializeField]
        private List<TKey> keys;
        [SerializeField]
        private List<TValue> values;
            
        /// <summary>
        /// This field is not serialized; it is filled by the constructor or by OnAfterDeserialize.
        /// </summary>
        private Dictionary<TKey, TValue> target;
        public Dictionary<TKey, TValue> ToDictionary() { return target; }
            
        public SerializeDictionary(Dictionary<TKey, TValue> target)
        {
            this.target = target;
        }
            
        public void OnBeforeSerialize()
        {
            // Keys and Values enumerate in matching order, so index i pairs each key with its
            // value.
            keys = new List<TKey>(target.Keys);
            values = new List<TValue>(target.Values);
        }
        public void OnAfterDeserialize()
        {
            // Taking the shorter length drops unmatched entries, e.g. 3 keys and 2 values give 2
            // pairs; a repeated key makes Add throw.
            var count = System.Math.Min(keys.Count, values.Count);
            target = new Dictionary<TKey, TValue>(count);
            for (var i = 0; i < count; i++)
            {
                target.Add(keys[i], values[i]);
            }
        }
    }

    public static string DicToJson<TKey, TValue>(Dictionary<TKey, TValue> dic)
    {
        return JsonUtility.ToJson(new SerializeDictionary<TKey,TValue>(dic));
    }
    
    public static Dictionary<TKey, TValue> DicFromJson<TKey, TValue>(string str)
    {
        // FromJson fills the key and value lists and then runs OnAfterDeserialize, which builds
        // the dictionary returned here.
        return JsonUtility.FromJson<SerializeDictionary<TKey, TValue>>(str).ToDictionary();
    }
    
    public static string ListToJson<T>(List<T> l)
    {
        return JsonUtility.ToJson(new SerializationList<T>(l));
    }

    public static List<T> ListFromJson<T>(string str)
    {
        return JsonUtility.FromJson<SerializationList<T>>(str).ToList();
    }

    public class Serialization:MonoBehaviour
    {

        void Start()
        {
                List<string> l = new List<string>();
                Dictionary<string,string> dic=new Dictionary<string, string>();
                for (int i=0; i<10; i++)
                {
                    l.Add("listvalue_"+i);
                    dic.Add("key_" + i,"value_" + i);
                }
                // Passing the List or Dictionary straight to JsonUtility gives "{}", which shows
                // the difference from the wrapped output.
                string s = JsonUtility.ToJson(l);
                Debug.Log("list to json: " + s);     
                s = SerializeToJson.ListToJson(l);
                Debug.Log("list to json: " + s);

                string s2 = JsonUtility.ToJson(dic);
                Debug.Log("dic to json: " + s2);     
                s2 = SerializeToJson.DicToJson(dic);
                Debug.Log("dic to json: " + s2);
        }
    }
    
}
