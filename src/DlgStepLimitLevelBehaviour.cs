/*
 * Binds widgets found under the "Map" node to public fields: two lists, a set of groups (some
 * nested two or three levels deep) and one label. Init looks each one up by a slash-separated path
 * with GetUIObject and casts it to the UI interface the field expects. If the result is null, Init
 * logs the path with Debug.Log, fills the field from WidgetFactory.CreateWidget and moves on, so
 * one bad path does not stop the remaining lookups. The fields are null until Init has run.
 */
using UILib.Export;
using Client.UI.UICommon;
using UnityEngine;

public class DlgStepLimitLevelBehaviour : DlgBehaviourBase
{
	public override void Init()
	{
		// The base Init runs before any of the lookups below, so new lookups belong after this
		// call.
		base.Init();
		// The as cast gives null both when nothing comes back for the path and when the object is
		// not an IXUIList. The branch below treats both cases the same way and does not throw.
		m_LevelList = GetUIObject("Map/LevelList") as IXUIList;
		if (m_LevelList == null)
		{
			UnityEngine.Debug.Log("Map/LevelList is null!");
			m_LevelList = WidgetFactory.CreateWidget<IXUIList>();
		}
		m_SpawnPointList = GetUIObject("Map/SpawnPointList") as IXUIList;
		if (m_SpawnPointList == null)
		{
			UnityEngine.Debug.Log("Map/SpawnPointList is null!");
			m_SpawnPointList = WidgetFactory.CreateWidget<IXUIList>();
		}
		m_Buttuers = GetUIObject("Map/Buttuers") as IXUIGroup;
		if (m_Buttuers == null)
		{
			UnityEngine.Debug.Log("Map/Buttuers is null!");
			m_Buttuers = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		// Nested paths are looked up by their full string, not through m_Buttuers. This lookup
		// still runs when the parent lookup above failed, and each failure is logged separately.
		m_Butterfly1 = GetUIObject("Map/Buttuers/Butterfly1") as IXUIGroup;
		if (m_Butterfly1 == null)
		{
			UnityEngine.Debug.Log("Map/Buttuers/Butterfly1 is null!");
			m_Butterfly1 = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_Butterfly2 = GetUIObject("Map/Buttuers/Butterfly2") as IXUIGroup;
		if (m_Butterfly2 == null)
		{
			UnityEngine.Debug.Log("Map/Buttuers/Butterfly2 is null!");
			m_Butterfly2 = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_mapstart = GetUIObject("Map/mapstart") as IXUIGroup;
		if (m_mapstart == null)
		{
			UnityEngine.Debug.Log("Map/mapstart is null!");
			m_mapstart = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_mapkaishi = GetUIObject("Map/mapkaishi") as IXUIGroup;
		if (m_mapkaishi == null)
		{
			UnityEngine.Debug.Log("Map/mapkaishi is null!");
			m_mapkaishi = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_maptarget = GetUIObject("Map/maptarget") as IXUIGroup;
		if (m_maptarget == null)
		{
			UnityEngine.Debug.Log("Map/maptarget is null!");
			m_maptarget = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_ItemTarget = GetUIObject("Map/ItemTarget") as IXUIGroup;
		if (m_ItemTarget == null)
		{
			UnityEngine.Debug.Log("Map/ItemTarget is null!");
			m_ItemTarget = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_SpriteTargetSelect = GetUIObject("Map/ItemTarget/SpriteTargetSelect") as IXUIGroup;
		if (m_SpriteTargetSelect == null)
		{
			UnityEngine.Debug.Log("Map/ItemTarget/SpriteTargetSelect is null!");
			m_SpriteTargetSelect = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_SpriteTarget_ZH = GetUIObject("Map/ItemTarget/SpriteTargetSelect/SpriteTarget_ZH") as IXUIGroup;
		if (m_SpriteTarget_ZH == null)
		{
			UnityEngine.Debug.Log("Map/ItemTarget/SpriteTargetSelect/SpriteTarget_ZH is null!");
			m_SpriteTarget_ZH = WidgetFactory.CreateWidget<IXUIGroup>();
		}
		m_LabelTargetNum = GetUIObject("Map/ItemTarget/LabelTargetNum") as IXUILabel;
		if (m_LabelTargetNum == null)
		{
			UnityEngine.Debug.Log("Map/ItemTarget/LabelTargetNum is null!");
			m_LabelTargetNum = WidgetFactory.CreateWidget<IXUILabel>();
		}
	}
	/// <summary>
	/// Each field is null before Init. After Init it holds either the widget found at its path or
	/// the one WidgetFactory created.
	/// </summary>
	public IXUIList m_LevelList = null;
	public IXUIList m_SpawnPointList = null;
	public IXUIGroup m_Buttuers = null;
	public IXUIGroup m_Butterfly1 = null;
	public IXUIGroup m_Butterfly2 = null;
	public IXUIGroup m_mapstart = null;
	public IXUIGroup m_mapkaishi = null;
	public IXUIGroup m_maptarget = null;
	public IXUIGroup m_ItemTarget = null;
	public IXUIGroup m_SpriteTargetSelect = null;
	public IXUIGroup m_SpriteTarget_ZH = null;
	public IXUILabel m_LabelTargetNum = null;
}
