/*
 * Three lazy singleton bases. NormalSingleton builds T with new on first access. MonoSingleton
 * only searches the loaded scene and returns null if no object exists. MonoSingletonAutoAdd
 * searches and, if nothing is found, creates a GameObject that persists across scene loads and
 * adds T to it.
 */
using UnityEngine;

namespace ZALTANO
{
    /// <summary>
    /// 普通单例，第一次访问时创建
    /// </summary>
    public class NormalSingleton<T> where T : class, new()
    {
        /// <summary>
        /// Static fields are separate for each closed generic type, so there is one instance per T.
        /// </summary>
        private static T inst;

        public static T Inst
        {
            get
            {
                if (inst == null)
                {
                    inst = new T();
                }
                return inst;
            }
        }
    }

    /// <summary>
    /// Mono单例，由挂载的物体自己赋值，不会自动创建
    /// </summary>
    public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T inst;

        public static T Inst
        {
            get
            {
                if (inst == null)
                {
                    // FindObjectOfType returns an active loaded object or null; while it is null
                    // the search runs again on every access.
                    inst = FindObjectOfType<T>();
                }
                return inst;
            }
        }
    }

    /// <summary>
    /// Mono单例，没有实例时自动创建物体并挂载
    /// </summary>
    public class MonoSingletonAutoAdd<T> : MonoBehaviour where T : MonoBehaviour
    {
        private static T inst;

        public static T Inst
        {
            get
            {
                if (inst == null)
                {
                    inst = FindObjectOfType<T>();
                    if (inst == null)
                    {
                        // The new object is named after T, for example "PoolManager", and
                        // DontDestroyOnLoad keeps it across scene loads.
                        GameObject go = new GameObject(typeof(T).Name);
                        DontDestroyOnLoad(go);
                        inst = go.AddComponent<T>();
                    }
                }
                return inst;
            }
        }
    }
}
