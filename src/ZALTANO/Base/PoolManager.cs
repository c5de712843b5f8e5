/*
 * Pools plain class objects per runtime type and forwards GameObject pooling to GameObjectPoolMgr.
 * AudioManager plays clips from Resources/Audio on two sources, a looping background source and an
 * effect source. LifeCycleManager runs the startup setup steps in a fixed order.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZALTANO
{
    /// <summary>
    /// 对象池：类对象池和GameObject对象池
    /// </summary>
    public class PoolManager : MonoSingletonAutoAdd<PoolManager>
    {
        /// <summary>
        /// Keyed by runtime type, so an object is only handed out again by DequeueClassObject of
        /// exactly that type.
        /// </summary>
        private readonly Dictionary<Type, Queue<object>> classPool = new Dictionary<Type, Queue<object>>();

        private readonly GameObjectPoolMgr gameObjectPoolMgr = new GameObjectPoolMgr();

        public T DequeueClassObject<T>() where T : class, new()
        {
            Queue<object> queue;
            if (classPool.TryGetValue(typeof(T), out queue) && queue.Count > 0)
            {
                // Pooled objects come back as they were left, not reset; the caller must set them
                // up again, as HttpRoutine.Init does.
                return (T)queue.Dequeue();
            }
            // A new instance is made when the type was never pooled or its queue is empty.
            return new T();
        }

        public void EnqueueClassObject(object obj)
        {
            if (!classPool.ContainsKey(obj.GetType()))
            {
                classPool.Add(obj.GetType(), new Queue<object>());
            }
            // No duplicate check: enqueuing the same object twice lets it be dequeued twice.
            classPool[obj.GetType()].Enqueue(obj);
        }

        public GameObject GameObjectSpawn(string poolName, GameObject prefab, Transform parent)
        {
            return gameObjectPoolMgr.Get(poolName, parent, prefab);
        }

        public void GameObjectDespawn(string poolName, GameObject go)
        {
            gameObjectPoolMgr.Save(poolName, go);
        }
    }

    /// <summary>
    /// 音效管理，音频在Resources/Audio下
    /// </summary>
    public class AudioManager : MonoSingletonAutoAdd<AudioManager>
    {
        public float _defaultVolume = 1;

        private AudioSource bgSource;
        private AudioSource effectSource;

        private void Awake()
        {
            // Both sources are created in Awake, so playing before Awake has run would hit null
            // sources.
            bgSource = gameObject.AddComponent<AudioSource>();
            bgSource.loop = true;
            effectSource = gameObject.AddComponent<AudioSource>();
        }

        private AudioClip GetClip(string name)
        {
            return LoadManager.Inst.Load<AudioClip>("Audio/" + name);
        }

        public void PlayOnce(string clip)
        {
            // PlayOneShot overlaps with other effects, while Play below replaces the clip and cuts
            // off the previous one.
            effectSource.PlayOneShot(GetClip(clip), _defaultVolume);
        }

        public void Play(string clip)
        {
            effectSource.volume = _defaultVolume;
            effectSource.clip = GetClip(clip);
            effectSource.Play();
        }

        public void PlayBG(BGAudio bg)
        {
            // The BGAudio member name must match a clip file name under Resources/Audio.
            bgSource.clip = GetClip(bg.ToString());
            bgSource.Play();
        }

        public void StopBG(BGAudio bg)
        {
            // Stops the background source whatever member is passed.
            bgSource.Stop();
        }
    }

    /// <summary>
    /// 启动时初始化所有IInit
    /// </summary>
    public class LifeCycleManager : NormalSingleton<LifeCycleManager>, IInit
    {
        void IInit.Init()
        {
            // Runs custom attribute setup, then DataManager, then ObservableMgr, in that order.
            new InitCustomAttributes().Init();
            NormalSingleton<DataManager>.Inst.Init();
            //每帧刷新在界面创建前就要能注册
            ObservableMgr.Init();
        }
    }
}
