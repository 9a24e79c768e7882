using Qarth;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    /// <summary>
    /// The bonus bird. Its canvas is turned to the camera by TotalMap; tapping it asks for the
    /// bonus.
    /// </summary>
    public class BirdBonus : MonoBehaviour
    {
        [SerializeField]
        private Button m_BirdBtn;
        [SerializeField]
        private GameObject m_RotateCanvas;

        private TotalMap m_TotalMap;

        private void Awake()
        {
            m_BirdBtn.onClick.AddListener(OnBirdBtnClick);
        }

        public void SetTotalMap(TotalMap totalMap)
        {
            m_TotalMap = totalMap;
            m_TotalMap.SetRotateCanvasGameobject(m_RotateCanvas);
        }

        private void OnBirdBtnClick()
        {
            TSingleton<EventSystem>.S.Send(EventID.OnBirdBonusClick);
        }
    }
}
