/*
 * List entry for one upgrade slot, showing its level and a pulsing ring when it is the selected
 * slot. SetUpgradeHandler binds it to a slot index and UpgradeInfo and draws it; the shared
 * UIShowControl.ChooseIndex decides which entry is selected, and entries redraw on OnChooseRefresh
 * and OnUpgradeRefresh while enabled. Clicking an entry makes it the chosen index, switches the
 * panel's upgrade area and moves the camera to that slot.
 */
using DG.Tweening;
using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class UpgradeItem : UListItemView
    {

        [SerializeField]
        private Button m_ChooseButton;

        [SerializeField]
        private Image m_ChooseButtonCircle;

        [SerializeField]
        private Text m_LevelText;

        private int m_Index;

        private IUListView m_IUlistView;

        private GamingPanel m_GamingPanel;

        private UpgradeHandler m_Upgradehandler;

        private ButtonUpdater m_Updater;

        /// <summary>
        /// Endless scale pulse on the ring, kept so it can be stopped when the selection moves.
        /// </summary>
        private Tweener m_Tweener;

        private UpgradeInfo m_upgradeInfo;

        private bool m_IsChoose;

        /// <summary>
        /// Lets SetUpgradeHandler register this entry with the panel only on its first call, even
        /// if the list binds it again.
        /// </summary>
        private bool m_IsInit = true;

        public void SetUpgradeHandler(AbstractPanel panel, UpgradeHandler handler, int index)
        {
            m_GamingPanel = panel as GamingPanel;
            m_IUlistView = m_GamingPanel.GetMyIUListView();

            m_Index = index;
            m_Upgradehandler = handler;
            m_Updater = ButtonUpdater.GetUpdater(m_Upgradehandler.data.buttonUpdater);

            m_upgradeInfo = handler.info;

            // Drawn directly because events only reach the entry for later changes.
            UpdateMyUI(0);
            OnUpgradeRefresh(0);

            if (m_IsInit)
            {
                m_IsInit = false;
                m_GamingPanel.AddUpgradeItem(this);
            }
        }

        private void OnEnable()
        {
            m_ChooseButton.onClick.AddListener(OnUpgradeButtonClick);
            TSingleton<EventSystem>.S.Register(EventID.OnChooseRefresh, UpdateMyUI);
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradeRefresh, OnUpgradeRefresh);
        }

        private void OnDisable()
        {
            m_ChooseButton.onClick.RemoveAllListeners();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnChooseRefresh, UpdateMyUI);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradeRefresh, OnUpgradeRefresh);
        }

        public void OnUpgradeButtonClick()
        {
            // Sets the shared index that UpdateMyUI compares against in every entry.
            TMonoSingleton<UIShowControl>.S.ChooseIndex = m_Index;
            m_IsChoose = true;
            m_GamingPanel.SwitchUpgradeArea(m_Index);

            TMonoSingleton<CameraControl>.S.MoveToTargetByIndex(m_Index);

            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("ChangePage");
        }

        /// <summary>
        /// Only the entry whose index equals ChooseIndex shows the ring; all others hide it and
        /// stop their pulse.
        /// </summary>
        private void UpdateMyUI(int key, params object[] param)
        {
            if (m_Index == TMonoSingleton<UIShowControl>.S.ChooseIndex)
            {
                m_IsChoose = true;
                m_ChooseButtonCircle.gameObject.SetActive(true);
                // The earlier pulse is stopped and the scale reset before the endless yoyo starts,
                // so one pulse runs from 1 to 1.2 and back.
                m_Tweener.Kill(false);
                m_ChooseButtonCircle.transform.localScale = Vector3.one;
                m_Tweener = m_ChooseButtonCircle.transform
                    .DOScale(Vector3.one * 1.2f, 0.8f)
                    .SetLoops(-1, LoopType.Yoyo);
            }
            else 
            {
                m_IsChoose = false;
                m_ChooseButtonCircle.gameObject.SetActive(false);
                // Entries that were never selected have no tween to stop.
                if (m_Tweener != null)
                {
                    m_Tweener.Kill(false);
                }
            }
        }

        private void OnUpgradeRefresh(int key, params object[] param)
        {
            if (m_upgradeInfo == null)
                return;
            // Locked slots show no level number.
            if (m_upgradeInfo.m_IsUnLock)
                m_LevelText.text = "Lv." + m_upgradeInfo.GetItemLevel();
            else
                m_LevelText.text = "lock";
        }


    }
}
