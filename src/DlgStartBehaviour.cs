/*
 * Binds the start dialog's widgets to public fields. Init looks up each element by its full
 * slash-separated path, casts it with `as` to the interface its field declares, and stores it.
 * When the result is null, the path is written to the Unity log and a widget from WidgetFactory is
 * stored instead. Init is the only place shown that assigns these fields, and each holds null
 * until it runs. The paths sit under AnchorMiddle, AnchorBottom, AnchorTopLeft and AnchorTopRight,
 * except ButtonMask and Group_DlgStart, which are looked up at the top level.
 */
using UILib.Export;
using Client.UI;
using Client.UI.UICommon;
using UnityEngine;

/// <summary>
/// Holds one public field per start-dialog widget and extends the base Init to fill them through
/// the inherited GetUIObject.
/// </summary>
public class DlgStartBehaviour : DlgBehaviourBase
{

//---------------------------------------------------------------
//------                 所有的UI元素申明                  ------
//---------------------------------------------------------------
	public override void Init()
	{
		// The base Init runs before any GetUIObject call, so whatever setup the base class does is
		// in place before the lookups start.
		base.Init();
		// Each block below follows the same pattern: look the widget up by its full path, and on
		// null log that path and store a factory-made widget of the same interface. The path is
		// written out twice per block, once for the lookup and once in the log text. If a node is
		// moved or renamed, both strings need editing, or the log will report a path that was
		// never searched.
		m_AnimationMiddle = GetUIObject("AnchorMiddle/AnimationMiddle") as IXUIGroup;
		// A null here has two possible causes: GetUIObject returned nothing, or it returned an
		// object that is not an IXUIGroup. The `as` cast turns a type mismatch into null instead
		// of throwing, so both cases take this branch.
		if (m_AnimationMiddle == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle is null!");
		   // With this fallback the field still holds an object after Init. Debug.Log only records
		   // the problem, so a missing node shows up as a log line, not an exception at this
		   // point.
		   m_AnimationMiddle = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		// This child is looked up by its whole path from the root, not through m_AnimationMiddle.
		// Its lookup therefore does not depend on whether the parent lookup above succeeded or
		// fell back.
		m_LabelLevelNum = GetUIObject("AnchorMiddle/AnimationMiddle/LevelTitle/LabelLevelNum") as IXUILabel;
		if (m_LabelLevelNum == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/LevelTitle/LabelLevelNum is null!");
		   m_LabelLevelNum = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelTargetNum = GetUIObject("AnchorMiddle/AnimationMiddle/LevelTarget/LabelTargetNum") as IXUILabel;
		if (m_LabelTargetNum == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/LevelTarget/LabelTargetNum is null!");
		   m_LabelTargetNum = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Chessboard = GetUIObject("AnchorMiddle/AnimationMiddle/Chessboard") as IXUIGroup;
		if (m_Chessboard == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/Chessboard is null!");
		   m_Chessboard = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		// This node is cast to IXUIList, the only list-typed field in this dialog. A node of any
		// other widget kind here is logged and replaced by a factory list.
		m_AllItemJelly = GetUIObject("AnchorMiddle/AnimationMiddle/Chessboard/AllItemJelly") as IXUIList;
		if (m_AllItemJelly == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/Chessboard/AllItemJelly is null!");
		   m_AllItemJelly = WidgetFactory.CreateWidget<IXUIList>();
		}
		// ProgressScore is the only slider in this dialog. The three labels and the ItemCurrent
		// group that follow are its descendants in the path, each resolved independently.
		m_ProgressScore = GetUIObject("AnchorMiddle/AnimationMiddle/ProgressScore") as IXUISlider;
		if (m_ProgressScore == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ProgressScore is null!");
		   m_ProgressScore = WidgetFactory.CreateWidget<IXUISlider>();
		}
		m_LabelProgressOrign = GetUIObject("AnchorMiddle/AnimationMiddle/ProgressScore/LabelProgressOrign") as IXUILabel;
		if (m_LabelProgressOrign == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ProgressScore/LabelProgressOrign is null!");
		   m_LabelProgressOrign = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelProgressTarget = GetUIObject("AnchorMiddle/AnimationMiddle/ProgressScore/LabelProgressTarget") as IXUILabel;
		if (m_LabelProgressTarget == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ProgressScore/LabelProgressTarget is null!");
		   m_LabelProgressTarget = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ItemCurrent = GetUIObject("AnchorMiddle/AnimationMiddle/ProgressScore/ItemCurrent") as IXUIGroup;
		if (m_ItemCurrent == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ProgressScore/ItemCurrent is null!");
		   m_ItemCurrent = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		// SpriteBar is bound as an IXUIGroup. The node at this path must expose that interface for
		// the cast to succeed; otherwise the fallback is taken.
		m_SpriteBar = GetUIObject("AnchorMiddle/AnimationMiddle/ProgressScore/ItemCurrent/SpriteBar") as IXUIGroup;
		if (m_SpriteBar == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ProgressScore/ItemCurrent/SpriteBar is null!");
		   m_SpriteBar = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_LabelProgressCurrent = GetUIObject("AnchorMiddle/AnimationMiddle/ProgressScore/ItemCurrent/LabelProgressCurrent") as IXUILabel;
		if (m_LabelProgressCurrent == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ProgressScore/ItemCurrent/LabelProgressCurrent is null!");
		   m_LabelProgressCurrent = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// The play button and the label beneath it are separate fields. The label is resolved by
		// its own full path, not taken from the button.
		m_ButtonStepLimitPlay = GetUIObject("AnchorMiddle/AnimationMiddle/ButtonStepLimitPlay") as IXUIButton;
		if (m_ButtonStepLimitPlay == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ButtonStepLimitPlay is null!");
		   m_ButtonStepLimitPlay = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_LabelPlay = GetUIObject("AnchorMiddle/AnimationMiddle/ButtonStepLimitPlay/LabelPlay") as IXUILabel;
		if (m_LabelPlay == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ButtonStepLimitPlay/LabelPlay is null!");
		   m_LabelPlay = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ButtonGift = GetUIObject("AnchorMiddle/AnimationMiddle/ButtonGift") as IXUIButton;
		if (m_ButtonGift == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ButtonGift is null!");
		   m_ButtonGift = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_ButtonLevelInfoClose = GetUIObject("AnchorMiddle/AnimationMiddle/ButtonLevelInfoClose") as IXUIButton;
		if (m_ButtonLevelInfoClose == null)
		{
		   Debug.Log("AnchorMiddle/AnimationMiddle/ButtonLevelInfoClose is null!");
		   m_ButtonLevelInfoClose = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// AnimationBonus is a sibling of AnimationMiddle under AnchorMiddle. It and its two
		// buttons and tips label are bound with the same lookup and fallback.
		m_AnimationBonus = GetUIObject("AnchorMiddle/AnimationBonus") as IXUIGroup;
		if (m_AnimationBonus == null)
		{
		   Debug.Log("AnchorMiddle/AnimationBonus is null!");
		   m_AnimationBonus = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_ButtonBonusClose = GetUIObject("AnchorMiddle/AnimationBonus/ButtonBonusClose") as IXUIButton;
		if (m_ButtonBonusClose == null)
		{
		   Debug.Log("AnchorMiddle/AnimationBonus/ButtonBonusClose is null!");
		   m_ButtonBonusClose = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_ButtonGetBonus = GetUIObject("AnchorMiddle/AnimationBonus/ButtonGetBonus") as IXUIButton;
		if (m_ButtonGetBonus == null)
		{
		   Debug.Log("AnchorMiddle/AnimationBonus/ButtonGetBonus is null!");
		   m_ButtonGetBonus = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_LabelGetBonusTips = GetUIObject("AnchorMiddle/AnimationBonus/LabelGetBonusTips") as IXUILabel;
		if (m_LabelGetBonusTips == null)
		{
		   Debug.Log("AnchorMiddle/AnimationBonus/LabelGetBonusTips is null!");
		   m_LabelGetBonusTips = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// ItemGifts contains three item groups, each paired with a number label beneath it. Every
		// group and every label gets its own lookup, so one missing node does not affect the
		// others.
		m_ItemGifts = GetUIObject("AnchorMiddle/ItemGifts") as IXUIGroup;
		if (m_ItemGifts == null)
		{
		   Debug.Log("AnchorMiddle/ItemGifts is null!");
		   m_ItemGifts = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_ItemChangeColor = GetUIObject("AnchorMiddle/ItemGifts/ItemChangeColor") as IXUIGroup;
		if (m_ItemChangeColor == null)
		{
		   Debug.Log("AnchorMiddle/ItemGifts/ItemChangeColor is null!");
		   m_ItemChangeColor = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_LabelChangeColorNumber = GetUIObject("AnchorMiddle/ItemGifts/ItemChangeColor/LabelChangeColorNumber") as IXUILabel;
		if (m_LabelChangeColorNumber == null)
		{
		   Debug.Log("AnchorMiddle/ItemGifts/ItemChangeColor/LabelChangeColorNumber is null!");
		   m_LabelChangeColorNumber = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ItemClearOne = GetUIObject("AnchorMiddle/ItemGifts/ItemClearOne") as IXUIGroup;
		if (m_ItemClearOne == null)
		{
		   Debug.Log("AnchorMiddle/ItemGifts/ItemClearOne is null!");
		   m_ItemClearOne = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_LabelClearOneNumber = GetUIObject("AnchorMiddle/ItemGifts/ItemClearOne/LabelClearOneNumber") as IXUILabel;
		if (m_LabelClearOneNumber == null)
		{
		   Debug.Log("AnchorMiddle/ItemGifts/ItemClearOne/LabelClearOneNumber is null!");
		   m_LabelClearOneNumber = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ItemSwichPosition = GetUIObject("AnchorMiddle/ItemGifts/ItemSwichPosition") as IXUIGroup;
		if (m_ItemSwichPosition == null)
		{
		   Debug.Log("AnchorMiddle/ItemGifts/ItemSwichPosition is null!");
		   m_ItemSwichPosition = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_LabelSwitchPositionNumber = GetUIObject("AnchorMiddle/ItemGifts/ItemSwichPosition/LabelSwitchPositionNumber") as IXUILabel;
		if (m_LabelSwitchPositionNumber == null)
		{
		   Debug.Log("AnchorMiddle/ItemGifts/ItemSwichPosition/LabelSwitchPositionNumber is null!");
		   m_LabelSwitchPositionNumber = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// The bottom-anchored elements follow. They include the only checkbox (CheckBox_Sound) and
		// a sprite nested under the home button.
		m_AnimationBottom = GetUIObject("AnchorBottom/AnimationBottom") as IXUIGroup;
		if (m_AnimationBottom == null)
		{
		   Debug.Log("AnchorBottom/AnimationBottom is null!");
		   m_AnimationBottom = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_ButtonLanguage = GetUIObject("AnchorBottom/AnimationBottom/ButtonLanguage") as IXUIButton;
		if (m_ButtonLanguage == null)
		{
		   Debug.Log("AnchorBottom/AnimationBottom/ButtonLanguage is null!");
		   m_ButtonLanguage = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_CheckBox_Sound = GetUIObject("AnchorBottom/AnimationBottom/CheckBox_Sound") as IXUICheckBox;
		if (m_CheckBox_Sound == null)
		{
		   Debug.Log("AnchorBottom/AnimationBottom/CheckBox_Sound is null!");
		   m_CheckBox_Sound = WidgetFactory.CreateWidget<IXUICheckBox>();
		}
		m_ButtonHome = GetUIObject("AnchorBottom/AnimationBottom/ButtonHome") as IXUIButton;
		if (m_ButtonHome == null)
		{
		   Debug.Log("AnchorBottom/AnimationBottom/ButtonHome is null!");
		   m_ButtonHome = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// The sprite is typed as IXUISprite. A node at this path exposing a different interface is
		// treated like a missing one.
		m_Sprite_HomeAttention = GetUIObject("AnchorBottom/AnimationBottom/ButtonHome/Sprite_HomeAttention") as IXUISprite;
		if (m_Sprite_HomeAttention == null)
		{
		   Debug.Log("AnchorBottom/AnimationBottom/ButtonHome/Sprite_HomeAttention is null!");
		   m_Sprite_HomeAttention = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// ButtonMask has no anchor prefix; its path is just the node name at the top level of the
		// dialog.
		m_ButtonMask = GetUIObject("ButtonMask") as IXUIButton;
		if (m_ButtonMask == null)
		{
		   Debug.Log("ButtonMask is null!");
		   m_ButtonMask = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// AnchorTopLeft and AnchorTopRight each contain a node named AnimationTop. Only the anchor
		// prefix in the full path tells them apart.
		m_Label_EnergyCount = GetUIObject("AnchorTopLeft/AnimationTop/Label_EnergyCount") as IXUILabel;
		if (m_Label_EnergyCount == null)
		{
		   Debug.Log("AnchorTopLeft/AnimationTop/Label_EnergyCount is null!");
		   m_Label_EnergyCount = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_Time = GetUIObject("AnchorTopLeft/AnimationTop/Label_Time") as IXUILabel;
		if (m_Label_Time == null)
		{
		   Debug.Log("AnchorTopLeft/AnimationTop/Label_Time is null!");
		   m_Label_Time = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Button_AddEnergy = GetUIObject("AnchorTopLeft/AnimationTop/Button_AddEnergy") as IXUIButton;
		if (m_Button_AddEnergy == null)
		{
		   Debug.Log("AnchorTopLeft/AnimationTop/Button_AddEnergy is null!");
		   m_Button_AddEnergy = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Sprite_AttentionLeft = GetUIObject("AnchorTopLeft/AnimationTop/Button_AddEnergy/Sprite_AttentionLeft") as IXUISprite;
		if (m_Sprite_AttentionLeft == null)
		{
		   Debug.Log("AnchorTopLeft/AnimationTop/Button_AddEnergy/Sprite_AttentionLeft is null!");
		   m_Sprite_AttentionLeft = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// The top-right group holds the gold label, its add button and a sprite nested under that
		// button.
		m_LabelGold = GetUIObject("AnchorTopRight/AnimationTop/LabelGold") as IXUILabel;
		if (m_LabelGold == null)
		{
		   Debug.Log("AnchorTopRight/AnimationTop/LabelGold is null!");
		   m_LabelGold = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ButtonAddGold = GetUIObject("AnchorTopRight/AnimationTop/ButtonAddGold") as IXUIButton;
		if (m_ButtonAddGold == null)
		{
		   Debug.Log("AnchorTopRight/AnimationTop/ButtonAddGold is null!");
		   m_ButtonAddGold = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Sprite_AttentionRight = GetUIObject("AnchorTopRight/AnimationTop/ButtonAddGold/Sprite_AttentionRight") as IXUISprite;
		if (m_Sprite_AttentionRight == null)
		{
		   Debug.Log("AnchorTopRight/AnimationTop/ButtonAddGold/Sprite_AttentionRight is null!");
		   m_Sprite_AttentionRight = WidgetFactory.CreateWidget<IXUISprite>();
		}
		// Group_DlgStart is the last lookup and, like ButtonMask, sits at the top level without an
		// anchor.
		m_Group_DlgStart = GetUIObject("Group_DlgStart") as IXUIGroup;
		if (m_Group_DlgStart == null)
		{
		   Debug.Log("Group_DlgStart is null!");
		   m_Group_DlgStart = WidgetFactory.CreateWidget<IXUIGroup>();
		}

	}

//-------------------------- 
//----- 数据成员申明 ------- 
//--------------------------
	public IXUIGroup m_AnimationMiddle = null; 
	/// <summary>
	/// Every field in this block, starting with m_AnimationMiddle above, is public and starts as
	/// null. Init assigns each one, so code reading them before Init has run gets null.
	/// </summary>
	public IXUILabel m_LabelLevelNum = null; 
	public IXUILabel m_LabelTargetNum = null; 
	public IXUIGroup m_Chessboard = null; 
	/// <summary>
	/// m_AllItemJelly, m_ProgressScore and m_CheckBox_Sound are the only fields of their interface
	/// types in this class. All others are groups, labels, buttons or sprites.
	/// </summary>
	public IXUIList m_AllItemJelly = null; 
	public IXUISlider m_ProgressScore = null; 
	public IXUILabel m_LabelProgressOrign = null; 
	public IXUILabel m_LabelProgressTarget = null; 
	public IXUIGroup m_ItemCurrent = null; 
	public IXUIGroup m_SpriteBar = null; 
	public IXUILabel m_LabelProgressCurrent = null; 
	public IXUIButton m_ButtonStepLimitPlay = null; 
	public IXUILabel m_LabelPlay = null; 
	public IXUIButton m_ButtonGift = null; 
	public IXUIButton m_ButtonLevelInfoClose = null; 
	public IXUIGroup m_AnimationBonus = null; 
	public IXUIButton m_ButtonBonusClose = null; 
	public IXUIButton m_ButtonGetBonus = null; 
	public IXUILabel m_LabelGetBonusTips = null; 
	public IXUIGroup m_ItemGifts = null; 
	public IXUIGroup m_ItemChangeColor = null; 
	public IXUILabel m_LabelChangeColorNumber = null; 
	public IXUIGroup m_ItemClearOne = null; 
	public IXUILabel m_LabelClearOneNumber = null; 
	public IXUIGroup m_ItemSwichPosition = null; 
	public IXUILabel m_LabelSwitchPositionNumber = null; 
	public IXUIGroup m_AnimationBottom = null; 
	public IXUIButton m_ButtonLanguage = null; 
	public IXUICheckBox m_CheckBox_Sound = null; 
	public IXUIButton m_ButtonHome = null; 
	public IXUISprite m_Sprite_HomeAttention = null; 
	public IXUIButton m_ButtonMask = null; 
	public IXUILabel m_Label_EnergyCount = null; 
	public IXUILabel m_Label_Time = null; 
	public IXUIButton m_Button_AddEnergy = null; 
	public IXUISprite m_Sprite_AttentionLeft = null; 
	public IXUILabel m_LabelGold = null; 
	public IXUIButton m_ButtonAddGold = null; 
	public IXUISprite m_Sprite_AttentionRight = null; 
	public IXUIGroup m_Group_DlgStart = null; 

	}
