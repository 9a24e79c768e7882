/*
 * Shows a pending gold amount and lets the player collect it by watching a rewarded ad. Closing or
 * collecting starts the hide animation, and the panel closes itself once that animation completes.
 * The open arguments supply the amount and a name that tags the ad request.
 */
namespace SydaTia.Game
{
	using Qarth;
	using UnityEngine;
	using UnityEngine.UI;

	public class ReDoublePanel : AbstractAnimPanel
	{
		[SerializeField]
		private Text m_ADOfflineGlodText;
		[SerializeField]
		private Button m_CloseBtn;
		[SerializeField]
		private Button m_ADBtn;
		private long m_OfflineTime;
		private BigInteger m_Amount;

		private string m_DoubleName;

		protected override void OnUIInit()
		{
			base.OnUIInit();
			m_CloseBtn.onClick.AddListener(OnCloseBtnClick);
			m_ADBtn.onClick.AddListener(OnADCollectBtnClick);
		}

		protected override void OnPanelOpen(params object[] args)
		{
			base.OnPanelOpen(args);
			if (args.Length > 0)
			{
				// The first argument must be a BigInteger. It is kept as the reward amount and
				// also shown formatted.
				m_Amount = (BigInteger)args[0];
				m_ADOfflineGlodText.text = StringHelper.FormatBigMoney(m_Amount);
			}
			if (args.Length > 1)
			{
				m_DoubleName = (string)args[1];
			}				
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
			// Closing waits until here so that the animation started by HideSelfWithAnim finishes
			// before the panel is removed.
			CloseSelfPanel();
		}

		private void OnADCollectBtnClick()
		{
			if (TSingleton<ADShowControl>.S.IsADRewardReady())
			{
				TSingleton<ADShowControl>.S.ShowIncentiveAD(() =>
				{
					DataClassHandler<PlayerInfo>.data.AddGoldCount(m_Amount);					
					TMonoSingleton<AudioMgr>.S.PlaySoundShoot("RebornBtn");

				}, "ReDouble_" + m_DoubleName, null, "Reward0");
				// The panel hides as soon as the ad is requested and does not wait for the reward
				// callback. Gold is added only inside the callback passed to ShowIncentiveAD.
				OnCloseBtnClick();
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
	}
}
