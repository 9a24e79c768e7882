/*
 * Tracks one farm area's level, rebirths, unlock state and remaining ad count. Its profit and
 * regrow time are derived from the TDGrassArea row at its current level. Every change sends
 * OnUpgradeRefresh and saves the player data through OnChanged. The parameterless constructor
 * serves the JSON load, and the id constructor builds fresh state from the tables.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Qarth;
using UnityEngine;

namespace SydaTia.Game
{
    // One farm area's progress, kept in PlayerInfo and saved with it.
    public class UpgradeInfo
    {
        public int m_ItemID;
        public int m_ItemLevel = 1;
        public int m_RebornTimes;
        public int m_MaxRebornTimes = 2;
        public bool m_IsUnLock;
        // Rewarded ads still to watch before the area unlocks.
        public int m_ADTimes;
        // Seconds a cut crop takes to grow back: growthTake of the current row.
        public float m_GrassGrowSpeed;

        public UpgradeInfo()
        {
        }

        public UpgradeInfo(int id)
        {
            m_ItemID = id;
            // Only area 0 starts unlocked; the others open by level through PlayerInfoMgr or by
            // ads through CheckADTimes.
            m_IsUnLock = id == 0;
            m_ADTimes = TDUpgradeItemTable.GetData(id).adTimes;
            UpdateGrowSpeed();
        }

        public int GetItemID()
        {
            return m_ItemID;
        }

        public int GetItemLevel()
        {
            return m_ItemLevel;
        }

        public bool CheckIsMaxLevel()
        {
            return m_ItemLevel >= TDGrassAreaTable.GetMaxLevel(m_ItemID);
        }

        public bool IsRebornMax()
        {
            return m_RebornTimes >= m_MaxRebornTimes;
        }

        public BigInteger GetGrassprofit()
        {
            return GetProfit(m_RebornTimes);
        }

        public BigInteger GetNextGrassprofit()
        {
            return GetProfit(m_RebornTimes + 1);
        }

        public void AddItemLevel(int level)
        {
            // The level is clamped to the row count: for example, level 9 plus 3 with 10 rows
            // gives 10.
            m_ItemLevel = Math.Min(m_ItemLevel + level, TDGrassAreaTable.GetMaxLevel(m_ItemID));
            UpdateGrowSpeed();
            OnChanged();
        }

        // A rebirth starts the area again from level 1, with value and profit x4.
        public void AddReborn(int times)
        {
            // Nothing caps the count here; IsRebornMax lets callers stop at m_MaxRebornTimes.
            m_RebornTimes += times;
            m_ItemLevel = 1;
            UpdateGrowSpeed();
            OnChanged();
        }

        public void AddADTimes(int times)
        {
            m_ADTimes += times;
            OnChanged();
        }

        public void CheckADTimes()
        {
            // Unlocks once the ad count is zero or below; an area already unlocked is left alone.
            if (!m_IsUnLock && m_ADTimes <= 0)
            {
                UnLock();
            }
        }

        public void UnLock()
        {
            m_IsUnLock = true;
            // The stored count is this id plus one, not a running total.
            DataClassHandler<PlayerInfo>.data.m_UnLockMainLevel = m_ItemID + 1;
            TMonoSingleton<LevelControl>.S.UnlockNewMap();
            OnChanged();
        }

        private BigInteger GetProfit(int rebornTimes)
        {
            string profit = TDGrassAreaTable.GetFromWholeDataBy2Index(m_ItemID, m_ItemLevel - 1).profit;
            // For example, a profit of 2.5 after two rebirths gives 2.5 × 4² = 40. The float is
            // cast to long, so any fraction is dropped.
            return new BigInteger((long)(float.Parse(profit, CultureInfo.InvariantCulture) * Mathf.Pow(4, rebornTimes)));
        }

        private void UpdateGrowSpeed()
        {
            m_GrassGrowSpeed = TDGrassAreaTable.GetFromWholeDataBy2Index(m_ItemID, m_ItemLevel - 1).growthTake;
        }

        private void OnChanged()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradeRefresh);
            DataClassHandler<PlayerInfo>.Save();
        }
    }

    public class UpgradeInfoHelper : TSingleton<UpgradeInfoHelper>
    {
        public List<UpgradeInfo> GetUpgradeInfoList()
        {
            return DataClassHandler<PlayerInfo>.data.m_UpgradeInfoList;
        }
    }
}
