/*
 * Runs the main in-game HUD: gold, diamonds, player level and experience bar, plus upgrade
 * controls for one of five areas picked through a list view or left/right arrows. OnUIInit starts
 * on area 0, reads its upgrade info and grass-area row to get a cost, registers event handlers and
 * button listeners, then starts the bonus-money loop; BeforDestroy undoes those registrations and
 * cancels the bonus timers. Money and upgrade events run UpdateUpgrade, which redraws the buttons,
 * cost, stars and arrows from m_index, m_upgradeinfo, m_TDGrassArea and m_cost, so these four must
 * stay in step. SwitchUpgradeArea changes all four together. A timer chain alternates a random
 * wait with a 30-step bonus offer that pays out through a rewarded ad.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qarth;
using DG.Tweening;

namespace SydaTia.Game
{
    /// <summary>
    /// The lifecycle methods OnUIInit, OnPanelOpen, BeforDestroy and OnPanelHideComplete override
    /// AbstractAnimPanel, and each calls the base version first.
    /// </summary>
    public class GamingPanel : AbstractAnimPanel
    {
        [SerializeField]
        IUListView m_ListView;
        [SerializeField]
        Text m_CoinsText;
        [SerializeField]
        Text m_DiamondText;
        [SerializeField]
        Text m_UpgradeText;
        [SerializeField]
        Text m_RebornText;
        [SerializeField]
        Text m_UpgradeLevelText;
        [SerializeField]
        Text m_UpgradeName;
        [SerializeField]
        Text m_RebornMaxText;
        [SerializeField]
        Text m_TruckLevelText;
        [SerializeField]
        Text m_TruckSellLevelText;
        [SerializeField]
        Image m_ProgressBar;
        [SerializeField]
        Text m_LevelText;
        [SerializeField]
        Button m_LevelUpBtn;
        [SerializeField]
        Button m_TruckBtn;
        [SerializeField]
        Button m_TruckSellUpBtn;
        [SerializeField]
        Button m_UpgradeGarssBtn;
        [SerializeField]
        Button m_UpgradeGarssBtnAD;
        [SerializeField]
        Button m_RebornBtn;
        [SerializeField]
        Button m_AudioBtn;
        [SerializeField]
        Button m_NoADsBtn;
        [SerializeField]
        UpgradeRoot m_UpgradeRoot;
        [SerializeField]
        PopPage m_PopPage;
        [SerializeField]
        Transform m_Shinny;
        [SerializeField]
        Transform m_ExpRoot;
        [SerializeField]
        Image m_ExpBG;
        [SerializeField]
        Button m_LeftBtn, m_RightBtn;
        [SerializeField]
        Button m_BonusCrazytime,m_BonusMoney;
        [SerializeField]
        Text m_BonusText;
        [SerializeField]
        Image[] m_StarImgs;
       
        /// <summary>
        /// Bar width captured in OnUIInit and only logged; the bar's progress is shown through
        /// fillAmount, not through its width.
        /// </summary>
        float m_widthstart;
        /// <summary>
        /// Grass-area row for the selected area; below max level it is the row for the current
        /// level, at max level the row for level minus one.
        /// </summary>
        TDGrassArea m_TDGrassArea;
        UpgradeInfo m_upgradeinfo;
        /// <summary>
        /// Upgrade cost taken from m_TDGrassArea.cost; it is rebuilt whenever the row may have
        /// changed.
        /// </summary>
        BigInteger m_cost;
        /// <summary>
        /// Selected area index, mirrored in UIShowControl.ChooseIndex by OnUIInit and
        /// SwitchUpgradeArea.
        /// </summary>
        int m_index;
        bool m_IsMax;
        /// <summary>
        /// Looping tweens started by LevelShow(true): one scales the experience root, the other
        /// fades its background. LevelShow checks the first one so the loops are not started twice.
        /// </summary>
        Tweener m_levelBtnTween;
        Tweener m_levelBtnTween2;
        /// <summary>
        /// Lets the level-up page pop only once per full bar; UpdateMyProgressBar clears it when
        /// given a progress of 0 or less.
        /// </summary>
        bool isshowleveluppage;
        /// <summary>
        /// Bonus amount set when the bonus button appears and paid out when the ad reward arrives.
        /// </summary>
        BigInteger m_BonusCount;
        /// <summary>
        /// Filled by AddUpgradeItem and indexed by ChooseIndex in the arrow handlers, so entry n
        /// must belong to area n.
        /// </summary>
        List<UpgradeItem> m_UpgradeItemList;
        Tweener m_BonusMoneyTweener;
        Tweener m_BonusMoneyColorTweener;
        /// <summary>
        /// Timer ids kept so HideBonusMoney and BeforDestroy can cancel the countdown and the wait.
        /// </summary>
        int m_BonusMoneyid;
        int m_BonusLoopid;
        /// <summary>
        /// Makes sure StartCountDown starts the fade loop only once per countdown; HideBonusMoney
        /// resets it.
        /// </summary>
        bool m_BonusMoneyIsChangeColor;
        protected override void OnUIInit()
        {
            base.OnUIInit();
            m_widthstart = m_ProgressBar.rectTransform().sizeDelta.x;
            Debug.Log("宽度为" + m_widthstart);
            // The item list is created before the list view is given its cells.
            m_UpgradeItemList = new List<UpgradeItem>();
            UpdateMyProgressBar(DataClassHandler<PlayerInfo>.data.GetExpProgress(),true);
            m_BonusCrazytime.gameObject.SetActive(false);
            m_BonusMoney.gameObject.SetActive(false);
            UpdateAudioSprite();
            // OnMoneyRefresh is registered twice, once to UpdateMyUI and once to OnMoneyRefresh,
            // and BeforDestroy removes both.
            TSingleton<EventSystem>.S.Register(EventID.OnMoneyRefresh, UpdateMyUI);
            TSingleton<EventSystem>.S.Register(EventID.OnUpgradeRefresh, UpdateUpgrade);
            TSingleton<EventSystem>.S.Register(EventID.OnExpAddrefresh, OnExpAddRefresh);
            TSingleton<EventSystem>.S.Register(EventID.OnMoneyRefresh, OnMoneyRefresh);
            m_LevelUpBtn.onClick.AddListener(OnLevelUpBtnClick);
            m_TruckBtn.onClick.AddListener(OnTruckBtnClick);
            m_TruckSellUpBtn.onClick.AddListener(OnTruckSellBtnClick);
            m_UpgradeGarssBtn.onClick.AddListener(OnUpgradeGrassClick);
            m_RebornBtn.onClick.AddListener(OnRebornBtnClick);
            m_UpgradeGarssBtnAD.onClick.AddListener(OnADUpgradeBtnClick);
            m_BonusMoney.onClick.AddListener(OnBonusMoneyClick);
            m_LeftBtn.onClick.AddListener(OnLeftBtnClick);
            m_RightBtn.onClick.AddListener(OnRightBtnClick);
            m_AudioBtn.onClick.AddListener(OnAudioBtnClick);
            m_ListView.SetCellRenderer(OnCellRenderer);
            // Five cells, one per area; this matches UpdateUpgrade hiding the arrows at indices 0
            // and 4.
            m_ListView.SetDataCount(5);
            m_ListView.GetComponent<ScrollRect>().horizontal = false;
            // Starts on area 0, and m_index is set to match so table lookups use the same area.
            m_upgradeinfo = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[0];
            m_index = 0;
            // Below max, the row at the current level gives the next upgrade's cost. At max the
            // row one level lower is read instead, for example row 9 when the level is 10.
            if (!m_upgradeinfo.CheckIsMaxLevel())
            {
                m_TDGrassArea = TDGrassAreaTable.GetFromWholeDataBy2Index(m_index,
                   m_upgradeinfo.GetItemLevel());
            }
            else
            {
                m_IsMax = true;
                m_TDGrassArea = TDGrassAreaTable.GetFromWholeDataBy2Index(m_index,
                   m_upgradeinfo.GetItemLevel() - 1);
            }

            m_cost = new BigInteger(m_TDGrassArea.cost);

            // Resetting ChooseIndex to 0 makes UpdateUpgrade hide the left arrow on first display.
            TMonoSingleton<UIShowControl>.S.ChooseIndex = 0;
            m_UpgradeName.text = string.Format("{0}", TDUpgradeItemTable.GetData(m_index).key);
            m_UpgradeRoot.Init(m_index);
            // The reborn button is hidden here, and the UpdateUpgrade call below shows it again if
            // the area is already at max level.
            m_RebornBtn.gameObject.SetActive(false);
            
            UpdateUpgrade(0, null);

            // Starts the first random wait before a bonus offer.
            BonusMoneyLoop();
        }
        protected override void OnPanelOpen(params object[] args)
        {
            base.OnPanelOpen(args);
            // Redraws the money and level texts, which also runs UpdateUpgrade. The bar is then
            // set without animation so reopening does not replay the fill.
            UpdateMyUI(0,null);
            UpdateMyProgressBar(DataClassHandler<PlayerInfo>.data.GetExpProgress(), true);
        }

        protected override void BeforDestroy()
        {
            base.BeforDestroy();
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMoneyRefresh, UpdateMyUI);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnExpAddrefresh, OnExpAddRefresh);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnUpgradeRefresh, UpdateUpgrade);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnMoneyRefresh, OnMoneyRefresh);
            m_LevelUpBtn.onClick.RemoveAllListeners();
            m_TruckBtn.onClick.RemoveAllListeners();
            m_TruckSellUpBtn.onClick.RemoveAllListeners();
            m_UpgradeGarssBtn.onClick.RemoveAllListeners();
            m_RebornBtn.onClick.RemoveAllListeners();
            m_UpgradeGarssBtnAD.onClick.RemoveAllListeners();
            m_BonusMoney.onClick.RemoveAllListeners();
            m_LeftBtn.onClick.RemoveAllListeners();
            m_RightBtn.onClick.RemoveAllListeners();
            m_AudioBtn.onClick.RemoveAllListeners();
            // The bonus timers stop with the panel; reopening it starts a new bonus loop.
            TMonoSingleton<Timer>.S.Cancel(m_BonusLoopid);
            TMonoSingleton<Timer>.S.Cancel(m_BonusMoneyid);
        }
        protected override void OnPanelHideComplete()
        {
            base.OnPanelHideComplete();
            // The panel closes itself once its hide animation has finished.
            CloseSelfPanel();
        }
        void OnCellRenderer(Transform root, int index)
        {
            // Each cell gets this panel, the upgrade handler with the same id as its index, and
            // the index; cell 3 is named "Field3".
            root.GetComponent<UpgradeItem>().SetUpgradeHandler(this,
    TSingleton<UpgradeHandlerMgr>.S.GetUpgradeHandlerByID(index),index);
            root.name = "Field" + index;
        }
        public void AddUpgradeItem(UpgradeItem item)
        {
            m_UpgradeItemList.Add(item);
        }
        void UpdateMyUI(int key, params object[] param)
        {
            // Gold goes through FormatBigMoney because it is a BigInteger; diamonds are written as
            // plain numbers.
            m_CoinsText.text =  StringHelper.FormatBigMoney(DataClassHandler<PlayerInfo>.data.GetGoldCount());
            m_DiamondText.text = DataClassHandler<PlayerInfo>.data.GetDiamondCount().ToString();
            m_LevelText.text = DataClassHandler<PlayerInfo>.data.m_Level.ToString();
            // Gold changes which upgrade button is affordable, so the upgrade state is redrawn
            // whenever money changes.
            UpdateUpgrade(0,null);
        }
        void UpdateUpgrade(int key, params object[] param)
        {
            // The button's Behaviour is disabled and drawn at half alpha when gold is below the
            // cost.
            if (DataClassHandler<PlayerInfo>.data.GetGoldCount() >= m_cost)
            {
                m_UpgradeGarssBtn.enabled = true;
                m_UpgradeGarssBtn.image.color = Color.white;
            }
            else
            {
                m_UpgradeGarssBtn.enabled = false;
                m_UpgradeGarssBtn.image.color = new Color(1,1,1,0.5f);
            }

            // A full experience bar (progress 1.0 or more) starts the pulsing level-up button;
            // otherwise it is stopped and hidden.
            if(DataClassHandler<PlayerInfo>.data.GetExpProgress() >= 1.0f)
            {
                LevelShow(true);
            }
            else
            {
                LevelShow(false);
            }
            m_RebornMaxText.gameObject.SetActive(false);
            // At max level both upgrade buttons are hidden and the reborn button is shown. If
            // rebirth is also maxed, that button is hidden too and the max label appears.
            if (m_upgradeinfo.CheckIsMaxLevel())
            {
                m_RebornBtn.gameObject.SetActive(true);
                m_UpgradeGarssBtnAD.gameObject.SetActive(false);
                m_UpgradeGarssBtn.gameObject.SetActive(false);
                if(m_upgradeinfo.IsRebornMax())
                {
                    m_UpgradeGarssBtn.image.color = Color.grey;
                    m_RebornText.text = "Max";
                    m_RebornBtn.gameObject.SetActive(false);
                    m_RebornMaxText.gameObject.SetActive(true);
                }
                else
                {
                    m_RebornText.text = m_upgradeinfo.m_RebornTimes.ToString();
                    m_UpgradeGarssBtn.image.color = Color.white;
                }
            }
            else
            {
                m_RebornBtn.gameObject.SetActive(false);
                m_UpgradeGarssBtnAD.gameObject.SetActive(true);
                m_UpgradeGarssBtn.gameObject.SetActive(true);
                // Below max, the row is read again because AddItemLevel may have changed the level
                // since the last redraw.
                m_TDGrassArea = TDGrassAreaTable.GetFromWholeDataBy2Index(m_index,
                 m_upgradeinfo.GetItemLevel());
            }

            m_cost = new BigInteger(m_TDGrassArea.cost);
            m_UpgradeText.text = StringHelper.FormatBigMoney(m_cost);
            m_UpgradeLevelText.text = "Lv." + m_upgradeinfo.GetItemLevel();
            m_UpgradeName.text = string.Format("{0}", TDUpgradeItemTable.GetData(m_index).key);
            m_TruckLevelText.text = string.Format("Lv.{0}", DataClassHandler<PlayerInfo>.data.GetTruckLevel());
            m_TruckSellLevelText.text = string.Format("Lv.{0}", DataClassHandler<PlayerInfo>.data.GetSellTruckLevel());
            m_LeftBtn.gameObject.SetActive(true);
            m_RightBtn.gameObject.SetActive(true);
            // The left arrow is hidden at index 0 and the right arrow at index 4. This keeps the
            // arrow handlers inside the five entries of m_UpgradeItemList.
            if (TMonoSingleton<UIShowControl>.S.ChooseIndex <= 0)
            {
                m_LeftBtn.gameObject.SetActive(false);
            }
            else if (TMonoSingleton<UIShowControl>.S.ChooseIndex >= 4)
            {
                m_RightBtn.gameObject.SetActive(false);
            }

            // Star i shows when i <= m_RebornTimes: 0 rebirths light one star, 1 lights two, 2 or
            // more light all three. m_StarImgs needs at least three entries.
            for(int i = 0;i< 3;i++)
            {
                if (i <= m_upgradeinfo.m_RebornTimes)
                {
                    m_StarImgs[i].gameObject.SetActive(true);
                }
                else
                {
                    m_StarImgs[i].gameObject.SetActive(false);
                }
            }
        }
        public  IUListView GetMyIUListView()
        {
            return m_ListView;
        }
      
        void OnExpAddRefresh(int key, params object[] param)
        {
            // param[0] must be a boxed float, because unboxing any other type throws. With no
            // arguments, only the level text and button state are updated.
            if (param.Length > 0)
            {
                UpdateMyProgressBar((float)param[0]);
            }
            m_LevelText.text = DataClassHandler<PlayerInfo>.data.m_Level.ToString();
            if (DataClassHandler<PlayerInfo>.data.GetExpProgress() >= 1.0f)
            {
                LevelShow(true);
            }
            else
            {
                LevelShow(false);
            }

        }

        /// <summary>
        /// Clamps progress to 1, so 1.3 becomes 1.0. A value of 0 or less empties the bar at once,
        /// re-arms the pop-up flag and returns before any pop-up or tween. The pop-up check reads
        /// the player's real progress, not the argument.
        /// </summary>
        void UpdateMyProgressBar(float progress, bool IsJump = false)//进度条以及ToLevelup界面弹出
        {
            if (progress >= 1)
            {
                progress = 1.0f;
            }
            else if (progress <= 0)
            {
                progress = 0;
                m_ProgressBar.fillAmount = progress; 
                isshowleveluppage = false;
                return;
            }
           
            if (DataClassHandler<PlayerInfo>.data.GetExpProgress() >= 1.0f  && !isshowleveluppage )
            {
                isshowleveluppage = true;
                m_PopPage.ShowPage();
                int value = TMonoSingleton<AudioMgr>.S.PlaySoundShoot("RebornBtn");
                TMonoSingleton<AudioMgr>.S.SetVolume(value,0.5f);
            }
            // IsJump sets fillAmount directly; otherwise DOTween animates it to the target over
            // one second.
            if (IsJump)
            {
                m_ProgressBar.fillAmount = progress;
            }
            else
            {
                DOTween.To(() => m_ProgressBar.fillAmount,
                       x => m_ProgressBar.fillAmount = x, progress, 1);
            }
           
        }
        #region 按钮点击事件
        void OnLevelUpBtnClick()
        {
            // Opens the level-up page by hand when the bar is full; otherwise shows a floating
            // message.
            if (DataClassHandler<PlayerInfo>.data.GetExpProgress() >= 1.0f )
            {
                m_PopPage.ShowPage();
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Button1");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("NOT ENOUGH EXP");
            }
        }

        void OnTruckBtnClick()
        {
            // Opens the truck upgrade panel and plays the open sound at volume 0.7; the sell-truck
            // handler below does the same for its own panel.
            TMonoSingleton<UIShowControl>.S.OpenTrunckUpGradePanel();
            int value = TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Open");
            TMonoSingleton<AudioMgr>.S.SetVolume(value,0.7f);
        }
        void OnTruckSellBtnClick()
        {
            TMonoSingleton<UIShowControl>.S.OpenTrunckSellUpGradePanel();
            int value = TMonoSingleton<AudioMgr>.S.PlaySoundShoot("Open");
            TMonoSingleton<AudioMgr>.S.SetVolume(value, 0.7f);
        }
        /// <summary>
        /// Public and not hooked up in OnUIInit; it buys the purchase row keyed "NoAds".
        /// </summary>
        public void OnNoAdsBtnClick()
        {
            TDPurchase data = TDPurchaseTable.GetData("NoAds");
            TMonoSingleton<PurchaseMgr>.S.DoPurchase(data);
        }
       
        /// <summary>
        /// Changes every field that UpdateUpgrade depends on, moves the upgrade root and sends
        /// OnChooseRefresh. It does not redraw the buttons itself. index must be valid for the
        /// upgrade info list.
        /// </summary>
        public void SwitchUpgradeArea(int index)
        {
            m_index = index;
            TMonoSingleton<UIShowControl>.S.ChooseIndex = index;
            m_upgradeinfo = TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[m_index];
            if (!m_upgradeinfo.CheckIsMaxLevel())
            {

                 m_TDGrassArea = TDGrassAreaTable.GetFromWholeDataBy2Index(m_index,
                   m_upgradeinfo.GetItemLevel());
            }
            else
            {
                m_UpgradeText.text = "Max";
                // At max level the row for the level below is read, as in OnUIInit, so the cost
                // comes from this area's row.
                m_TDGrassArea = TDGrassAreaTable.GetFromWholeDataBy2Index(m_index,
                   m_upgradeinfo.GetItemLevel() - 1);
            }
            
           
            
            m_cost = new BigInteger(m_TDGrassArea.cost);
            m_UpgradeRoot.ChangePlace(m_index);

            TSingleton<EventSystem>.S.Send(EventID.OnChooseRefresh);
        }
        void OnUpgradeGrassClick()
        {
            // The cost is read again from the current row right before the check, so the gold
            // taken matches the row for the current level.
            m_cost = new BigInteger(m_TDGrassArea.cost);
            if (DataClassHandler<PlayerInfo>.data.GetGoldCount() >= m_cost)
            {
                TMonoSingleton<AudioMgr>.S.PlaySoundShoot("LevelUp");
                // Gold is taken by adding the negated cost, and then the level goes up by one.
                DataClassHandler<PlayerInfo>.data.AddGoldCount(-m_cost);
                m_upgradeinfo.AddItemLevel(1);
            }
        }
        void OnADUpgradeBtnClick()
        {
            if (TSingleton<ADShowControl>.S.IsADRewardReady())
            {
                // Three levels are granted only inside the ad reward callback. The placement name
                // carries the item id, for example "LandUpgradex3_2" for id 2.
                TSingleton<ADShowControl>.S.ShowIncentiveAD(() => {
                    m_upgradeinfo.AddItemLevel(3);

                },"LandUpgradex3_" + m_upgradeinfo.GetItemID(), null, "Reward0");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not ready");
               
            }
        }

        void OnRebornBtnClick()
        {
            // Opens the evolve panel with this area's upgrade info and the "Grassprofit:" label.
            TMonoSingleton<UIMgr>.S.OpenPanel(UIID.EvolvePanel,m_upgradeinfo, "Grassprofit:");
        }

        void LevelShow(bool ishow)
        {
            if(ishow)
            {
                // Returns while the scale loop is playing, so repeated redraws do not stack new
                // infinite loops.
                if(m_levelBtnTween != null && m_levelBtnTween.IsPlaying())
                {
                    return;
                }
                m_ExpRoot.transform.localScale = Vector3.one;
                // Scale swings between 1 and 1.1 every 0.6 s while the background alpha swings
                // between 0 and 1, both forever until LevelShow(false).
                m_levelBtnTween = m_ExpRoot.transform.DOScale(Vector3.one * 1.1f, 0.6f).SetLoops(-1,LoopType.Yoyo);
                m_ExpBG.color = new Color(1,1,1,0);
                m_levelBtnTween2 = m_ExpBG.DOColor(Color.white, 0.6f).SetLoops(-1, LoopType.Yoyo);
                m_LevelUpBtn.gameObject.SetActive(true);


            }
            else
            {
                // Kill(false) stops both loops without jumping to their end values, so the
                // background colour is set to white afterwards.
                m_levelBtnTween2.Kill(false);
                m_levelBtnTween.Kill(false);
                m_ExpBG.color = Color.white;
                m_LevelUpBtn.gameObject.SetActive(false);
            }
        }
        void OnLeftBtnClick()
        {
            // Moves the selection one area left and clicks that area's item, so the item's own
            // selection logic runs just as if it were tapped.
            TMonoSingleton<UIShowControl>.S.ChooseIndex--;
            m_UpgradeItemList[TMonoSingleton<UIShowControl>.S.ChooseIndex].OnUpgradeButtonClick();
        }
        void OnRightBtnClick()
        {
            TMonoSingleton<UIShowControl>.S.ChooseIndex++;
            m_UpgradeItemList[TMonoSingleton<UIShowControl>.S.ChooseIndex].OnUpgradeButtonClick();
        }
        public void OnAudioBtnClick()
        {
            TMonoSingleton<AudioMgr>.S.PlaySoundShoot("LevelUp");
            // The sound is played before the flag flips, and the sprite is then refreshed to match
            // the new state.
            TMonoSingleton<AudioMgr>.S.isSoundEnable = !TMonoSingleton<AudioMgr>.S.isSoundEnable;
            UpdateAudioSprite();
        }
        void UpdateAudioSprite()
        {
            if (TMonoSingleton<AudioMgr>.S.isSoundEnable)
            {
                // The icon sprite is looked up by name through FindSprite.
                m_AudioBtn.image.sprite = FindSprite("AudioOn");
            }
            else
            {
                m_AudioBtn.image.sprite = FindSprite("AudioOff");
            }
        }

        void BonusMoneyLoop()
        {
            // With int arguments Random.Range excludes the upper bound, so the wait is 30 to 179.
            // When it ends the bonus appears and its countdown starts.
            int times = UnityEngine.Random.Range(30, 180);
            m_BonusLoopid = TMonoSingleton<Timer>.S.Post2Really(x =>
            {
                ShowBonusMoney();
                StartCountDown();
            }, times,1);
        }
        void StartCountDown()
        {
            // The counter is captured by the lambda and drops by one per callback. After 22
            // callbacks it reaches 8 and the button starts fading; at 0 the next wait is scheduled
            // and the bonus is hidden.
            int times = 30;
           m_BonusMoneyid = TMonoSingleton<Timer>.S.Post2Really(x =>
            {
                times--;
                if(times <= 8 && !m_BonusMoneyIsChangeColor)
                {
                    m_BonusMoneyColorTweener = m_BonusMoney.image.DOFade(0.3f,1f).SetLoops(-1,LoopType.Yoyo);
                    Debug.Log("变色开始");
                    m_BonusMoneyIsChangeColor = true;
                }
                if (times <= 0)
                {
                    BonusMoneyLoop();
                    HideBonusMoney();
                }
            }, 1,30);
        }
        void ShowBonusMoney()
        {
            m_BonusMoney.gameObject.SetActive(true);
          // The bonus is 480 times the value from CheckOfflineReward; if that returns 100, the
          // button offers 48000 coins.
          m_BonusCount = TMonoSingleton<UIShowControl>.S.CheckOfflineReward() * 480;
            // The label reads "+ " followed by the formatted amount.
            m_BonusText.text = "+ " + StringHelper.FormatBigMoney(m_BonusCount);
         
        }
        void HideBonusMoney()
        {
            // Resets the fade loop, scale, visibility, countdown timer and fade flag, so the next
            // offer starts fresh.
            m_BonusMoneyColorTweener.Kill(false);
            m_BonusMoney.transform.localScale = Vector3.one;
            m_BonusMoney.gameObject.SetActive(false);
            TMonoSingleton<Timer>.S.Cancel(m_BonusMoneyid);
            m_BonusMoneyIsChangeColor = false;
        }

        void OnBonusMoneyClick()
        {
            // The bonus is paid only through a rewarded ad; when none is ready, a floating message
            // is shown and the offer stays up.
            if (TSingleton<ADShowControl>.S.IsADRewardReady())
            {
                TSingleton<ADShowControl>.S.ShowIncentiveAD(() => {
                    DataClassHandler<PlayerInfo>.data.AddGoldCount(m_BonusCount);
                    TMonoSingleton<UIShowControl>.S.ShowRedoublePanel(m_BonusCount, "BonusMoney");
                    // A bonus claimed before its countdown ends schedules the next one, as the
                    // countdown would have.
                    if (m_BonusMoney.gameObject.activeInHierarchy)
                    {
                        BonusMoneyLoop();
                    }
                    HideBonusMoney();
                }, "BonusMoney", null, "Reward0");
            }
            else
            {
                TSingleton<FloatMessage>.S.ShowMsg("AD is not ready");
            }
        }

       
#endregion
        /// <summary>
        /// Has no body; the visible response to money refreshes comes from UpdateMyUI, which is
        /// registered to the same event.
        /// </summary>
        void OnMoneyRefresh(int key, params object[] param)
        {

        }

      
    }
}
