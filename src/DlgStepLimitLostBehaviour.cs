/*
 * Resolves the popup buttons and level label, a bottom group with its mode buttons, and a
 * top-level sprite into public fields. Init passes each path to GetUIObject and casts the result
 * to the field's UI interface. On a null result it logs the path and assigns a widget from
 * WidgetFactory.CreateWidget, then continues with the next lookup. Fields stay null until Init
 * runs.
 */
using UILib.Export;
using Client.UI.UICommon;
using UnityEngine;

public class DlgStepLimitLostBehaviour : DlgBehaviourBase
{
	public override void Init()
	{
		// The base Init comes first, and every lookup follows it.
		base.Init();
		m_Button_Share = GetUIObject("Popup/Button_Share") as IXUIButton;
		if (m_Button_Share == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Share is null!");
			m_Button_Share = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Button_Video = GetUIObject("Popup/Button_Video") as IXUIButton;
		if (m_Button_Video == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Video is null!");
			m_Button_Video = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_LabelLevelNum = GetUIObject("Popup/LevelTitle/LabelLevelNum") as IXUILabel;
		if (m_LabelLevelNum == null)
		{
			UnityEngine.Debug.Log("Popup/LevelTitle/LabelLevelNum is null!");
			m_LabelLevelNum = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ButtonClose = GetUIObject("Popup/ButtonClose") as IXUIButton;
		if (m_ButtonClose == null)
		{
			UnityEngine.Debug.Log("Popup/ButtonClose is null!");
			m_ButtonClose = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_ButtonRetry = GetUIObject("Popup/ButtonRetry") as IXUIButton;
		if (m_ButtonRetry == null)
		{
			UnityEngine.Debug.Log("Popup/ButtonRetry is null!");
			m_ButtonRetry = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// ButtonGameMode, ButtonClassic and Group_DlgLost are fetched by their full path strings,
		// not through m_AnimationBottom. If this group's lookup fails, they are still resolved
		// independently.
		m_AnimationBottom = GetUIObject("AnchorBottom/AnimationBottom") as IXUIGroup;
		if (m_AnimationBottom == null)
		{
			UnityEngine.Debug.Log("AnchorBottom/AnimationBottom is null!");
			m_AnimationBottom = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_ButtonGameMode = GetUIObject("AnchorBottom/AnimationBottom/ButtonGameMode") as IXUIButton;
		if (m_ButtonGameMode == null)
		{
			UnityEngine.Debug.Log("AnchorBottom/AnimationBottom/ButtonGameMode is null!");
			m_ButtonGameMode = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_ButtonClassic = GetUIObject("AnchorBottom/AnimationBottom/ButtonClassic") as IXUIButton;
		if (m_ButtonClassic == null)
		{
			UnityEngine.Debug.Log("AnchorBottom/AnimationBottom/ButtonClassic is null!");
			m_ButtonClassic = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Group_DlgLost = GetUIObject("AnchorBottom/AnimationBottom/Group_DlgLost") as IXUIGroup;
		if (m_Group_DlgLost == null)
		{
			UnityEngine.Debug.Log("AnchorBottom/AnimationBottom/Group_DlgLost is null!");
			m_Group_DlgLost = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		// This field is typed as IXUISprite. A node at this path that does not expose that
		// interface also ends in the fallback branch, the same as a missing node.
		m_SpriteTransparentLock = GetUIObject("SpriteTransparentLock") as IXUISprite;
		if (m_SpriteTransparentLock == null)
		{
			UnityEngine.Debug.Log("SpriteTransparentLock is null!");
			m_SpriteTransparentLock = WidgetFactory.CreateWidget<IXUISprite>();
		}
	}
	/// <summary>
	/// These fields are public and start null. After Init each holds either the found widget or the
	/// one WidgetFactory created.
	/// </summary>
	public IXUIButton m_Button_Share = null;
	public IXUIButton m_Button_Video = null;
	public IXUILabel m_LabelLevelNum = null;
	public IXUIButton m_ButtonClose = null;
	public IXUIButton m_ButtonRetry = null;
	public IXUIGroup m_AnimationBottom = null;
	public IXUIButton m_ButtonGameMode = null;
	public IXUIButton m_ButtonClassic = null;
	public IXUIGroup m_Group_DlgLost = null;
	public IXUISprite m_SpriteTransparentLock = null;
}
