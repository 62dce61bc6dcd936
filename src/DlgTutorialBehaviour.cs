/*
 * Binds the tutorial overlay's widgets. Init first runs the base setup, then resolves thirteen
 * nodes by hierarchy path and stores each, cast to its field's widget interface, in a public
 * field. Unlike the other dialogs, most of these nodes sit at the dialog's root rather than under
 * an anchor. Any node that is missing or of another type is logged and replaced by a WidgetFactory
 * widget, so Init runs to the end. The fields read null before Init runs.
 */
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;

public class DlgTutorialBehaviour : DlgBehaviourBase
{
	public override void Init()
	{
		base.Init();
		
        m_AnchorTop = GetUIObject("AnchorTop") as IXUIGroup;
        if(m_AnchorTop == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorTop is null!");
            m_AnchorTop = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_CometTargetPosition = GetUIObject("AnchorTop/CometTargetPosition") as IXUIGroup;
        if(m_CometTargetPosition == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorTop/CometTargetPosition is null!");
            m_CometTargetPosition = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        // Mask is fetched as an IXUIButton and Tap as an IXUILabel. If the prefab node is a
        // different widget kind, the cast returns null and the fallback replaces it even though
        // the node exists.
        m_Mask = GetUIObject("Mask") as IXUIButton;
        if(m_Mask == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Mask is null!");
            m_Mask = WidgetFactory.CreateWidget<IXUIButton>();
        }
	
        m_Tap = GetUIObject("Tap") as IXUILabel;
        if(m_Tap == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Tap is null!");
            m_Tap = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        // ItemTip is a group whose frame sprite and label are looked up below by their own full
        // paths.
        m_ItemTip = GetUIObject("ItemTip") as IXUIGroup;
        if(m_ItemTip == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("ItemTip is null!");
            m_ItemTip = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_SpriteTipFrame = GetUIObject("ItemTip/SpriteTipFrame") as IXUISprite;
        if(m_SpriteTipFrame == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("ItemTip/SpriteTipFrame is null!");
            m_SpriteTipFrame = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        m_LabelTip = GetUIObject("ItemTip/LabelTip") as IXUILabel;
        if(m_LabelTip == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("ItemTip/LabelTip is null!");
            m_LabelTip = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        // Comet1, Comet2 and Boom_Guide are root-level groups, each found by its bare name.
        m_Comet1 = GetUIObject("Comet1") as IXUIGroup;
        if(m_Comet1 == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Comet1 is null!");
            m_Comet1 = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Comet2 = GetUIObject("Comet2") as IXUIGroup;
        if(m_Comet2 == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Comet2 is null!");
            m_Comet2 = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Boom_Guide = GetUIObject("Boom_Guide") as IXUIGroup;
        if(m_Boom_Guide == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Boom_Guide is null!");
            m_Boom_Guide = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Anchor_Bottom = GetUIObject("Anchor_Bottom") as IXUIGroup;
        if(m_Anchor_Bottom == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Bottom is null!");
            m_Anchor_Bottom = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        // Hand is fetched as a sprite and HandTempPosition as a group, and both are nested under
        // Anchor_Bottom.
        m_Hand = GetUIObject("Anchor_Bottom/Hand") as IXUISprite;
        if(m_Hand == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Bottom/Hand is null!");
            m_Hand = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        m_HandTempPosition = GetUIObject("Anchor_Bottom/HandTempPosition") as IXUIGroup;
        if(m_HandTempPosition == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("Anchor_Bottom/HandTempPosition is null!");
            m_HandTempPosition = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	}

	/// <summary>
	/// There are thirteen public fields, matching the thirteen lookups in Init, and each stays null
	/// until Init assigns it.
	/// </summary>
	public IXUIGroup m_AnchorTop = null;
	public IXUIGroup m_CometTargetPosition = null;
	public IXUIButton m_Mask = null;
	public IXUILabel m_Tap = null;
	public IXUIGroup m_ItemTip = null;
	public IXUISprite m_SpriteTipFrame = null;
	public IXUILabel m_LabelTip = null;
	public IXUIGroup m_Comet1 = null;
	public IXUIGroup m_Comet2 = null;
	public IXUIGroup m_Boom_Guide = null;
	public IXUIGroup m_Anchor_Bottom = null;
	public IXUISprite m_Hand = null;
	public IXUIGroup m_HandTempPosition = null;
}
