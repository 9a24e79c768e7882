using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class LevelControl : TMonoSingleton<LevelControl>
    {
        [SerializeField]
        private Transform m_InitPosition;

        ResLoader m_ResLoader;

        /// <summary>
        /// Must run before UnlockNewMap, which uses the map built here. The loader is allocated
        /// first because InitTotalFarmField loads through it.
        /// </summary>
        public void InitMgr()
        {
            m_ResLoader = ResLoader.Allocate("LevelControl");

            InitTotalFarmField();
        }

        private TotalMap m_totalMap;

        private void InitTotalFarmField()
        {
            GameObject totalFarm = m_ResLoader.LoadSync("TotalFarmField") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("TotalFarmField1" , totalFarm , 1 , 1);
            GameObject tempTotalGenarm = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("TotalFarmField1");

            // The local transform is reset after parenting, so the map sits exactly at
            // m_InitPosition whatever the prefab's own transform.
            tempTotalGenarm.transform.SetParent(m_InitPosition);
            tempTotalGenarm.transform.localPosition = Vector3.zero;
            tempTotalGenarm.transform.localEulerAngles = Vector3.zero;
            tempTotalGenarm.transform.localScale = Vector3.one;

            tempTotalGenarm.SetActive(true);

            m_totalMap = tempTotalGenarm.GetComponent<TotalMap>();
            m_totalMap.InitTotalMap();

            GameObject birdBoun = m_ResLoader.LoadSync("BirdBouns") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("BirdBouns", birdBoun, 1, 1);
            GameObject tempBirdBoun = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("BirdBouns");
            // The bird is only parented here; its placement is left to TotalMap.SetBird.
            tempBirdBoun.transform.SetParent(m_InitPosition);
            m_totalMap.SetBird(tempBirdBoun);
        }

        public void UnlockNewMap()
        {
            m_totalMap.UnlockNewMap(DataClassHandler<PlayerInfo>.data.m_UnLockMainLevel);
        }


    }
}
