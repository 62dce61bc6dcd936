/*
 * Binds the controller dialog's widgets to public fields by looking each one up by its
 * slash-separated path in the dialog's object hierarchy. Init must run before any field is read,
 * since every field starts as null. Each lookup is cast with as, so an object that is absent and
 * an object of another widget type both give null. That case is logged with the path and replaced
 * by a fresh widget from WidgetFactory. Other code reads the widgets through these fields, so
 * renaming an object in the hierarchy means updating its path string here.
 */
using UILib.Export;
using Client.UI.UICommon;

	/// <summary>
	/// Derives from DlgBehaviourBase and overrides Init. GetUIObject, used for every lookup below,
	/// is not declared in this class and comes from that base chain.
	/// </summary>
	[UITest]
    public class DlgControllerBehaviour : DlgBehaviourBase
	{
		/// <summary>
		/// Fills the fields in one pass. Each lookup passes a full path from the dialog root rather
		/// than going through a parent field, so no lookup relies on the result of an earlier one.
		/// </summary>
		public override void Init()
		{
			// Base setup runs before the first GetUIObject call; keep it first if this method is
			// extended.
			base.Init();
			// If Anchor_Bottom is missing, or is found but is not an IXUIGroup, the as cast yields
			// null and the block below takes over.
			m_Anchor_Bottom = GetUIObject("Anchor_Bottom") as IXUIGroup;
			if (m_Anchor_Bottom == null)
			{
				// The message repeats the lookup path verbatim, so a log line can be matched
				// straight back to the string that failed.
				UnityEngine.Debug.Log("Anchor_Bottom is null!");
				// Assigning a factory-made widget means later code reading m_Anchor_Bottom gets an
				// object rather than the null from the failed lookup.
				m_Anchor_Bottom = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// Child paths carry the full parent path as a prefix: Group_Mask is looked up as
			// Anchor_Bottom/Group_Mask. Moving or renaming a parent in the hierarchy therefore
			// breaks every path below it, not just the parent's own lookup.
			m_Group_Mask = GetUIObject("Anchor_Bottom/Group_Mask") as IXUIGroup;
			if (m_Group_Mask == null)
			{
				UnityEngine.Debug.Log("Anchor_Bottom/Group_Mask is null!");
				m_Group_Mask = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// Base_Pos is only a path segment and no field holds it, so Base is the only widget
			// taken from that branch.
			m_Base = GetUIObject("Anchor_Bottom/Base_Pos/Base") as IXUIGroup;
			if (m_Base == null)
			{
				UnityEngine.Debug.Log("Anchor_Bottom/Base_Pos/Base is null!");
				m_Base = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// Same layout as Base: Preview_Pos is an intermediate segment that is never stored.
			m_Preview = GetUIObject("Anchor_Bottom/Preview_Pos/Preview") as IXUIGroup;
			if (m_Preview == null)
			{
				UnityEngine.Debug.Log("Anchor_Bottom/Preview_Pos/Preview is null!");
				m_Preview = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// Obj_AddScore sits at the dialog root, not under Anchor_Bottom. Its three levels
			// (group, location group, label) are each fetched separately by full path.
			m_Obj_AddScore = GetUIObject("Obj_AddScore") as IXUIGroup;
			if (m_Obj_AddScore == null)
			{
				UnityEngine.Debug.Log("Obj_AddScore is null!");
				m_Obj_AddScore = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_Location_AddScore = GetUIObject("Obj_AddScore/Location_AddScore") as IXUIGroup;
			if (m_Location_AddScore == null)
			{
				UnityEngine.Debug.Log("Obj_AddScore/Location_AddScore is null!");
				m_Location_AddScore = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// A deep path like this one fails if any segment along it is renamed. The log then
			// shows the whole path, not which segment broke.
			m_Lbl_AddScore = GetUIObject("Obj_AddScore/Location_AddScore/Lbl_AddScore") as IXUILabel;
			if (m_Lbl_AddScore == null)
			{
				UnityEngine.Debug.Log("Obj_AddScore/Location_AddScore/Lbl_AddScore is null!");
				m_Lbl_AddScore = WidgetFactory.CreateWidget<IXUILabel>();
			}
			// FullScreen_ItemUse is another root-level group with nothing beneath it bound here.
			m_FullScreen_ItemUse = GetUIObject("FullScreen_ItemUse") as IXUIGroup;
			if (m_FullScreen_ItemUse == null)
			{
				UnityEngine.Debug.Log("FullScreen_ItemUse is null!");
				m_FullScreen_ItemUse = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// Everything from here through ItemEffects lives under AnchorBottomLeft/Items. Only
			// the Items container is stored; AnchorBottomLeft itself is never fetched.
			m_Items = GetUIObject("AnchorBottomLeft/Items") as IXUIGroup;
			if (m_Items == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items is null!");
				m_Items = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_Group_Dlg = GetUIObject("AnchorBottomLeft/Items/Group_Dlg") as IXUIGroup;
			if (m_Group_Dlg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Group_Dlg is null!");
				m_Group_Dlg = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_Label_Dlg = GetUIObject("AnchorBottomLeft/Items/Group_Dlg/Label_Dlg") as IXUILabel;
			if (m_Label_Dlg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Group_Dlg/Label_Dlg is null!");
				m_Label_Dlg = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_Group_MoveDlg = GetUIObject("AnchorBottomLeft/Items/Group_MoveDlg") as IXUIGroup;
			if (m_Group_MoveDlg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Group_MoveDlg is null!");
				m_Group_MoveDlg = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_Label_MoveDlg = GetUIObject("AnchorBottomLeft/Items/Group_MoveDlg/Label_MoveDlg") as IXUILabel;
			if (m_Label_MoveDlg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Group_MoveDlg/Label_MoveDlg is null!");
				m_Label_MoveDlg = WidgetFactory.CreateWidget<IXUILabel>();
			}
			// Button_ChgClr starts a cluster that repeats for Button_Destroy and Button_Switch.
			// Each has a count group holding a label and a background sprite, a gold-need group
			// with its label, a free group, and a tip group with its label.
			m_Button_ChgClr = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr") as IXUIButton;
			if (m_Button_ChgClr == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr is null!");
				m_Button_ChgClr = WidgetFactory.CreateWidget<IXUIButton>();
			}
			m_ItemChangeColorNum = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorNum") as IXUIGroup;
			if (m_ItemChangeColorNum == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorNum is null!");
				m_ItemChangeColorNum = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// The count label and its background sprite are siblings inside ItemChangeColorNum,
			// each bound by its own full path.
			m_LabelChangeColorNum = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorNum/LabelChangeColorNum") as IXUILabel;
			if (m_LabelChangeColorNum == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorNum/LabelChangeColorNum is null!");
				m_LabelChangeColorNum = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_SpriteChangeColorNumBg = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorNum/SpriteChangeColorNumBg") as IXUISprite;
			if (m_SpriteChangeColorNumBg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorNum/SpriteChangeColorNumBg is null!");
				m_SpriteChangeColorNumBg = WidgetFactory.CreateWidget<IXUISprite>();
			}
			m_ItemChangeColorGoldNeed = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorGoldNeed") as IXUIGroup;
			if (m_ItemChangeColorGoldNeed == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorGoldNeed is null!");
				m_ItemChangeColorGoldNeed = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelChangeColorGoldNeed = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorGoldNeed/LabelChangeColorGoldNeed") as IXUILabel;
			if (m_LabelChangeColorGoldNeed == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorGoldNeed/LabelChangeColorGoldNeed is null!");
				m_LabelChangeColorGoldNeed = WidgetFactory.CreateWidget<IXUILabel>();
			}
			// ItemChangeColorFree is taken as a bare group. No label or sprite below it is
			// fetched, unlike the count, gold-need and tip groups beside it.
			m_ItemChangeColorFree = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorFree") as IXUIGroup;
			if (m_ItemChangeColorFree == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorFree is null!");
				m_ItemChangeColorFree = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_ItemChangeColorTip = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorTip") as IXUIGroup;
			if (m_ItemChangeColorTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorTip is null!");
				m_ItemChangeColorTip = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelChangeColorTip = GetUIObject("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorTip/LabelChangeColorTip") as IXUILabel;
			if (m_LabelChangeColorTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_ChgClr/ItemChangeColorTip/LabelChangeColorTip is null!");
				m_LabelChangeColorTip = WidgetFactory.CreateWidget<IXUILabel>();
			}
			// Same cluster shape as under Button_ChgClr, using ItemClearOne names. The count
			// background breaks the pattern and is named SpriteDestroyNumBg.
			m_Button_Destroy = GetUIObject("AnchorBottomLeft/Items/Button_Destroy") as IXUIButton;
			if (m_Button_Destroy == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy is null!");
				m_Button_Destroy = WidgetFactory.CreateWidget<IXUIButton>();
			}
			m_ItemClearOneNum = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneNum") as IXUIGroup;
			if (m_ItemClearOneNum == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneNum is null!");
				m_ItemClearOneNum = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelClearOneNum = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneNum/LabelClearOneNum") as IXUILabel;
			if (m_LabelClearOneNum == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneNum/LabelClearOneNum is null!");
				m_LabelClearOneNum = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_SpriteDestroyNumBg = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneNum/SpriteDestroyNumBg") as IXUISprite;
			if (m_SpriteDestroyNumBg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneNum/SpriteDestroyNumBg is null!");
				m_SpriteDestroyNumBg = WidgetFactory.CreateWidget<IXUISprite>();
			}
			m_ItemClearOneGoldNeed = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneGoldNeed") as IXUIGroup;
			if (m_ItemClearOneGoldNeed == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneGoldNeed is null!");
				m_ItemClearOneGoldNeed = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelClearOneGoldNeed = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneGoldNeed/LabelClearOneGoldNeed") as IXUILabel;
			if (m_LabelClearOneGoldNeed == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneGoldNeed/LabelClearOneGoldNeed is null!");
				m_LabelClearOneGoldNeed = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_ItemClearOneFree = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneFree") as IXUIGroup;
			if (m_ItemClearOneFree == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneFree is null!");
				m_ItemClearOneFree = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_ItemClearOneTip = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneTip") as IXUIGroup;
			if (m_ItemClearOneTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneTip is null!");
				m_ItemClearOneTip = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelClearOneTip = GetUIObject("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneTip/LabelClearOneTip") as IXUILabel;
			if (m_LabelClearOneTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Destroy/ItemClearOneTip/LabelClearOneTip is null!");
				m_LabelClearOneTip = WidgetFactory.CreateWidget<IXUILabel>();
			}
			// Third cluster, matching the Button_ChgClr layout with ItemSwitchPosition names
			// throughout.
			m_Button_Switch = GetUIObject("AnchorBottomLeft/Items/Button_Switch") as IXUIButton;
			if (m_Button_Switch == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch is null!");
				m_Button_Switch = WidgetFactory.CreateWidget<IXUIButton>();
			}
			m_ItemSwitchPositionNum = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionNum") as IXUIGroup;
			if (m_ItemSwitchPositionNum == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionNum is null!");
				m_ItemSwitchPositionNum = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelSwitchPositionNum = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionNum/LabelSwitchPositionNum") as IXUILabel;
			if (m_LabelSwitchPositionNum == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionNum/LabelSwitchPositionNum is null!");
				m_LabelSwitchPositionNum = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_SpriteSwitchPositionNumBg = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionNum/SpriteSwitchPositionNumBg") as IXUISprite;
			if (m_SpriteSwitchPositionNumBg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionNum/SpriteSwitchPositionNumBg is null!");
				m_SpriteSwitchPositionNumBg = WidgetFactory.CreateWidget<IXUISprite>();
			}
			m_ItemSwitchPositionGoldNeed = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionGoldNeed") as IXUIGroup;
			if (m_ItemSwitchPositionGoldNeed == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionGoldNeed is null!");
				m_ItemSwitchPositionGoldNeed = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelSwitchPositionGoldNeed = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionGoldNeed/LabelSwitchPositionGoldNeed") as IXUILabel;
			if (m_LabelSwitchPositionGoldNeed == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionGoldNeed/LabelSwitchPositionGoldNeed is null!");
				m_LabelSwitchPositionGoldNeed = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_ItemSwitchPositionFree = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionFree") as IXUIGroup;
			if (m_ItemSwitchPositionFree == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionFree is null!");
				m_ItemSwitchPositionFree = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_ItemSwitchPositionTip = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionTip") as IXUIGroup;
			if (m_ItemSwitchPositionTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionTip is null!");
				m_ItemSwitchPositionTip = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelSwitchPositionTip = GetUIObject("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionTip/LabelSwitchPositionTip") as IXUILabel;
			if (m_LabelSwitchPositionTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/Button_Switch/ItemSwitchPositionTip/LabelSwitchPositionTip is null!");
				m_LabelSwitchPositionTip = WidgetFactory.CreateWidget<IXUILabel>();
			}
			// ItemEffects is fetched as a group only; nothing beneath it is bound here.
			m_ItemEffects = GetUIObject("AnchorBottomLeft/Items/ItemEffects") as IXUIGroup;
			if (m_ItemEffects == null)
			{
				UnityEngine.Debug.Log("AnchorBottomLeft/Items/ItemEffects is null!");
				m_ItemEffects = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// Button_ReSpawn sits under AnchorBottomRight and has a smaller layout than the three
			// Items buttons. Label_GoldNeed hangs directly on the button with no gold-need group
			// around it, and there is no free group.
			m_Button_ReSpawn = GetUIObject("AnchorBottomRight/Button_ReSpawn") as IXUIButton;
			if (m_Button_ReSpawn == null)
			{
				UnityEngine.Debug.Log("AnchorBottomRight/Button_ReSpawn is null!");
				m_Button_ReSpawn = WidgetFactory.CreateWidget<IXUIButton>();
			}
			// Fetched as a direct child of the button, so its path has one segment fewer than the
			// gold-need labels of the other buttons.
			m_Label_GoldNeed = GetUIObject("AnchorBottomRight/Button_ReSpawn/Label_GoldNeed") as IXUILabel;
			if (m_Label_GoldNeed == null)
			{
				UnityEngine.Debug.Log("AnchorBottomRight/Button_ReSpawn/Label_GoldNeed is null!");
				m_Label_GoldNeed = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_ItemReSpawnNum = GetUIObject("AnchorBottomRight/Button_ReSpawn/ItemReSpawnNum") as IXUIGroup;
			if (m_ItemReSpawnNum == null)
			{
				UnityEngine.Debug.Log("AnchorBottomRight/Button_ReSpawn/ItemReSpawnNum is null!");
				m_ItemReSpawnNum = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// The object at SpriteNumBg is cast to IXUILabel, so this lookup only succeeds if that
			// object exposes the label interface. Otherwise the log fires and a factory label is
			// assigned.
			m_SpriteNumBg = GetUIObject("AnchorBottomRight/Button_ReSpawn/ItemReSpawnNum/SpriteNumBg") as IXUILabel;
			if (m_SpriteNumBg == null)
			{
				UnityEngine.Debug.Log("AnchorBottomRight/Button_ReSpawn/ItemReSpawnNum/SpriteNumBg is null!");
				m_SpriteNumBg = WidgetFactory.CreateWidget<IXUILabel>();
			}
			m_ItemReSpawnPositionTip = GetUIObject("AnchorBottomRight/Button_ReSpawn/ItemReSpawnPositionTip") as IXUIGroup;
			if (m_ItemReSpawnPositionTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomRight/Button_ReSpawn/ItemReSpawnPositionTip is null!");
				m_ItemReSpawnPositionTip = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			m_LabelReSpawnPositionTip = GetUIObject("AnchorBottomRight/Button_ReSpawn/ItemReSpawnPositionTip/LabelReSpawnPositionTip") as IXUILabel;
			if (m_LabelReSpawnPositionTip == null)
			{
				UnityEngine.Debug.Log("AnchorBottomRight/Button_ReSpawn/ItemReSpawnPositionTip/LabelReSpawnPositionTip is null!");
				m_LabelReSpawnPositionTip = WidgetFactory.CreateWidget<IXUILabel>();
			}
			// ItemMask is a root-level group that holds two buttons.
			m_ItemMask = GetUIObject("ItemMask") as IXUIGroup;
			if (m_ItemMask == null)
			{
				UnityEngine.Debug.Log("ItemMask is null!");
				m_ItemMask = WidgetFactory.CreateWidget<IXUIGroup>();
			}
			// ButtonMask and ButtonMask2 are siblings under ItemMask and are bound independently,
			// so either one can fall back to a factory button on its own.
			m_ButtonMask = GetUIObject("ItemMask/ButtonMask") as IXUIButton;
			if (m_ButtonMask == null)
			{
				UnityEngine.Debug.Log("ItemMask/ButtonMask is null!");
				m_ButtonMask = WidgetFactory.CreateWidget<IXUIButton>();
			}
			m_ButtonMask2 = GetUIObject("ItemMask/ButtonMask2") as IXUIButton;
			if (m_ButtonMask2 == null)
			{
				UnityEngine.Debug.Log("ItemMask/ButtonMask2 is null!");
				m_ButtonMask2 = WidgetFactory.CreateWidget<IXUIButton>();
			}
		}

		/// <summary>
		/// All fields are public and start null. They become usable only after Init, which assigns
		/// each one either the widget found at its path or a factory-made one.
		/// </summary>
		public IXUIGroup m_Anchor_Bottom = null;
		public IXUIGroup m_Group_Mask = null;
		public IXUIGroup m_Base = null;
		public IXUIGroup m_Preview = null;
		public IXUIGroup m_Obj_AddScore = null;
		public IXUIGroup m_Location_AddScore = null;
		public IXUILabel m_Lbl_AddScore = null;
		public IXUIGroup m_FullScreen_ItemUse = null;
		public IXUIGroup m_Items = null;
		public IXUIGroup m_Group_Dlg = null;
		public IXUILabel m_Label_Dlg = null;
		public IXUIGroup m_Group_MoveDlg = null;
		public IXUILabel m_Label_MoveDlg = null;
		/// <summary>
		/// Button fields are typed IXUIButton. The widgets reached inside each button are groups,
		/// labels or sprites, matching the casts in Init.
		/// </summary>
		public IXUIButton m_Button_ChgClr = null;
		public IXUIGroup m_ItemChangeColorNum = null;
		public IXUILabel m_LabelChangeColorNum = null;
		public IXUISprite m_SpriteChangeColorNumBg = null;
		public IXUIGroup m_ItemChangeColorGoldNeed = null;
		public IXUILabel m_LabelChangeColorGoldNeed = null;
		public IXUIGroup m_ItemChangeColorFree = null;
		public IXUIGroup m_ItemChangeColorTip = null;
		public IXUILabel m_LabelChangeColorTip = null;
		public IXUIButton m_Button_Destroy = null;
		public IXUIGroup m_ItemClearOneNum = null;
		public IXUILabel m_LabelClearOneNum = null;
		public IXUISprite m_SpriteDestroyNumBg = null;
		public IXUIGroup m_ItemClearOneGoldNeed = null;
		public IXUILabel m_LabelClearOneGoldNeed = null;
		public IXUIGroup m_ItemClearOneFree = null;
		public IXUIGroup m_ItemClearOneTip = null;
		public IXUILabel m_LabelClearOneTip = null;
		public IXUIButton m_Button_Switch = null;
		public IXUIGroup m_ItemSwitchPositionNum = null;
		public IXUILabel m_LabelSwitchPositionNum = null;
		public IXUISprite m_SpriteSwitchPositionNumBg = null;
		public IXUIGroup m_ItemSwitchPositionGoldNeed = null;
		public IXUILabel m_LabelSwitchPositionGoldNeed = null;
		public IXUIGroup m_ItemSwitchPositionFree = null;
		public IXUIGroup m_ItemSwitchPositionTip = null;
		public IXUILabel m_LabelSwitchPositionTip = null;
		public IXUIGroup m_ItemEffects = null;
		public IXUIButton m_Button_ReSpawn = null;
		public IXUILabel m_Label_GoldNeed = null;
		public IXUIGroup m_ItemReSpawnNum = null;
		/// <summary>
		/// Declared IXUILabel, the same type as its cast in Init; a widget of another type at that
		/// path is replaced by a factory label.
		/// </summary>
		public IXUILabel m_SpriteNumBg = null;
		public IXUIGroup m_ItemReSpawnPositionTip = null;
		public IXUILabel m_LabelReSpawnPositionTip = null;
		public IXUIGroup m_ItemMask = null;
		public IXUIButton m_ButtonMask = null;
		/// <summary>
		/// Last field. A new widget needs both a field here and a matching lookup block in Init, or
		/// it stays null.
		/// </summary>
		public IXUIButton m_ButtonMask2 = null;
	}
