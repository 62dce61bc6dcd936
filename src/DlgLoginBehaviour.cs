/*
 * Binds the login screen's widgets to typed fields. Init runs the base setup, then resolves each
 * widget by path under the "Button_Entry", "AnchorTopLeft", "AnchorTopRight" and "AnchorBottom"
 * branches and casts it to the expected interface. Each failed lookup is logged and filled with a
 * widget from UILib's WidgetFactory, so all fifteen fields are non-null after Init. The fields are
 * public, so other code reads the ad, challenge, classic-entry, gold, sound, language and CD-key
 * widgets straight from them.
 */
using UnityEngine;
using Client.UI.UICommon;
public class DlgLoginBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
    /// <summary>
    /// Every field stays null until this method runs, so callers must invoke it before reading any
    /// widget field.
    /// </summary>
    public override void Init()
    {
		// GetUIObject is called only after base.Init returns, so the base class's own Init
		// finishes before any lookup below.
		base.Init();
        // When the object at the path is missing or is not an IXUIButton, the "as" cast yields
        // null. Both cases log the path and take a factory widget.
        m_Button_WatchAd = GetUIObject("Button_Entry/Button_WatchAd") as Client.UI.UICommon.IXUIButton;
        if (m_Button_WatchAd == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_WatchAd is null!");
            m_Button_WatchAd = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // The three lookups under Button_WatchAd (two sprites and a label) each use their own full
        // path, so they resolve or fall back independently of the button itself.
        m_Sprite_GoldLock = GetUIObject("Button_Entry/Button_WatchAd/Sprite_GoldLock") as Client.UI.UICommon.IXUISprite;
        if (m_Sprite_GoldLock == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_WatchAd/Sprite_GoldLock is null!");
            m_Sprite_GoldLock = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_Sprite_GoldAttention = GetUIObject("Button_Entry/Button_WatchAd/Sprite_GoldAttention") as Client.UI.UICommon.IXUISprite;
        if (m_Sprite_GoldAttention == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_WatchAd/Sprite_GoldAttention is null!");
            m_Sprite_GoldAttention = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_Label_Name = GetUIObject("Button_Entry/Button_WatchAd/Label_Name") as Client.UI.UICommon.IXUILabel;
        if (m_Label_Name == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_WatchAd/Label_Name is null!");
            m_Label_Name = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Button_StepLimitEntry = GetUIObject("Button_Entry/Button_StepLimitEntry") as Client.UI.UICommon.IXUIButton;
        if (m_Button_StepLimitEntry == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_StepLimitEntry is null!");
            m_Button_StepLimitEntry = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // This group is nested under the step-limit entry button. A failure here falls back for
        // this field alone and leaves m_Button_StepLimitEntry untouched.
        m_Group_ChallengeLock = GetUIObject("Button_Entry/Button_StepLimitEntry/Group_ChallengeLock") as Client.UI.UICommon.IXUIGroup;
        if (m_Group_ChallengeLock == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_StepLimitEntry/Group_ChallengeLock is null!");
            m_Group_ChallengeLock = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        m_Button_ClassicEntry = GetUIObject("Button_Entry/Button_ClassicEntry") as Client.UI.UICommon.IXUIButton;
        if (m_Button_ClassicEntry == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_ClassicEntry is null!");
            m_Button_ClassicEntry = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // Though named as an animation, this node is fetched as an IXUIGroup, and the cast must
        // match that interface or the fallback is taken.
        m_Ani_ChallengeIdle = GetUIObject("Button_Entry/Button_ClassicEntry/Ani_ChallengeIdle") as Client.UI.UICommon.IXUIGroup;
        if (m_Ani_ChallengeIdle == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_ClassicEntry/Ani_ChallengeIdle is null!");
            m_Ani_ChallengeIdle = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        m_Group_Dlg = GetUIObject("Button_Entry/Button_ClassicEntry/Group_Dlg") as Client.UI.UICommon.IXUIGroup;
        if (m_Group_Dlg == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_ClassicEntry/Group_Dlg is null!");
            m_Group_Dlg = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        // This label is three levels under Button_Entry, inside Group_Dlg. It resolves from its
        // own full path, whatever happened to m_Group_Dlg.
        m_Lab_DlgContent = GetUIObject("Button_Entry/Button_ClassicEntry/Group_Dlg/Lab_DlgContent") as Client.UI.UICommon.IXUILabel;
        if (m_Lab_DlgContent == null)
        {
            UnityEngine.Debug.Log("Button_Entry/Button_ClassicEntry/Group_Dlg/Lab_DlgContent is null!");
            m_Lab_DlgContent = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // From here the lookups leave the "Button_Entry" branch for the top-left, top-right and
        // bottom anchors.
        m_LabelGold = GetUIObject("AnchorTopLeft/AnimationTop/LabelGold") as Client.UI.UICommon.IXUILabel;
        if (m_LabelGold == null)
        {
            UnityEngine.Debug.Log("AnchorTopLeft/AnimationTop/LabelGold is null!");
            m_LabelGold = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // This is cast to IXUICheckBox, not IXUIButton. A node that only implements a button
        // interface would fall back here.
        m_CheckBox_Sound = GetUIObject("AnchorTopRight/AnimationTop/CheckBox_Sound") as Client.UI.UICommon.IXUICheckBox;
        if (m_CheckBox_Sound == null)
        {
            UnityEngine.Debug.Log("AnchorTopRight/AnimationTop/CheckBox_Sound is null!");
            m_CheckBox_Sound = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUICheckBox>();
        }
        // The path matches the one in the game-over dialog, but the lookup runs against this
        // dialog's hierarchy and fills this class's own field.
        m_AnimationBottom = GetUIObject("AnchorBottom/AnimationBottom") as Client.UI.UICommon.IXUIGroup;
        if (m_AnimationBottom == null)
        {
            UnityEngine.Debug.Log("AnchorBottom/AnimationBottom is null!");
            m_AnimationBottom = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        m_ButtonLanguage = GetUIObject("AnchorBottom/AnimationBottom/ButtonLanguage") as Client.UI.UICommon.IXUIButton;
        if (m_ButtonLanguage == null)
        {
            UnityEngine.Debug.Log("AnchorBottom/AnimationBottom/ButtonLanguage is null!");
            m_ButtonLanguage = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // This top-right lookup comes after the bottom-anchor ones. The order is harmless, because
        // no lookup here reads another field.
        m_ButtonCDKey = GetUIObject("AnchorTopRight/AnimationTop/ButtonCDKey") as Client.UI.UICommon.IXUIButton;
        if (m_ButtonCDKey == null)
        {
            UnityEngine.Debug.Log("AnchorTopRight/AnimationTop/ButtonCDKey is null!");
            m_ButtonCDKey = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
    }

    /// <summary>
    /// All fields start null and keep that value only until Init assigns each one by name.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_Button_WatchAd = null;

    public Client.UI.UICommon.IXUISprite m_Sprite_GoldLock = null;

    public Client.UI.UICommon.IXUISprite m_Sprite_GoldAttention = null;

    public Client.UI.UICommon.IXUILabel m_Label_Name = null;

    public Client.UI.UICommon.IXUIButton m_Button_StepLimitEntry = null;

    public Client.UI.UICommon.IXUIGroup m_Group_ChallengeLock = null;

    public Client.UI.UICommon.IXUIButton m_Button_ClassicEntry = null;

    public Client.UI.UICommon.IXUIGroup m_Ani_ChallengeIdle = null;

    public Client.UI.UICommon.IXUIGroup m_Group_Dlg = null;

    public Client.UI.UICommon.IXUILabel m_Lab_DlgContent = null;

    public Client.UI.UICommon.IXUILabel m_LabelGold = null;

    /// <summary>
    /// The type differs from the other fields: this is a checkbox interface, matching the cast in
    /// Init.
    /// </summary>
    public Client.UI.UICommon.IXUICheckBox m_CheckBox_Sound = null;

    public Client.UI.UICommon.IXUIGroup m_AnimationBottom = null;

    public Client.UI.UICommon.IXUIButton m_ButtonLanguage = null;

    public Client.UI.UICommon.IXUIButton m_ButtonCDKey = null;

}
