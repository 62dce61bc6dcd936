/*
 * Binds the step-limit game screen's widgets to public fields. Init calls the base Init, then
 * resolves each widget by its full path under Anchor_Top, Anchor_TopRight, Anchor_TopLeft or
 * Anchor_Center and casts it with `as`. A null result, from a missing node or an object of another
 * type, is logged with its path and replaced by a WidgetFactory widget. Each field is therefore
 * set once Init returns and null before then.
 */
using UILib.Export;
using Client.UI;
using Client.UI.UICommon;
using UnityEngine;

/// <summary>
/// Holds one public field per widget of the step-limit screen, filled only in the overridden Init.
/// </summary>
public class DlgStepLimitGameBehaviour : DlgBehaviourBase
{

//---------------------------------------------------------------
//------                 所有的UI元素申明                  ------
//---------------------------------------------------------------
	public override void Init()
	{
		// The base Init runs before any lookup, so base setup is complete before GetUIObject is
		// used.
		base.Init();
		m_Label_Score = GetUIObject("Anchor_Top/Label_Score") as IXUILabel;
		if (m_Label_Score == null)
		{
		   Debug.Log("Anchor_Top/Label_Score is null!");
		   m_Label_Score = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelTargetNum = GetUIObject("Anchor_Top/LevelTarget/LabelTargetNum") as IXUILabel;
		if (m_LabelTargetNum == null)
		{
		   Debug.Log("Anchor_Top/LevelTarget/LabelTargetNum is null!");
		   m_LabelTargetNum = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ProgressScore = GetUIObject("Anchor_Top/ProgressScore") as IXUISlider;
		if (m_ProgressScore == null)
		{
		   Debug.Log("Anchor_Top/ProgressScore is null!");
		   m_ProgressScore = WidgetFactory.CreateWidget<IXUISlider>();
		}
		// The three gift entries are bound as IXUIGroup, not IXUIButton. Their nodes must expose
		// the group interface, or each is logged and replaced by a factory group.
		m_ButtonGiftOne = GetUIObject("Anchor_Top/ProgressScore/ButtonGiftOne") as IXUIGroup;
		if (m_ButtonGiftOne == null)
		{
		   Debug.Log("Anchor_Top/ProgressScore/ButtonGiftOne is null!");
		   m_ButtonGiftOne = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_ButtonGiftTwo = GetUIObject("Anchor_Top/ProgressScore/ButtonGiftTwo") as IXUIGroup;
		if (m_ButtonGiftTwo == null)
		{
		   Debug.Log("Anchor_Top/ProgressScore/ButtonGiftTwo is null!");
		   m_ButtonGiftTwo = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_ButtonGiftThree = GetUIObject("Anchor_Top/ProgressScore/ButtonGiftThree") as IXUIGroup;
		if (m_ButtonGiftThree == null)
		{
		   Debug.Log("Anchor_Top/ProgressScore/ButtonGiftThree is null!");
		   m_ButtonGiftThree = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_Button_Pause = GetUIObject("Anchor_TopRight/Button_Pause") as IXUIButton;
		if (m_Button_Pause == null)
		{
		   Debug.Log("Anchor_TopRight/Button_Pause is null!");
		   m_Button_Pause = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// Button_Pause and Button_Pause_Rect are distinct nodes with distinct fields. Each has its
		// own lookup and fallback.
		m_Button_Pause_Rect = GetUIObject("Anchor_TopRight/Button_Pause_Rect") as IXUIButton;
		if (m_Button_Pause_Rect == null)
		{
		   Debug.Log("Anchor_TopRight/Button_Pause_Rect is null!");
		   m_Button_Pause_Rect = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Label_Gold = GetUIObject("Anchor_TopRight/Label_Gold") as IXUILabel;
		if (m_Label_Gold == null)
		{
		   Debug.Log("Anchor_TopRight/Label_Gold is null!");
		   m_Label_Gold = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_StepCount = GetUIObject("Anchor_TopLeft/Label_StepCount") as IXUILabel;
		if (m_Label_StepCount == null)
		{
		   Debug.Log("Anchor_TopLeft/Label_StepCount is null!");
		   m_Label_StepCount = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelLevelNum = GetUIObject("Anchor_TopLeft/LevelTitle/LabelLevelNum") as IXUILabel;
		if (m_LabelLevelNum == null)
		{
		   Debug.Log("Anchor_TopLeft/LevelTitle/LabelLevelNum is null!");
		   m_LabelLevelNum = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// ItemStart and its three child groups are each resolved by full path under Anchor_Center.
		// The children do not depend on m_ItemStart having been found.
		m_ItemStart = GetUIObject("Anchor_Center/ItemStart") as IXUIGroup;
		if (m_ItemStart == null)
		{
		   Debug.Log("Anchor_Center/ItemStart is null!");
		   m_ItemStart = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_SpriteStart = GetUIObject("Anchor_Center/ItemStart/SpriteStart") as IXUIGroup;
		if (m_SpriteStart == null)
		{
		   Debug.Log("Anchor_Center/ItemStart/SpriteStart is null!");
		   m_SpriteStart = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_SpriteJelly = GetUIObject("Anchor_Center/ItemStart/SpriteJelly") as IXUIGroup;
		if (m_SpriteJelly == null)
		{
		   Debug.Log("Anchor_Center/ItemStart/SpriteJelly is null!");
		   m_SpriteJelly = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_SpriteGo = GetUIObject("Anchor_Center/ItemStart/SpriteGo") as IXUIGroup;
		if (m_SpriteGo == null)
		{
		   Debug.Log("Anchor_Center/ItemStart/SpriteGo is null!");
		   m_SpriteGo = WidgetFactory.CreateWidget<IXUIGroup>();
		}

	}

//-------------------------- 
//----- 数据成员申明 ------- 
//--------------------------
	public IXUILabel m_Label_Score = null; 
	/// <summary>
	/// These fields share names with fields in the start dialog behaviour. Here they are separate
	/// fields of this class, filled from this screen's own paths.
	/// </summary>
	public IXUILabel m_LabelTargetNum = null; 
	public IXUISlider m_ProgressScore = null; 
	public IXUIGroup m_ButtonGiftOne = null; 
	public IXUIGroup m_ButtonGiftTwo = null; 
	public IXUIGroup m_ButtonGiftThree = null; 
	public IXUIButton m_Button_Pause = null; 
	public IXUIButton m_Button_Pause_Rect = null; 
	public IXUILabel m_Label_Gold = null; 
	public IXUILabel m_Label_StepCount = null; 
	public IXUILabel m_LabelLevelNum = null; 
	public IXUIGroup m_ItemStart = null; 
	public IXUIGroup m_SpriteStart = null; 
	public IXUIGroup m_SpriteJelly = null; 
	public IXUIGroup m_SpriteGo = null; 

	}
