/*
 * Listens for OnPlayerLevelUp and unlocks areas. Creating an instance registers the handler, so
 * one instance must exist before levels are gained.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    // Unlocks the areas, in order, as the player's level reaches each one's unlockLevel.
    public class PlayerInfoMgr
    {
        public PlayerInfoMgr()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnPlayerLevelUp, OnPlayerLevelUp);
        }

        private void OnPlayerLevelUp(int key, params object[] param)
        {
            List<UpgradeInfo> infos = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList();
            for (int i = 0; i < infos.Count; i++)
            {
                // An area opens only when the one before it is open. Because infos[i - 1] is read
                // after it may have just unlocked, one level-up can open several areas in a row.
                if (!infos[i].m_IsUnLock && (i == 0 || infos[i - 1].m_IsUnLock)
                    && DataClassHandler<PlayerInfo>.data.m_Level >= TDUpgradeItemTable.GetData(i).unlockLevel)
                {
                    infos[i].UnLock();
                }
            }
        }
    }
}
