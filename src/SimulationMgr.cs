using Qarth;

namespace SydaTia.Game
{
    /// <summary>
    /// Production: each real second the profit of every unlocked area goes into the warehouse
    /// stock, which the truck then carries and sells.
    /// </summary>
    public class SimulationMgr : TMonoSingleton<SimulationMgr>
    {
        public void StartSimulate()
        {
            TMonoSingleton<Timer>.S.Post2Really(OnSimulate, 1, -1);
        }

        private void OnSimulate(int timerId)
        {
            BigInteger profit = 0;
            var infoList = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList();
            foreach (UpgradeInfo info in infoList)
            {
                if (info.m_IsUnLock)
                {
                    profit += info.GetGrassprofit();
                }
            }
            DataClassHandler<PlayerInfo>.data.AddTruckCount(profit);
        }
    }
}
