/*
 * Binds the top HUD's widgets. Init first runs the base setup, then fetches each node by hierarchy
 * path under one of three anchors (Anchor_Top, Anchor_TopRight, Anchor_TopLeft) and stores it,
 * cast to its field's widget interface, in a public field. A node that is missing or of another
 * type is logged and replaced by a WidgetFactory widget, so Init completes either way. The fields
 * stay null until Init runs.
 */
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;

public class DlgTopBehaviour : DlgBehaviourBase
{
	public override void Init()
	{
		base.Init();
		
        // Each anchor is fetched before its children, but the children are still looked up by full
        // path. The order only keeps related lines together; no lookup reads another's result.
        m_Anchor_Top = GetUIObject("Anchor_Top") as IXUIGroup;
        if(m_Anchor_Top == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Top is null!");
            m_Anchor_Top = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Label_BestScore = GetUIObject("Anchor_Top/Label_BestScore") as IXUILabel;
        if(m_Label_BestScore == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Top/Label_BestScore is null!");
            m_Label_BestScore = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Label_Score = GetUIObject("Anchor_Top/Label_Score") as IXUILabel;
        if(m_Label_Score == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Top/Label_Score is null!");
            m_Label_Score = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        // AnimationTarget is a group nested under Anchor_Top with its own label child, so that
        // label's path has three levels.
        m_AnimationTarget = GetUIObject("Anchor_Top/AnimationTarget") as IXUIGroup;
        if(m_AnimationTarget == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Top/AnimationTarget is null!");
            m_AnimationTarget = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_LabelTargetNum = GetUIObject("Anchor_Top/AnimationTarget/LabelTargetNum") as IXUILabel;
        if(m_LabelTargetNum == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Top/AnimationTarget/LabelTargetNum is null!");
            m_LabelTargetNum = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Anchor_TopRight = GetUIObject("Anchor_TopRight") as IXUIGroup;
        if(m_Anchor_TopRight == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_TopRight is null!");
            m_Anchor_TopRight = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        // Button_Pause is the only IXUIButton here; every other node is fetched as a group or a
        // label, and a mismatch triggers the fallback.
        m_Button_Pause = GetUIObject("Anchor_TopRight/Button_Pause") as IXUIButton;
        if(m_Button_Pause == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_TopRight/Button_Pause is null!");
            m_Button_Pause = WidgetFactory.CreateWidget<IXUIButton>();
        }
	
        m_Anchor_TopLeft = GetUIObject("Anchor_TopLeft") as IXUIGroup;
        if(m_Anchor_TopLeft == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_TopLeft is null!");
            m_Anchor_TopLeft = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Label_Gold = GetUIObject("Anchor_TopLeft/Label_Gold") as IXUILabel;
        if(m_Label_Gold == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_TopLeft/Label_Gold is null!");
            m_Label_Gold = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Label_StepCount = GetUIObject("Anchor_TopLeft/Label_StepCount") as IXUILabel;
        if(m_Label_StepCount == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_TopLeft/Label_StepCount is null!");
            m_Label_StepCount = WidgetFactory.CreateWidget<IXUILabel>();
        }
	}

	/// <summary>
	/// There are ten fields, one per lookup in Init. They are public for the dialog code to read
	/// and are null until Init has run.
	/// </summary>
	public IXUIGroup m_Anchor_Top = null;
	public IXUILabel m_Label_BestScore = null;
	public IXUILabel m_Label_Score = null;
	public IXUIGroup m_AnimationTarget = null;
	public IXUILabel m_LabelTargetNum = null;
	public IXUIGroup m_Anchor_TopRight = null;
	public IXUIButton m_Button_Pause = null;
	public IXUIGroup m_Anchor_TopLeft = null;
	public IXUILabel m_Label_Gold = null;
	public IXUILabel m_Label_StepCount = null;
}
