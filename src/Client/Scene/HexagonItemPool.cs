/*
 * A static pool of HexagonItem objects keyed by level, plus one prefab for each level from 1 to 7.
 * Init loads the seven prefabs and pre-builds five hidden items per level. CreateHexagonItem takes
 * an item from that level's queue, or builds a new one when the queue is empty or missing, then
 * resets and shows it. DeleteHexagonItem clears the item's bomblet state and gizmos, hides it and
 * queues it under its level. Init must run before any item is built, since HexagonItem reads its
 * prefab from here.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityAssetEx.Export;

namespace Client.Scene
{
	class HexagonItemPool
	{
		/// <summary>
		/// Idle items per level. Items are queued only after they have been hidden and their gizmos
		/// returned.
		/// </summary>
		static Dictionary<int, Queue<HexagonItem>> s_dicCachedHexagonItem = new Dictionary<int, Queue<HexagonItem>>();
		/// <summary>
		/// One prefab per level from 1 to 7; an entry is null if its load failed. The init flag
		/// stops Add from running twice for the same key.
		/// </summary>
		static Dictionary<int, Object> s_dicObjectHexagon = new Dictionary<int, Object>();
		static private bool s_bHaveInited = false;
        static int s_nInitialNumber = 5;

		static public void Init()
		{
			if (s_bHaveInited)
			{
				return;
			}
			s_bHaveInited = true;
			for (int i = 1; i <= 7; ++i )
			{
				string strPath = string.Format("Scene/HexagonItem/Item{0}", i);
				Object prefabHexagon = ResourceManager.singleton.Load(strPath);
				// The prefab must be stored before the inner loop, because each HexagonItem
				// constructor looks it up through GetPrefabHexagon.
				s_dicObjectHexagon.Add(i, prefabHexagon);

				for (int j = 0; j < s_nInitialNumber; ++j )
				{
					HexagonItem hexItem = new HexagonItem(i);
					hexItem.SetActive(false);
					if( s_dicCachedHexagonItem.ContainsKey(i) )
					{
						s_dicCachedHexagonItem[i].Enqueue(hexItem);
					}
					else
					{
						Queue<HexagonItem> queue= new Queue<HexagonItem>();
						queue.Enqueue(hexItem);
						s_dicCachedHexagonItem.Add(i, queue);
					}
				}
			}

		}

		/// <summary>
		/// Returns null for levels outside 1–7, for levels whose load failed, and for any call
		/// before Init.
		/// </summary>
		static public Object GetPrefabHexagon(int nLevel)
		{
			if( s_dicObjectHexagon.ContainsKey(nLevel) )
			{
				if( s_dicObjectHexagon[nLevel] != null )
				{
					return s_dicObjectHexagon[nLevel] ;
				}
				else
				{
					return null;
				}
			}
			else
			{
				return null;
			}
		}

		static public HexagonItem CreateHexagonItem(int nLevel)
		{
			HexagonItem item = null;

			if ( s_dicCachedHexagonItem.ContainsKey(nLevel) )
			{
				Queue<HexagonItem> queue = s_dicCachedHexagonItem[nLevel];
				if (queue.Count > 0)
				{
					item = queue.Dequeue();
				}
			}
			// With no queue for the level, or an empty one, a new item is built. For example,
			// level 9 has no queue at first and gets a new item that uses the level-7 prefab.
			if( item == null)
			{
				item = new HexagonItem(nLevel);
			}

			// Clears state left over from earlier use: the selection is hidden, the rotation is
			// zeroed, the bomblet is reset and the gizmos are returned before the item is shown.
			if (null != item.GameObjectSelected) {
				item.GameObjectSelected.SetActive (false);
			}
			item.TransformCached.localEulerAngles = Vector3.zero;
			item.BombletType = EnumBombletType.eBombletType_Undefined;
			item.BombletDir = EnumBombletDir.eBombletDir_Undefined;
			item.ReturnGizmoToPool ();
			item.SetActive (true);
			return item;
		}


		static public void DeleteHexagonItem(HexagonItem hexItem)
		{
			if (hexItem == null)
				return;

			// Clearing the type and direction and returning the gizmos keeps eyes and arrows from
			// being stuck to a hidden item in the queue.
			hexItem.BombletType = EnumBombletType.eBombletType_Undefined;
			hexItem.BombletDir = EnumBombletDir.eBombletDir_Undefined;
			hexItem.ReturnGizmoToPool ();

			hexItem.SetActive(false);
			// Queues the item under its own Level. An item made for level 9 therefore creates a
			// queue for 9, which CreateHexagonItem(9) will reuse.
			if( s_dicCachedHexagonItem.ContainsKey(hexItem.Level) )
			{
				s_dicCachedHexagonItem[hexItem.Level].Enqueue(hexItem);
			}
			else
			{
				Queue<HexagonItem> queue = new Queue<HexagonItem>();
				queue.Enqueue(hexItem);
				s_dicCachedHexagonItem.Add(hexItem.Level, queue);
			}
		}

		/// <summary>
		/// Hides every direct child of the map hexagon root, including hover markers and items in
		/// use, without returning any of them to the pool.
		/// </summary>
		static public void ForceSetAllItemInactive()
		{
			Transform trans = UnityGameEntry.Instance.MapHexagonRoot;
			for (int i = 0; i < trans.childCount; i++)
			{
				trans.GetChild(i).gameObject.SetActive(false);
			}
		}
	}
}
