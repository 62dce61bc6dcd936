/*
 * Binds the alert dialog's title label, content label and confirm button by name after the base
 * setup. Any widget that is not found is logged and replaced with a new one from WidgetFactory, so
 * later code can use the fields without a null check.
 */
using Client.UI.UICommon;
using UILib.Export;
using UnityEngine;


public class DlgAlertBehaviour : DlgBehaviourBase
{
    public IXUILabel m_Label_Title = null;
    public IXUILabel m_Label_Content = null;
    public IXUIButton m_Button_Confirm = null;

    public override void Init()
    {
        base.Init();

        m_Label_Title = GetUIObject("Label_Title") as IXUILabel;
        if (null == m_Label_Title)
        {
            Debug.Log("Label_Title is null!");
            m_Label_Title = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_Label_Content = GetUIObject("Label_Content") as IXUILabel;
        if (null == m_Label_Content)
        {
            Debug.Log("Label_Content is null!");
            m_Label_Content = UILib.Export.WidgetFactory.CreateWidget<IXUILabel>();
        }

        m_Button_Confirm = GetUIObject("Button_Confirm") as IXUIButton;
        if (null == m_Button_Confirm)
        {
            Debug.Log("Button_Confirm is null!");
            m_Button_Confirm = UILib.Export.WidgetFactory.CreateWidget<IXUIButton>();
        }
    }
}
