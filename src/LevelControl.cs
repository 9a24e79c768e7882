/*
 * Builds the farm map: InitMgr allocates a loader, then loads, pools and places the TotalFarmField
 * object and the BirdBouns object under m_InitPosition. UnlockNewMap forwards the player's
 * unlocked level to the map, so InitMgr must have run first.
 */
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    public class LevelControl : TMonoSingleton<LevelControl>
    {
        [SerializeField]
        private Transform m_InitPosition;

        ResLoader m_ResLoader;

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
            GameObject tempTotalFarm = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("TotalFarmField1");

            // The field sits at the anchor with zero local position and rotation and unit scale,
            // and is activated before InitTotalMap runs.
            tempTotalFarm.transform.SetParent(m_InitPosition);
            tempTotalFarm.transform.localPosition = Vector3.zero;
            tempTotalFarm.transform.localEulerAngles = Vector3.zero;
            tempTotalFarm.transform.localScale = Vector3.one;

            tempTotalFarm.SetActive(true);

            m_totalMap = tempTotalFarm.GetComponent<TotalMap>();
            m_totalMap.InitTotalMap();

            GameObject birdBonus = m_ResLoader.LoadSync("BirdBouns") as GameObject;
            TMonoSingleton<GameObjectPoolMgr>.S.AddPool("BirdBouns", birdBonus, 1, 1);
            GameObject tempBirdBonus = TMonoSingleton<GameObjectPoolMgr>.S.Allocate("BirdBouns");
            // Unlike the field, the bird keeps its local transform and is not activated here; it
            // is handed to the map through SetBird.
            tempBirdBonus.transform.SetParent(m_InitPosition);
            m_totalMap.SetBird(tempBirdBonus);
        }

        public void UnlockNewMap()
        {
            m_totalMap.UnlockNewMap(DataClassHandler<PlayerInfo>.data.m_UnLockMainLevel);
        }


    }
}
