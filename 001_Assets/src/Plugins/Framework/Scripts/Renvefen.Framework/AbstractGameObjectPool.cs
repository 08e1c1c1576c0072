namespace Renvefen.Framework
{
    using System.Collections.Generic;
    using UnityEngine;

    [AddComponentMenu("")]
    public abstract class AbstractGameObjectPool : MonoBehaviour
    {
        /// <summary>
        /// Pools are keyed by the prefab's instance ID. Instances are keyed by the instance ID of
        /// each pooled copy, which is how Return finds the pool that owns an object.
        /// </summary>
        Dictionary<int, PoolEntry> m_Pools = new Dictionary<int, PoolEntry>(64);
        Dictionary<int, InstanceEntry> m_Instances = new Dictionary<int, InstanceEntry>(64);
        bool m_Enabled = true;

        protected AbstractGameObjectPool()
        {
        }

        /// <summary>
        /// Without a -PoolingEnabled switch, pooling is off in the editor and on in players. Every
        /// public method checks this flag before touching the dictionaries.
        /// </summary>
        protected virtual void Awake()
        {
            // This first line is a catch22 with the required instantiation of the GameObjectPool.
            // We can't set m_Enabled false without an instance, but we don't want to create the instance
            // just to set the bool... so we're cheating.
            //
            // Instead we will rely on the default initializer to set m_Enabled = true as a default.
            // We do however pull the state from Commandline to see if we should set m_Enabled = false.
            m_Enabled = Commandline.GetBool("-PoolingEnabled", !Application.isEditor);
        }

        /// <summary>
        /// Limits only ever shrink, because Min keeps the smaller value. Lowering a limit below
        /// totalCount destroys nothing; it only stops further growth.
        /// </summary>
        public void LimitPool(GameObject prefab, int maxCount)
        {
            if(!m_Enabled)
            {
                // Will create new instances;
                return;
            }

            var pool = GetOrCreatePool(prefab);
            pool.limit = Mathf.Min(pool.limit, maxCount);
        }

        /// <summary>
        /// Grows the pool to desiredCount instances in total, counting those currently handed out.
        /// A count at or below totalCount does nothing, and growth still stops at the limit.
        /// </summary>
        public void CreatePool(GameObject prefab, int desiredCount)
        {
            if(!m_Enabled)
            {
                return;
            }

            var pool = GetOrCreatePool(prefab);
            int growCount = Mathf.Max(0, desiredCount - pool.totalCount);
            GrowPool(pool, growCount);
        }

        /// <summary>
        /// Returns an inactive GameObject instance of the given prefab.
        /// </summary>
        public GameObject Acquire(GameObject prefab)
        {
            if(!m_Enabled)
            {
                // With pooling off, every acquire creates a fresh instance. It is inactive and
                // parented under the pool, the same state a pooled instance is in.
                var instance = Instantiate(prefab);
                instance.SetActive(false);
                instance.transform.SetParent(transform, false);
                return instance;
            }

            var pool = GetOrCreatePool(prefab);
            if(pool.free.Count == 0)
            {
                // Grows two at a time. GrowPool stops at the limit, so a pool at its limit with
                // nothing free returns null.
                GrowPool(pool, 2);

                if(pool.free.Count == 0)
                {
                    return null;
                }
            }

            // Takes the last free entry so the removal does not shift the list.
            var poolInstanceID = pool.free[pool.free.Count - 1];
            pool.free.RemoveAt(pool.free.Count - 1);

            InstanceEntry instanceEntry;
            if(!m_Instances.TryGetValue(poolInstanceID, out instanceEntry))
            {
                return null;
            }
            instanceEntry.used++;
            return instanceEntry.instance;
        }

        /// <summary>
        /// Return the prefab instance to the pool.
        /// Remarks: We are currently not using cached component references for speed.
        /// </summary>
        public void Return(GameObject obj)
        {
            if(obj == null)
            {
                return;
            }

            if(!m_Enabled)
            {
                // With pooling off nothing is kept, so a returned object is destroyed.
                Destroy(obj);
                return;
            }

            var instanceID = obj.GetInstanceID();
            InstanceEntry instanceEntry;
            if(!m_Instances.TryGetValue(instanceID, out instanceEntry))
            {
                // Objects this pool did not create are left untouched.
                return;
            }

            // Deactivated and reparented so a returned instance matches a freshly grown one. There
            // is no check for an ID already in free; each Return adds one entry.
            instanceEntry.instance.SetActive(false);
            instanceEntry.instance.transform.SetParent(transform, false);
            instanceEntry.pool.free.Add(instanceID);
        }

        /// <summary>
        /// A pool is created on first use. A GameObjectPoolLimit on the prefab sets the initial
        /// limit; otherwise it stays at int.MaxValue.
        /// </summary>
        PoolEntry GetOrCreatePool(GameObject prefab)
        {
            int prefabInstanceID = prefab.GetInstanceID();
            PoolEntry pool = null;
            if(!m_Pools.TryGetValue(prefabInstanceID, out pool))
            {
                pool = new PoolEntry();
                pool.prefab = prefab;
                var poolLimit = prefab.GetComponent<GameObjectPoolLimit>();
                if(poolLimit != null)
                {
                    pool.limit = poolLimit.maxCount;
                }
                m_Pools[prefabInstanceID] = pool;
            }
            return pool;
        }

        /// <summary>
        /// Creates at most count instances and never goes past limit. Each new ID is registered in
        /// both free and m_Instances.
        /// </summary>
        void GrowPool(PoolEntry pool, int count)
        {
            while(pool.totalCount < pool.limit && count > 0)
            {
                --count;

                var entry = new InstanceEntry();
                entry.pool = pool;
                entry.instance = Instantiate(pool.prefab);
                entry.instance.SetActive(false);
                entry.instance.transform.SetParent(transform, false);
                int instanceID = entry.instance.GetInstanceID();
                pool.free.Add(instanceID);
                SetName(entry);
                ++pool.totalCount;

                m_Instances[instanceID] = entry;
            }
        }

        /// <summary>
        /// Calls to this method are compiled out unless UNITY_EDITOR is defined.
        /// </summary>
        [System.Diagnostics.Conditional("UNITY_EDITOR")]
        void SetName(InstanceEntry entry)
        {
        }

        class PoolEntry
        {
            public GameObject prefab;
            public int totalCount;
            public List<int> free = new List<int>();
            /// <summary>
            /// int.MaxValue means no limit.
            /// </summary>
            public int limit = int.MaxValue;
        }

        class InstanceEntry
        {
            public GameObject instance;
            public PoolEntry pool;
            public int used;
        }
    }
}
