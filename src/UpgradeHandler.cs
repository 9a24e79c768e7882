/*
 * Pairs each area's config row with its saved UpgradeInfo, and keeps one ButtonUpdater per name.
 * UpgradeHandlerMgr.InitAllHandler must run after the player data loads. It rebuilds one handler
 * per area in list order, which GetUpgradeHandlerByID then indexes directly.
 */
using System.Collections.Generic;
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeHandler
    {
        public TDUpgradeItem data;
        public UpgradeInfo info;

        public UpgradeHandler(TDUpgradeItem data, UpgradeInfo info)
        {
            this.data = data;
            this.info = info;
        }
    }

    public class UpgradeHandlerMgr : TSingleton<UpgradeHandlerMgr>
    {
        private List<UpgradeHandler> m_HandlerList = new List<UpgradeHandler>();

        public void InitAllHandler()
        {
            // Clearing first lets a repeat call rebuild the list instead of appending duplicates.
            m_HandlerList.Clear();
            List<UpgradeInfo> infos = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList();
            for (int i = 0; i < infos.Count; i++)
            {
                // Config row i is paired with area i, so both lists must be in the same order and
                // the table needs at least as many rows as areas.
                m_HandlerList.Add(new UpgradeHandler(TDUpgradeItemTable.GetData(i), infos[i]));
            }
        }

        public UpgradeHandler GetUpgradeHandlerByID(int id)
        {
            // The id is a list index; before InitAllHandler, or past the last area, this throws.
            return m_HandlerList[id];
        }
    }

    // One updater per name, made on first request.
    public class ButtonUpdater
    {
        private static Dictionary<string, ButtonUpdater> m_Updaters = new Dictionary<string, ButtonUpdater>();

        private string m_Name;

        private ButtonUpdater(string name)
        {
            m_Name = name;
        }

        public static ButtonUpdater GetUpdater(string name)
        {
            ButtonUpdater updater;
            // Later calls with the same name return the instance made by the first call.
            if (!m_Updaters.TryGetValue(name, out updater))
            {
                updater = new ButtonUpdater(name);
                m_Updaters.Add(name, updater);
            }
            return updater;
        }
    }
}
