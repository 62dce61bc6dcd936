/*
 * Resolves twenty-one widgets into public fields: score and gold labels, the popup buttons with
 * the children of two of them, level title labels, a bottom group with mode buttons, and a
 * top-level sprite. Init follows the same pattern for every field: GetUIObject by path, an as cast
 * to the field's interface, and on null a Debug.Log of the path plus a widget from
 * WidgetFactory.CreateWidget. A failed lookup therefore never leaves later fields unresolved.
 * Nothing is bound before Init runs.
 */
using UILib.Export;
using Client.UI.UICommon;
using UnityEngine;

public class DlgStepLimitVictoryBehaviour : DlgBehaviourBase
{
	public override void Init()
	{
		// The base Init runs before any lookup, and the lookups follow it.
		base.Init();
		// A null from the cast covers two cases: nothing was found at the path, or the object
		// found is not an IXUILabel. Both go to the fallback.
		m_Label_Score = GetUIObject("Popup/Anchor_Middle/Label_Score") as IXUILabel;
		if (m_Label_Score == null)
		{
			UnityEngine.Debug.Log("Popup/Anchor_Middle/Label_Score is null!");
			m_Label_Score = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_Label_GetGold = GetUIObject("Popup/Anchor_Middle/Label_GetGold") as IXUILabel;
		if (m_Label_GetGold == null)
		{
			UnityEngine.Debug.Log("Popup/Anchor_Middle/Label_GetGold is null!");
			m_Label_GetGold = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// This node is cast to IXUIGroup. If the object at this path lacks that interface, the
		// field gets the created group instead.
		m_SpriteQuestClear = GetUIObject("Popup/Anchor_Middle/SpriteQuestClear") as IXUIGroup;
		if (m_SpriteQuestClear == null)
		{
			UnityEngine.Debug.Log("Popup/Anchor_Middle/SpriteQuestClear is null!");
			m_SpriteQuestClear = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		// DlgStepLimitLostBehaviour uses the same path string for this button, as it does for
		// Button_Video, LevelTitle/LabelLevelNum, the AnchorBottom paths and
		// SpriteTransparentLock. No fields are shared between the two classes; each Init fills
		// only its own.
		m_Button_Share = GetUIObject("Popup/Button_Share") as IXUIButton;
		if (m_Button_Share == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Share is null!");
			m_Button_Share = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_Button_Share2 = GetUIObject("Popup/Button_Share2") as IXUIButton;
		if (m_Button_Share2 == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Share2 is null!");
			m_Button_Share2 = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// SpriteBg, LabelAdd and SpriteGold sit under Button_Share but are fetched by full path,
		// not through m_Button_Share. If the button lookup above fell back, these three still
		// succeed or fail on their own, and each logs its own path.
		m_SpriteBg = GetUIObject("Popup/Button_Share/SpriteBg") as IXUISprite;
		if (m_SpriteBg == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Share/SpriteBg is null!");
			m_SpriteBg = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_LabelAdd = GetUIObject("Popup/Button_Share/LabelAdd") as IXUILabel;
		if (m_LabelAdd == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Share/LabelAdd is null!");
			m_LabelAdd = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_SpriteGold = GetUIObject("Popup/Button_Share/SpriteGold") as IXUISprite;
		if (m_SpriteGold == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Share/SpriteGold is null!");
			m_SpriteGold = WidgetFactory.CreateWidget<IXUISprite>();
		}
		m_Button_Video = GetUIObject("Popup/Button_Video") as IXUIButton;
		if (m_Button_Video == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Video is null!");
			m_Button_Video = WidgetFactory.CreateWidget<IXUIButton>();
		}
		m_ButtonMultipleRewards = GetUIObject("Popup/ButtonMultipleRewards") as IXUIButton;
		if (m_ButtonMultipleRewards == null)
		{
			UnityEngine.Debug.Log("Popup/ButtonMultipleRewards is null!");
			m_ButtonMultipleRewards = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// The label two lookups below is also found by its complete path through
		// Group_MultipleText. Its result does not depend on what m_Group_MultipleText ended up
		// holding.
		m_Group_MultipleText = GetUIObject("Popup/ButtonMultipleRewards/Group_MultipleText") as IXUIGroup;
		if (m_Group_MultipleText == null)
		{
			UnityEngine.Debug.Log("Popup/ButtonMultipleRewards/Group_MultipleText is null!");
			m_Group_MultipleText = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_LabelMultipleText = GetUIObject("Popup/ButtonMultipleRewards/Group_MultipleText/LabelMultipleText") as IXUILabel;
		if (m_LabelMultipleText == null)
		{
			UnityEngine.Debug.Log("Popup/ButtonMultipleRewards/Group_MultipleText/LabelMultipleText is null!");
			m_LabelMultipleText = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_ButtonNext = GetUIObject("Popup/ButtonNext") as IXUIButton;
		if (m_ButtonNext == null)
		{
			UnityEngine.Debug.Log("Popup/ButtonNext is null!");
			m_ButtonNext = WidgetFactory.CreateWidget<IXUIButton>();
		}
		// LabelLevel and LabelLevelNum share the parent Popup/LevelTitle but bind to separate
		// fields.
		m_LabelLevel = GetUIObject("Popup/LevelTitle/LabelLevel") as IXUILabel;
		if (m_LabelLevel == null)
		{
			UnityEngine.Debug.Log("Popup/LevelTitle/LabelLevel is null!");
			m_LabelLevel = WidgetFactory.CreateWidget<IXUILabel>();
		}
		m_LabelLevelNum = GetUIObject("Popup/LevelTitle/LabelLevelNum") as IXUILabel;
		if (m_LabelLevelNum == null)
		{
			UnityEngine.Debug.Log("Popup/LevelTitle/LabelLevelNum is null!");
			m_LabelLevelNum = WidgetFactory.CreateWidget<IXUILabel>();
		}
		// "Popup/Button_Close" has an underscore, while the Lost class uses "Popup/ButtonClose",
		// so the two strings name different paths.
		m_Button_Close = GetUIObject("Popup/Button_Close") as IXUIButton;
		if (m_Button_Close == null)
		{
			UnityEngine.Debug.Log("Popup/Button_Close is null!");
			m_Button_Close = WidgetFactory.CreateWidget<IXUIButton>();
		}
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
		// Group_DlgVictory sits under the same AnimationBottom parent where the Lost class looks
		// up Group_DlgLost.
		m_Group_DlgVictory = GetUIObject("AnchorBottom/AnimationBottom/Group_DlgVictory") as IXUIGroup;
		if (m_Group_DlgVictory == null)
		{
			UnityEngine.Debug.Log("AnchorBottom/AnimationBottom/Group_DlgVictory is null!");
			m_Group_DlgVictory = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_SpriteTransparentLock = GetUIObject("SpriteTransparentLock") as IXUISprite;
		if (m_SpriteTransparentLock == null)
		{
			UnityEngine.Debug.Log("SpriteTransparentLock is null!");
			m_SpriteTransparentLock = WidgetFactory.CreateWidget<IXUISprite>();
		}
	}
	/// <summary>
	/// All twenty-one fields are null before Init. After Init each holds the widget found at its
	/// path or the one WidgetFactory created.
	/// </summary>
	public IXUILabel m_Label_Score = null;
	public IXUILabel m_Label_GetGold = null;
	public IXUIGroup m_SpriteQuestClear = null;
	public IXUIButton m_Button_Share = null;
	public IXUIButton m_Button_Share2 = null;
	public IXUISprite m_SpriteBg = null;
	public IXUILabel m_LabelAdd = null;
	public IXUISprite m_SpriteGold = null;
	public IXUIButton m_Button_Video = null;
	public IXUIButton m_ButtonMultipleRewards = null;
	public IXUIGroup m_Group_MultipleText = null;
	public IXUILabel m_LabelMultipleText = null;
	public IXUIButton m_ButtonNext = null;
	public IXUILabel m_LabelLevel = null;
	public IXUILabel m_LabelLevelNum = null;
	public IXUIButton m_Button_Close = null;
	public IXUIGroup m_AnimationBottom = null;
	public IXUIButton m_ButtonGameMode = null;
	public IXUIButton m_ButtonClassic = null;
	public IXUIGroup m_Group_DlgVictory = null;
	public IXUISprite m_SpriteTransparentLock = null;
}
