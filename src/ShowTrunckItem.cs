/*
 * Fills one row of the truck upgrade comparison with a truck property's current value and its
 * next-level value. The page type selects either the Trunk data or the TrunkSell data. OnInit sets
 * the page and the property, then draws the row. Each OnUpgradeRefresh event received while the
 * object is enabled re-reads the player's level and the matching table rows. The Ismax flag set
 * during that lookup decides whether the next column shows the value or "Max".
 */
namespace SydaTia.Game
{
	using Qarth;
	using UnityEngine;
	using UnityEngine.UI;
	public class ShowTrunckItem : MonoBehaviour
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

		private TDTrunck m_TDTrunck;

		private TDTrunck m_TDTrunckNext;

		private int m_ID;

		private int m_ShowIndex;//目标属性

		private PageType m_pagetype;

		private bool Ismax;
		public void OnInit(PageType pagetype, int showindex)
		{
			m_pagetype = pagetype;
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
			// A page type other than Trunk or TrunkSell leaves the row unchanged.
			switch (m_pagetype)
			{
				case PageType.Trunk:
					// Table group 0 serves the Trunk page and group 1 serves the TrunkSell page.
					// The row index is the level minus 1, so at level 1 row 0 is current and row 1
					// is next.
					m_TDTrunck = TDTrunckTable.GetFromWholeDataBy2Index(0, DataClassHandler<PlayerInfo>.data.GetTruckLevel() - 1);
					if (DataClassHandler<PlayerInfo>.data.CheckIsTrunckMaxLevel())
					{
						Ismax = true;
						// At max level there is no next row, so the current row is reused and only
						// the "Max" label marks the next column.
						m_TDTrunckNext = m_TDTrunck;
					}
					else
					{
						m_TDTrunckNext = TDTrunckTable.GetFromWholeDataBy2Index(0, DataClassHandler<PlayerInfo>.data.GetTruckLevel());
						Ismax = false;
					}
					CheckMyProperties(m_ShowIndex);
					break;
				case PageType.TrunkSell:
					m_TDTrunck = TDTrunckTable.GetFromWholeDataBy2Index(1, DataClassHandler<PlayerInfo>.data.GetSellTruckLevel() - 1);
					if (DataClassHandler<PlayerInfo>.data.CheckIsTrunckSellMaxLevel())
					{
						Ismax = true;
						m_TDTrunckNext = m_TDTrunck;
					}
					else
					{
						Ismax = false;
						m_TDTrunckNext = TDTrunckTable.GetFromWholeDataBy2Index(1, DataClassHandler<PlayerInfo>.data.GetSellTruckLevel());
					}
					CheckMyProperties(m_ShowIndex);
					break;
				default:					
					break;
			}
		}
		private void CheckMyProperties(int index)
		{
			//在这对属性作取值
			switch (index)
			{
				case 0:
					var start = StringHelper.FormatBigMoney(new BigInteger(m_TDTrunck.load));
					var next = StringHelper.FormatBigMoney(new BigInteger(m_TDTrunckNext.load));
					UpdateText(start + "/s", next + "/s");
					m_PropertyName.text = "Load Speed";
					break;
				case 1:
					// Capacity is cast to long before formatting, which drops any fraction.
					var start1 = StringHelper.FormatBigMoney(new BigInteger((long)m_TDTrunck.capacity));
					var next1 = StringHelper.FormatBigMoney(new BigInteger((long)m_TDTrunckNext.capacity));
					UpdateText(start1, next1);
					m_PropertyName.text = "Load";
					break;
				case 2:
					UpdateText(m_TDTrunck.speedShow.ToString(), m_TDTrunckNext.speedShow.ToString());
					m_PropertyName.text = "Move Speed";
					break;
				default:
					break;
			}
		}

		private void UpdateText(string start, string next)
		{
			m_PropertyNow.text = start;
			if (Ismax)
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
