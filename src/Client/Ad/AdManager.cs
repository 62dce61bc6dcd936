/*
 * Decides whether each kind of ad may play, starts it, and records each completed watch for every
 * AdType. A Play method checks that the ad is loaded, stores the matching OnWatchOver handler in
 * onWatchOverAd, then calls the Show method for its kind. When that handler runs, it saves the
 * watch time and adds one to the daily count in PlayerPrefs, then notifies the dialog or game mode
 * that grants the reward. The daily-limit and cooldown methods read those same PlayerPrefs
 * records. The kind of ad is chosen by enum value: below AdType.AddStep means interstitial,
 * anything else means video.
 */
using System;
using UnityEngine;
using norleTia.Platform;
using Common;
using Client.Common;
using Client.Logic;
using Client.Logic.GameMode;
using Client.UI;
using Client.UI.UICommon;
using Client.Data;

namespace Client.Ad
{
    /// <summary>
    /// 广告类型枚举。如果枚举值小于100，则为插屏广告；如果枚举值大于等于100，则为视频广告。
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// None has a cooldown of -1 minutes, and CanPlayAd refuses it.
        /// </summary>
        None,

        /// <summary>
        /// The only named interstitial type, because its value is below 100.
        /// </summary>
        DuringAdventure = 10,

        /// <summary>
        /// AddStep is the boundary that IsAdReady and GetDefaultCooldownMinutes compare against;
        /// the members after it count up from 101 to 108.
        /// </summary>
        AddStep = 100,

        MapInteraction,

        ClassicMultiple,

        AdventureMultiple,

        BuyEnergy,

        BuyHoneyGold,

        LoginFreeGold,

        AddOneItem,

        ClassicRestart
    }

    /// <summary>
    /// Most of its state lives in PlayerPrefs, keyed by the AdType name; only onWatchOverAd, the
    /// two ready flags and the static IS_AD_VERSION are held in memory.
    /// </summary>
    public class AdManager : Singleton<AdManager>
    {
        /// <summary>
        /// Holds the completion handler of the ad most recently requested by a Play method; each
        /// Play call replaces it, so only one pending reward is held at a time.
        /// </summary>
        public Action onWatchOverAd;

        /// <summary>
        /// A global switch read by CanPlayAd; while it is false, every type is refused.
        /// </summary>
        public static bool IS_AD_VERSION = true;

        /// <summary>
        /// Returned by IsInterstitialAdReady on Android; on any other platform, interstitial
        /// readiness is false whatever this flag holds.
        /// </summary>
        public bool isInterstitialAdReady = false;

        /// <summary>
        /// Returned by IsVideoAdReady on Android; on any other platform, video readiness is false
        /// whatever this flag holds.
        /// </summary>
        public bool isVideoAdReady = false;

        public void Init()
        {
        }

        public void Update()
        {

        }

        #region 播放广告记录（播放时间，当日播放次数）

        /// <summary>
        /// Reads the key LastWatch{type}AdDate, for example LastWatchBuyEnergyAdDate, parsing the
        /// string written by SetLastWatchAdDate. A missing key yields DateTime.MinValue, whose date
        /// never matches today, so GetWatchAdTimesToday then resets the count.
        /// </summary>
        public DateTime GetLastWatchAdDate(AdType type)
        {
            if (PlayerPrefs.HasKey("LastWatch" + type.ToString() + "AdDate"))
                return DateTime.Parse(PlayerPrefs.GetString("LastWatch" + type.ToString() + "AdDate"));

            return DateTime.MinValue;
        }

        public void SetLastWatchAdDate(AdType type, DateTime date)
        {
            // Stored with the default DateTime.ToString format, which GetLastWatchAdDate parses
            // back with DateTime.Parse.
            PlayerPrefs.SetString("LastWatch" + type.ToString() + "AdDate", date.ToString());
        }

        /// <summary>
        /// Reading has a side effect: when the last watch date is not today (compared as short date
        /// strings), Watch{type}AdTimes is written back as 0 before it is returned, so the count
        /// rolls over at the first read on a new day.
        /// </summary>
        public int GetWatchAdTimesToday(AdType type)
        {
            if (GetLastWatchAdDate(type).ToShortDateString() != DateTime.Now.ToShortDateString())
                PlayerPrefs.SetInt("Watch" + type.ToString() + "AdTimes", 0);

            return PlayerPrefs.GetInt("Watch" + type.ToString() + "AdTimes", 0);
        }

        /// <summary>
        /// Adds time (1 by default) to today's count. When the stored last watch date is from an
        /// earlier day, the leftover count is zeroed first, so 7 left from yesterday becomes 0 + 1
        /// = 1.
        /// </summary>
        public void AddWatchAdTimesToday(AdType type, int time = 1)
        {
            SetWatchAdTimesToday(type, GetWatchAdTimesToday(type) + time);
        }

        /// <summary>
        /// Writes times directly as today's count without touching the last watch date, so the
        /// daily rollover still depends on that stored date.
        /// </summary>
        public void SetWatchAdTimesToday(AdType type, int times)
        {
            if (GetLastWatchAdDate(type).ToShortDateString() != DateTime.Now.ToShortDateString())
                PlayerPrefs.SetInt("Watch" + type.ToString() + "AdTimes", 0);

            PlayerPrefs.SetInt("Watch" + type.ToString() + "AdTimes", times);
        }

        #endregion

        #region 每日限额

        /// <summary>
        /// 获取某种类型的广告每日播放上限次数
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public int GetMaxWatchAdTimesEveryday(AdType type)
        {
            // Six reward types are capped at 10 per day. Every other value, including
            // DuringAdventure, MapInteraction, AdventureMultiple, ClassicRestart and None, gets
            // Int32.MaxValue, which acts as no cap.
            switch (type)
            {
                case AdType.AddStep:
                case AdType.ClassicMultiple:
                case AdType.BuyEnergy:
                case AdType.BuyHoneyGold:
                case AdType.LoginFreeGold:
                case AdType.AddOneItem:
                    return 10;
                default:
                    return Int32.MaxValue;
            }
        }

        /// <summary>
        /// 获取今日还能播放多少次广告
        /// </summary>
        public int GetRemainingWatchAdTimesToday(AdType type)
        {
            // Example: BuyEnergy watched 4 times today gives 10 - 4 = 6. A count above the cap
            // would give a negative result, which is logged and clamped to 0.
            int result = GetMaxWatchAdTimesEveryday(type) - GetWatchAdTimesToday(type);
            if (result < 0)
            {
                Debug.LogError("WatchAdTimes count error!");
                result = 0;
            }

            return result;
        }

        public bool IsOverMaxWatchAdTimesToday(AdType type)
        {
            // True once today's count reaches the cap, for example on the 10th BuyEnergy watch.
            // Because the count is read through GetWatchAdTimesToday, this check may also reset a
            // stale count to 0.
            if (GetWatchAdTimesToday(type) >= GetMaxWatchAdTimesEveryday(type))
                return true;

            return false;
        }

        #endregion

        #region 广告冷却（限制某种类型的广告在指定时间内只能播放一次）

        /// <summary>
        /// 获取某类型视频默认冷却时间（单位：分钟）
        /// </summary>
        public int GetDefaultCooldownMinutes(AdType type)
        {
            // The checks run in this order, so the interstitial test catches DuringAdventure
            // before the per-type video cases; BuyEnergy, for example, falls through to the
            // 3-minute default.
            if (type == AdType.None)
                return -1;

            if (type < AdType.AddStep)
                return 0;

            if (type == AdType.MapInteraction)
                return 5;

            if (type == AdType.AddOneItem)
                return 0;

            if (type == AdType.ClassicRestart)
                return 2;

            return 3;
        }

        /// <summary>
        /// 获取某类型视频剩余冷却时间
        /// </summary>
        public TimeSpan GetRemainingCooldownTime(AdType type)
        {
            // A type that is over its daily cap, or past its interval, reports no remaining
            // cooldown.
            if (IsOverCooldown(type))
                return TimeSpan.Zero;

            TimeSpan cooldownTimeSpan = new TimeSpan(0, GetDefaultCooldownMinutes(type), 0);
            // Remaining time is the cooldown minus the time elapsed, plus one second. Example:
            // BuyEnergy (3 min) last watched 1:00 ago gives 3:00 - 1:00 + 0:01 = 2:01.
            return cooldownTimeSpan - (DateTime.Now - GetLastWatchAdDate(type)) + new TimeSpan(0, 0, 1);
        }

        /// <summary>
        /// 是否已经过了冷却
        /// </summary>
        public bool IsOverCooldown(AdType type)
        {
            // Reaching today's cap counts as cooled down, so this method alone does not reveal
            // that a type is capped; IsOverMaxWatchAdTimesToday does.
            if (IsOverMaxWatchAdTimesToday(type))
                return true;

            // Hands the interval test to TimeUtility.IsIntervalTimeEnough, passing the last watch
            // date, the current time and the type's cooldown minutes.
            return TimeUtility.IsIntervalTimeEnough(GetLastWatchAdDate(type), DateTime.Now, GetDefaultCooldownMinutes(type));
        }

        #endregion

        /// <summary>
        /// 能不能播放广告
        /// </summary>
        public bool CanPlayAd(AdType type)
        {
            // The global gates run first: TimeUtility.CanShowShareAndAd, then IS_AD_VERSION, then
            // whether the ad of the matching kind is loaded.
            if (!TimeUtility.CanShowShareAndAd())
            {
                return false;
            }

            if (!IS_AD_VERSION)
                return false;

            if (!IsAdReady(type))
                return false;

            // The daily cap and the cooldown are not checked here; those are separate methods.
            // Values with no case, such as None, fall out of the switch and return false.
            switch (type)
            {
                case AdType.DuringAdventure:

                    return true;

                case AdType.AddStep:

                    // Refused once GameModeStepLimit reports one or more add-step ads already
                    // watched.
                    if (GameModeStepLimit.Singleton.WatchAdCount >= 1)
                        return false;

                    return true;

                case AdType.MapInteraction:

                    return true;

                case AdType.ClassicMultiple:

                    return true;

                case AdType.AdventureMultiple:

                    return true;

                case AdType.BuyEnergy:

                    // Refused only when energy is exactly at its maximum.
                    if (EnergyManager.singleton.CurrentEnergy == EnergyManager.singleton.MaxEnergy)
                        return false;

                    return true;

                case AdType.BuyHoneyGold:

                    return true;

                case AdType.LoginFreeGold:

                    return true;

                case AdType.AddOneItem:

                    return true;

                case AdType.ClassicRestart:

                    return true;
            }

            return false;
        }

        /// <summary>
        /// 指定类型的广告是否加载完成
        /// </summary>
        public bool IsAdReady(AdType type)
        {
            // AddStep (100) is the boundary: DuringAdventure (10) and None (0) use the
            // interstitial flag, and every value from 100 up uses the video flag.
            if (type < AdType.AddStep)
                return IsInterstitialAdReady();
            else
                return IsVideoAdReady();
        }

        #region 播放插屏广告

        /// <summary>
        /// 冒险模式失败时播放广告
        /// </summary>
        public void PlayDuringAdventureAd()
        {
            // Unlike the video Play methods, when the ad is not loaded this runs the completion
            // handler at once, so a watch is still recorded and GameModeStepLimit is still
            // notified, even though no ad is shown.
            if (!IsAdReady(AdType.DuringAdventure))
            {
                OnWatchOverDuringAdventureAd();
                Debug.LogError($"It's not ready when you want to play the during restart ad!");
                return;
            }

            // The handler is only stored here; it runs when onWatchOverAd is invoked after the ad
            // ends.
            onWatchOverAd = OnWatchOverDuringAdventureAd;

            ShowInterstitialAd();
        }

        #endregion

        #region 播放视频广告

        /// <summary>
        /// 播放增加步数的广告
        /// </summary>
        public void PlayAddStepAd()
        {
            // Every video Play method follows this pattern: if the ad is not ready, it shows the
            // localized CannotPlayAd tip and leaves onWatchOverAd unchanged; otherwise it stores
            // its handler and shows the video.
            if (!IsAdReady(AdType.AddStep))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverAddStepAd;

            ShowVideoAd();
        }

        /// <summary>
        /// 播放地图交互广告
        /// </summary>
        public void PlayMapInteractionAd()
        {
            if (!IsAdReady(AdType.MapInteraction))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverMapInteractionAd;

            ShowVideoAd();
        }

        /// <summary>
        /// 经典模式倍数翻倍广告
        /// </summary>
        public void PlayClassicMultipleAd()
        {
            if (!IsAdReady(AdType.ClassicMultiple))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverClassicMultipleAd;

            ShowVideoAd();
        }

        /// <summary>
        /// 冒险模式倍数翻倍广告
        /// </summary>
        public void PlayAdventureMultipleAd()
        {
            if (!IsAdReady(AdType.AdventureMultiple))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverAdventureMultipleAd;

            ShowVideoAd();
        }

        /// <summary>
        /// 播放购买体力的广告
        /// </summary>
        public void PlayBuyEnergyAd()
        {
            if (!IsAdReady(AdType.BuyEnergy))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverBuyEnergyAd;

            ShowVideoAd();
        }

        /// <summary>
        /// 播放购买蜂蜜金的广告
        /// </summary>
        public void PlayBuyHoneyGoldAd()
        {
            if (!IsAdReady(AdType.BuyHoneyGold))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverBuyHoneyGoldAd;

            ShowVideoAd();
        }


        /// <summary>
        /// 播放登录偶领取金币的广告
        /// </summary>
        public void PlayLoginFreeGoldAd()
        {
            if (!IsAdReady(AdType.LoginFreeGold))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverLoginFreeGoldAd;

            ShowVideoAd();
        }

        /// <summary>
        /// 播放增加一个道具的广告
        /// </summary>
        public void PlayAddOneItemAd()
        {
            if (!IsAdReady(AdType.AddOneItem))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverAddOneItemAd;

            ShowVideoAd();
        }

        /// <summary>
        /// 播放经典模式重开的广告
        /// </summary>
        public void PlayClassicRestartAd()
        {
            if (!IsAdReady(AdType.ClassicRestart))
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                return;
            }

            onWatchOverAd = OnWatchOverClassicRestartAd;

            ShowVideoAd();
        }

        #endregion


        #region 观看完广告后

        /// <summary>
        /// Each handler first stamps the watch time, then adds one to today's count, then passes
        /// the reward on. The stamped time starts the cooldown that IsOverCooldown and
        /// GetRemainingCooldownTime measure.
        /// </summary>
        private void OnWatchOverDuringAdventureAd()
        {
            SetLastWatchAdDate(AdType.DuringAdventure, DateTime.Now);
            AddWatchAdTimesToday(AdType.DuringAdventure);

            GameModeStepLimit.Singleton.OnWatchOverDuringAdventureAd();
        }

        private void OnWatchOverAddStepAd()
        {
            SetLastWatchAdDate(AdType.AddStep, DateTime.Now);
            AddWatchAdTimesToday(AdType.AddStep);

            GameModeStepLimit.Singleton.OnWatchOverAddStepAd();
        }

        private void OnWatchOverMapInteractionAd()
        {
            SetLastWatchAdDate(AdType.MapInteraction, DateTime.Now);
            AddWatchAdTimesToday(AdType.MapInteraction);

            // The map-interaction reward goes to the DlgStepLimitLevel dialog rather than to
            // GameModeStepLimit.
            DlgStepLimitLevel.singleton.OnWatchOverMapInteractionAd();
        }

        private void OnWatchOverClassicMultipleAd()
        {
            SetLastWatchAdDate(AdType.ClassicMultiple, DateTime.Now);
            AddWatchAdTimesToday(AdType.ClassicMultiple);

            // ClassicMultiple and ClassicRestart both report to DlgGameOver, each through its own
            // method.
            DlgGameOver.singleton.OnWatchOverClassicMultipleAd();
        }

        private void OnWatchOverAdventureMultipleAd()
        {
            SetLastWatchAdDate(AdType.AdventureMultiple, DateTime.Now);
            AddWatchAdTimesToday(AdType.AdventureMultiple);

            DlgStepLimitVictory.singleton.OnWatchOverAdventureMultipleAd();
        }

        private void OnWatchOverBuyEnergyAd()
        {
            SetLastWatchAdDate(AdType.BuyEnergy, DateTime.Now);
            AddWatchAdTimesToday(AdType.BuyEnergy);

            DlgBuyEnergy.singleton.OnWatchOverBuyEnergyAd();
        }

        private void OnWatchOverBuyHoneyGoldAd()
        {
            SetLastWatchAdDate(AdType.BuyHoneyGold, DateTime.Now);
            AddWatchAdTimesToday(AdType.BuyHoneyGold);

            DlgBuyGold.singleton.OnWatchOverBuyHoneyGoldAd();
        }

        private void OnWatchOverLoginFreeGoldAd()
        {
            SetLastWatchAdDate(AdType.LoginFreeGold, DateTime.Now);
            AddWatchAdTimesToday(AdType.LoginFreeGold);

            DlgLogin.singleton.OnWatchOverLoginFreeGoldAd();
        }

        private void OnWatchOverAddOneItemAd()
        {
            SetLastWatchAdDate(AdType.AddOneItem, DateTime.Now);
            AddWatchAdTimesToday(AdType.AddOneItem);

            DlgController.singleton.OnWatchOverAddOneItemAd();
        }

        private void OnWatchOverClassicRestartAd()
        {
            SetLastWatchAdDate(AdType.ClassicRestart, DateTime.Now);
            AddWatchAdTimesToday(AdType.ClassicRestart);

            DlgGameOver.singleton.OnWatchOverClassicRestartAd();
        }
        #endregion

        #region 插屏

        public void LoadInterstitialAd()
        {
            Debug.Log("加载插屏广告");

            if (Application.platform == RuntimePlatform.Android)
            {
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }

        public bool IsInterstitialAdReady()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
                return isInterstitialAdReady;
            }

            return false;
        }

        /// <summary>
        /// Only the Android branch issues a call, passing the string ShowInterstitialAd to
        /// PluginToolWrapper.
        /// </summary>
        public void ShowInterstitialAd()
        {
            Debug.Log("显示插屏广告");
            if (Application.platform == RuntimePlatform.Android)
            {
               PluginToolWrapper.singleton.BA("ShowInterstitialAd");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }

        #endregion


        #region 视频

        public void LoadVideoAd()
        {
            Debug.Log("加载视频广告");
            if (Application.platform == RuntimePlatform.Android)
            {
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }

        public bool IsVideoAdReady()
        {
            if (Application.platform == RuntimePlatform.Android)
            {
               return isVideoAdReady;
            }

            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }

            return false;
        }
        
        /// <summary>
        /// Only the Android branch issues a call, passing the string ShowVideoAd to
        /// PluginToolWrapper.
        /// </summary>
        public void ShowVideoAd()
        {
            Debug.Log("显示视频广告");
            if (Application.platform == RuntimePlatform.Android)
            {
                PluginToolWrapper.singleton.BA("ShowVideoAd");
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {

            }
        }

        #endregion
    }
}
