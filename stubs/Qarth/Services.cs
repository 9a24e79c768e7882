// Stand-in for Qarth's device and service layer, plain and printing what would happen:
// FloatMessage, AudioMgr, CustomVibration, the ad service (AdsMgr, AdDisplayer) and billing
// (PurchaseMgr, TDPurchase, TDPurchaseTable).
using System;
using System.Collections.Generic;

namespace Qarth
{
    public class FloatMessage : TSingleton<FloatMessage>
    {
        public void ShowMsg(string msg)
        {
            Console.WriteLine($"[Message] {msg}");
        }
    }

    public class AudioMgr : TMonoSingleton<AudioMgr>
    {
        private bool m_IsSoundEnable = true;
        private int m_LastId;

        public bool isSoundEnable
        {
            get { return m_IsSoundEnable; }
            set { m_IsSoundEnable = value; }
        }

        public int PlaySoundShoot(string name)
        {
            return PlaySound(name);
        }

        public int PlaySound(string name)
        {
            if (m_IsSoundEnable)
            {
                Console.WriteLine($"[Sound] {name}");
            }
            return ++m_LastId;
        }

        public void SetVolume(int id, float volume)
        {
        }
    }

    public static class CustomVibration
    {
        public static void Vibrate(long milliseconds)
        {
            Console.WriteLine($"[Vibrate] {milliseconds}ms");
        }
    }

    public class AdInterface
    {
        public bool isAdReady = true;
    }

    // Every ad is loaded; only a test's own call marks one as not ready.
    public class AdsMgr : TSingleton<AdsMgr>
    {
        private Dictionary<string, AdInterface> m_Ads = new Dictionary<string, AdInterface>();

        public AdInterface GetAdInterface(string name)
        {
            if (!m_Ads.ContainsKey(name))
            {
                m_Ads[name] = new AdInterface();
            }
            return m_Ads[name];
        }
    }

    // A ready ad is shown and rewarded, one that is not ready fails; the result reaches the
    // callback on a later frame, as a real ad ends after it has played.
    public class AdDisplayer
    {
        private string m_PlacementID;
        private Action<bool, bool, string> m_OnShowResult;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            m_PlacementID = placementID;
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, string> callback)
        {
            m_OnShowResult = callback;
            return this;
        }

        public void Show(string adName)
        {
            bool ready = AdsMgr.S.GetAdInterface(adName).isAdReady;
            Console.WriteLine(ready ? $"[Ad] {adName} shown ({m_PlacementID})" : $"[Ad] {adName} failed ({m_PlacementID})");
            TMonoSingleton<Timer>.S.Post2Scale(id => m_OnShowResult?.Invoke(ready, ready, adName), 0);
        }
    }

    public class TDPurchase
    {
        public string id;
    }

    public static class TDPurchaseTable
    {
        private static Dictionary<string, TDPurchase> m_Rows = new Dictionary<string, TDPurchase>
        {
            { "NoAds", new TDPurchase { id = "NoAds" } },
        };

        public static TDPurchase GetData(string id)
        {
            return m_Rows[id];
        }
    }

    public class PurchaseMgr : TMonoSingleton<PurchaseMgr>
    {
        public event Action<string, bool> OnPurchaseResult;

        // Stand-in only: the billing service's answer, false (unpaid) unless a test sets it.
        public bool AnswerPaid;

        public void DoPurchase(TDPurchase data)
        {
            Console.WriteLine($"[Purchase] {data.id}");
            OnPurchaseResult?.Invoke(data.id, AnswerPaid);
        }
    }
}
