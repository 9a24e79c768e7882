using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// One farm area on the map. Its crops stay hidden until the area is unlocked and Init runs.
    /// </summary>
    public class EachFarmField : MonoBehaviour
    {
        [SerializeField]
        private int m_AreaIndex;
        [SerializeField]
        protected GameObject m_CropRoot;

        public virtual void Init()
        {
            m_CropRoot.SetActive(true);
        }

        public UpgradeInfo GetUpgradeInfo()
        {
            return TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[m_AreaIndex];
        }
    }
}
