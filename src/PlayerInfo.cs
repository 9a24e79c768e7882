/*
 * Holds the player's saved state: currency, level and exp, both truck levels, warehouse stock, the
 * per-area UpgradeInfo list, leave time and the no-ads flag. Most mutators send an EventSystem
 * message so the UI can refresh. Level and truck changes also save at once, while gold and stock
 * changes wait for the next save. Level rows come from TDLevelTable and truck caps from
 * TDTrunckTable, indexed by level minus one.
 */
using System;
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    // The player's saved data (DataClassHandler<PlayerInfo>). Public fields, so the JSON save keeps them.
    public class PlayerInfo
    {
        // At most 12 hours of offline time count.
        private const long MaxLeaveSeconds = 43200;

        /// <summary>
        /// BigInteger holds gold because the amounts outgrow long; the table values behind it are
        /// read from text.
        /// </summary>
        public BigInteger m_Gold = 0;
        public int m_Diamond;
        public int m_Level = 1;
        public double m_Exp;
        public int m_TruckLevel = 1;
        public int m_SellTruckLevel = 1;
        // Goods in the warehouse, waiting for the truck.
        public BigInteger m_TruckCount = 0;
        // Number of unlocked areas.
        public int m_UnLockMainLevel = 1;
        public List<UpgradeInfo> m_UpgradeInfoList = new List<UpgradeInfo>();
        // Unix seconds of the last leave; 0 when never saved.
        public long m_LeaveTime;
        public bool m_NoAds;

        /// <summary>
        /// Builds five areas with ids 0 to 4, matching Field0 to Field4 on the map;
        /// UpgradeInfo(int) leaves only area 0 unlocked.
        /// </summary>
        public PlayerInfo()
        {
            for (int i = 0; i < 5; i++)
            {
                m_UpgradeInfoList.Add(new UpgradeInfo(i));
            }
        }

        public BigInteger GetGoldCount()
        {
            return m_Gold;
        }

        public void AddGoldCount(BigInteger count)
        {
            m_Gold = m_Gold + count;
            // The event carries no amount; listeners read the new total back through GetGoldCount.
            TSingleton<EventSystem>.S.Send(EventID.OnMoneyRefresh);
        }

        public int GetDiamondCount()
        {
            return m_Diamond;
        }

        public void AddExp(double exp)
        {
            m_Exp += exp;
            TSingleton<EventSystem>.S.Send(EventID.OnExpAddrefresh, GetExpProgress());
        }

        public float GetExpProgress()
        {
            // Exp is divided by the exp of the current level's row, index m_Level - 1; for example
            // 150 of 200 gives 0.75. Nothing clamps it, so it can pass 1 until AddLevel runs.
            return (float)(m_Exp / TDLevelTable.GetData(m_Level - 1).exp);
        }

        // Each level spends the exp of its row and pays its levelBonus times bonusTimes; the level stops at the last row.
        public void AddLevel(int levels, int bonusTimes)
        {
            for (int i = 0; i < levels; i++)
            {
                TDLevel row = TDLevelTable.GetData(m_Level - 1);
                // Leftover exp carries into the next level, and Math.Max keeps it from going
                // negative when a level is granted with too little exp.
                m_Exp = Math.Max(0, m_Exp - row.exp);
                // levelBonus is text turned into BigInteger. For example a bonus of 500 with
                // bonusTimes 2 adds 1000 gold, and AddGoldCount sends OnMoneyRefresh once per
                // level.
                AddGoldCount(new BigInteger(row.levelBonus) * bonusTimes);
                // At the last row the level stays put, but exp is still spent and the bonus still
                // paid on each pass.
                if (m_Level < TDLevelTable.count)
                {
                    m_Level++;
                }
            }
            // OnPlayerLevelUp drives PlayerInfoMgr, which unlocks areas whose unlockLevel is now
            // reached.
            TSingleton<EventSystem>.S.Send(EventID.OnPlayerLevelUp);
            TSingleton<EventSystem>.S.Send(EventID.OnExpAddrefresh, GetExpProgress());
            DataClassHandler<PlayerInfo>.Save();
        }

        public int GetTruckLevel()
        {
            return m_TruckLevel;
        }

        public int GetSellTruckLevel()
        {
            return m_SellTruckLevel;
        }

        public bool CheckIsTrunckMaxLevel()
        {
            // The cap is the number of rows in the truck's group 0.
            return m_TruckLevel >= TDTrunckTable.GetMaxLevel(0);
        }

        public bool CheckIsTrunckSellMaxLevel()
        {
            return m_SellTruckLevel >= TDTrunckTable.GetMaxLevel(1);
        }

        public void AddTruckLevel(int level)
        {
            // Nothing caps the level here; TrunckUpGradePanel checks CheckIsTrunckMaxLevel before
            // calling.
            m_TruckLevel += level;
            TSingleton<EventSystem>.S.Send(EventID.OnTruckLevelUp);
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradeRefresh);
            DataClassHandler<PlayerInfo>.Save();
        }

        public void AddSellTruckLevel(int level)
        {
            m_SellTruckLevel += level;
            TSingleton<EventSystem>.S.Send(EventID.OnTruckSellLevelUp);
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradeRefresh);
            DataClassHandler<PlayerInfo>.Save();
        }

        public BigInteger GetTruckCount()
        {
            return m_TruckCount;
        }

        public void AddTruckCount(BigInteger count)
        {
            // Sends no event and does not save; SimulationMgr adds to it every real second.
            m_TruckCount = m_TruckCount + count;
        }

        public int GetUnlockMainLevel()
        {
            return m_UnLockMainLevel;
        }

        public long CheckLeaveTime()
        {
            if (m_LeaveTime == 0)
            {
                return 0;
            }
            // For example, a leave 100 s ago returns 100, and one two days ago returns 43200. A
            // clock set back before m_LeaveTime gives a negative value.
            return Math.Min(DateTimeOffset.UtcNow.ToUnixTimeSeconds() - m_LeaveTime, MaxLeaveSeconds);
        }

        public void ResetLeaveTime()
        {
            // GameMgr calls this just before saving, so the offline span runs from the last save
            // on pause or quit.
            m_LeaveTime = DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
