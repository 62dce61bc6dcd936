/*
 * Binds the pause dialog's four buttons and one sound checkbox under "Anchor_Middle" to typed
 * fields. Init runs the base setup, then resolves each path with GetUIObject. A failed lookup or a
 * type mismatch is logged and replaced with a widget from UILib's WidgetFactory, so every field is
 * non-null once Init returns.
 */
using UnityEngine;
using Client.UI.UICommon;
public class DlgPauseBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
    public override void Init()
    {
		// The base Init runs before the five lookups, so the base class completes its setup first.
		base.Init();
        m_Button_Play = GetUIObject("Anchor_Middle/Button_Play") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Play == null)
        {
            UnityEngine.Debug.Log("Anchor_Middle/Button_Play is null!");
            m_Button_Play = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // The lowercase "restart" in the path must match the hierarchy name exactly, because the
        // lookup is by string.
        m_Button_restart = GetUIObject("Anchor_Middle/Button_restart") as Client.UI.UICommon.IXUIButton;
        if (m_Button_restart == null)
        {
            UnityEngine.Debug.Log("Anchor_Middle/Button_restart is null!");
            m_Button_restart = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        m_Button_Home = GetUIObject("Anchor_Middle/Button_Home") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Home == null)
        {
            UnityEngine.Debug.Log("Anchor_Middle/Button_Home is null!");
            m_Button_Home = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
        // This is cast to IXUICheckBox, and a node of another type here falls back just as a
        // missing one does.
        m_Checkbox_Sound = GetUIObject("Anchor_Middle/Checkbox_Sound") as Client.UI.UICommon.IXUICheckBox;
        if (m_Checkbox_Sound == null)
        {
            UnityEngine.Debug.Log("Anchor_Middle/Checkbox_Sound is null!");
            m_Checkbox_Sound = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUICheckBox>();
        }
        m_Button_Map = GetUIObject("Anchor_Middle/Button_Map") as Client.UI.UICommon.IXUIButton;
        if (m_Button_Map == null)
        {
            UnityEngine.Debug.Log("Anchor_Middle/Button_Map is null!");
            m_Button_Map = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIButton>();
        }
    }

    /// <summary>
    /// Each field is null from construction until Init assigns it.
    /// </summary>
    public Client.UI.UICommon.IXUIButton m_Button_Play = null;

    public Client.UI.UICommon.IXUIButton m_Button_restart = null;

    public Client.UI.UICommon.IXUIButton m_Button_Home = null;

    public Client.UI.UICommon.IXUICheckBox m_Checkbox_Sound = null;

    public Client.UI.UICommon.IXUIButton m_Button_Map = null;

}
