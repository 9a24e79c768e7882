/*
 * Shows one upgradable property of a grass area as a current value and a next-level value. OnInit
 * stores the UpgradeInfo, the table row group and which property to show, and draws at once;
 * afterwards the area redraws on every OnUpgradeRefresh event while enabled. UpdateMyUI loads the
 * rows for the current and next item level, and CheckMyProperties formats the chosen property,
 * with UpdateText showing Max at the top level.
 */
using System.Globalization;
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UpgradeArea : MonoBehaviour
    {

        [SerializeField]
        private Image m_UpgradeIcon;

        [SerializeField]
        private Text m_PropertyNow;

        [SerializeField]
        private Text m_PropertyNext;

        [SerializeField]
        private Text m_PropertyName;

        [SerializeField]
        private GamingPanel m_GamingPanel;

        /// <summary>
        /// Table row for the current item level; m_GrassAreaNext holds the following row, or the
        /// same one at max level.
        /// </summary>
        private TDGrassArea m_GrassArea;

        private TDGrassArea m_GrassAreaNext;


        private int m_ID;

        private UpgradeInfo m_UpgradeInfo;

        /// <summary>
        /// Selects the property: 0 grass value, 1 growth time, 2 move speed, 3 profit; any other
        /// value leaves the texts unchanged.
        /// </summary>
        private int m_ShowIndex;

        private int m_tableid;

        public void OnInit(UpgradeInfo upgradeInfo, int showindex, int tableid)
        {
            m_UpgradeInfo = upgradeInfo;
            m_ID = m_UpgradeInfo.GetItemID();
            m_tableid = tableid;
            m_ShowIndex = showindex;

            UpdateMyUI(0);
        }

        private void OnEnable()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradeRefresh, UpdateMyUI);
        }

        private void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradeRefresh, UpdateMyUI);
        }

        private void UpdateMyUI(int key, params object[] param)
        {
            if (m_UpgradeInfo != null)
            {
                // Item levels start at 1, so level n reads row n - 1 and the next level reads row
                // n.
                m_GrassArea = TDGrassAreaTable.GetFromWholeDataBy2Index(m_tableid, m_UpgradeInfo.GetItemLevel() - 1);
                if (!m_UpgradeInfo.CheckIsMaxLevel())
                {
                    m_GrassAreaNext = TDGrassAreaTable.GetFromWholeDataBy2Index(m_tableid, m_UpgradeInfo.GetItemLevel());
                }
                else
                {
                    // Reusing the current row avoids reading past the last row; UpdateText shows
                    // Max instead of this value.
                    m_GrassAreaNext = m_GrassArea;
                }
                CheckMyProperties(m_ShowIndex);
            }
        }

        private void CheckMyProperties(int index)
        {
            switch (index)
            {
                case 0:
                    // Value and profit are multiplied by 4 per rebirth and truncated to a whole
                    // number: a grassValue of "2.5" after 2 rebirths gives 2.5 * 16 = 40. The
                    // invariant culture makes the decimal point parse the same under every device
                    // locale.
                    UpdateText(StringHelper.FormatBigMoney(new BigInteger((long)(float.Parse(m_GrassArea.grassValue, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes)))),
                                    StringHelper.FormatBigMoney(new BigInteger((long)(float.Parse(m_GrassAreaNext.grassValue, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes)))));
                    m_PropertyName.text = "Grass Value:";
                    break;
                case 1:
                    UpdateText(m_GrassArea.growthTake.ToString("0.0"),
                                    m_GrassAreaNext.growthTake.ToString("0.0"));
                    m_PropertyName.text = "Grow Up Times:";
                    break;
                case 2:
                    UpdateText(m_GrassArea.speedShow, m_GrassAreaNext.speedShow);
                    m_PropertyName.text = "Move Speed:";
                    break;
                case 3:
                    var value = StringHelper.FormatBigMoney(new BigInteger((long)(float.Parse(m_GrassArea.profit, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes))));
                    var next = StringHelper.FormatBigMoney(new BigInteger((long)(float.Parse(m_GrassAreaNext.profit, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes))));
                    m_PropertyName.text = "Grass Profit:";
                    UpdateText(value + "/s", next + "/s");
                    break;
                default:
                    break;
            }
        }

        private void UpdateText(string start, string next)
        {
            m_PropertyNow.text = start;
            if (m_UpgradeInfo.CheckIsMaxLevel())
            {
                m_PropertyNext.text = "Max";
            }
            else
            {
                m_PropertyNext.text = next;
            }
        }


    }
}
