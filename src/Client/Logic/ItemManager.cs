/*
 * Tracks how many of each item the player holds, in two stores. Permanent counts are loaded from
 * PlayerPrefs into a dictionary by item id at Init. Temporary counts live only in PlayerPrefs,
 * under keys built from the game mode: one key for Classic, one per level in the step-limit mode.
 * Every change is clamped at zero, saved at once and followed by a refresh of the item counts
 * shown by DlgController. Spending permanent items also sends a statistics report.
 */
using System.Collections.Generic;
using UnityEngine;
using Common;
using Client.UI;
using Client.UI.UICommon;

namespace Client.Logic
{
    /// <summary>
    /// Joins an item's static data row with the player's saved count of it.
    /// </summary>
    public class Item
    {
        public Game.DataItem dataItem = null;
        public int number = 0; //道具剩余个数
    }

    public class ItemManager : Singleton<ItemManager>
    {
        /// <summary>
        /// Keyed by the data row's Id and filled only by Init. Calling Init a second time would
        /// throw on the duplicate keys.
        /// </summary>
        Dictionary<int, Item> m_dictionaryItem = new Dictionary<int, Item>();

        public void Init()
        {
            LoadAllItemNumber();
        }

        void LoadAllItemNumber()
        {
            for (int i = 0; i < Game.DataItemManager.Instance.DataList.Count; i++)
            {
                Game.DataItem dataItem = Game.DataItemManager.Instance.DataList[i];
                Item item = new Item();
                item.dataItem = dataItem;
                // Each count is read from a key like "item101number" for id 101.
                item.number = PlayerPrefs.GetInt("item" + dataItem.Id + "number", 0); //0为每个道具的默认个数
                m_dictionaryItem.Add(dataItem.Id, item);
            }
        }

        /// <summary>
        /// itemId must have been loaded by Init, or the indexer throws. With 3 held, using 5
        /// returns false and changes nothing; using 2 leaves 1.
        /// </summary>
        public bool UseItem(int itemId, int useNumber)
        {
            if (m_dictionaryItem[itemId].number - useNumber < 0)
            {
                return false;
            }
            AddItemNumber(itemId, -useNumber);
            return true;
        }

        /// <summary>
        /// Adds the item number. 永久修改道具数
        /// </summary>
        /// <param name="itemId">Item identifier.</param>
        /// <param name="number">Number.</param>
        public void AddItemNumber(int itemId, int number)
        {
            // Ids that were never loaded are ignored, with no save and no refresh.
            if (!m_dictionaryItem.ContainsKey(itemId))
                return;

            if (number < 0)
            {
                // Report
                Game.DataItem dataItem = Game.DataItemManager.Instance.GetDataById(itemId);
                // Spending is reported with the item's statistics name, the count spent as a
                // positive number and its gold price.
                StatisticEvent.singleton.UseItem(GetItemId(itemId), -number, dataItem.Gold);
            }

            int totalNumber = m_dictionaryItem[itemId].number + number;// 累加道具数
            totalNumber = totalNumber >= 0 ? totalNumber : 0; // 当剩余0个时，number小于0时，取值为0个

            m_dictionaryItem[itemId].number = totalNumber;
            // Saved at once under the key LoadAllItemNumber reads, so the count survives a
            // restart.
            PlayerPrefs.SetInt("item" + itemId + "number", totalNumber);

            DlgController.singleton.RefreshItemsNumber();
        }

        /// <summary>
        /// 获取道具数据，使用m_dictionaryItem[itemId].number
        /// </summary>
        /// <returns>The item info.</returns>
        /// <param name="itemId">Item identifier.</param>
        public Item GetItemInfo(int itemId)
        {
            if (m_dictionaryItem.ContainsKey(itemId))
                return m_dictionaryItem[itemId];
            return null;
        }

        /// <summary>
        /// Gets the temp item number. 临时道具数
        /// 通过闯关或经典模式内的购买加上去，购买的要点击才生效
        /// </summary>
        /// <returns>The item number.</returns>
        /// <param name="itemId">Item identifier.</param>
        public int GetTempItemNumber(int itemId)
        {
            if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Classic)
                return PlayerPrefs.GetInt("TempItem" + itemId + "NumberClassic", 0);
            else if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_SetpLimit)
                return PlayerPrefs.GetInt("TempItem" + itemId + "NumberLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, 0);
            // int.MinValue marks any mode other than Classic or step-limit, which keep no
            // temporary items.
            return int.MinValue;
        }

        /// <summary>
        /// Adds the temp item number. 永久修改道具数量
        /// </summary>
        /// <param name="itemId">Item identifier.</param>
        /// <param name="number">Number.</param>
        public void AddTempItemNumber(int itemId, int number)
        {
            // 道具数量不能小于0
            int totalNumber = GetTempItemNumber(itemId) + number;
            // In other modes the total starts at int.MinValue and is clamped to 0, but no key is
            // written.
            totalNumber = totalNumber >= 0 ? totalNumber : 0;

            if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Classic)
                PlayerPrefs.SetInt("TempItem" + itemId + "NumberClassic", totalNumber);
            else if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_SetpLimit)
                PlayerPrefs.SetInt("TempItem" + itemId + "NumberLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, totalNumber);

            DlgController.singleton.RefreshItemsNumber();
        }

        /// <summary>
        /// Uses the temp item.
        /// </summary>
        /// <returns><c>true</c>, if temp item was used, <c>false</c> otherwise.</returns>
        /// <param name="itemId">Item identifier.</param>
        /// <param name="useNumber">Use number.</param>
        public bool UseTempItem(int itemId, int useNumber)
        {
            // In modes without temporary items the count is int.MinValue, so any normal request
            // returns false.
            if (GetTempItemNumber(itemId) < useNumber)
            {
                return false;
            }
            AddTempItemNumber(itemId, -useNumber);
            return true;
        }

        /// <summary>
        /// Clears the temp items. 每次开始游戏前清除，后来闯关模式调用的
        /// </summary>
        public void ClearTempItems()
        {
            if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_Classic)
            {
                // Deletes the keys for every integer id from ItemChangeColor to ItemSwitchPosition
                // inclusive, for the current mode only.
                for (int i = (int)Client.Common.EnumItemType.ItemChangeColor; i <= (int)Client.Common.EnumItemType.ItemSwitchPosition; i++)
                {
                    PlayerPrefs.DeleteKey("TempItem" + i + "NumberClassic");
                }
            }
            else if (GameLogicManager.singleton.GameMode == Client.Common.EnumGameModeType.EnumGameMode_SetpLimit)
            {
                for (int i = (int)Client.Common.EnumItemType.ItemChangeColor; i <= (int)Client.Common.EnumItemType.ItemSwitchPosition; i++)
                {
                    PlayerPrefs.DeleteKey("TempItem" + i + "NumberLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel);
                }
            }
        }

        /// <summary>
        /// Gets the item identifier.
        ///  道具100开始注意写的时候标注隐性编码，前边有100个留白
        /// </summary>
        /// <returns>The item identifier.</returns>
        /// <param name="itemId">Item identifier.</param>
        public string GetItemId(int itemId)
        {
            // Maps the three item ids to the names sent with statistics reports; any other id
            // gives null.
            if (itemId == (int)Client.Common.EnumItemType.ItemChangeColor)
                return "ChangeColor";
            else if (itemId == (int)Client.Common.EnumItemType.ItemClear)
                return "ClearOne";
            else if (itemId == (int)Client.Common.EnumItemType.ItemSwitchPosition)
                return "SwitchPosition";

            return null;
        }
    }
}
