// Stand-in for Qarth's resource layer: ResLoader loads named assets through the engine's
// Resources into ResMgr, whose entries (IRes) hold the asset; GameObjectPoolMgr keeps copies.
using System.Collections.Generic;
using UnityEngine;

namespace Qarth
{
    public class IRes
    {
        public Object asset;
    }

    public class ResMgr : TSingleton<ResMgr>
    {
        private Dictionary<string, IRes> m_Res = new Dictionary<string, IRes>();

        public IRes GetRes(string name)
        {
            IRes res;
            return m_Res.TryGetValue(name, out res) ? res : null;
        }

        internal IRes Load(string name)
        {
            IRes res;
            if (!m_Res.TryGetValue(name, out res))
            {
                res = new IRes();
                res.asset = Resources.Load(name);
                m_Res[name] = res;
            }
            return res;
        }
    }

    public class ResLoader
    {
        private List<string> m_ToLoad = new List<string>();

        public static ResLoader Allocate(string name)
        {
            return new ResLoader();
        }

        public void Add2Load(string name)
        {
            m_ToLoad.Add(name);
        }

        public void LoadSync()
        {
            foreach (string name in m_ToLoad)
            {
                ResMgr.S.Load(name);
            }
            m_ToLoad.Clear();
        }

        public Object LoadSync(string name)
        {
            return ResMgr.S.Load(name).asset;
        }

        public void Recycle2Cache()
        {
            m_ToLoad.Clear();
        }
    }

    public class GameObjectPoolMgr : TMonoSingleton<GameObjectPoolMgr>
    {
        private class Pool
        {
            public GameObject prefab;
            public int maxCount;
            public Stack<GameObject> free = new Stack<GameObject>();
        }

        private Dictionary<string, Pool> m_Pools = new Dictionary<string, Pool>();
        private Dictionary<GameObject, Pool> m_Owners = new Dictionary<GameObject, Pool>();

        public void AddPool(string poolName, GameObject prefab, int maxCount, int initCount)
        {
            Pool pool = new Pool();
            pool.prefab = prefab;
            pool.maxCount = maxCount;
            m_Pools[poolName] = pool;
            for (int i = 0; i < initCount; i++)
            {
                Recycle(Create(pool));
            }
        }

        public GameObject Allocate(string poolName)
        {
            Pool pool = m_Pools[poolName];
            return pool.free.Count > 0 ? pool.free.Pop() : Create(pool);
        }

        public void Recycle(GameObject go)
        {
            Pool pool = m_Owners[go];
            if (pool.free.Count >= pool.maxCount)
            {
                m_Owners.Remove(go);
                Destroy(go);
                return;
            }
            go.SetActive(false);
            go.transform.SetParent(transform);
            pool.free.Push(go);
        }

        private GameObject Create(Pool pool)
        {
            GameObject go = Instantiate(pool.prefab);
            m_Owners[go] = pool;
            return go;
        }
    }
}
