/*
 * Shows an upgrade's reborn stars and its current and next grass profit, and grants one more
 * reborn after a rewarded ad. Opening reads an UpgradeInfo and an optional name from the
 * arguments. The ad reward runs through the same close path as the close button, which starts the
 * hide animation; the panel is closed once that animation completes. Button listeners are added at
 * init and removed before destroy.
 */
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class EvolvePanel :AbstractAnimPanel
    {
        #region fields
        /// <summary>
        /// the stars of increased progress
        /// </summary>
        [SerializeField] private Image[] m_StarsImgs;

        [SerializeField] private Button m_CloseBtn;
        [SerializeField] private Button m_ADBtn;

        [SerializeField] private Text m_GrassValueName;
        [SerializeField] private Text m_GrassValueLast;
        [SerializeField] private Text m_GrassValueNext;

        /// <summary>
        /// 玩家离线的时间
        /// </summary>
        private long m_OfflineTime;

        private BigInteger m_biginteger;

        private string m_DoubleName;
        private UpgradeInfo m_UpgradeInfo;
        #endregion

        #region override methods
        protected override void OnUIInit()
        {
            base.OnUIInit();
          
            m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
            m_ADBtn.onClick.AddListener(OnADCollectBtnClick);
        }

        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);

            // args[0] must be an UpgradeInfo; with no arguments the field keeps the value from an
            // earlier open, and the loop below reads it.
            if (args.Length>0)
            {
                m_UpgradeInfo = (UpgradeInfo)args[0];       
            }

            if (args.Length>1)
            {               
               m_GrassValueName.text = (string)args[1];           
            }

            // Stars up to and including index m_RebornTimes are shown, so a reborn count of 0
            // lights one star and a count of 2 lights three.
            for (int i = 0; i < m_StarsImgs.Length; i++)
            {
                if (i <= m_UpgradeInfo.m_RebornTimes)
                {
                    m_StarsImgs[i].gameObject.SetActive(true);
                }               
                else
                {
                    m_StarsImgs[i].gameObject.SetActive(false);
                }              
            }
            m_GrassValueLast.text = StringHelper.FormatBigMoney(m_UpgradeInfo.GetGrassprofit());        
            m_GrassValueNext.text = StringHelper.FormatBigMoney(m_UpgradeInfo.GetNextGrassprofit());
            
            
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
           
            m_CloseBtn.onClick.RemoveAllListeners();         
            m_ADBtn.onClick.RemoveAllListeners();
          
        }

        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            CloseSelfPanel();
        }

        #endregion

        #region  private methods

        private void OnADCollectBtnClick()
        {
            if (TSingleton<ADShowControl>.S.IsADRewardReady())
            {
                // The placement tag is built when the ad is requested, so it carries the count
                // from before the reward, such as Land3_Reborn1 for item 3 at count 1.
                TSingleton<ADShowControl>.S.ShowIncentiveAD(() => {
                    // At the reborn cap the callback returns early, so the panel stays open with
                    // no sound.
                    if (m_UpgradeInfo.m_RebornTimes >=m_UpgradeInfo.m_MaxRebornTimes)
                    {
                        return;
                    }
                    
                    // A reborn is added only at max level; below it the ad just closes the panel.
                    if (m_UpgradeInfo.CheckIsMaxLevel())
                    {
                        TMonoSingleton<AudioMgr>.S.PlaySoundShoot("RebornBtn");

                        m_UpgradeInfo.AddReborn(1);
                    }

                    OnCloseBtnClick();
                }
                , "Land" + m_UpgradeInfo.GetItemID() + "_Reborn" + m_UpgradeInfo.m_RebornTimes,
                null, "Reward0");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not ready");
            }
        }

        private void OnCloseBtnClick()
        {
            HideSelfWithAnim();
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Close");
        }

        #endregion
    }
}
