using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// Shows the warehouse stock, and its bag while there is any. The stock changes every second
    /// and on each truck load without an event, so the view follows it each frame.
    /// </summary>
    public class WareHouse : MonoBehaviour
    {
        [SerializeField]
        private Text m_StockText;
        [SerializeField]
        private GameObject m_Bag;

        public void Init()
        {
            SetWareHouseBagActive();
        }

        private void Update()
        {
            SetWareHouseBagActive();
        }

        public void SetWareHouseBagActive()
        {
            BigInteger stock = DataClassHandler<PlayerInfo>.data.GetTruckCount();
            m_StockText.text = StringHelper.FormatBigMoney(stock);
            m_Bag.SetActive(stock > 0);
        }
    }
}
