/*
 * Sets up the farm map and runs a bonus bird. InitTotalMap initializes the unlocked farm fields,
 * the warehouse and the transport, and subscribes to bird clicks. SetBird starts a repeating
 * cycle: a timer waits a random 90 to 120, then shows the bird at a fixed start point and tweens
 * it along the bird path points one by one. The cycle restarts when the bird reaches the last
 * point, or after a click leads to a rewarded ad that pays gold computed from the truck tables and
 * grass profits. SetRotateCanvasGameobject must be called before the first flight, because every
 * leg turns that canvas toward the main camera.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Qarth;

namespace SydaTia.Game
{
    public class TotalMap : MonoBehaviour
    {
        [SerializeField] private List<EachFarmField> m_eachFarmFieldList;
        [SerializeField] private WareHouse m_wareHouse;
        [SerializeField] private Transport m_transPort;
        [SerializeField] private PathList m_pathList;

        private List<Transform> m_birdPathList;
        private Tweener m_flyTweener;
        private GameObject m_bird;
        private GameObject m_rotateCanvas;

        private int m_birdBonusTimerID = -1;
        private Vector3 m_initPosition = new Vector3(15.2325f, 9.805159f, 2.939292f);

        public void InitTotalMap()
        {
            // Fields unlock in list order, so the first GetUnlockMainLevel entries are
            // initialized, and the list must hold at least that many.
            for (int i = 0; i < DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel(); i++)
            {
                m_eachFarmFieldList[i].Init();
            }
            this.m_wareHouse.Init();
            this.m_transPort.Init();
            // The path is read once here; FlyToNext indexes it from 0, so it must be non-empty
            // before the first timer fires.
            m_birdPathList = m_pathList.GetBirdPathList();
            TSingleton<EventSystem>.S.Register(EventID.OnBirdBonusClick, OnBirdClick);
        }

        public void SetBird(GameObject bird)
        {
            m_bird = bird; 
            // The bird's BirdBonus gets a back-reference to this map before the first appearance
            // is scheduled.
            bird.transform.GetComponent<BirdBonus>().SetTotalMap(this);
            InitBirdBonus();
        }

        public void UnlockNewMap(int index)
        {
            // index is one-based, so unlocking map 2 initializes list entry 1.
            m_eachFarmFieldList[index - 1].Init();
            TSingleton<EventSystem>.S.Send(EventID.OnTruckLevelUp);
            TSingleton<EventSystem>.S.Send(EventID.OnLevelUp);
        }

        private void InitBirdBonus()
        {
            m_bird.SetActive(false);
            // Cancelling any pending timer first keeps only one appearance scheduled, so a repeat
            // call just reschedules it.
            if (m_birdBonusTimerID != -1)
            {
                Timer.S.Cancel(m_birdBonusTimerID);
                m_birdBonusTimerID = -1;
            }

            m_birdBonusTimerID = Timer.S.Post2Scale(
                (int V) =>
                {
                    if (m_bird == null)
                    {
                        return;
                    }
                    // The timer has fired, so its ID is cleared; a later StopBird then has no
                    // timer to cancel and only ends the flight.
                    m_birdBonusTimerID = -1;
                    m_bird.transform.position = m_initPosition;
                    m_bird.SetActive(true);
                    FlyToNext(0);
                }, RandomHelper.Range(90,120));
        }

        private void FlyToNext(int index)
        {
            m_bird.transform.LookAt(m_birdPathList[index]);
            // Ending the previous leg's tween keeps two moves from driving the bird at once.
            m_flyTweener.Kill(false);
            SetRotateCanvas();
            m_flyTweener = m_bird.transform.DOLocalMove(m_birdPathList[index].position,0.8f).SetEase(Ease.Linear).OnComplete(delegate 
            {
                // Each leg lasts 0.8 and chains the next from its completion callback. After the
                // last point the bird stops and InitBirdBonus hides it and schedules a new random
                // wait, so the bird keeps reappearing.
                if(index + 1 < m_birdPathList.Count)
                {
                    FlyToNext(index + 1);
                }
                else
                {
                    StopBird();
                    InitBirdBonus();
                }
            });
        }

        public void OnBirdClick(int key, params object[] param)
        {
            // Without a ready reward ad the click only shows a message, and the bird keeps flying.
            if (AdsMgr.S.GetAdInterface("Reward0").isAdReady)
            {
                AdDisplayer.Builder()
                .SetPlacementID("BounsReward")
                .SetOnAdShowResultCallback(OnShowCallBack)
                .Show("BonusEarn");
            }
            else
            {
                FloatMessage.S.ShowMsg("AD is not ready");
            }
        }

        private void OnShowCallBack(bool isShowSuccess, bool isRewardSuccess, string rewardID)
        {
            // An ad that showed but granted no reward leaves the bird on its path.
            if (isShowSuccess && isRewardSuccess)
            {
                m_bird.gameObject.SetActive(false);
                StopBird();
                GetReward();
            }
        }

        /// <summary>
        /// Cancels any pending appearance timer and ends the current flight, but does not hide the
        /// bird; callers hide it themselves.
        /// </summary>
        private void StopBird()
        {
            if (m_birdBonusTimerID != -1)
            {
                Timer.S.Cancel(m_birdBonusTimerID);
                m_birdBonusTimerID = -1;
            }
            m_flyTweener.Kill(false);
        }

        public void SetRotateCanvasGameobject(GameObject rotateCanvas)
        {
            m_rotateCanvas = rotateCanvas;
        }

        private void SetRotateCanvas()
        {
            // m_rotateCanvas is dereferenced without a check, so this throws if
            // SetRotateCanvasGameobject was never called.
            m_rotateCanvas.transform.LookAt(Camera.main.transform);
        }

        private void GetReward()
        {
            DataClassHandler<PlayerInfo>.data.AddGoldCount(GetBonusCount());
            // Rescheduling here starts the next random wait right after the payout.
            InitBirdBonus();
        }

        /// <summary>
        /// Gold bonus is min(truck load/10, selling truck load/10, total grass profit at each unlocked
        /// area's current level) × 480; for
        /// example, loads 500 and 300 give 50 and 30, and a profit of 40 makes min 30, so the bonus
        /// is 14400.
        /// </summary>
        private BigInteger GetBonusCount()
        {
            // Table row 0 is read at the truck level and row 1 at the sell truck level, both
            // one-based, hence minus one. Each load is divided by 10 with integer truncation, so
            // 505 gives 50.
            BigInteger transLimit = new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(0, DataClassHandler<PlayerInfo>.data.GetTruckLevel()-1).load)/10;
            BigInteger transSellLimit = new BigInteger(TDTrunckTable.GetFromWholeDataBy2Index(1, DataClassHandler<PlayerInfo>.data.GetSellTruckLevel() - 1).load)/10;
            // The profit starts from the player level's grassProfit, then adds each unlocked
            // area's profit at the level of the upgrade item with the same index i.
            BigInteger profit = new BigInteger(TDLevelTable.GetData(DataClassHandler<PlayerInfo>.data.m_Level - 1).grassProfit);
            for (int i = 0; i < DataClassHandler<PlayerInfo>.data.GetUnlockMainLevel(); i++)
            {
                profit += new BigInteger(TDGrassAreaTable.GetFromWholeDataBy2Index(i,
                    TSingleton<UpgradeInfoHelper>.S.GetUpgradeInfoList()[i].GetItemLevel() - 1).profit);
            }

            BigInteger count = (transLimit < transSellLimit) ? transLimit : transSellLimit;
            count = (count < profit) ? count : profit;
            return count*480;
        }

      
    }

}
