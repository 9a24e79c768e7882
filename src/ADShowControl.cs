/*
 * Wraps the ad library in two calls: one shows a rewarded ad and reports the outcome to the
 * caller's callbacks, the other shows an interstitial ad. The interstitial does nothing once the
 * player owns the no-ads item.
 */
using System;
using Qarth;

namespace SydaTia.Game
{
    public class ADShowControl : TSingleton<ADShowControl>
    {
        public bool IsADRewardReady()
        {
            // Readiness is checked only on the ad slot named "Reward0".
            return AdsMgr.S.GetAdInterface("Reward0").isAdReady;
        }

        // onReward runs when the ad has shown and rewarded; otherwise onFail, when given.
        public void ShowIncentiveAD(Action onReward, string placement, Action onFail, string adName)
        {
            AdDisplayer.Builder()
                .SetPlacementID(placement)
                .SetOnAdShowResultCallback((bool isShowSuccess, bool isRewardSuccess, string rewardID) =>
                {
                    // A reward counts only when the ad both showed and paid out; a shown ad with
                    // no reward goes to onFail.
                    if (isShowSuccess && isRewardSuccess)
                    {
                        onReward();
                    }
                    else if (onFail != null)
                    {
                        onFail();
                    }
                })
                .Show(adName);
        }

        public void ShowInterAD(string placement, string adName)
        {
            // PurchaseModule sets this flag on the NoAds purchase; rewarded ads are not gated by
            // it.
            if (DataClassHandler<PlayerInfo>.data.m_NoAds)
            {
                return;
            }
            AdDisplayer.Builder()
                .SetPlacementID(placement)
                .Show(adName);
        }
    }
}
