/*
 * Gives static, null-checked access to a single pooling component and forwards acquire, return,
 * create and limit calls to it. The getter reuses a component already in the scene, or else adds
 * one to a new GameObject, and caches it in a static field for all later calls.
 */
namespace Renvefen.Framework
{
    using UnityEngine;

    public static class GameObjectPool
    {
        sealed class GameObjectPoolInternal : AbstractGameObjectPool
        {
            protected override void Awake()
            {
                base.Awake();
            }
        }

        static GameObjectPoolInternal s_Instance;

        public static GameObject TryAcquire(GameObject prefab)
        {
            if(prefab == null)
            {
                return null;
            }

            return GameObjectPool.instance.Acquire(prefab);
        }

        public static void Return(GameObject pooledInstance)
        {
            // Returning is skipped while no pool component has been cached, so handing an object
            // back never creates a pool just to receive it.
            if(pooledInstance == null || s_Instance == null)
            {
                return;
            }

            GameObjectPool.instance.Return(pooledInstance);
        }

        public static void CreatePool(GameObject prefab, int desiredCount)
        {
            if(prefab == null)
            {
                return;
            }

            GameObjectPool.instance.CreatePool(prefab, desiredCount);
        }

        public static void LimitPool(GameObject prefab, int maxCount)
        {
            if(prefab == null)
            {
                return;
            }

            GameObjectPool.instance.LimitPool(prefab, maxCount);
        }

        static GameObjectPoolInternal instance
        {
            get
            {
                if(s_Instance != null)
                {
                    return s_Instance;
                }

                // An existing component is looked up before a new one is made, so this getter
                // creates at most one.
                s_Instance = Object.FindObjectOfType<GameObjectPoolInternal>();
                if(s_Instance != null)
                {
                    return s_Instance;
                }

                s_Instance = new GameObject("Zzz_GameObjectPool").AddComponent<GameObjectPoolInternal>();
                return s_Instance; 
            }
        }
    }
}
