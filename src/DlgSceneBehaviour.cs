/*
 * Binds three scene widgets, a picture and two location groups, by their top-level names. Each
 * missing or mistyped node is logged and replaced with a widget from UILib's WidgetFactory, so
 * each field is non-null after Init.
 */
using UnityEngine;
using Client.UI.UICommon;
public class DlgSceneBehaviour : Client.UI.UICommon.DlgBehaviourBase
{
    public override void Init()
    {
		base.Init();
        // This is cast to IXUIPicture, the only picture-type field in these dialogs. Any node that
        // does not implement IXUIPicture falls back.
        m_Texture_qipan = GetUIObject("Texture_qipan") as Client.UI.UICommon.IXUIPicture;
        if (m_Texture_qipan == null)
        {
            UnityEngine.Debug.Log("Texture_qipan is null!");
            m_Texture_qipan = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIPicture>();
        }
        m_MergeLocation = GetUIObject("MergeLocation") as Client.UI.UICommon.IXUIGroup;
        if (m_MergeLocation == null)
        {
            UnityEngine.Debug.Log("MergeLocation is null!");
            m_MergeLocation = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
        m_ScoreLocation = GetUIObject("ScoreLocation") as Client.UI.UICommon.IXUIGroup;
        if (m_ScoreLocation == null)
        {
            UnityEngine.Debug.Log("ScoreLocation is null!");
            m_ScoreLocation = UILib.Export.WidgetFactory.CreateWidget<Client.UI.UICommon.IXUIGroup>();
        }
    }

    /// <summary>
    /// The fields are declared in a different order from their lookups in Init. This has no effect,
    /// since each field is assigned by name and starts null.
    /// </summary>
    public Client.UI.UICommon.IXUIGroup m_MergeLocation = null;

    public Client.UI.UICommon.IXUIGroup m_ScoreLocation = null;

    public Client.UI.UICommon.IXUIPicture m_Texture_qipan = null;

}
