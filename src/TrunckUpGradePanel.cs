/*
 * Upgrades either truck for gold. Opening the panel takes the PageType as its first argument, sets
 * up the item views and shows the next level's cost. The upgrade button checks the cap and the
 * gold, spends the gold and raises the matching level, which saves and sends events. Closing plays
 * the hide animation, and the panel closes itself when that ends.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    // Upgrades the truck (PageType.Trunk) or the sell truck (PageType.TrunkSell) with gold.
    public class TrunckUpGradePanel : AbstractAnimPanel
    {
        [SerializeField]
        private ShowTrunckItem[] m_Items;
        [SerializeField]
        private Button m_UpgradeBtn;
        [SerializeField]
        private Button m_CloseBtn;
        [SerializeField]
        private Text m_CostText;

        private PageType m_PageType;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_UpgradeBtn.onClick.AddListener(OnUpgradeBtnClick);
            m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // args[0] must be a PageType; opening without arguments throws here.
            m_PageType = (PageType)args[0];
            for (int i = 0; i < m_Items.Length; i++)
            {
                m_Items[i].OnInit(m_PageType, i);
            }
            UpdateCost();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            // Removes the listeners added in OnUIInit, so the buttons keep no callbacks into a
            // destroyed panel.
            m_UpgradeBtn.onClick.RemoveAllListeners();
            m_CloseBtn.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // The panel is closed only after the hide animation completes, so the animation is not
            // cut short.
            CloseSelfPanel();
        }

        private bool IsMax()
        {
            PlayerInfo player = DataClassHandler<PlayerInfo>.data;
            // Max means the level has reached the row count of that truck's group in
            // TDTrunckTable.
            return m_PageType == PageType.Trunk ? player.CheckIsTrunckMaxLevel() : player.CheckIsTrunckSellMaxLevel();
        }

        // The next level's cost sits in the row indexed by the current level.
        private BigInteger GetCost()
        {
            PlayerInfo player = DataClassHandler<PlayerInfo>.data;
            if (m_PageType == PageType.Trunk)
            {
                // For example, truck level 3 passes levelRow 3 and gets the level-4 row, whose
                // cost buys the next step. At max level no such row exists, which is why IsMax is
                // checked first.
                return new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(0, player.GetTruckLevel()).cost);
            }
            return new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(1, player.GetSellTruckLevel()).cost);
        }

        private void UpdateCost()
        {
            // At max level the text shows the word Max instead of a cost.
            m_CostText.text = IsMax() ? "Max" : StringHelper.FormatBigMoney(GetCost());
        }

        private void OnUpgradeBtnClick()
        {
            if (IsMax())
            {
                return;
            }
            BigInteger cost = GetCost();
            // Gold is taken only when it covers the whole cost; AddGoldCount with the negated cost
            // subtracts it.
            if (DataClassHandler<PlayerInfo>.data.GetGoldCount() >= cost)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("LevelUp");
                DataClassHandler<PlayerInfo>.data.AddGoldCount(-cost);
                if (m_PageType == PageType.Trunk)
                {
                    // The level method saves and sends OnUpgradeRefresh; the cost text is
                    // refreshed after it, so reaching the cap shows Max.
                    DataClassHandler<PlayerInfo>.data.AddTruckLevel(1);
                }
                else
                {
                    DataClassHandler<PlayerInfo>.data.AddSellTruckLevel(1);
                }
                UpdateCost();
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("NOT ENOUGH GOLD");
            }
        }

        private void OnCloseBtnClick()
        {
            HideSelfWithAnim();
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Close");
        }
    }
}
