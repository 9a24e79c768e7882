/*
 * Holds the upgrade panel for one grass area: four UpgradeArea children, one per property, plus a
 * lock overlay while the area is locked. Init must set the index and UpgradeInfo before
 * OnLevelUpUpdate reads them, then builds the children. ChangePlace rebinds the same children to
 * another area and broadcasts OnUpgradeRefresh so every listener redraws. The lock overlay is
 * refreshed on player level-up and upgrade refresh events, and a completed rewarded ad calls
 * AddADTimes(-1) on the area's info.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qarth;

namespace SydaTia.Game
{
    public class UpgradeRoot : MonoBehaviour
    {
        [SerializeField]
        private GameObject m_UpgradePrefebs;

        [SerializeField]
        private Transform m_InitContent;

        [SerializeField]
        Transform m_LockRoot;

        [SerializeField]
        Transform m_LockMask;

        [SerializeField]
        Button m_UnlcokADBtn;

        [SerializeField]
        Text m_ADTimesText;

        [SerializeField]
        Text m_UnlockText;

        private int m_Index;

        /// <summary>
        /// Number of UpgradeArea children; each gets its loop index as the property it shows,
        /// matching cases 0 to 3 of UpgradeArea.
        /// </summary>
        private int m_InitCount;

        private UpgradeInfo m_UpgradeInfo;

        List<UpgradeArea> m_UpgradeAreaList = new List<UpgradeArea>();

        public void Init(int index)
        {
            m_Index = index;
            m_InitCount = 4;
            m_UpgradeInfo = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[m_Index];
            OnLevelUpUpdate(0);
            CreateObject();
        }

        void OnEnable()
        {
            TSingleton<EventSystem>.S.Register(EventID.OnPlayerLevelUp, OnLevelUpUpdate);
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradeRefresh, OnLevelUpUpdate);
            m_UnlcokADBtn.onClick.AddListener(ADUnlockLevel);
        }

        void OnDisable()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnPlayerLevelUp, OnLevelUpUpdate); 
            TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradeRefresh, OnLevelUpUpdate);
            m_UnlcokADBtn.onClick.RemoveAllListeners();
        }

        /// <summary>
        /// 刷新草的地域属性
        /// </summary>
        public void ChangePlace(int index)
        {
            m_Index = index;
            m_UpgradeInfo = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[m_Index];
            UpdateAreaIndex();
        }

        private void CreateObject()
        {
            if (m_InitContent.transform.childCount > 0)
            {
                // The child count is read once into i, so the loop visits each existing child;
                // Destroy takes effect at the end of the frame, so indexes stay stable meanwhile.
                for (int i = m_InitContent.transform.childCount, j = 0; j < i; j++)
                {
                    Destroy(m_InitContent.transform.GetChild(j).gameObject);
                }
            }

            for (int i = 0; i < m_InitCount; i++)
            {
                GameObject temp = Instantiate(m_UpgradePrefebs);
                // SetParent keeps the world position, so the scale and the anchored z are reset to
                // sit flat in the layout.
                temp.transform.SetParent(m_InitContent.transform);
                temp.name = string.Format("UpgradeAreaItem{0}", i + 1);

                temp.transform.localScale = Vector3.one;
                temp.transform.rectTransform().anchoredPosition3D = new Vector3(temp.transform.rectTransform().anchoredPosition3D.x, temp.transform.rectTransform().anchoredPosition3D.y, 0);
                temp.GetComponent<UpgradeArea>().OnInit(TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[m_Index], i, m_Index);
                m_UpgradeAreaList.Add(temp.GetComponent<UpgradeArea>());
            }
        }

        private void UpdateAreaIndex()
        {
            if (m_UpgradeAreaList == null)
                return;
            for(int i = 0; i < m_UpgradeAreaList.Count; i++)
            {
                m_UpgradeAreaList[i].OnInit(TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[m_Index], i, m_Index);
            }

            // Sent after rebinding so other listeners, including this root's own lock state,
            // redraw for the new area.
            TSingleton<EventSystem>.S.Send(EventID.OnUpgradeRefresh);
        }


        void OnLevelUpUpdate(int key, params object[] param)
        {
            // Unlocked areas only need the overlay hidden; the unlock details below apply to
            // locked areas.
            if (m_UpgradeInfo.m_IsUnLock)
            {
                m_LockRoot.gameObject.SetActive(false);
                return;
            }
            else
            {
                m_LockRoot.gameObject.SetActive(true);
            }

            m_UpgradeInfo.CheckADTimes();
            // Only when the previous area is unlocked does this one offer its unlock level and ad
            // button; otherwise it stays fully masked.
            if (CheckIsLastLevelUnLock())  //判断是否满足上一个的解锁条件
            {
                m_LockMask.gameObject.SetActive(false);
                m_UnlockText.gameObject.SetActive(true);
                m_UnlcokADBtn.gameObject.SetActive(true);
                m_UnlockText.text = "Unlock at Level" + TDUpgradeItemTable.GetData(m_Index).unlockLevel;
            }
            else
            {
                m_UnlockText.gameObject.SetActive(false);
                m_UnlcokADBtn.gameObject.SetActive(false);
                m_LockMask.gameObject.SetActive(true);
            }

            m_ADTimesText.text = string.Format("Left <color=#FF0F0FFF><size=60>{0}</size></color>", m_UpgradeInfo.m_ADTimes.ToString());
        }

        /// <summary>
        /// Index 0 has no previous area and always passes; index 2 passes only when area 1 is
        /// unlocked.
        /// </summary>
        private bool CheckIsLastLevelUnLock()
        {
            if (m_Index >= 1)
            {
                if (TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[m_Index - 1].m_IsUnLock)
                {
                    return true;
                }
                return false;
            }
            return true;
        }

        public void ADUnlockLevel()
        {
            if (TSingleton<ADShowControl>.S.IsADRewardReady())
            {
                TSingleton<ADShowControl>.S.ShowIncentiveAD(delegate()
                {
                    // Runs only after the ad completes, passing -1 to AddADTimes; m_ADTimesText
                    // shows m_ADTimes on the next refresh.
                    this.m_UpgradeInfo.AddADTimes(-1);
                }, "UnlockLevel", null, "Reward0");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not ready");
            }
        }
    }
}
