// Stand-in for the native phone SDK bridge (analytics, ads, billing, share, Facebook, CD key).
// Analytics and other calls are written to the log, one line each. Ads are always loaded and a
// shown ad counts as watched on the next Update. A purchase always answers unpaid on the next
// Update; nothing here can grant one.
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Common;
using Client.Ad;
using Client.UI;

namespace norleTia.Platform
{
    public class PluginToolWrapper : Singleton<PluginToolWrapper>
    {
        private const string cDeviceIdKey = "DeviceID";

        private string m_strDeviceId = null;

        // SDK answers, delivered on the next Update as the native callbacks would be
        private List<Action> m_listPending = new List<Action>();

        public bool Init()
        {
            Log("Init");
            AdManager.singleton.isVideoAdReady = true;
            AdManager.singleton.isInterstitialAdReady = true;
            return true;
        }

        public void Update()
        {
            if (m_listPending.Count == 0)
            {
                return;
            }
            // Answers queued while these run wait for the next Update.
            List<Action> listRun = m_listPending;
            m_listPending = new List<Action>();
            foreach (Action callback in listRun)
            {
                callback();
            }
        }

        public string GetDeviceID()
        {
            if (m_strDeviceId == null)
            {
                m_strDeviceId = PlayerPrefs.GetString(cDeviceIdKey, string.Empty);
                if (string.IsNullOrEmpty(m_strDeviceId))
                {
                    m_strDeviceId = Guid.NewGuid().ToString("N");
                    PlayerPrefs.SetString(cDeviceIdKey, m_strDeviceId);
                }
            }
            return m_strDeviceId;
        }

        #region Umeng analytics

        public void UmengEvent(string eventId)
        {
            Log("UmengEvent " + eventId);
        }

        public void UmengEvent(string eventId, Dictionary<string, string> attributes)
        {
            Log("UmengEvent " + eventId + " " + Join(attributes));
        }

        public void UmengEvent(string eventId, Dictionary<string, string> attributes, int value)
        {
            Log("UmengEvent " + eventId + " " + Join(attributes) + " value=" + value);
        }

        public void UmengEventBegin(string eventId)
        {
            Log("UmengEventBegin " + eventId);
        }

        public void UmengEventEnd(string eventId)
        {
            Log("UmengEventEnd " + eventId);
        }

        public void UmengStartLevel(string level)
        {
            Log("UmengStartLevel " + level);
        }

        public void UmengFinishLevel(string level)
        {
            Log("UmengFinishLevel " + level);
        }

        public void UmengFailLevel(string level)
        {
            Log("UmengFailLevel " + level);
        }

        public void UmengBuy(string item, int amount, double price)
        {
            Log("UmengBuy " + item + " amount=" + amount + " price=" + price);
        }

        public void UmengUse(string item, int amount, double price)
        {
            Log("UmengUse " + item + " amount=" + amount + " price=" + price);
        }

        #endregion

        #region Event stream

        public void EventStream_Level_played(int type, string name)
        {
            Log("EventStream_Level_played " + type + " " + name);
        }

        public void EventStream_Level_started(int type, string name)
        {
            Log("EventStream_Level_started " + type + " " + name);
        }

        public void EventStream_ButtonClicked(string button, string param)
        {
            Log("EventStream_ButtonClicked " + button + " " + param);
        }

        #endregion

        #region Share and Facebook

        public void ShowSharePlatformList(bool bWithScore, uint score = 0)
        {
            Log("ShowSharePlatformList " + bWithScore + " " + score);
        }

        public void ShowFaceBookInvite()
        {
            Log("ShowFaceBookInvite");
        }

        public void AppraiseFaceBook()
        {
            Log("AppraiseFaceBook");
        }

        #endregion

        /// <summary>
        /// Generic SDK action: ads, billing, CD key, logout and the consume/mission reports.
        /// </summary>
        public void BA(string action, Dictionary<string, object> args = null)
        {
            Log("BA " + action + (args == null ? string.Empty : " " + Join(args)));
            switch (action)
            {
                case "ShowVideoAd":
                case "ShowInterstitialAd":
                    // No ad is shown; it counts as watched to the end.
                    m_listPending.Add(OnAdWatched);
                    break;
                case "any_pay":
                    // There is no store: the purchase is never paid.
                    m_listPending.Add(OnPayFailed);
                    break;
            }
        }

        private void OnAdWatched()
        {
            Log("ad watched");
            Action callback = AdManager.singleton.onWatchOverAd;
            if (callback != null)
            {
                callback();
            }
        }

        private void OnPayFailed()
        {
            Log("pay failed");
            DlgBuyGold.singleton.BuyFaile();
        }

        private static string Join<T>(Dictionary<string, T> args)
        {
            if (args == null)
            {
                return "{}";
            }
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, T> pair in args)
            {
                if (sb.Length > 1)
                {
                    sb.Append(", ");
                }
                sb.Append(pair.Key).Append('=').Append(pair.Value);
            }
            return sb.Append('}').ToString();
        }

        private static void Log(string text)
        {
            Debug.Log("[PluginToolWrapper] " + text);
        }
    }
}
