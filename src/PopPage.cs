/*
 * Level-up reward popup: ShowPage fills the bonus texts and the current and next finger harvest
 * profit from the level table, then scales the page in from zero. Collecting raises the level with
 * a factor of 1, and the ad button raises it with 5 only after a rewarded ad completes. Both paths
 * scale the page out and deactivate it with its background, which also drops the button listeners
 * added in OnEnable.
 */
using Qarth;
using UnityEngine.UI;
using UnityEngine;
using DG.Tweening;

namespace SydaTia.Game
{
    public class PopPage : MonoBehaviour
    {
        [SerializeField]
        Text m_CoinText = null;

        [SerializeField]
        Image m_BG = null;

        [SerializeField]
        Button m_CollectBtn = null;

        [SerializeField]
        Button m_AdCollectBtn = null;

        [SerializeField]
        Text m_UpTextName = null;

        [SerializeField]
        Text m_UpTextNow = null;

        [SerializeField]
        Text m_UpTextNext = null;

        [SerializeField]
        Text m_CoinADText = null;

        public void ShowPage()
        {
            // Rows are indexed by m_Level - 1, so level 1 reads row 0.
            m_CoinText.text = "+ " + StringHelper.FormatBigMoney(new BigInteger(TDLevelTable.GetData(DataClassHandler<PlayerInfo>.data.m_Level - 1).levelBonus));
            m_CoinADText.text = "+ " + StringHelper.FormatBigMoney(new BigInteger(TDLevelTable.GetData(DataClassHandler<PlayerInfo>.data.m_Level - 1).levelBonus) * 5);
            m_UpTextName.text = "Finger harvest profit";
            m_UpTextNow.text = StringHelper.FormatBigMoney(new BigInteger(TDLevelTable.GetData(DataClassHandler<PlayerInfo>.data.m_Level - 1).grassProfit));
            // At or past the last table row there is no next level, so the last row's profit is
            // shown; with 50 rows and level 50, both texts show row 49.
            if (DataClassHandler<PlayerInfo>.data.m_Level >= TDLevelTable.count)
            {
                m_UpTextNext.text = StringHelper.FormatBigMoney(new BigInteger(TDLevelTable.GetData(TDLevelTable.count - 1).grassProfit));
            }
            else
            {
                m_UpTextNext.text = StringHelper.FormatBigMoney(new BigInteger(TDLevelTable.GetData(DataClassHandler<PlayerInfo>.data.m_Level).grassProfit));
            }

            // Activating here fires OnEnable, which hooks up both buttons.
            gameObject.SetActive(true);
            transform.localScale = Vector3.zero;
            transform.DOScale(1, 0.3f);

            m_BG.gameObject.SetActive(true);
        }

        void OnEnable()
        {
            m_CollectBtn.onClick.AddListener(OnCollectBtnClick);
            m_AdCollectBtn.onClick.AddListener(OnADBtnClick);
        }

        void OnDisable()
        {
            m_CollectBtn.onClick.RemoveAllListeners();
            m_AdCollectBtn.onClick.RemoveAllListeners();
        }

        void OnCollectBtnClick()
        {
            // The second argument is 1 here and 5 in the ad callback, the same factors as the two
            // bonus texts.
            DataClassHandler<PlayerInfo>.data.AddLevel(1, 1);
            CloseMyself();

            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("LevelUp");

            // Checked after AddLevel, so the interstitial shows once the raised level is 4 or
            // more.
            if (DataClassHandler<PlayerInfo>.data.m_Level >= 4)
            {
                TSingleton<ADShowControl>.S.ShowInterAD("InterFace", "Inter0");
            }
        }

        void OnADBtnClick()
        {
            if (TSingleton<ADShowControl>.S.IsADRewardReady())
            {
                TSingleton<ADShowControl>.S.ShowIncentiveAD(OnADBtnClickCallBack, "LevelUpReward_" + DataClassHandler<PlayerInfo>.data.m_Level, null, "Reward0");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not ready");
            }
        }

        /// <summary>
        /// The redouble panel, reward, sound and close happen only when the ad finishes through
        /// this callback.
        /// </summary>
        private void OnADBtnClickCallBack()
        {
            // The amount is read before AddLevel raises the level, so it matches the x5 text set
            // in ShowPage.
            TMonoSingleton<UIShowControl>.S.ShowRedoublePanel(new BigInteger(TDLevelTable.GetData(DataClassHandler<PlayerInfo>.data.m_Level - 1).levelBonus) * 5, "Levelup_X5");
            DataClassHandler<PlayerInfo>.data.AddLevel(1, 5);
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("LevelUp");
            CloseMyself();
        }

        /// <summary>
        /// Deactivation waits for the 0.3 second shrink to finish; OnDisable then removes the
        /// button listeners.
        /// </summary>
        void CloseMyself()
        {
            transform.DOScale(0, 0.3f).OnComplete(() =>
            {
                gameObject.SetActive(false);
                m_BG.gameObject.SetActive(false);
            });
        }
    }
}
