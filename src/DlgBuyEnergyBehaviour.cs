/*
 * Binds the buy-energy dialog's widgets. Init runs the base initialisation, then looks up five
 * controls by path under Anchor_BuyEnergy and stores them in public fields that other code reads.
 * A control that is missing, or is of another type, is logged and replaced with a new widget from
 * WidgetFactory.
 */
using UILib.Export;
using UnityEngine;
using Client.UI.UICommon;

public class DlgBuyEnergyBehaviour : DlgBehaviourBase
{
    public override void Init()
    {
        base.Init();
        // GetUIObject takes a slash-separated path from the dialog root. The as cast yields null
        // both when nothing is found and when the object is not an IXUIButton, so both cases take
        // the branch below.
        m_Button_WatchAd = GetUIObject("Anchor_BuyEnergy/Button_WatchAd") as Client.UI.UICommon.IXUIButton;
        if(m_Button_WatchAd == null)
        {
            Debug.Log("Anchor_BuyEnergy/Button_WatchAd is null!");
            m_Button_WatchAd = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Button_BuyEnergy = GetUIObject("Anchor_BuyEnergy/Button_BuyEnergy") as Client.UI.UICommon.IXUIButton;
        if(m_Button_BuyEnergy == null)
        {
            Debug.Log("Anchor_BuyEnergy/Button_BuyEnergy is null!");
            m_Button_BuyEnergy = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // The price label and the gold animation label below are children of Button_BuyEnergy, so
        // their paths extend the button's own path.
        m_Label_Price = GetUIObject("Anchor_BuyEnergy/Button_BuyEnergy/Label_Price") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Price == null)
        {
            Debug.Log("Anchor_BuyEnergy/Button_BuyEnergy/Label_Price is null!");
            m_Label_Price = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Lab_SubGold = GetUIObject("Anchor_BuyEnergy/Button_BuyEnergy/Ani_SubGold/Lab_SubGold") as Client.UI.UICommon.IXUILabel;
        if(m_Lab_SubGold == null)
        {
            Debug.Log("Anchor_BuyEnergy/Button_BuyEnergy/Ani_SubGold/Lab_SubGold is null!");
            m_Lab_SubGold = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Button_Close = GetUIObject("Anchor_BuyEnergy/Button_Close") as Client.UI.UICommon.IXUIButton;
        if(m_Button_Close == null)
        {
            Debug.Log("Anchor_BuyEnergy/Button_Close is null!");
            m_Button_Close = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
    }
    /// <summary>
    /// These fields are null until Init runs; after it, each one holds either the control that was
    /// found or the factory-made one.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_Button_WatchAd = null;
    public Client.UI.UICommon.IXUIButton m_Button_BuyEnergy = null;
    public Client.UI.UICommon.IXUILabel m_Label_Price = null;
    public Client.UI.UICommon.IXUILabel m_Lab_SubGold = null;
    public Client.UI.UICommon.IXUIButton m_Button_Close = null;
}
