/*
 * Applies three board tools to a tapped tile: recolour, single-tile destroy and two-tile switch.
 * SetCurrentType arms a tool and HandleToolUse dispatches on it, reading the target from
 * SceneManager.NodeToolUsed. Payment comes from temporary stock first, then from UseItem, and if
 * UseItem returns false, gold is deducted at DlgController.CalculateReSpawnPrice. Usage events go
 * out through PluginToolWrapper. A finished use clears the mask, the bottom-right UI and the tool
 * node, and resets the type to kNone. The switch takes two taps tracked by
 * DlgController.SwitchStep, and BeginNode and EndNode hold the pair between them. Destroy and
 * switch finish in coroutines started on UnityGameEntry.
 */
using System.Collections;
using System.Collections.Generic;
using Client.Scene;
using Client.UI;
using Client.UI.UICommon;
using Common;
using Client.Common;
using Game.Data;
using Client.Logic;
using UnityEngine;
using norleTia.Platform;
using System;
using norleTia.Audio;

namespace Client.GameMain
{
    public class GameToolManager:Singleton<GameToolManager>
    {
        /// <summary>
        /// kNone means no tool is armed; HandleToolUse logs an error if it is called in that state.
        /// </summary>
        public enum GameToolType
        {
            kNone = 0,
            kChgCLR = 1,
            kDesSingle = 2,
            kSwitch = 3,
        }
        /// <summary>
        /// The armed tool. SetCurrentType sets it, and each completed use resets it to kNone.
        /// </summary>
        GameToolType current_type_ = GameToolType.kNone;
        /// <summary>
        /// The tile lifted on the first switch tap. It stays set until DelaySwitch hands it to
        /// SceneManager.OnSwitch.
        /// </summary>
        HexagonNode m_BeginNode;
        HexagonNode m_EndNode;
        public GameToolType CurrentType
        {
            get { return current_type_; }
        }

        internal HexagonNode BeginNode
        {
            get { return m_BeginNode; }
            set { m_BeginNode = value; }
        }

        internal HexagonNode EndNode
        {
            get { return m_EndNode; }
            set { m_EndNode = value; }
        }

        /// <summary>
        /// 使用道具处理
        /// </summary>
        public void HandleToolUse()
        {
            // Any value not listed here, including kNone, only logs an error and changes nothing.
            switch (current_type_)
            {
                case GameToolType.kDesSingle:
                    OnDestroySingle();
                    break;
                case GameToolType.kChgCLR:
                    OnChangeColor();

                     break;
                case GameToolType.kSwitch:
                    OnSwitch();

                    break;
                default:
                    Debug.LogError("GameToolType is wrong");
                    break;
            }

        }
       
        private void OnSwitch()
        {
            if (current_type_ != GameToolType.kSwitch)
                return;
            // Step 0 is the first tap, which lifts the chosen tile and waits for a second tap.
            if (DlgController.singleton.SwitchStep == 0)
            {
                // A first tap with no tile lifts nothing and leaves the swap waiting.
                if (SceneManager.singleton.NodeToolUsed == null)
                    return;
                // Input is disabled while the tile is lifted, then re-enabled once SwitchStep is
                // 1, so a second tap can arrive.
                DlgController.singleton.SwitchEnable = false;
                BeginNode = SceneManager.singleton.NodeToolUsed;
                // The lifted tile scales to 1.3 and shifts by (0, 12, -20) over 0.1s. Later steps
                // subtract the same offset to set a tile back down.
                UIManager.singleton.BeginTweenScale(BeginNode.hexagonItem.GameObjectCached, 0.1f, new Vector3(1.3f, 1.3f, 1.3f));
                UIManager.singleton.BeginTweenPosition(BeginNode.hexagonItem.GameObjectCached, 0.1f, BeginNode.hexagonItem.TransformCached.localPosition + new Vector3(0, 12, -20));
                HexagonHoverManager.singleton.ShowTheFirstHover(BeginNode);
                DlgController.singleton.SwitchStep = 1;
                DlgController.singleton.SwitchEnable = true;
                DlgController.singleton.SetAllHexagonNodesSelected(false);
            }
            else if (DlgController.singleton.SwitchStep == 1)
            {


                // Step 1 is the second tap. StartCoroutine runs DelaySwitch up to its first yield,
                // so NodeToolUsed is read and any charge is taken before the event below is sent.
                UnityGameEntry.Instance.StartCoroutine(DelaySwitch());

                //传SW事件
                Dictionary<string, object> jsonObj = new Dictionary<string, object>();
                jsonObj.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
                jsonObj.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
                jsonObj.Add("server_id", "YOUR_SERVER_ID");
                jsonObj.Add("price", DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
                jsonObj.Add("level", "1");
                jsonObj.Add("number", "1");
                jsonObj.Add("rs_behavior", "2");
                jsonObj.Add("op_id", Singleton<PlatformConfig>.singleton.Opid);
                jsonObj.Add("item", "swicth");
                PluginToolWrapper.singleton.BA("goodsConsume", jsonObj);
                //友盟日志
                PluginToolWrapper.singleton.UmengUse("swicth", 1, DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
            }
        }

        
        IEnumerator DelaySwitch()
        {
            // Taps stay blocked until the end of this coroutine sets SwitchEnable back to true.
            DlgController.singleton.SwitchEnable = false;
            DlgController.singleton.uiBehaviour.m_ItemSwitchPositionTip.SetVisible(false);
            // If a second tile was tapped, the tiles swap or the first is set down. With no second
            // tile, the first tile returns to DlgController.SelectCPos, and that branch still
            // charges.
            if (SceneManager.singleton.NodeToolUsed != null)
            {
                EndNode = SceneManager.singleton.NodeToolUsed;
                // Tapping the lifted tile again lowers it in place with no charge. The final block
                // below still calls OnSwitch with the selected cell.
                if (EndNode == BeginNode)
                {
                    UIManager.singleton.BeginTweenPosition(EndNode.hexagonItem.GameObjectCached, 0.1f, EndNode.hexagonItem.TransformCached.localPosition - new Vector3(0, 12, -20));
                    UIManager.singleton.BeginTweenScale(EndNode.hexagonItem.GameObjectCached, 0.1f, new Vector3(1, 1, 1));
                    
                }
                else
                {

                    // Payment order: temporary stock, then UseItem, then gold. Only the gold path
                    // raises SwitchPosCount and sends payConsume.
                    if (ItemManager.singleton.GetTempItemNumber((int)EnumItemType.ItemSwitchPosition) > 0)
                    {
                        ItemManager.singleton.UseTempItem((int)EnumItemType.ItemSwitchPosition, 1);
                    }
                    else
                    {
                        if (!ItemManager.singleton.UseItem((int)EnumItemType.ItemSwitchPosition, 1))
                        {
                            // The difference is taken before the cast to uint; for example gold
                            // 100 and price 30 leave 70.
                            int iCurrentGold = (int)(PlayerRole.singleton.Gold - DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
                            PlayerRole.singleton.Gold = (uint)iCurrentGold;

                            DlgController.singleton.SwitchPosCount = DlgController.singleton.SwitchPosCount + 1;

                            Dictionary<string, object> GoldUsing = new Dictionary<string, object>();
                            GoldUsing.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
                            GoldUsing.Add("server_id", "YOUR_SERVER_ID");
                            GoldUsing.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
                            GoldUsing.Add("price", DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
                            GoldUsing.Add("number", "1");
                            GoldUsing.Add("item", "swicth");
                            GoldUsing.Add("op_id", Singleton<PlatformConfig>.singleton.Opid);
                            GoldUsing.Add("level", "1");
                            PluginToolWrapper.singleton.BA("payConsume", GoldUsing);

                            PluginToolWrapper.singleton.UmengBuy("swicth", 1, DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
                        }
                        
                    }


                    // beginPos is the first tile's resting spot, found by removing the lift
                    // offset. endPos is the second tile's current resting spot.
                    Vector3 beginPos = BeginNode.hexagonItem.TransformCached.localPosition - new Vector3(0, 12, -20);
                    Vector3 endPos = EndNode.hexagonItem.TransformCached.localPosition;

                    // The sequence is: raise the second tile (0.1s), wait 0.2s, cross both raised
                    // tiles to each other's raised spots (0.2s), wait 0.2s, drop each onto the
                    // other's resting spot (0.1s), then wait 0.1s. That is about 0.5s in total.
                    UIManager.singleton.BeginTweenScale(EndNode.hexagonItem.GameObjectCached, 0.1f, new Vector3(1.3f, 1.3f, 1.3f));
                    UIManager.singleton.BeginTweenPosition(EndNode.hexagonItem.GameObjectCached, 0.1f, endPos + new Vector3(0, 12, -20));
                    yield return new WaitForSeconds(0.2f);
                    HexagonHoverManager.singleton.ShowTheFirstHover(EndNode);
                    AudioManager.singleton.Play("item_switch_release");

                    UIManager.singleton.BeginTweenPosition(BeginNode.hexagonItem.GameObjectCached, 0.2f, endPos + new Vector3(0, 12, -20));
                    UIManager.singleton.BeginTweenPosition(EndNode.hexagonItem.GameObjectCached, 0.2f, beginPos + new Vector3(0, 12, -20));
                    // This wait covers the 0.2s crossing tweens, so the drops start from the
                    // swapped raised positions.
                    yield return new WaitForSeconds(0.2f);
                    UIManager.singleton.BeginTweenScale(EndNode.hexagonItem.GameObjectCached, 0.1f, new Vector3(1, 1, 1));
                    UIManager.singleton.BeginTweenPosition(EndNode.hexagonItem.GameObjectCached, 0.1f, beginPos);
                    UIManager.singleton.BeginTweenScale(BeginNode.hexagonItem.GameObjectCached, 0.1f, new Vector3(1, 1, 1));
                    UIManager.singleton.BeginTweenPosition(BeginNode.hexagonItem.GameObjectCached, 0.1f, endPos);
                    
                    yield return new WaitForSeconds(0.1f);

                }

            }
            else//取消使用道具
            {
                
                // This branch uses the same payment order as the swap branch, with no tile pair to
                // swap.
                if (ItemManager.singleton.GetTempItemNumber((int)EnumItemType.ItemSwitchPosition) > 0)
                {
                    ItemManager.singleton.UseTempItem((int)EnumItemType.ItemSwitchPosition, 1);
                }
                else
                {
                    if (!ItemManager.singleton.UseItem((int)EnumItemType.ItemSwitchPosition, 1))
                    {
                        int iCurrentGold = (int)(PlayerRole.singleton.Gold - DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
                        PlayerRole.singleton.Gold = (uint)iCurrentGold;
                        DlgController.singleton.SwitchPosCount = DlgController.singleton.SwitchPosCount + 1;

                        Dictionary<string, object> GoldUsing = new Dictionary<string, object>();
                        GoldUsing.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
                        GoldUsing.Add("server_id", "YOUR_SERVER_ID");
                        GoldUsing.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
                        GoldUsing.Add("price", DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
                        GoldUsing.Add("number", "1");
                        GoldUsing.Add("item", "swicth");
                        GoldUsing.Add("op_id", Singleton<PlatformConfig>.singleton.Opid);
                        GoldUsing.Add("level", "1");
                        PluginToolWrapper.singleton.UmengBuy("swicth", 1, DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemSwitchPosition));
                        PluginToolWrapper.singleton.BA("payConsume", GoldUsing);
                    }
                    
                }
                AudioManager.singleton.Play("item_switch_release");
                // The hex position of SelectCPos, in local space, is where the lifted tile is
                // carried raised and then dropped.
                Vector3 pos = Hexagon.GetHex3DPos(DlgController.singleton.SelectCPos, Space.Self);
                UIManager.singleton.BeginTweenPosition(BeginNode.hexagonItem.GameObjectCached, 0.2f, pos + new Vector3(0, 12, -20));
                yield return new WaitForSeconds(0.2f);
                UIManager.singleton.BeginTweenScale(BeginNode.hexagonItem.GameObjectCached, 0.1f, new Vector3(1, 1, 1));
                UIManager.singleton.BeginTweenPosition(BeginNode.hexagonItem.GameObjectCached, 0.2f, pos);
                yield return new WaitForSeconds(0.1f);
                
            }
            //处理最后结果
            HexagonHoverManager.singleton.Clear();
            SceneManager.singleton.OnSwitch(BeginNode,Client.UI.DlgController.singleton.SelectCPos);
			Client.UI.DlgController.singleton.ResetRightBottom();
			Client.UI.DlgController.singleton.SetFullMaskEnable(false);
			Client.Scene.SceneManager.singleton.ResetToolUseNode();
			current_type_ = GameToolType.kNone;
            DlgController.singleton.SwitchStep = 0;
            DlgController.singleton.SwitchEnable = true;
        }
        /// <summary>
        /// 变色器
        /// </summary>
        private void OnChangeColor()
        {
            // The tip is hidden and the selection cleared before the null check. A tap with no
            // tile therefore clears them but leaves the tool armed.
            DlgController.singleton.uiBehaviour.m_ItemChangeColorTip.SetVisible(false);
            DlgController.singleton.SetAllHexagonNodesSelected(false);
            Client.Scene.SceneManager scene_manager = Client.Scene.SceneManager.singleton;
			if (scene_manager.NodeToolUsed == null)
				return;
            AudioManager.singleton.Play("item_colour_release");
            // A level from 1 to 6 is redrawn until it differs from the tile's current level,
            // because Random.Range with int bounds excludes the upper bound. For example level 3
            // may draw 3, then 5, giving 5.
            int new_level = scene_manager.NodeToolUsed.Level;
			while (new_level == Client.Scene.SceneManager.singleton.NodeToolUsed.Level)
				new_level = UnityEngine.Random.Range(1, 7);
			
			Client.Scene.HexagonItem new_item = Client.Scene.HexagonItemPool
				.CreateHexagonItem(new_level);
			
			// The new node keeps the old position, bomblet type and direction; only the level and
			// the item change.
			Client.Scene.HexagonNode new_node = new Client.Scene.HexagonNode(new_item.Level,
				scene_manager.NodeToolUsed.Pos, 
				new_item, scene_manager.NodeToolUsed.BombletType, 
				scene_manager.NodeToolUsed.BombletDir);

            // The effect plays at the tile's world position before the old tile is removed.
            Vector3 pos = Hexagon.GetHex3DPos(scene_manager.NodeToolUsed.Pos, Space.World);
            Singleton<EffectPoolManager>.singleton.PlayEffect("baozha_bbt",pos);

			// The old item goes back to the pool and its node is removed before the replacement is
			// added at the same position.
			Client.Scene.HexagonItemPool.DeleteHexagonItem(scene_manager.NodeToolUsed.hexagonItem);
			
			scene_manager.Remove(new List<HexagonNode>() { scene_manager.NodeToolUsed });
			// A merge made by the new colour starts its own count, as a drop or a switch does.
			ScoreManager.singleton.ClearScoreList();
			scene_manager.AddHexagon(new List<HexagonNode>() { new_node });




            // Payment order: temporary stock, then UseItem, then gold. Only the gold path raises
            // ChangeColorCount and sends payConsume.
            if (ItemManager.singleton.GetTempItemNumber((int)EnumItemType.ItemChangeColor) > 0)
            {
                ItemManager.singleton.UseTempItem((int)EnumItemType.ItemChangeColor, 1);
            }
            else
            {
                if (!ItemManager.singleton.UseItem((int)EnumItemType.ItemChangeColor, 1))
                {
                    int iCurrentGold = (int)(PlayerRole.singleton.Gold - DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemChangeColor));
                    PlayerRole.singleton.Gold = (uint)iCurrentGold;
                    DlgController.singleton.ChangeColorCount = DlgController.singleton.ChangeColorCount + 1;

                    //传GoldUsing事件，减少金额
                    Dictionary<string, object> GoldUsing = new Dictionary<string, object>();
                    GoldUsing.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
                    GoldUsing.Add("server_id", "YOUR_SERVER_ID");
                    GoldUsing.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
                    GoldUsing.Add("price", DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemChangeColor));
                    GoldUsing.Add("number", "1");
                    GoldUsing.Add("item", "change");
                    GoldUsing.Add("op_id", Singleton<PlatformConfig>.singleton.Opid);
                    GoldUsing.Add("level", "1");
                    PluginToolWrapper.singleton.BA("payConsume", GoldUsing);
                    //友盟日志
                    PluginToolWrapper.singleton.UmengBuy("change", 1, DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemChangeColor));
                }
                
            }
            
            //使用工具，传ITEM事件,传SW事件
            Dictionary<string, object> jsonObj = new Dictionary<string, object>();
            jsonObj.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
            jsonObj.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
            jsonObj.Add("server_id", "YOUR_SERVER_ID");
            jsonObj.Add("price", DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemChangeColor));
            jsonObj.Add("level", "1");
            jsonObj.Add("number", "1");
            jsonObj.Add("rs_behavior", "2");
            jsonObj.Add("op_id", Singleton<PlatformConfig>.singleton.Opid);
            jsonObj.Add("item", "change");
            PluginToolWrapper.singleton.BA("goodsConsume", jsonObj);
            //友盟日志
            PluginToolWrapper.singleton.UmengUse("change", 1, DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemChangeColor));

			// Recolouring finishes without a coroutine, so the reset happens immediately in this
			// call.
			Client.UI.DlgController.singleton.SetFullMaskEnable(false);
			Client.UI.DlgController.singleton.ResetRightBottom();
            Client.Scene.SceneManager.singleton.ResetToolUseNode();
			current_type_ = GameToolType.kNone;
        }

        /// <summary>
        /// 干掉一个格子
        /// </summary>
        private void OnDestroySingle()
        {
            // As with the colour tool, the tip and the selection are cleared even when no tile was
            // tapped.
            DlgController.singleton.uiBehaviour.m_ItemClearOneTip.SetVisible(false);
            DlgController.singleton.SetAllHexagonNodesSelected(false);
            // With no target tile, it returns before charging, as the colour tool does.
            if (Client.Scene.SceneManager.singleton.NodeToolUsed == null)
                return;
            AudioManager.singleton.Play("item_destroy_release");

            HexagonNode pNode = Client.Scene.SceneManager.singleton.NodeToolUsed;
            Vector3 pos = Hexagon.GetHex3DPos(pNode.Pos, Space.World);
            EffectPoolManager.singleton.PlayEffect("ToolClear", pos);
            //将状态设置为处理结束
            UnityGameEntry.Instance.StartCoroutine(DelayDestroySingle());
            
            // Payment order: temporary stock, then UseItem, then gold. Only the gold path raises
            // ClearOneCount and sends payConsume.
            if (ItemManager.singleton.GetTempItemNumber((int)EnumItemType.ItemClear) > 0)
            {
                ItemManager.singleton.UseTempItem((int)EnumItemType.ItemClear, 1);
            }
            else
            {
                if (!ItemManager.singleton.UseItem((int)EnumItemType.ItemClear, 1))
                {
                    int iCurrentGold = (int)(PlayerRole.singleton.Gold - DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemClear));
                    PlayerRole.singleton.Gold = (uint)iCurrentGold;
                    DlgController.singleton.ClearOneCount = DlgController.singleton.ClearOneCount + 1;

                    //传GoldUsing事件，减少金额
                    Dictionary<string, object> GoldUsing = new Dictionary<string, object>();
                    GoldUsing.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
                    GoldUsing.Add("server_id", "YOUR_SERVER_ID");
                    GoldUsing.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
                    GoldUsing.Add("price", Singleton<ItemManager>.singleton.GetItemInfo((int)EnumItemType.ItemChangeColor).dataItem.Gold);
                    GoldUsing.Add("number", "1");
                    GoldUsing.Add("op_id", Singleton<PlatformConfig>.singleton.Opid);
                    GoldUsing.Add("level", "1");
                    GoldUsing.Add("item", "destroy");
                    PluginToolWrapper.singleton.BA("payConsume", GoldUsing);
                    //友盟日志
                    PluginToolWrapper.singleton.UmengBuy("destroy", 1, DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemClear));
                }
                
            }

            //使用工具，传ITEM事件,传SW事件
            Dictionary<string, object> jsonObj = new Dictionary<string, object>();
            jsonObj.Add("role_id", PluginToolWrapper.singleton.GetDeviceID());
            jsonObj.Add("osdk_user_id", PluginToolWrapper.singleton.GetDeviceID());
            jsonObj.Add("server_id", "YOUR_SERVER_ID");
            jsonObj.Add("price", DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemClear));
            jsonObj.Add("level", "1");
            jsonObj.Add("number", "1");
            jsonObj.Add("rs_behavior", "2");
            jsonObj.Add("op_id", Singleton<PlatformConfig>.singleton.Opid);
            jsonObj.Add("item", "destroy");
            PluginToolWrapper.singleton.BA("goodsConsume", jsonObj);
            //友盟日志
            PluginToolWrapper.singleton.UmengUse("destroy", 1, DlgController.singleton.CalculateReSpawnPrice(EnumItemType.ItemClear));
        }
        IEnumerator DelayDestroySingle()
        {

            // The wait lets the ToolClear effect play first. NodeToolUsed is read after the wait;
            // this coroutine clears it only afterwards, through ResetToolUseNode.
            yield return new WaitForSeconds(0.3f);
            HexagonNode pNode = Client.Scene.SceneManager.singleton.NodeToolUsed;
            Client.Scene.SceneManager.singleton.Remove(new List<HexagonNode>() { pNode });
            // The node leaves the scene before its item is returned to the pool.
            Client.Scene.HexagonItemPool.DeleteHexagonItem(pNode.hexagonItem);

            //最后结果
			Client.UI.DlgController.singleton.SetFullMaskEnable(false);
			Client.UI.DlgController.singleton.ResetRightBottom();
            Client.Scene.SceneManager.singleton.ResetToolUseNode();
            current_type_ = GameToolType.kNone;

        }
        /// <summary>
        /// This arms a tool with no checks; HandleToolUse dispatches on the value later.
        /// </summary>
        public void SetCurrentType(GameToolType type)
        {
            current_type_ = type;
        }
    }
}
