/*
 * Reacts to store purchase results. A failure shows a message, and the "NoAds" product turns off
 * interstitial ads and saves. Init must run once to subscribe; other product ids are ignored.
 */
using Qarth;

namespace SydaTia.Game
{
    public class PurchaseModule : TSingleton<PurchaseModule>
    {
        public void Init()
        {
            TMonoSingleton<PurchaseMgr>.S.OnPurchaseResult += OnPurchaseResult;
        }

        private void OnPurchaseResult(string id, bool paid)
        {
            if (!paid)
            {
                TSingleton<FloatMessage>.S.ShowMsg("Purchase failed");
                return;
            }
            if (id == "NoAds")
            {
                DataClassHandler<PlayerInfo>.data.m_NoAds = true;
                DataClassHandler<PlayerInfo>.Save();
            }
        }
    }
}
