using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The fifth area: a pond whose fish appear after its grow time.
    /// </summary>
    public class FishFarmField : EachFarmField
    {
        [SerializeField]
        private SpawnFish m_SpawnFish;

        public override void Init()
        {
            base.Init();
            m_SpawnFish.InitSpawn(GetUpgradeInfo().m_GrassGrowSpeed, m_CropRoot.transform, this);
        }
    }
}
