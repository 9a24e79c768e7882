/*
 * Opens the truck upgrade and redouble panels, keeps the area picked in GamingPanel, and works out
 * the offline gold rate from the truck tables, the level table and the area tables.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class UIShowControl : TMonoSingleton<UIShowControl>
    {
        // The area chosen in GamingPanel (0..4).
        public int ChooseIndex;

        /// <summary>
        /// Both truck methods open the same panel; only the page type passed in tells it which
        /// truck's page to show.
        /// </summary>
        public void OpenTrunckUpGradePanel()
        {
            UIMgr.S.OpenPanel(UIID.TrunckUpGradePanel, PageType.Trunk);
        }

        public void OpenTrunckSellUpGradePanel()
        {
            UIMgr.S.OpenPanel(UIID.TrunckUpGradePanel, PageType.TrunkSell);
        }

        public void ShowRedoublePanel(BigInteger amount, string name)
        {
            UIMgr.S.OpenPanel(UIID.ReDoublePanel, amount, name);
        }

        // Gold per second: the smallest of truck load / 10, sell-truck load / 10 and the total profit
        // (the level's grassProfit plus each unlocked area's profit at its current level row).
        public BigInteger CheckOfflineReward()
        {
            PlayerInfo player = DataClassHandler<PlayerInfo>.data;
            // Table rows are 0-based while levels start at 1; row group 0 is the loading truck and
            // group 1 the sell truck.
            BigInteger loadLimit = new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(0, player.GetTruckLevel() - 1).load) / 10;
            BigInteger sellLimit = new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(1, player.GetSellTruckLevel() - 1).load) / 10;
            BigInteger profit = new BigInteger(TDLevelTable.GetData(player.m_Level - 1).grassProfit);
            List<UpgradeInfo> infos = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList();
            // infos[i] and table group i refer to the same area, each read at its own level row.
            for (int i = 0; i < player.GetUnlockMainLevel(); i++)
            {
                profit += new BigInteger(TDGrassAreaTable.GetFromWholeDataBy2Index(i, infos[i].GetItemLevel() - 1).profit);
            }

            // Example: limits 50 and 30 with profit 40 give 30.
            BigInteger min = loadLimit < sellLimit ? loadLimit : sellLimit;
            return min < profit ? min : profit;
        }
    }
}
