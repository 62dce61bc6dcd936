/*
 * Binds the tip dialog's widgets. Init first runs the base setup, then looks up each node under
 * AnchorMiddle/AnimationMiddle by its hierarchy path, casts it to the widget interface its field
 * is declared with, and stores it in a public field that other code reads. Every lookup follows
 * one pattern: a node that is absent or of another type is logged and replaced by a widget made by
 * WidgetFactory, so Init finishes instead of stopping at the first gap. The fields start null and
 * hold widgets only once Init has run, so callers must not read them earlier.
 */
using UnityEngine;
using UILib.Export;
using Client.UI.UICommon;

public class DlgTipBehaviour : DlgBehaviourBase
{
	/// <summary>
	/// Each lookup depends only on its path string. Adding a widget therefore means adding one more
	/// path lookup, its null fallback and a matching field.
	/// </summary>
	public override void Init()
	{
		// The base initialization runs before any GetUIObject call, so the lookups happen after
		// whatever setup the base class performs.
		base.Init();
		
        // The as cast yields null both when no node exists at the path and when the node does not
        // implement IXUIGroup, so the null check below covers both cases.
        m_AnimationMiddle = GetUIObject("AnchorMiddle/AnimationMiddle") as IXUIGroup;
        // The fallback logs with Debug.Log rather than as an error and carries on. The same check,
        // log and create steps repeat for every field below, and each log text is the path that
        // was looked up.
        if(m_AnimationMiddle == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle is null!");
            m_AnimationMiddle = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        // Each child path repeats its parent's full path. Renaming a parent node in the prefab
        // means changing every string beneath it too, or all those children fall back to created
        // widgets.
        m_Title_EnumGroup = GetUIObject("AnchorMiddle/AnimationMiddle/Title_EnumGroup") as IXUIGroup;
        if(m_Title_EnumGroup == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Title_EnumGroup is null!");
            m_Title_EnumGroup = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        // The title and text sections each hold one label inside their group, while the content
        // section pairs a sprite with a label.
        m_Title_EnumText = GetUIObject("AnchorMiddle/AnimationMiddle/Title_EnumGroup/Title_EnumText") as IXUILabel;
        if(m_Title_EnumText == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Title_EnumGroup/Title_EnumText is null!");
            m_Title_EnumText = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Text_EnumGroup = GetUIObject("AnchorMiddle/AnimationMiddle/Text_EnumGroup") as IXUIGroup;
        if(m_Text_EnumGroup == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Text_EnumGroup is null!");
            m_Text_EnumGroup = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Text_EnumText = GetUIObject("AnchorMiddle/AnimationMiddle/Text_EnumGroup/Text_EnumText") as IXUILabel;
        if(m_Text_EnumText == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Text_EnumGroup/Text_EnumText is null!");
            m_Text_EnumText = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Content_EnumGroup = GetUIObject("AnchorMiddle/AnimationMiddle/Content_EnumGroup") as IXUIGroup;
        if(m_Content_EnumGroup == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Content_EnumGroup is null!");
            m_Content_EnumGroup = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Content_EnumSprite = GetUIObject("AnchorMiddle/AnimationMiddle/Content_EnumGroup/Content_EnumSprite") as IXUISprite;
        if(m_Content_EnumSprite == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Content_EnumGroup/Content_EnumSprite is null!");
            m_Content_EnumSprite = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        m_Content_EnumText = GetUIObject("AnchorMiddle/AnimationMiddle/Content_EnumGroup/Content_EnumText") as IXUILabel;
        if(m_Content_EnumText == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Content_EnumGroup/Content_EnumText is null!");
            m_Content_EnumText = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        // The sprite section holds only a sprite, with no label.
        m_Sprite_EnumGroup = GetUIObject("AnchorMiddle/AnimationMiddle/Sprite_EnumGroup") as IXUIGroup;
        if(m_Sprite_EnumGroup == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Sprite_EnumGroup is null!");
            m_Sprite_EnumGroup = WidgetFactory.CreateWidget<IXUIGroup>();
        }
	
        m_Sprite_EnumSprite = GetUIObject("AnchorMiddle/AnimationMiddle/Sprite_EnumGroup/Sprite_EnumSprite") as IXUISprite;
        if(m_Sprite_EnumSprite == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Sprite_EnumGroup/Sprite_EnumSprite is null!");
            m_Sprite_EnumSprite = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        // The middle button group is fetched as an IXUIButton rather than an IXUIGroup. It owns
        // three children: an icon sprite, a label and a background sprite.
        m_Button_EnumGroup = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup") as IXUIButton;
        if(m_Button_EnumGroup == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup is null!");
            m_Button_EnumGroup = WidgetFactory.CreateWidget<IXUIButton>();
        }
	
        m_Button_EnumSprite = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup/Button_EnumSprite") as IXUISprite;
        if(m_Button_EnumSprite == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup/Button_EnumSprite is null!");
            m_Button_EnumSprite = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        m_Button_EnumLabel = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup/Button_EnumLabel") as IXUILabel;
        if(m_Button_EnumLabel == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup/Button_EnumLabel is null!");
            m_Button_EnumLabel = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Button_EnumSpriteBg = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup/Button_EnumSpriteBg") as IXUISprite;
        if(m_Button_EnumSpriteBg == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup/Button_EnumSpriteBg is null!");
            m_Button_EnumSpriteBg = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        // The _L and _R sets mirror the middle button set one for one, with three children each.
        // They differ only by the suffix on every node and field name.
        m_Button_EnumGroup_L = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L") as IXUIButton;
        if(m_Button_EnumGroup_L == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L is null!");
            m_Button_EnumGroup_L = WidgetFactory.CreateWidget<IXUIButton>();
        }
	
        m_Button_EnumSprite_L = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L/Button_EnumSprite_L") as IXUISprite;
        if(m_Button_EnumSprite_L == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L/Button_EnumSprite_L is null!");
            m_Button_EnumSprite_L = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        m_Button_EnumLabel_L = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L/Button_EnumLabel_L") as IXUILabel;
        if(m_Button_EnumLabel_L == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L/Button_EnumLabel_L is null!");
            m_Button_EnumLabel_L = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Button_EnumSpriteBg_L = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L/Button_EnumSpriteBg_L") as IXUISprite;
        if(m_Button_EnumSpriteBg_L == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_L/Button_EnumSpriteBg_L is null!");
            m_Button_EnumSpriteBg_L = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        m_Button_EnumGroup_R = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R") as IXUIButton;
        if(m_Button_EnumGroup_R == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R is null!");
            m_Button_EnumGroup_R = WidgetFactory.CreateWidget<IXUIButton>();
        }
	
        m_Button_EnumSprite_R = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R/Button_EnumSprite_R") as IXUISprite;
        if(m_Button_EnumSprite_R == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R/Button_EnumSprite_R is null!");
            m_Button_EnumSprite_R = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        m_Button_EnumLabel_R = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R/Button_EnumLabel_R") as IXUILabel;
        if(m_Button_EnumLabel_R == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R/Button_EnumLabel_R is null!");
            m_Button_EnumLabel_R = WidgetFactory.CreateWidget<IXUILabel>();
        }
	
        m_Button_EnumSpriteBg_R = GetUIObject("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R/Button_EnumSpriteBg_R") as IXUISprite;
        if(m_Button_EnumSpriteBg_R == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_EnumGroup_R/Button_EnumSpriteBg_R is null!");
            m_Button_EnumSpriteBg_R = WidgetFactory.CreateWidget<IXUISprite>();
        }
	
        // Button_Close sits directly under AnimationMiddle, outside the button groups, and is the
        // last of the 23 lookups.
        m_Button_Close = GetUIObject("AnchorMiddle/AnimationMiddle/Button_Close") as IXUIButton;
        if(m_Button_Close == null)   // 特殊逻辑 临时添加
        {
            Debug.Log("AnchorMiddle/AnimationMiddle/Button_Close is null!");
            m_Button_Close = WidgetFactory.CreateWidget<IXUIButton>();
        }
	}

	/// <summary>
	/// These fields are public so the dialog code can reach the widgets directly. Each is null
	/// until Init assigns it, and the 23 fields match the 23 lookups in Init one to one.
	/// </summary>
	public IXUIGroup m_AnimationMiddle = null;
	public IXUIGroup m_Title_EnumGroup = null;
	public IXUILabel m_Title_EnumText = null;
	public IXUIGroup m_Text_EnumGroup = null;
	public IXUILabel m_Text_EnumText = null;
	public IXUIGroup m_Content_EnumGroup = null;
	public IXUISprite m_Content_EnumSprite = null;
	public IXUILabel m_Content_EnumText = null;
	public IXUIGroup m_Sprite_EnumGroup = null;
	public IXUISprite m_Sprite_EnumSprite = null;
	public IXUIButton m_Button_EnumGroup = null;
	public IXUISprite m_Button_EnumSprite = null;
	public IXUILabel m_Button_EnumLabel = null;
	public IXUISprite m_Button_EnumSpriteBg = null;
	public IXUIButton m_Button_EnumGroup_L = null;
	public IXUISprite m_Button_EnumSprite_L = null;
	public IXUILabel m_Button_EnumLabel_L = null;
	public IXUISprite m_Button_EnumSpriteBg_L = null;
	public IXUIButton m_Button_EnumGroup_R = null;
	public IXUISprite m_Button_EnumSprite_R = null;
	public IXUILabel m_Button_EnumLabel_R = null;
	public IXUISprite m_Button_EnumSpriteBg_R = null;
	public IXUIButton m_Button_Close = null;
}
