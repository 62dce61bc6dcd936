/*
 * Binds the game-over dialog's widgets to typed fields. Init first runs the base setup, then looks
 * up each widget by its slash-separated path under the "Popup" or "AnchorBottom" branches and
 * casts it to the expected UI interface. When a lookup fails, it logs the path and stores a widget
 * from UILib's WidgetFactory instead. As a result, none of the seventeen fields is null after
 * Init, and later code can use the score labels, share, video, reward, restart, close and mode
 * buttons without null checks. Because the fields are public, other code can reach them once Init
 * has run.
 */
using UnityEngine;
using Client.UI.UICommon;
public class DlgGameOverBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
    /// <summary>
    /// Call this once before touching any field. Until it runs, every field still holds its null
    /// initializer, and afterwards every field holds either the widget found at its path or a
    /// factory-created one.
    /// </summary>
    public override void Init()
    {
		// The base setup runs before any GetUIObject lookup, so every path lookup below happens
		// only after the base class has finished its own Init.
		base.Init();
        // The "as" cast gives null both when nothing exists at the path and when the object there
        // does not implement IXUILabel. Both cases take the same fallback, so the log line reads
        // "is null" even when the object was found but has the wrong type.
        m_Label_Score = GetUIObject("Popup/Anchor_Middle/Label_Score") as Client.UI.UICommon.IXUILabel;
        if (m_Label_Score == null)
        {
            UnityEngine.Debug.Log("Popup/Anchor_Middle/Label_Score is null!");
            // The factory widget is not taken from the path in the hierarchy. It only keeps the
            // field non-null so that later calls on m_Label_Score do not throw.
            m_Label_Score = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Label_GetGold = GetUIObject("Popup/Anchor_Middle/Label_GetGold") as Client.UI.UICommon.IXUILabel;
        if (m_Label_GetGold == null)
        {
            UnityEngine.Debug.Log("Popup/Anchor_Middle/Label_GetGold is null!");
            m_Label_GetGold = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // The path carries its own spelling, "SpriteNewRecored", and must match the hierarchy name
        // exactly, because the lookup is by string. It is cast to IXUIGroup, not to a sprite type.
        m_SpriteNewRecored = GetUIObject("Popup/Anchor_Middle/SpriteNewRecored") as Client.UI.UICommon.IXUIGroup;
        if (m_SpriteNewRecored == null)
        {
            UnityEngine.Debug.Log("Popup/Anchor_Middle/SpriteNewRecored is null!");
            m_SpriteNewRecored = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        // Both share buttons are looked up separately, and each gets its own fallback if missing,
        // so one can be absent while the other is found.
        m_Button_Share = GetUIObject("Popup/Button_Share") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Share == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Share is null!");
            m_Button_Share = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Button_Share2 = GetUIObject("Popup/Button_Share2") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Share2 == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Share2 is null!");
            m_Button_Share2 = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // This path sits under Popup/Button_Share, but the lookup is independent of the parent's.
        // If m_Button_Share fell back to a factory widget, this child is still searched by its
        // full path and may be found or may fall back on its own.
        m_SpriteBg = GetUIObject("Popup/Button_Share/SpriteBg") as Client.UI.UICommon.IXUISprite;
        if (m_SpriteBg == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Share/SpriteBg is null!");
            m_SpriteBg = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_LabelAdd = GetUIObject("Popup/Button_Share/LabelAdd") as Client.UI.UICommon.IXUILabel;
        if (m_LabelAdd == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Share/LabelAdd is null!");
            m_LabelAdd = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        // Together with m_SpriteBg and m_LabelAdd, this is one of three children fetched under
        // Button_Share, each with its own type cast and fallback.
        m_SpriteGold = GetUIObject("Popup/Button_Share/SpriteGold") as Client.UI.UICommon.IXUISprite;
        if (m_SpriteGold == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Share/SpriteGold is null!");
            m_SpriteGold = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUISprite>();
        }
        m_Button_Video = GetUIObject("Popup/Button_Video") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Video == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Video is null!");
            m_Button_Video = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // This button and the two lookups after it form a chain: Group_MultipleText sits under
        // this button, and LabelMultipleText sits under that group. Each level is resolved from
        // the full path, not from the field above it.
        m_Button_MultipleRewards = GetUIObject("Popup/Button_MultipleRewards") as Client.UI.UICommon.IXUIButton;
        if (m_Button_MultipleRewards == null)
        {
            UnityEngine.Debug.Log("Popup/Button_MultipleRewards is null!");
            m_Button_MultipleRewards = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Group_MultipleText = GetUIObject("Popup/Button_MultipleRewards/Group_MultipleText") as Client.UI.UICommon.IXUIGroup;
        if (m_Group_MultipleText == null)
        {
            UnityEngine.Debug.Log("Popup/Button_MultipleRewards/Group_MultipleText is null!");
            m_Group_MultipleText = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        // This is the deepest path in the dialog, at four segments. A missing or renamed segment
        // anywhere in it sends only this field to the fallback.
        m_LabelMultipleText = GetUIObject("Popup/Button_MultipleRewards/Group_MultipleText/LabelMultipleText") as Client.UI.UICommon.IXUILabel;
        if (m_LabelMultipleText == null)
        {
            UnityEngine.Debug.Log("Popup/Button_MultipleRewards/Group_MultipleText/LabelMultipleText is null!");
            m_LabelMultipleText = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUILabel>();
        }
        m_Button_Restart = GetUIObject("Popup/Button_Restart") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Restart == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Restart is null!");
            m_Button_Restart = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Button_Close = GetUIObject("Popup/Button_Close") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Close == null)
        {
            UnityEngine.Debug.Log("Popup/Button_Close is null!");
            m_Button_Close = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // From here the lookups switch from the "Popup" branch to the "AnchorBottom" branch of the
        // dialog.
        m_AnimationBottom = GetUIObject("AnchorBottom/AnimationBottom") as Client.UI.UICommon.IXUIGroup;
        if (m_AnimationBottom == null)
        {
            UnityEngine.Debug.Log("AnchorBottom/AnimationBottom is null!");
            m_AnimationBottom = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        // This button is a child of AnimationBottom but is fetched by its full path, so it
        // resolves whether or not the m_AnimationBottom lookup above succeeded.
        m_ButtonGameMode = GetUIObject("AnchorBottom/AnimationBottom/ButtonGameMode") as Client.UI.UICommon.IXUIButton;
        if (m_ButtonGameMode == null)
        {
            UnityEngine.Debug.Log("AnchorBottom/AnimationBottom/ButtonGameMode is null!");
            m_ButtonGameMode = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_ButtonAdventure = GetUIObject("AnchorBottom/AnimationBottom/ButtonAdventure") as Client.UI.UICommon.IXUIButton;
        if (m_ButtonAdventure == null)
        {
            UnityEngine.Debug.Log("AnchorBottom/AnimationBottom/ButtonAdventure is null!");
            m_ButtonAdventure = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
    }

    /// <summary>
    /// Field initializers run at construction, before Init, so every field below reads null until
    /// Init assigns it. The declaration order here does not matter, because Init assigns each field
    /// by name.
    /// </summary>
    public Client.UI.UICommon.IXUILabel m_Label_Score = null;

    public Client.UI.UICommon.IXUILabel m_Label_GetGold = null;

    /// <summary>
    /// This group field matches the lookup with the same "Recored" spelling.
    /// </summary>
    public Client.UI.UICommon.IXUIGroup m_SpriteNewRecored = null;

    public Client.UI.UICommon.IXUIButton m_Button_Share = null;

    public Client.UI.UICommon.IXUIButton m_Button_Share2 = null;

    public Client.UI.UICommon.IXUISprite m_SpriteBg = null;

    public Client.UI.UICommon.IXUILabel m_LabelAdd = null;

    public Client.UI.UICommon.IXUISprite m_SpriteGold = null;

    public Client.UI.UICommon.IXUIButton m_Button_Video = null;

    public Client.UI.UICommon.IXUIButton m_Button_MultipleRewards = null;

    public Client.UI.UICommon.IXUIGroup m_Group_MultipleText = null;

    public Client.UI.UICommon.IXUILabel m_LabelMultipleText = null;

    public Client.UI.UICommon.IXUIButton m_Button_Restart = null;

    public Client.UI.UICommon.IXUIButton m_Button_Close = null;

    /// <summary>
    /// The same hierarchy path is used by the login dialog's m_AnimationBottom, but this is a
    /// separate field, filled from this dialog's own lookup.
    /// </summary>
    public Client.UI.UICommon.IXUIGroup m_AnimationBottom = null;

    public Client.UI.UICommon.IXUIButton m_ButtonGameMode = null;

    public Client.UI.UICommon.IXUIButton m_ButtonAdventure = null;

}
