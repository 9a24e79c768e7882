/*
 * Runs the sell truck as an endless loop. Init reads the sell truck's table row, then Go drives
 * the car to the loading point. LoadBag waits a time based on the stock and takes up to the
 * capacity out of the player's truck count. Back drives to the selling point, and SellBag turns
 * the carried amount into gold and experience before Go starts the next trip. Every tween lasts
 * the row's speed value. A sell truck level change reloads the row and label mid-loop, so the next
 * tween and load use it. currentCoinMoney holds what the car carries and is shared by every step.
 */
using UnityEngine;
using Qarth;
using UnityEngine.UI;
using DG.Tweening;

namespace SydaTia.Game
{
    public class Transport : MonoBehaviour
    {
        [SerializeField] private Text m_transportLevelText = null;
        [SerializeField] private GameObject m_car = null;
        [SerializeField] private GameObject m_carBag = null;
        [SerializeField] private WareHouse m_wareHouse;
        [SerializeField] private GameObject m_sliderBG;
        [SerializeField] private Image m_slider;
        [SerializeField] private Text m_transportMoneyText;

        private Vector3 m_carInitPosition = new Vector3(-12.09f, 0.18f, 23f);
        private float LoadZ = 6f;
        private float SellZ = -14f;
        private Tweener m_sliderTweener;

        private int m_level;
        /// <summary>
        /// Amount carried on the current trip; it is zero from SellBag until the next load.
        /// </summary>
        private BigInteger currentCoinMoney = new BigInteger("0");
        private TDTrunck m_truckData;
        private BigInteger maxContainMoney;

        public void Init()
        {
            // The handler reads none of its arguments, so key 0 is passed directly.
            UpdateTransportLevel(0);
            Go();
            TSingleton<EventSystem>.S.Register(EventID.OnTruckSellLevelUp, UpdateTransportLevel);
        }

        private void UpdateTransportLevel(int key, params object[] param)
        {
            m_level = DataClassHandler<PlayerInfo>.data.GetSellTruckLevel();
            m_transportLevelText.text = "Level " + m_level;
            m_truckData = TDTrunckTable.GetFromWholeDataBy2Index(1, m_level - 1);
            // Capacity is cast to long before becoming a BigInteger, so any fraction is dropped.
            maxContainMoney = new BigInteger((long)m_truckData.capacity);
            UpdateTransportMoney();
        }

        private void UpdateTransportMoney()
        {
            m_transportMoneyText.text = StringHelper.FormatBigMoney(currentCoinMoney) + "/" + StringHelper.FormatBigMoney(maxContainMoney);
        }

        private void Go()
        {
            UpdateTransportMoney();
            // The car snaps back to the start on each trip, then only its Z is tweened.
            m_car.transform.localPosition = m_carInitPosition;
            m_carBag.gameObject.SetActive(false);
            m_car.transform.DOLocalMoveZ(LoadZ, (float)m_truckData.speed).SetEase(Ease.Linear).OnComplete(delegate { LoadBag(); });
        }

        private void Back()
        { 
            // The bag shows only when something was loaded.
            if (currentCoinMoney > 0)
            {
                m_carBag.SetActive(true);
            }
            m_car.transform.DOLocalMoveZ(SellZ, (float)m_truckData.speed).SetEase(Ease.Linear).OnComplete(delegate
            {
                SellBag();
                Go();
            });
        }

        private void LoadBag()
        {
            // currentCoinMoney is zero here on every trip, so the free room equals the capacity.
            // If the room exceeds the stock, the wait is the stock divided by the load; otherwise
            // it is the room divided by the load. Both are integer divisions: with capacity 1000
            // and load 100, a stock of 250 waits 2, a stock of 1500 waits 10, and a stock under
            // 100 waits 0.
            if (maxContainMoney - currentCoinMoney > DataClassHandler<PlayerInfo>.data.GetTruckCount())
            {
                UpdateTruckSlider(float.Parse((DataClassHandler<PlayerInfo>.data.GetTruckCount() / 
                    new BigInteger(m_truckData.load)).ToString()));
                Timer.S.Post2Scale(delegate (int V)
                {
                    // Stock made during the wait stays in the warehouse once the truck is full.
                    currentCoinMoney = DataClassHandler<PlayerInfo>.data.GetTruckCount();
                    currentCoinMoney = (currentCoinMoney < maxContainMoney) ? currentCoinMoney : maxContainMoney;
                    DataClassHandler<PlayerInfo>.data.AddTruckCount(-currentCoinMoney);
                    // Only this branch, where the stock fits in the room, calls the warehouse's
                    // bag method.
                    m_wareHouse.SetWareHouseBagActive();
                    UpdateTransportMoney();
                    Back();
                },
                float.Parse((DataClassHandler<PlayerInfo>.data.GetTruckCount() / 
                    new BigInteger(m_truckData.load)).ToString()));
            }
            else
            {
                UpdateTruckSlider(float.Parse(((maxContainMoney - currentCoinMoney)/new BigInteger(m_truckData.load)).ToString()));
                Timer.S.Post2Scale(delegate (int V)
                {
                    // A sell truck upgraded during the wait loads no more than the stock.
                    currentCoinMoney = DataClassHandler<PlayerInfo>.data.GetTruckCount();
                    currentCoinMoney = (currentCoinMoney < maxContainMoney) ? currentCoinMoney : maxContainMoney;
                    DataClassHandler<PlayerInfo>.data.AddTruckCount(-currentCoinMoney);
                    UpdateTransportMoney();
                    Back();
                },
                float.Parse(((maxContainMoney - currentCoinMoney) / new BigInteger(m_truckData.load)).ToString()));
            }
        }

        private void SellBag()
        {
            DataClassHandler<PlayerInfo>.data.AddGoldCount(currentCoinMoney);
            // Experience gets the same amount, converted through its decimal string.
            DataClassHandler<PlayerInfo>.data.AddExp(double.Parse(currentCoinMoney.ToString()));
            currentCoinMoney = 0;
        }

        private void UpdateTruckSlider(float duration)
        { 
            // Waits under 0.13 show no bar, such as the zero wait when the stock is below one
            // load.
            if(duration < 0.13f)
            {
                return;
            }
            m_sliderBG.SetActive(true);
            m_slider.fillAmount = 0;
            // A new fill replaces any running one, so two tweens never drive fillAmount together.
            if (m_sliderTweener != null)
            {
                m_sliderTweener.Kill(false);
            }
            // The fill runs 0.1 shorter than the wait, so with a wait of 3 the bar fills in 2.9
            // and hides before the loaded truck leaves.
            m_sliderTweener = m_slider.DOFillAmount(1, duration-0.1f).OnComplete(delegate
            {
                m_sliderBG.SetActive(false);
            });
        }
    }

}
