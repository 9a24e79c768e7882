using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public static partial class Views
    {
        /// <summary>
        /// One prefab per panel, named after its UIID (LogoPanel is only ever closed, so it has
        /// none).
        /// </summary>
        private static void RegisterPanels()
        {
            RegisterPanel<WorldUIPanel>(UIID.WorldUIPanel);
            RegisterGamingPanel();
            RegisterPanel<OfflinePanel>(UIID.OfflinePanel);
            RegisterPanel<EvolvePanel>(UIID.EvolvePanel, 3);
            RegisterPanel<ReDoublePanel>(UIID.ReDoublePanel);
            RegisterPanel<TrunckUpGradePanel>(UIID.TrunckUpGradePanel, 3);
        }

        private static T RegisterPanel<T>(UIID uiID, int listLength = 1) where T : AbstractPanel
        {
            T panel = Host.Prefab<T>(uiID.ToString(), listLength);
            Host.Register(uiID.ToString(), panel.gameObject);
            return panel;
        }

        private static void RegisterGamingPanel()
        {
            GamingPanel panel = RegisterPanel<GamingPanel>(UIID.GamingPanel, 3);

            // The area tabs: a scrolling list whose cell template is an UpgradeItem.
            Transform listView = panel.transform.Find("m_ListView");
            listView.gameObject.AddComponent<ScrollRect>();
            Host.Fill<UpgradeItem>(listView.Find("m_CellTemplate").gameObject);

            // The property rows: their template is a prefab of its own, outside the panel.
            Transform upgradeRoot = panel.transform.Find("m_UpgradeRoot");
            Transform rowTemplate = upgradeRoot.Find("m_UpgradePrefebs");
            rowTemplate.SetParent(null);
            Host.Fill<UpgradeArea>(rowTemplate.gameObject, 1, "m_GamingPanel");

            // The lock overlay holds its mask, texts and ad button, so they hide with it.
            Transform lockRoot = upgradeRoot.Find("m_LockRoot");
            upgradeRoot.Find("m_LockMask").SetParent(lockRoot);
            upgradeRoot.Find("m_UnlcokADBtn").SetParent(lockRoot);
            upgradeRoot.Find("m_ADTimesText").SetParent(lockRoot);
            upgradeRoot.Find("m_UnlockText").SetParent(lockRoot);

            // The bonus amount is written on the bonus button.
            panel.transform.Find("m_BonusText").SetParent(panel.transform.Find("m_BonusMoney"));

            panel.transform.Find("m_PopPage").gameObject.SetActive(false);

            // Wired as in the inspector: nothing in the panel's code adds this listener.
            panel.transform.Find("m_NoADsBtn").GetComponent<Button>().onClick.AddListener(panel.OnNoAdsBtnClick);
        }
    }
}
