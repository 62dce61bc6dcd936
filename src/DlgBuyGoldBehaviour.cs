/*
 * Binds the buy-gold dialog's widgets. Init runs the base initialisation, then looks up every
 * control under Anchor_BuyGold/ButtonGrid by its full path and stores it in a public field. The
 * grid holds one watch-ad slot, five purchase slots numbered 1 to 5, and a close button. Every
 * lookup follows the same pattern: fetch by path, cast with as, and on null log the path and put a
 * new WidgetFactory widget in the field. The fields are filled by Init in this order, so other
 * code should read them only after Init has run.
 */
using UILib.Export;
using UnityEngine;
using Client.UI.UICommon;

public class DlgBuyGoldBehaviour : DlgBehaviourBase
{
    public override void Init()
    {
        // The base initialisation runs before any lookup in this method.
        base.Init();
        // The watch-ad slot is built around Button_GetItForFree. Its background sprite, logo, ad
        // label and countdown label are all children of this button, so each of their paths starts
        // with the button's path.
        m_Button_GetItForFree = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree") as Client.UI.UICommon.IXUIButton;
        if(m_Button_GetItForFree == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree is null!");
            // The as cast returns null for a missing node and also for a node of the wrong type.
            // In either case the field gets a new widget from WidgetFactory in place of a control
            // from the dialog's hierarchy.
            m_Button_GetItForFree = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // Sprite lookups cast to IXUISprite. A node at this path that is only a label or a button
        // would also end up null here and be replaced.
        m_Sprite_WatchAdButtonBg = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree/Sprite_WatchAdButtonBg") as Client.UI.UICommon.IXUISprite;
        if(m_Sprite_WatchAdButtonBg == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree/Sprite_WatchAdButtonBg is null!");
            m_Sprite_WatchAdButtonBg = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_SpriteAdLogo = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree/SpriteAdLogo") as Client.UI.UICommon.IXUISprite;
        if(m_SpriteAdLogo == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree/SpriteAdLogo is null!");
            m_SpriteAdLogo = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_Label_GetWithAd = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree/Label_GetWithAd") as Client.UI.UICommon.IXUILabel;
        if(m_Label_GetWithAd == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree/Label_GetWithAd is null!");
            m_Label_GetWithAd = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // The countdown label is the last child of the free button that gets bound. The message
        // logged on failure is a fixed string and is not built from the lookup path.
        m_Label_Countdown = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Button_GetItForFree/Label_Countdown") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Countdown == null)
        {
            Debug.Log("Anchor_BuyGoldButtonGrid//Button_WatchAd/Button_GetItForFree/Label_Countdown is null!");
            m_Label_Countdown = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // Label_WatchTimes is a sibling of Button_GetItForFree under Button_WatchAd, not a child
        // of it, so its path stops at Button_WatchAd.
        m_Label_WatchTimes = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Label_WatchTimes") as Client.UI.UICommon.IXUILabel;
        if(m_Label_WatchTimes == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_WatchAd/Label_WatchTimes is null!");
            m_Label_WatchTimes = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // Each purchase slot Button_BuyN binds three controls in the same shape: the price button
        // Button_PriceN, the price label inside that button, and the title label Label_TitleN
        // beside the button. The number N is the same in all three paths and in all three field
        // names.
        m_Button_Price1 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy1/Button_Price1") as Client.UI.UICommon.IXUIButton;
        if(m_Button_Price1 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy1/Button_Price1 is null!");
            m_Button_Price1 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // The price label is a child of the price button, so its path is the button's path plus
        // Label_Price1.
        m_Label_Price1 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy1/Button_Price1/Label_Price1") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Price1 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy1/Button_Price1/Label_Price1 is null!");
            m_Label_Price1 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // The title label sits directly under Button_Buy1, alongside the price button rather than
        // inside it.
        m_Label_Title1 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy1/Label_Title1") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Title1 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy1/Label_Title1 is null!");
            m_Label_Title1 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // This is slot 2, with the same three lookups as slot 1; only the number in the paths
        // changes.
        m_Button_Price2 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy2/Button_Price2") as Client.UI.UICommon.IXUIButton;
        if(m_Button_Price2 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy2/Button_Price2 is null!");
            m_Button_Price2 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Label_Price2 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy2/Button_Price2/Label_Price2") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Price2 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy2/Button_Price2/Label_Price2 is null!");
            m_Label_Price2 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Label_Title2 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy2/Label_Title2") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Title2 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy2/Label_Title2 is null!");
            m_Label_Title2 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // This is slot 3, bound the same way as slots 1 and 2.
        m_Button_Price3 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy3/Button_Price3") as Client.UI.UICommon.IXUIButton;
        if(m_Button_Price3 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy3/Button_Price3 is null!");
            m_Button_Price3 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Label_Price3 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy3/Button_Price3/Label_Price3") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Price3 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy3/Button_Price3/Label_Price3 is null!");
            m_Label_Price3 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Label_Title3 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy3/Label_Title3") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Title3 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy3/Label_Title3 is null!");
            m_Label_Title3 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // This is slot 4, bound the same way as the earlier slots.
        m_Button_Price4 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy4/Button_Price4") as Client.UI.UICommon.IXUIButton;
        if(m_Button_Price4 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy4/Button_Price4 is null!");
            m_Button_Price4 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Label_Price4 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy4/Button_Price4/Label_Price4") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Price4 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy4/Button_Price4/Label_Price4 is null!");
            m_Label_Price4 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Label_Title4 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy4/Label_Title4") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Title4 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy4/Label_Title4 is null!");
            m_Label_Title4 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // This is slot 5, the last purchase slot. It is bound the same way, and after it comes the
        // close button.
        m_Button_Price5 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy5/Button_Price5") as Client.UI.UICommon.IXUIButton;
        if(m_Button_Price5 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy5/Button_Price5 is null!");
            m_Button_Price5 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Label_Price5 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy5/Button_Price5/Label_Price5") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Price5 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy5/Button_Price5/Label_Price5 is null!");
            m_Label_Price5 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Label_Title5 = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Buy5/Label_Title5") as Client.UI.UICommon.IXUILabel;
        if(m_Label_Title5 == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Buy5/Label_Title5 is null!");
            m_Label_Title5 = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // Here the close button is under ButtonGrid, next to the slots. In the energy dialog it
        // sits directly under the anchor.
        m_Button_Close = GetUIObject("Anchor_BuyGold/ButtonGrid/Button_Close") as Client.UI.UICommon.IXUIButton;
        if(m_Button_Close == null)
        {
            Debug.Log("Anchor_BuyGold/ButtonGrid/Button_Close is null!");
            m_Button_Close = WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
    }
    /// <summary>
    /// All fields are public and start as null. Init assigns each one exactly once.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_Button_GetItForFree = null;
    public Client.UI.UICommon.IXUISprite m_Sprite_WatchAdButtonBg = null;
    public Client.UI.UICommon.IXUISprite m_SpriteAdLogo = null;
    public Client.UI.UICommon.IXUILabel m_Label_GetWithAd = null;
    public Client.UI.UICommon.IXUILabel m_Label_Countdown = null;
    public Client.UI.UICommon.IXUILabel m_Label_WatchTimes = null;
    /// <summary>
    /// The purchase-slot fields come in groups of three (price button, price label, title label),
    /// one group per slot from 1 to 5, in the same order that Init binds them.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_Button_Price1 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Price1 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Title1 = null;
    public Client.UI.UICommon.IXUIButton m_Button_Price2 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Price2 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Title2 = null;
    public Client.UI.UICommon.IXUIButton m_Button_Price3 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Price3 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Title3 = null;
    public Client.UI.UICommon.IXUIButton m_Button_Price4 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Price4 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Title4 = null;
    public Client.UI.UICommon.IXUIButton m_Button_Price5 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Price5 = null;
    public Client.UI.UICommon.IXUILabel m_Label_Title5 = null;
    /// <summary>
    /// The close button's field is bound last in Init.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_Button_Close = null;
}
