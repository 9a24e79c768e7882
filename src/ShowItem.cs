/*
 * Fills one row of an upgrade comparison with a grass-area property's current value and its
 * next-level value. OnInit stores the upgrade record, the table id and which property to show,
 * then draws the row once. After that, each OnUpgradeRefresh event re-reads both table rows and
 * redraws; these events are handled only while the object is enabled. At max level the next row is
 * the current one, and the next column reads "Max".
 */
namespace SydaTia.Game
{
	using System.Globalization;
	using Qarth;
	using UnityEngine;
	using UnityEngine.UI;

	public class ShowItem : MonoBehaviour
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
		private UpgradeFloatPanel m_UpgradeFloatPanel;	

		private TDGrassArea m_GrassArea;//配表数据

		private TDGrassArea m_GrassAreaNext;//下一级属性配表数据

		private int m_ID;

		private UpgradeInfo m_UpgradeInfo;

		private int m_ShowIndex;//目标属性

		private int m_tableid;
		public void OnInit(UpgradeInfo upgradeInfo, int showindex, int tableid)
		{				
			m_UpgradeInfo = upgradeInfo;
			m_ID = m_UpgradeInfo.GetItemID();
			m_tableid = tableid;
			m_ShowIndex = showindex;
			// The key 0 only matches the event handler signature; UpdateMyUI ignores it.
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
			// Refresh events that arrive before OnInit are skipped by this check.
			if (m_UpgradeInfo != null)
			{
				// Levels start at 1 while table rows start at 0. At level 3, row 2 is the current
				// row and row 3 is the next.
				m_GrassArea = TDGrassAreaTable.GetFromWholeDataBy2Index(m_tableid, m_UpgradeInfo.GetItemLevel() - 1);

				if (!m_UpgradeInfo.CheckIsMaxLevel())
				{
					m_GrassAreaNext = TDGrassAreaTable.GetFromWholeDataBy2Index(m_tableid, m_UpgradeInfo.GetItemLevel());
				}
				else
				{
					m_GrassAreaNext = m_GrassArea;
				}			

				CheckMyProperties(m_ShowIndex);
			}
		}

		private void CheckMyProperties(int index)
		{
			//在这对属性作取值
			switch (index)
			{
				case 0:
					// The value is scaled by 4 to the power of the reborn count, so two rebirths
					// multiply the table value by 16. The table stores it as an invariant-culture
					// number string.
					UpdateText((float.Parse(m_GrassArea.grassValue, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes)).ToString(), (float.Parse(m_GrassAreaNext.grassValue, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes)).ToString());
					m_PropertyName.text = "Grass Value";
					break;
				case 1:
					UpdateText(m_GrassArea.growthTake.ToString("0.0"), m_GrassAreaNext.growthTake.ToString("0.0"));
					m_PropertyName.text = "Grow Up Times";
					break;
				case 2:					
					UpdateText(m_GrassArea.speedShow.ToString(), m_GrassAreaNext.speedShow.ToString());
					m_PropertyName.text = "Move Speed";
					break;
				case 3:
					// The long cast truncates the scaled profit to a whole number before
					// formatting, so 2.9 shows as 2.
					var start = StringHelper.FormatBigMoney(new BigInteger((long)(float.Parse(m_GrassArea.profit, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes))));
					var next = StringHelper.FormatBigMoney(new BigInteger((long)(float.Parse(m_GrassAreaNext.profit, CultureInfo.InvariantCulture) * Mathf.Pow(4, m_UpgradeInfo.m_RebornTimes))));
					m_PropertyName.text = "Grass Profit";
					UpdateText(start + "/s", next + "/s");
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
