/*
 * Trades gold for one energy point at the price in the "BuyStamina" config entry, or grants one
 * point after an ad. Init caches the buy button's transform, and ShowWatchAdButton either restores
 * it or moves the button beside the ad button. Both paths add energy one point at a time. When
 * energy reaches its maximum, a coroutine on UnityGameEntry hides the dialog after a short delay.
 * Init has to run before the dialog is shown, because hiding the ad button puts back the cached
 * position and scale.
 */
using UnityEngine;
using System.Collections;
using Common;
using Client.UI.UICommon;
using Game;
using Client.Logic;
using Client.GameMain;
using Client.Data;
using Client.Scene;
using Client.Ad;

namespace Client.UI
{
    public class DlgBuyEnergy : DlgBase<DlgBuyEnergy, DlgBuyEnergyBehaviour>
    {
        public override string fileName
        {
            get { return "DlgBuyEnergy"; }
        }

        public override int layer
        {
            get { return (int)EnumDialogLayer.Energy; }
        }

        /// <summary>
        /// These are read once in Init and restored whenever the ad button is hidden, so later
        /// layout changes to the buy button are lost on the next hide.
        /// </summary>
        Vector3 m_buyEnergyButtonOriginPosition;
        Vector3 m_buyEnergyButtonOriginScale;
        public override void Init()
        {
            m_buyEnergyButtonOriginPosition = uiBehaviour.m_Button_BuyEnergy.CachedTransform.localPosition;
            m_buyEnergyButtonOriginScale = uiBehaviour.m_Button_BuyEnergy.CachedTransform.localScale;
            // The label text is set only here, while the click handler re-reads and parses the
            // same entry on each purchase.
            uiBehaviour.m_Label_Price.SetText(DataConfigManager.Instance.GetDataById("BuyStamina").Value);
            uiBehaviour.m_Lab_SubGold.SetText("-" + DataConfigManager.Instance.GetDataById("BuyStamina").Value);
        }

        /// <summary>
        /// When the ad button is shown, the buy button moves to the mirror of the ad button's x and
        /// copies its scale. For example, an ad button at x = 150 puts the buy button at x = -150,
        /// keeping its own y. The two-argument Vector3 also sets z to 0.
        /// </summary>
        void ShowWatchAdButton(bool shouldShow)
        {
            Vector3 tempPos = uiBehaviour.m_Button_WatchAd.CachedTransform.localPosition;
            if (shouldShow)
            {
                uiBehaviour.m_Button_WatchAd.SetVisible(true);
                tempPos.x = -tempPos.x;
                Vector3 pos = uiBehaviour.m_Button_BuyEnergy.CachedTransform.localPosition;
                uiBehaviour.m_Button_BuyEnergy.CachedTransform.localPosition = new Vector3(tempPos.x, pos.y);
                uiBehaviour.m_Button_BuyEnergy.CachedTransform.localScale = uiBehaviour.m_Button_WatchAd.CachedTransform.localScale;
            }
            else
            {
                uiBehaviour.m_Button_WatchAd.SetVisible(false);
                uiBehaviour.m_Button_BuyEnergy.CachedTransform.localPosition = m_buyEnergyButtonOriginPosition;
                uiBehaviour.m_Button_BuyEnergy.CachedTransform.localScale = m_buyEnergyButtonOriginScale;
            }
        }

        protected override void OnShow()
        {
            uiBehaviour.m_Lab_SubGold.SetVisible(false);
            // Ad availability is checked again on every show, so the layout follows the current ad
            // state.
            ShowWatchAdButton(AdManager.singleton.CanPlayAd(AdType.BuyEnergy));
        }

        public override void Update()
        {
        }

        public override void RegisterEvent()
        {
            uiBehaviour.m_Button_WatchAd.RegisterClickEventHandler(OnButtonWatchAdClick);
            uiBehaviour.m_Button_BuyEnergy.RegisterClickEventHandler(OnButtonBuyEnergyClick);
            uiBehaviour.m_Button_Close.RegisterClickEventHandler(OnButtonCloseClick);
        }

        /// <summary>
        /// Hides the ad button and shows a tip. Its callback flies an effect from the tip's button
        /// to the energy label on DlgStart over 0.4 s. It then starts the delayed grant, which
        /// waits the same 0.4 s.
        /// </summary>
        internal void OnWatchOverBuyEnergyAd()
        {
            ShowWatchAdButton(false);
            DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_NoClose, MultiLanguageMgr.GetText("GetIt"), MultiLanguageMgr.GetText("GetStamina"), () =>
            {
                DlgTip.singleton.SetVisible(false);
                Vector3 worldPos = DlgTip.singleton.uiBehaviour.m_Button_EnumGroup.CachedTransform.position;
                Vector3 endPos = DlgStart.singleton.uiBehaviour.m_Label_EnergyCount.CachedTransform.position;
                EffectPoolManager.singleton.PlayTweenEffect("lztuowei", worldPos, endPos, 0.4f, Vector3.one, Vector3.one);
                UnityGameEntry.Instance.StartCoroutine(WaitAddEnergy());
            });
        }
        /// <summary>
        /// Runs on UnityGameEntry rather than this dialog, so it still finishes if the dialog is
        /// hidden during the wait. The statistic and the close check apply only when AddEnergy
        /// reports success.
        /// </summary>
        IEnumerator WaitAddEnergy()
        {
            yield return new WaitForSeconds(0.4f);
            if (EnergyManager.singleton.AddEnergy(1))
            {
                ++StatisticEvent.singleton.m_nBuyStaminaCount;
                if (EnergyManager.singleton.CurrentEnergy == EnergyManager.singleton.MaxEnergy)
                {
                    UnityGameEntry.Instance.StartCoroutine(DelayClose());
                }
            }
        }
        bool OnButtonWatchAdClick(IXUIButton uiButton)
        {
            AdManager.singleton.PlayBuyEnergyAd();
            return true;
        }

        bool OnButtonBuyEnergyClick(IXUIButton uiButton)
        {
            // uint.Parse throws if the config value is not a non-negative integer.
            uint price = uint.Parse(DataConfigManager.Instance.GetDataById("BuyStamina").Value);
            // With too little gold the purchase is refused, and confirming the tip swaps to
            // DlgBuyGold. The click then returns false, unlike every other path.
            if (PlayerRole.singleton.Gold < price)
            {
                DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("NotEnoughGold"), () =>
                {
                    DlgTip.singleton.SetVisible(false);
                    DlgBuyGold.singleton.SetVisible(true);
                });
                return false;
            }
            // Gold is taken only when AddEnergy succeeds, so a refused add costs nothing. For
            // example, with price 10 and 25 gold, a successful buy leaves 15.
            if (EnergyManager.singleton.AddEnergy(1))
            {
                ++StatisticEvent.singleton.m_nBuyStaminaCount;
                if (uiBehaviour.m_Lab_SubGold.CachedGameObject.activeSelf)//这样写一定要写 这句代码，保证再次显示出来时立即重新计算Ptt
                    uiBehaviour.m_Lab_SubGold.CachedGameObject.SetActive(false);
                uiBehaviour.m_Lab_SubGold.CachedGameObject.SetActive(true);
                if (EnergyManager.singleton.CurrentEnergy == EnergyManager.singleton.MaxEnergy)
                {
                    UnityGameEntry.Instance.StartCoroutine(DelayClose());
                }
                // Deducting after DelayClose starts is fine, because that coroutine waits before
                // hiding anything.
                PlayerRole.singleton.Gold -= price;
            }
            // Runs after every attempt, including one where AddEnergy fails.
            ShowWatchAdButton(AdManager.singleton.CanPlayAd(AdType.BuyEnergy));
            return true;
        }

        /// <summary>
        /// WaitForSeconds counts scaled time, so the close stalls while Time.timeScale is 0.
        /// </summary>
        IEnumerator DelayClose()
        {
            yield return new WaitForSeconds(0.5f);
            SetVisible(false);
        }
        bool OnButtonCloseClick(IXUIButton uiButton)
        {
            SetVisible(false);
            return true;
        }
    };
}
