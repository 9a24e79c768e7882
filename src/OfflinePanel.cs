/*
 * Shows the reward earned while the game was closed and pays it out when the panel is dismissed.
 * On open it reads the elapsed seconds from PlayerInfo, fills the plain and doubled reward texts,
 * then resets the stored leave time, so the seconds kept in m_OfflineTime are what every later
 * reward calculation uses. Closing pays the plain reward, while the ad button pays double only
 * after a rewarded ad finishes. Either path starts the hide animation, and the panel closes itself
 * once that animation completes.
 */
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;


namespace SydaTia.Game
{
    public class OfflinePanel : AbstractAnimPanel
    {
        [SerializeField]
        private Text m_OfflineGlodText;

        [SerializeField]
        private Text m_ADOfflineGlodText;

        [SerializeField]
        private Text m_OfflineTimeText;

        [SerializeField]
        private Button m_CloseBtn;

        [SerializeField]
        private Button m_ADBtn;

        /// <summary>
        /// Seconds away, captured on open; the close and ad handlers recompute the reward from it
        /// after the stored leave time has been reset.
        /// </summary>
        private long m_OfflineTime = 0;

        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
            m_ADBtn.onClick.AddListener(OnADCollectBtnClick);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            m_OfflineTime = DataClassHandler<PlayerInfo>.data.CheckLeaveTime();

            m_OfflineGlodText.text = "+" + StringHelper.FormatBigMoney(CheckOfflineReward());
            m_ADOfflineGlodText.text = "+" + StringHelper.FormatBigMoney(CheckOfflineReward() * 2);
            m_OfflineTimeText.text = "You've been offline for  " + m_OfflineTime.Second2NormalTime() + " (12 hours is maximum)";

            // Done last, after m_OfflineTime has captured the elapsed seconds the texts were built
            // from.
            DataClassHandler<PlayerInfo>.data.ResetLeaveTime();
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            m_CloseBtn.onClick.RemoveAllListeners();
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        /// <summary>
        /// The per-second rate is the smallest of the two truck loads (each table load divided by
        /// 10) and the summed grass profit, halved, then multiplied by the seconds away. Example:
        /// loads 1000 and 500 give 100 and 50, and with a profit of 80 the min is 50, so 50 / 2 =
        /// 25, and 25 times 3600 seconds = 90000. BigInteger division truncates, so a min of 51
        /// also gives 25.
        /// </summary>
        private BigInteger CheckOfflineReward()
        {
            BigInteger loadlimit = new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(0, DataClassHandler<PlayerInfo>.data.GetTruckLevel() - 1).load) / 10;
            BigInteger load2limit = new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(1, DataClassHandler<PlayerInfo>.data.GetSellTruckLevel() - 1).load) / 10;
            BigInteger profit = new BigInteger(TDLevelTable.GetData(DataClassHandler<PlayerInfo>.data.m_Level - 1).grassProfit);
            // Total profit is the level's own profit plus each unlocked main area's profit at its
            // current level row.
            for (int i = 0; i < DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel(); i++)
            {
                profit += new BigInteger(TDGrassAreaTable.GetFromWholeDataBy2Index(i, TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[i].GetItemLevel() - 1).profit);
            }

            BigInteger min = (loadlimit < load2limit ? loadlimit : load2limit);
            min = min < profit ? min : profit;
            return min / 2 * m_OfflineTime;
        }

        void OnADCollectBtnClick()
        {
            if (TSingleton<ADShowControl>.S.IsADRewardReady())
            {
                TSingleton<ADShowControl>.S.ShowIncentiveAD(delegate
                {
                    this.HideSelfWithAnim();
                    BigInteger sendmoney = CheckOfflineReward();
                    DataClassHandler<PlayerInfo>.data.AddGoldCount(sendmoney * 2);
                    TMonoSingleton<AudioMgr>.S.PlaySoundShoot("RebornBtn");
                    TMonoSingleton<UIShowControl>.S.ShowRedoublePanel(sendmoney, "Offline");
                }, "OfflineReward", null, "Reward0");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not ready");
            }
        }

        void OnCloseBtnClick()
        {
            this.HideSelfWithAnim();
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Close");
            DataClassHandler<PlayerInfo>.data.AddGoldCount(CheckOfflineReward());
        }
    }
}
