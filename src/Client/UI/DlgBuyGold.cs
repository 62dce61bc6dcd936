/*
 * Runs a dialog that sells packs of gold listed in a shop XML config, and grants free gold for
 * watching an ad. Init reads config/shop.xml, turns each child element into a GoldItem in allItem,
 * and writes prices and amounts into five fixed label slots keyed by ids a01 to a05. A price
 * button copies the matching item into currentItem and GoToPay hands an order dictionary to the
 * platform plugin; the public BuySuccess or BuyFaile then credits or drops that item and clears
 * the selection. Update redraws the ad button every half second from AdManager's daily count,
 * cooldown and readiness, and OnShow re-arms the one-time cannot-play tip.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityAssetEx.Export;
using Common;

using Client.GameMain;
using Client.Logic;
using Client.UI.UICommon;
using Client.Data;
using Client.Ad;
using Client.Logic.GameMode;
using norleTia.Platform;
using System.Security;
using System.IO;
using Mono.Xml;

namespace Client.UI
{
    /// <summary>
    /// Dialog logic paired with DlgBuyGoldBehaviour, whose widgets are reached through uiBehaviour.
    /// </summary>
    public class DlgBuyGold : DlgBase<DlgBuyGold, DlgBuyGoldBehaviour>
    {

        public override string fileName { get { return "DlgBuyGold"; } }
        public override int layer { get { return -6; } }   

        /// <summary>
        /// Seconds gathered since the last button refresh; Update sets it back to zero each time it
        /// reaches 0.5.
        /// </summary>
        float m_updateInterval = 0;
        // The cannot-play tip shows once per show of this dialog, not on every refresh.
        bool m_bCannotPlayAdShown = false;

        /// <summary>
        /// Items parsed from the shop config in file order, searched by id on every price click;
        /// Init does not clear it, so each Init appends another set.
        /// </summary>
        private List<GoldItem> allItem = new List<GoldItem>();

        /// <summary>
        /// One shop entry; as a value type, assigning it to currentItem copies it. Fields whose
        /// tags are missing from the XML stay null or zero.
        /// </summary>
        struct GoldItem
        {
            public string id;
            public float price;
            public uint gold;
        }

        /// <summary>
        /// The item picked by the last price click, read by GoToPay and BuySuccess; after a success
        /// or failure it is an empty item with null id, zero price and zero gold.
        /// </summary>
        private GoldItem currentItem;

        public override void Init()
        {
            base.Init();
            currentItem = new GoldItem();
            GetInfo();
        }

        /// <summary>
        /// Reads the whole config file as text, parses it with SecurityParser into a
        /// SecurityElement tree and passes the root on; any exception while locating, opening,
        /// reading or parsing is logged, and then no items are added and the labels are left as
        /// they were.
        /// </summary>
        private void GetInfo()
        {
            try
            {
                string assetPath = "config/shop.xml";
                string fullPath = ResourceManager.GetFullPath(assetPath, false);
                Stream stream = CustomFileReader.OpenFile(fullPath);
                StreamReader reader = new StreamReader(stream);
                string xmlInfo = reader.ReadToEnd();
                SecurityParser sp = new SecurityParser();
                sp.LoadXml(xmlInfo);
                var root = sp.ToXml();

                OnLoadFinishEventHandler(root);
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Each child of the root becomes one GoldItem built from its own child elements, whose
        /// tags are matched case-insensitively; other tags are ignored. Example: an element holding
        /// id a02, price 6 and gold 1200 gives id "a02", price 6.0, gold 1200. A null root adds
        /// nothing and skips ShowBuyPrice.
        /// </summary>
        private void OnLoadFinishEventHandler(SecurityElement root)
        {
            if (root == null)
                return;

            // A parse failure stops the whole loop at that item: items already added stay, the
            // half-built one and all later ones are dropped, and ShowBuyPrice still runs on what
            // was kept.
            try
            {
                foreach (SecurityElement pSub in root.Children)
                {
                    GoldItem tmp = new GoldItem();
                    foreach (SecurityElement pItem in pSub.Children)
                    {
                        switch (pItem.Tag.ToLower())
                        {
                            case "id":
                                tmp.id = pItem.Text;
                                break;
                            case "price":
                                // float.Parse is called without a culture argument, so it follows
                                // the current culture's number format.
                                tmp.price = float.Parse(pItem.Text);
                                break;
                            case "gold":
                                // uint.Parse throws on a negative or too-large value, which ends
                                // up in the catch below.
                                tmp.gold = uint.Parse(pItem.Text);
                                break;
                        }
                    }
                    allItem.Add(tmp);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }

            ShowBuyPrice();
        }

        /// <summary>
        /// Fills the five fixed price and title label pairs by id; a slot with no matching item
        /// keeps its previous text. Price uses two decimals, so a price of 6 shows as the localized
        /// prefix plus "6.00", and the title is the localized label plus the gold count.
        /// </summary>
        private void ShowBuyPrice()
        {
            foreach (var tmp in allItem)
            {
                // If two items share an id, the later one overwrites the labels of that slot.
                switch (tmp.id)
                {
                    case "a01":
                        uiBehaviour.m_Label_Price1.SetText(
                            MultiLanguageMgr.GetText("HoneyGoldPrice") + string.Format("{0:0.00}", tmp.price));
                        uiBehaviour.m_Label_Title1.SetText(MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + tmp.gold);
                        break;
                    case "a02":
                        uiBehaviour.m_Label_Price2.SetText(
                            MultiLanguageMgr.GetText("HoneyGoldPrice") + string.Format("{0:0.00}", tmp.price));
                        uiBehaviour.m_Label_Title2.SetText(MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + tmp.gold);
                        break;
                    case "a03":
                        uiBehaviour.m_Label_Price3.SetText(
                            MultiLanguageMgr.GetText("HoneyGoldPrice") + string.Format("{0:0.00}", tmp.price));
                        uiBehaviour.m_Label_Title3.SetText(MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + tmp.gold);
                        break;
                    case "a04":
                        uiBehaviour.m_Label_Price4.SetText(
                            MultiLanguageMgr.GetText("HoneyGoldPrice") + string.Format("{0:0.00}", tmp.price));
                        uiBehaviour.m_Label_Title4.SetText(MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + tmp.gold);
                        break;
                    case "a05":
                        uiBehaviour.m_Label_Price5.SetText(
                            MultiLanguageMgr.GetText("HoneyGoldPrice") + string.Format("{0:0.00}", tmp.price));
                        uiBehaviour.m_Label_Title5.SetText(MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + tmp.gold);
                        break;
                    default:
                        Debug.LogError("item id is enrr");
                        break;
                }
            }
        }

        /// <summary>
        /// Only the tip flag is reset here; items and price labels stay as Init left them.
        /// </summary>
        protected override void OnShow()
        {
            m_bCannotPlayAdShown = false;
        }

        /// <summary>
        /// With 0.2 s frames the refresh fires on the third frame at 0.6 s; the excess over 0.5 is
        /// dropped, not carried into the next interval.
        /// </summary>
        public override void Update()
        {
            m_updateInterval += Time.deltaTime;
            if (m_updateInterval >= 0.5f)//0.5s
            {
                m_updateInterval = 0;
                UpdateAllButtons();
            }
        }

        public override void Reset()
        {
        }

        /// <summary>
        /// Each of the five price buttons is bound to a handler for one fixed id.
        /// </summary>
        public override void RegisterEvent()
        {
            //关闭
            uiBehaviour.m_Button_Close.RegisterClickEventHandler(OnButtonCloseClick);
            //免费领取
            uiBehaviour.m_Button_GetItForFree.RegisterClickEventHandler(OnButtonWatchAdClick);
            uiBehaviour.m_Button_Price1.RegisterClickEventHandler(OnPrice1Click);
            uiBehaviour.m_Button_Price2.RegisterClickEventHandler(OnPrice2Click);
            uiBehaviour.m_Button_Price3.RegisterClickEventHandler(OnPrice3Click);
            uiBehaviour.m_Button_Price4.RegisterClickEventHandler(OnPrice4Click);
            uiBehaviour.m_Button_Price5.RegisterClickEventHandler(OnPrice5Click);
        }

        /// <summary>
        /// Grants a fixed 100 gold, unrelated to the shop items, then calls the start dialog's ad
        /// tip and shows a reward tip.
        /// </summary>
        internal void OnWatchOverBuyHoneyGoldAd()
        {
            PlayerRole.singleton.Gold += 100;
            DlgBase<DlgStart, DlgStartBehaviour>.singleton.showClassicModeTipByAd();
            DlgBase<DlgTip, DlgTipBehaviour>.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, MultiLanguageMgr.GetText("GetIt"), MultiLanguageMgr.GetText("GetHoneyGold"));
        }

        /// <summary>
        /// Picks one of four states for the ad button: none left today (disabled sprites and
        /// "SoldOut" text), cooling down (times left plus a countdown), ready (times left and
        /// get-with-ad text), or past cooldown but not playable (a tip at most once per showing).
        /// The button collider is switched off first in both outer branches, so only the ready
        /// state leaves it enabled.
        /// </summary>
        void UpdateAllButtons()
        {
            int iRemainingWatchTimesToday = AdManager.singleton.GetRemainingWatchAdTimesToday(AdType.BuyHoneyGold);
            int iMaxWatchAdTimes = AdManager.singleton.GetMaxWatchAdTimesEveryday(AdType.BuyHoneyGold);

            if (iRemainingWatchTimesToday == 0)
            {
                uiBehaviour.m_SpriteAdLogo.SetSprite("icon_video_disabled");
                uiBehaviour.m_Sprite_WatchAdButtonBg.SetSprite("btn_ad_disabled");
                uiBehaviour.m_Button_GetItForFree.CachedGameObject.GetComponent<BoxCollider>().enabled = false;
                uiBehaviour.m_Label_WatchTimes.SetVisible(false);
                uiBehaviour.m_Label_GetWithAd.SetVisible(true);
                uiBehaviour.m_Label_Countdown.SetVisible(false);
                uiBehaviour.m_Label_GetWithAd.SetText(MultiLanguageMgr.GetText("SoldOut"));
            }
            else
            {
                uiBehaviour.m_SpriteAdLogo.SetSprite("icon_video");
                uiBehaviour.m_Sprite_WatchAdButtonBg.SetSprite("btn_ad");
                uiBehaviour.m_Button_GetItForFree.CachedGameObject.GetComponent<BoxCollider>().enabled = false;
                if (!AdManager.singleton.IsOverCooldown(AdType.BuyHoneyGold))//冷却时间未到
                {
                    uiBehaviour.m_Label_WatchTimes.SetVisible(true);
                    uiBehaviour.m_Label_GetWithAd.SetVisible(false);
                    uiBehaviour.m_Label_Countdown.SetVisible(true);

                    // With 3 views left of a daily 5, the argument is "3/5", placed into the
                    // localized format string.
                    string strTimesLeft = string.Format(MultiLanguageMgr.GetText("TimesLeftToday"), (iRemainingWatchTimesToday + "/" + iMaxWatchAdTimes));
                    uiBehaviour.m_Label_WatchTimes.SetText((strTimesLeft));

                    // Hours appear only when nonzero: 1 h 5 min 9 s shows "01:05:09", 4 min 7 s
                    // shows "04:07"; whole days in the span are not shown.
                    TimeSpan ts = AdManager.singleton.GetRemainingCooldownTime(AdType.BuyHoneyGold);
                    string cddisplay;
                    if (ts.Hours > 0)
                        cddisplay = string.Format("{0:00}:{1:00}:{2:00}", ts.Hours, ts.Minutes, ts.Seconds);
                    else
                        cddisplay = string.Format("{0:00}:{1:00}", ts.Minutes, ts.Seconds);
                    uiBehaviour.m_Label_Countdown.SetText(cddisplay);
                }
                else
                {
                    if (AdManager.singleton.CanPlayAd(AdType.BuyHoneyGold))
                    {
                        // Only a ready ad, past its cool-down, can be tapped.
                        uiBehaviour.m_Button_GetItForFree.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
                        uiBehaviour.m_Label_WatchTimes.SetVisible(true);
                        uiBehaviour.m_Label_GetWithAd.SetVisible(true);
                        uiBehaviour.m_Label_Countdown.SetVisible(false);

                        string strTimesLeft = string.Format(MultiLanguageMgr.GetText("TimesLeftToday"), (iRemainingWatchTimesToday + "/" + iMaxWatchAdTimes));
                        uiBehaviour.m_Label_WatchTimes.SetText((strTimesLeft));
                        uiBehaviour.m_Label_GetWithAd.SetText(MultiLanguageMgr.GetText("GetWithAd"));
                    }
                    else if (!m_bCannotPlayAdShown)
                    {
                        //CannotPlayAd
                        m_bCannotPlayAdShown = true;
                        DlgBase<DlgTip, DlgTipBehaviour>.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
                    }
                }
            }
        }

        /// <summary>
        /// Hides the dialog and, if the step-limit game dialog is visible, calls BuyStep(true) on
        /// that mode. Like every click handler here it returns true.
        /// </summary>
        bool OnButtonCloseClick(IXUIButton iXUIButton)
        {
            SetVisible(false);
            if (DlgBase<DlgStepLimitGame, DlgStepLimitGameBehaviour>.singleton.IsVisible())
            {
                GameModeStepLimit.Singleton.BuyStep(true);
            }
            return true;
        }
        /// <summary>
        /// Plays the ad when AdManager allows it; otherwise the cannot-play tip shows unless the
        /// cooldown is over and the daily maximum is reached at the same time.
        /// </summary>
        bool OnButtonWatchAdClick(IXUIButton iXUIButton)
        {
            if (AdManager.singleton.CanPlayAd(AdType.BuyHoneyGold))
                AdManager.singleton.PlayBuyHoneyGoldAd();
            else
            {
                if (!AdManager.singleton.IsOverCooldown(AdType.BuyHoneyGold)
                    || !AdManager.singleton.IsOverMaxWatchAdTimesToday(AdType.BuyHoneyGold))
                    DlgBase<DlgTip, DlgTipBehaviour>.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("CannotPlayAd"));
            }
            return true;
        }

        /// <summary>
        /// Takes the first item with id a01; if none exists, currentItem keeps its earlier value,
        /// an empty item after any success or failure, and GoToPay still runs with it. The other
        /// four price handlers differ only in the id.
        /// </summary>
        bool OnPrice1Click(IXUIButton iXUIButton)
        {
            foreach (var tmp in allItem)
            {
                if (tmp.id == "a01")
                {
                    currentItem = tmp;
                    break;
                }
            }
            GoToPay();
            return true;
        }

        bool OnPrice2Click(IXUIButton iXUIButton)
        {
            foreach (var tmp in allItem)
            {
                if (tmp.id == "a02")
                {
                    currentItem = tmp;
                    break;
                }
            }
            GoToPay();
            return true;
        }

        bool OnPrice3Click(IXUIButton iXUIButton)
        {
            foreach (var tmp in allItem)
            {
                if (tmp.id == "a03")
                {
                    currentItem = tmp;
                    break;
                }
            }
            GoToPay();
            return true;
        }

        bool OnPrice4Click(IXUIButton iXUIButton)
        {
            foreach (var tmp in allItem)
            {
                if (tmp.id == "a04")
                {
                    currentItem = tmp;
                    break;
                }
            }
            GoToPay();
            return true;
        }

        bool OnPrice5Click(IXUIButton iXUIButton)
        {
            foreach (var tmp in allItem)
            {
                if (tmp.id == "a05")
                {
                    currentItem = tmp;
                    break;
                }
            }
            GoToPay();
            return true;
        }

        /// <summary>
        /// Credits the gold of the current selection, shows the amount, deletes the stored
        /// "payOrderId" preference and clears the selection, so a repeated call without a new click
        /// adds zero gold.
        /// </summary>
        public void BuySuccess()
        {
            PlayerRole.singleton.Gold += currentItem.gold;
            

            DlgBase<DlgTip, DlgTipBehaviour>.singleton.ShowUIDlg(
                    DlgTip.EnumDlgInitStyle.eDlgInit_Default,
                    MultiLanguageMgr.GetText("GetIt"),
                    MultiLanguageMgr.GetText("BuyHoneyGoldLabel")+ currentItem.gold);

           PlayerPrefs.DeleteKey("payOrderId");

           currentItem = new GoldItem();
        }

        /// <summary>
        /// Clears the selection before showing the failure tip, so a later BuySuccess without a new
        /// click credits nothing.
        /// </summary>
        public void BuyFaile()
        {
            currentItem = new GoldItem();
            DlgBase<DlgTip, DlgTipBehaviour>.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, MultiLanguageMgr.GetText("Buy"), MultiLanguageMgr.GetText("QuestFailed"));
        }

        /// <summary>
        /// Builds the order as a string-keyed dictionary mixing strings and raw numbers (price as
        /// float, balance and EXT as gold values) and passes it to the plugin under "any_pay".
        /// Product name and description are both the localized label plus the gold count; role id
        /// and name come from the device identifier and device name.
        /// </summary>
        private void GoToPay()
        {
            var _param = new Dictionary<string, object>();
            _param["Product_Id"] = currentItem.id;
            _param["Product_Name"] = MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + currentItem.gold;
            _param["Product_Price"] = currentItem.price;
            _param["Product_Count"] = "1";
            _param["Product_Desc"] = MultiLanguageMgr.GetText("BuyHoneyGoldLabel") + currentItem.gold;
            _param["Coin_Name"] = MultiLanguageMgr.GetText("HoneyGold");
            _param["Coin_Rate"] = "200";
            _param["Role_Id"] = SystemInfo.deviceUniqueIdentifier;
            _param["Role_Name"] = SystemInfo.deviceName;
            _param["Role_Grade"] = "1";
            _param["Role_Balance"] = PlayerRole.singleton.Gold;
            _param["Vip_Level"] = "1";
            _param["Party_Name"] = "test";
            _param["Server_Id"] = "1";
            _param["Server_Name"] = "test";         
            _param["EXT"] = currentItem.gold;

            // Saves the selected gold count, cast from uint to int, under the "payPrice"
            // preference before the plugin call.
            PlayerPrefs.SetInt("payPrice",(int)currentItem.gold);

            PluginToolWrapper.singleton.BA("any_pay", _param);
        }
    }
}
