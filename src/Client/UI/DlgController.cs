/*
 * Drives the in-game board screen: the held group of hexagon pieces follows the touch, a release
 * drops it onto the board, and a tap flips its direction. The same screen runs the paid tools
 * (recolor, clear one, switch position) and the respawn button. Each price comes from a use count
 * kept in PlayerPrefs, per level in step-limit mode or in one shared set of keys otherwise, so
 * every price label and affordability check reads those counters. Update runs each frame to ease
 * the board toward its target angle, block input during merge animations, decide whether the
 * watch-an-ad offer shows, refresh item counts and fire a timed respawn tip. A tool button arms a
 * tool and opens a full-screen mask; a tap on that mask picks a board cell for the tool manager,
 * and the reset masks disarm it.
 */
using Client.Ad;
using Client.Common;
using Client.Data;
using Client.GameMain;
using Client.Logic;
using Client.Scene;
using Client.UI.UICommon;
using Common;
using Effect;
using Game.Data;
using norleTia;
using norleTia.Audio;
using norleTia.Platform;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameMode = Client.Logic.GameMode;
namespace Client.UI
{
    /// <summary>
    /// Screen controller bound to DlgControllerBehaviour, which holds the widgets used here; tool
    /// state, tip counters and the target angle are fields on this one instance, shared by all the
    /// handlers below.
    /// </summary>
    public class DlgController : DlgBase<DlgController, DlgControllerBehaviour>
    {
        /// <summary>
        /// Target rotation of the board in degrees. Each direction flip adds 180 and Update eases
        /// the board toward it, so the value runs 0, 180, 360, 180, 360 and so on.
        /// </summary>
        public int m_nAngle = 0;
        /// <summary>
        /// True between drags; the first drag event of each gesture plays the begin sound and
        /// clears it, and release sets it back.
        /// </summary>
        private bool m_bFirstDrag = true;
        /// <summary>
        /// Gates taps on the full-screen mask while the switch tool is armed; see
        /// OnGroupFullMaskClick.
        /// </summary>
        private bool m_bSwitchEnable = false;
        /// <summary>
        /// Progress of the switch tool. At 1 a first cell has been picked: OnResetItemClick then
        /// restores that piece, and the tap handler allows a second pick even with no tool node
        /// set.
        /// </summary>
        private ushort m_unSwitchStep = 0;
        /// <summary>
        /// Last board cell hit by a tap, written by SetSceneSelect even when that cell is then
        /// rejected as off the board.
        /// </summary>
        private CVector3 m_SelectCPos = new CVector3();
        /// <summary>
        /// Mirrors the last value passed to SetAllHexagonNodesSelected.
        /// </summary>
        private bool m_bHasSetAllNodeSelected = false;
        /// <summary>
        /// Cleared while the respawn animation runs so a second tap cannot pay twice; RespawnAnim
        /// sets it back after 0.4 seconds.
        /// </summary>
        private bool m_bRespawnEnable = true;
        Animation m_Anim_ReSpawn = null;
        SpineAnimBaseBehaviour m_sAnim_ReSpawn = null;
        GameObject m_Obj_ResEntry = null;
        GameObject m_gameObectRespawnEffect = null;
        /// <summary>
        /// Gold held when the screen was last shown, captured in OnShow.
        /// </summary>
        public int gameStartGold = 0;

        public override string fileName
        {
            get
            {
                return "DlgController";
            }
        }

        public override int layer
        {
            get
            {
                return -2;
            }
        }

        /// <summary>
        /// Null until the behaviour is prepared, so callers must handle a null transform early in
        /// the screen's life.
        /// </summary>
        public Transform BaseTrans
        {
            get
            {
                if (Prepared)
                {
                    return this.uiBehaviour.m_Base.CachedTransform;
                }
                return null;
            }
        }

        /// <summary>
        /// Same Prepared guard as BaseTrans.
        /// </summary>
        public Transform PreviewTrans
        {
            get
            {
                if (Prepared)
                {
                    return this.uiBehaviour.m_Preview.CachedTransform;
                }
                return null;
            }
        }

        public bool HasSetAllNodeSelected
        {
            get
            {
                return m_bHasSetAllNodeSelected;
            }
        }

        public bool SwitchEnable
        {
            get
            {
                return m_bSwitchEnable;
            }
            set
            {
                m_bSwitchEnable = value;
            }
        }

        public ushort SwitchStep
        {
            get
            {
                return m_unSwitchStep;
            }
            set
            {
                m_unSwitchStep = value;
            }
        }

        public CVector3 SelectCPos
        {
            get
            {
                return m_SelectCPos;
            }
            set
            {
                m_SelectCPos = value;
            }
        }

        /// <summary>
        /// Times respawn was bought. In step-limit mode the key carries the level number, so level
        /// 7 reads "ReSpawnCountLevel7"; every other mode shares the single classic key. A missing
        /// key reads as 0, and the value feeds CalculateReSpawnPrice.
        /// </summary>
        public int ReSpawnCount
        {
            get
            {
                if(Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    return PlayerPrefs.GetInt("ReSpawnCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, 0);
                }
                else
                {
                    return PlayerPrefs.GetInt("ReSpawnCountClassic", 0);
                }
            }
            set
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    PlayerPrefs.SetInt("ReSpawnCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, value);
                }
                else
                {
                    PlayerPrefs.SetInt("ReSpawnCountClassic", value);
                }
            }
        }
        /// <summary>
        /// Use count for the recolor tool, keyed like ReSpawnCount: per level in step-limit mode,
        /// one shared key in any other mode.
        /// </summary>
        public int ChangeColorCount
        {
            get
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    return PlayerPrefs.GetInt("ChangeColorCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, 0);
                }
                else
                {
                    return PlayerPrefs.GetInt("ChangeColorCountClassic", 0);
                }
            }
            set
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    PlayerPrefs.SetInt("ChangeColorCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, value);
                }
                else
                {
                    PlayerPrefs.SetInt("ChangeColorCountClassic", value);
                }
            }
        }
        /// <summary>
        /// Use count for the clear-one tool, with the same per-level or shared key rule.
        /// </summary>
        public int ClearOneCount
        {
            get
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    return PlayerPrefs.GetInt("ClearOneCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, 0);
                }
                else
                {
                    return PlayerPrefs.GetInt("ClearOneCountClassic", 0);
                }
            }
            set
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    PlayerPrefs.SetInt("ClearOneCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, value);
                }
                else
                {
                    PlayerPrefs.SetInt("ClearOneCountClassic", value);
                }
            }
        }
        /// <summary>
        /// Use count for the switch tool, with the same key rule; ClearAllTempItemInfo resets all
        /// four counters.
        /// </summary>
        public int SwitchPosCount
        {
            get
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    return PlayerPrefs.GetInt("SwitchPosCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, 0);
                }
                else
                {
                    return PlayerPrefs.GetInt("SwitchPosCountClassic", 0);
                }
            }
            set
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    PlayerPrefs.SetInt("SwitchPosCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, value);
                }
                else
                {
                    PlayerPrefs.SetInt("SwitchPosCountClassic", value);
                }
            }
        }

        /// <summary>
        /// Whether the item ad was already used, tracked per level in step-limit mode and per score
        /// band otherwise. Outside step-limit and classic modes the period getter returns true, so
        /// the ad offer stays off there.
        /// </summary>
        public bool HasWatchItemAd
        {
            get
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    return HasWatchItemAdThisLevel;
                }
                else
                {
                    return HasWatchItemAdThisPeriod;
                }
            }
            set
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    HasWatchItemAdThisLevel = value;
                }
                else
                {
                    HasWatchItemAdThisPeriod = value;
                }
            }
        }
        /// <summary>
        /// Stored as 1 or 0 under a per-level key. Outside step-limit mode the getter returns true
        /// and the setter only logs an error.
        /// </summary>
        private bool HasWatchItemAdThisLevel
        {
            get
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    return (PlayerPrefs.GetInt("HasWatchItemAdLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, 0) > 0 ? true : false);
                }
                return true;
            }
            set
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
                {
                    PlayerPrefs.SetInt("HasWatchItemAdLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel, (value ? 1 : 0));
                }
                else
                {
                    Debug.LogError("You should not set HasWatchItemAdThisLevel out of step limit mode!");
                }
            }
        }

        /// <summary>
        /// Classic mode keeps one flag per score band as bits of a single int: bit 0 below 10000,
        /// bit 1 below 20000, bit 2 from 20000 up. A stored 5 (binary 101) at score 15000 gives (5
        /// &gt;&gt; 1) &amp; 1 = 0, so the ad is offered again in that band.
        /// </summary>
        private bool HasWatchItemAdThisPeriod
        {
            get
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                {
                    if (Singleton<PlayerRole>.singleton.Score < 10000)
                    {
                        return (PlayerPrefs.GetInt("HasWatchItemAdThisPeriod") & 0x01) == 1;
                    }
                    else if (Singleton<PlayerRole>.singleton.Score < 20000)
                    {
                        return ((PlayerPrefs.GetInt("HasWatchItemAdThisPeriod") >> 1) & 0x01) == 1;
                    }
                    else
                    {
                        return ((PlayerPrefs.GetInt("HasWatchItemAdThisPeriod") >> 2) & 0x01) == 1;
                    }
                }
                return true;
            }
            // Any assignment ORs in the bit for the current score band. Bits are cleared only when
            // ClearAllTempItemInfo writes 0 in classic mode. Any other mode logs an error and
            // writes nothing.
            set
            {
                if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                {
                    if (Singleton<PlayerRole>.singleton.Score < 10000)
                    {
                        PlayerPrefs.SetInt("HasWatchItemAdThisPeriod", PlayerPrefs.GetInt("HasWatchItemAdThisPeriod") | 0x01);
                    }
                    else if (Singleton<PlayerRole>.singleton.Score < 20000)
                    {
                        PlayerPrefs.SetInt("HasWatchItemAdThisPeriod", PlayerPrefs.GetInt("HasWatchItemAdThisPeriod") | 0x02);
                    }
                    else
                    {
                        PlayerPrefs.SetInt("HasWatchItemAdThisPeriod", PlayerPrefs.GetInt("HasWatchItemAdThisPeriod") | 0x04);
                    }
                }
                else
                {
                    Debug.LogError("You should not set HasWatchItemAdThisPeriod out of classic mode!");
                }
            }
        }

        /// <summary>
        /// Caches the respawn button's Animation, its Spine animation and two child objects once,
        /// then fills the three tool price labels.
        /// </summary>
        public override void Init()
        {
            m_Anim_ReSpawn = this.uiBehaviour.m_Button_ReSpawn.CachedGameObject.GetComponentInChildren<Animation>();
            if (!m_Anim_ReSpawn)
            {
                Debug.Log("Respawn anim is null!");
            }
            m_sAnim_ReSpawn = this.uiBehaviour.m_Button_ReSpawn.CachedGameObject.GetComponentInChildren<SpineAnimBaseBehaviour>();
            if (!m_sAnim_ReSpawn)
            {
                Debug.Log("m_sAnim_ReSpawn anim is null!");
            }
            m_Obj_ResEntry = this.uiBehaviour.m_Button_ReSpawn.CachedTransform.Find("Obj_ResEntry").gameObject;
            if (null == m_Obj_ResEntry)
            {
                Debug.Log("Anchor_BottomRight/Button_ReSpawn/m_Obj_ResEntry is null!");
                m_Obj_ResEntry = new GameObject("Obj_ResEntry");
                m_Obj_ResEntry.transform.SetParent(this.uiBehaviour.m_Button_ReSpawn.CachedTransform);
            }

            m_gameObectRespawnEffect = this.uiBehaviour.m_Button_ReSpawn.CachedTransform.Find("bbt_glow").gameObject;
            if (null == m_gameObectRespawnEffect)
            {
                Debug.Log("Anchor_BottomRight/Button_ReSpawn/bbt_glow is null!");
            }

            // Prices depend on the stored counters, so the labels are set here before the first
            // show.
            SetItemsPrice();
        }

        /// <summary>
        /// Per-round reset. In step-limit mode the per-level counters and ad flag are deleted
        /// first, so the respawn price label written below already shows the reset price of 50.
        /// </summary>
        protected override void OnShow()
        {
            base.OnShow();
            if (Singleton<GameLogicManager>.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit)
            {
                ClearAllTempItemInfo();
            }

            HexagonSet.singleton.EqualCounts[0] = 0;
            HexagonSet.singleton.EqualCounts[1] = 0;
            HexagonSet.singleton.EqualCounts[2] = 0;
            // The no-merge streak, the respawn tip timer and the per-session tip counters restart
            // here, so each round allows its own tips.
            m_unEliminateCount = 0;
            recordTime = DateTime.Now;
            showClearOneTipNum = 0;
            showChangeColorTipNum = 0;
            showReSpawnPositionTipNum = 0;
            gameStartGold = (int)Singleton<PlayerRole>.singleton.Gold;

            // A new round starts with the board at its origin and the tool mask hidden.
            uiBehaviour.m_Base.CachedTransform.localPosition = Vector3.zero;
            uiBehaviour.m_FullScreen_ItemUse.SetVisible(false);

            uiBehaviour.m_Label_GoldNeed.SetText(CalculateReSpawnPrice(Common.EnumItemType.ItemReSpawn).ToString());
            uiBehaviour.m_Lbl_AddScore.SetVisible(false);
            uiBehaviour.m_LabelSwitchPositionTip.SetText(MultiLanguageMgr.GetText(1014));
            uiBehaviour.m_LabelClearOneTip.SetText(MultiLanguageMgr.GetText(1015));
            uiBehaviour.m_LabelChangeColorTip.SetText(MultiLanguageMgr.GetText(1016));
            uiBehaviour.m_LabelReSpawnPositionTip.SetText(MultiLanguageMgr.GetText(1211));

            // Disarms the tool display, hides tips and node highlights, and rewrites the prices.
            ResetRightBottom();
            Singleton<AudioManager>.singleton.Play("event_game_start");
            // Tool and respawn glow effects start off for the round.
            SetllItemsEffectActive(false);
            RefreshItemsNumber();
        }

        /// <summary>
        /// Rewrites the respawn and tool prices, which change whenever a use counter changes.
        /// </summary>
        protected override void OnRefresh()
        {
            base.OnRefresh();

            uiBehaviour.m_Label_GoldNeed.SetText(CalculateReSpawnPrice(Common.EnumItemType.ItemReSpawn).ToString());
            SetItemsPrice();
        }

        public override void Update()
        {
            base.Update();

            //更新棋盘方向
            float newAngle = uiBehaviour.m_Base.CachedTransform.localEulerAngles.z;
            // Within 10 degrees the board snaps to the target. Further away it moves
            // Time.unscaledDeltaTime * 10 of the remaining angle each frame, about 0.17 at 60
            // frames per second, and keeps turning while time is scaled down. LerpAngle takes the
            // shorter way round, so a board at 2 degrees heading for 360 turns only those 2
            // degrees.
            if (Mathf.Abs(newAngle - m_nAngle) < 10)
            {
                uiBehaviour.m_Base.CachedTransform.localEulerAngles = new Vector3(0, 0, m_nAngle);
            }
            else
            {
                float z = Mathf.LerpAngle(newAngle, m_nAngle, Time.unscaledDeltaTime * 10);
                uiBehaviour.m_Base.CachedTransform.localEulerAngles = new Vector3(0, 0, z);
            }

            // Zeroes each held piece's world rotation every frame, so the pieces stay upright
            // while the board under them turns.
            for (int i = 0; i < HexagonSet.singleton.ListHexagon.Count; i++)
            {
                HexagonItem hexagonObj = HexagonSet.singleton.ListHexagon[i];
                hexagonObj.TransformCached.eulerAngles = Vector3.zero;
            }


            // ESC
            if (Application.platform == RuntimePlatform.WindowsPlayer)
            {
                // Windows player only. Escape toggles the pause dialog once the tutorial is done
                // and a pause button is showing and allowed on either game screen;
                // m_hasShownDlgPause tracks only the toggles made here.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (TutorialManager.singleton.IsTutorialFinished)
                    {
                        if ((DlgTop.singleton.uiBehaviour.m_Button_Pause.CachedGameObject.activeInHierarchy && DlgTop.singleton.CanPause) ||
                            (DlgStepLimitGame.singleton.uiBehaviour.m_Button_Pause.CachedGameObject.activeInHierarchy && DlgStepLimitGame.singleton.CanPause))
                        {
                            if (m_hasShownDlgPause)
                            {
                                m_hasShownDlgPause = false;
                                DlgPause.singleton.SetVisible(false);
                            }
                            else
                            {
                                m_hasShownDlgPause = true;
                                DlgPause.singleton.SetVisible(true);
                            }
                        }
                    }
                }
            }

            // 合并动画过程中，防止Drag操作
            if (MergeShowController.singleton.IsMergeShowing) 
            {
                // While a merge animation plays, the mask's collider is off, so no drag, press or
                // tap reaches the board handlers. It is turned back on the first frame after the
                // merge ends.
                uiBehaviour.m_Group_Mask.CachedGameObject.GetComponent<BoxCollider>().enabled = false;
            }
            else
            {
                uiBehaviour.m_Group_Mask.CachedGameObject.GetComponent<BoxCollider>().enabled = true;
            }

            //检测看广告获得道具按钮显示
            
            m_isWatchItemAdEnabled = HasCannotAffordItem() && AdManager.singleton.CanPlayAd(AdType.AddOneItem) && (!HasWatchItemAd) && (Singleton<GameLogicManager>.singleton.GameMode != Common.EnumGameModeType.GameModeEndless);

            // The ad offer set just above needs four things: an unaffordable item, an available
            // ad, no ad already used for this level or score band, and a mode other than endless.
            // CheckCanUseItem reads the same field.
            uint totalGold = PlayerRole.singleton.Gold;
            // A tool shows its free-by-ad badge only when the offer is on and the tool is both
            // unaffordable and not owned; temp items do not enter this test. With 120 gold and
            // ChangeColorCount 2 the price is 200, so with none owned the badge shows.
            if (m_isWatchItemAdEnabled && (CalculateReSpawnPrice(Common.EnumItemType.ItemChangeColor) > totalGold) && !(ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemChangeColor).number > 0))
            {
                uiBehaviour.m_ItemChangeColorFree.SetVisible(true);
                uiBehaviour.m_ItemChangeColorGoldNeed.SetVisible(false);
            }
            else
            {
                uiBehaviour.m_ItemChangeColorFree.SetVisible(false);
            }

            if (m_isWatchItemAdEnabled && (CalculateReSpawnPrice(Common.EnumItemType.ItemClear) > totalGold) && !(ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemClear).number > 0))
            {
                uiBehaviour.m_ItemClearOneFree.SetVisible(true);
                uiBehaviour.m_ItemClearOneGoldNeed.SetVisible(false);
            }
            else
            {
                uiBehaviour.m_ItemClearOneFree.SetVisible(false);
            }

            if (m_isWatchItemAdEnabled && (CalculateReSpawnPrice(Common.EnumItemType.ItemSwitchPosition) > totalGold) && !(ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemSwitchPosition).number > 0))
            {
                uiBehaviour.m_ItemSwitchPositionFree.SetVisible(true);
                uiBehaviour.m_ItemSwitchPositionGoldNeed.SetVisible(false);
            }
            else
            {
                uiBehaviour.m_ItemSwitchPositionFree.SetVisible(false);
            }

            // Runs after the badge logic each frame, so its visibility calls for the count and
            // price widgets are the last ones applied.
            RefreshItemsNumber();

            // Eight seconds after the last show or the last placed group, the respawn tip is
            // offered. ownItemNum is 0 because respawn is paid only with gold here, so showTip
            // skips it when gold is below the price.
            if (DateTime.Now - recordTime >= ShowTimeSpan)
            {
                recordTime = DateTime.Now;

                int needGold = (int)CalculateReSpawnPrice(Common.EnumItemType.ItemReSpawn);
                int ownItemNum = 0;

                // The session counter is raised before showTip checks it, so the fifth attempt
                // yields 5 and is refused. It also grows when the tip is not shown.
                showReSpawnPositionTipNum++;
                showTip(uiBehaviour.m_ItemReSpawnPositionTip, needGold, ownItemNum, (int)Common.EnumItemType.ItemReSpawn);

            }

        }

        /// <summary>
        /// Board gestures go to the drag mask and tool target taps to the full-screen mask. The
        /// four item buttons each get their own handler, and both reset masks share the disarm
        /// handler.
        /// </summary>
        public override void RegisterEvent()
        {
            uiBehaviour.m_Group_Mask.RegisterDragEventHandler(OnGroupMaskDrag);
            uiBehaviour.m_Group_Mask.RegisterPressDownEventHandler(OnGroupMaskPressDown);
            uiBehaviour.m_Group_Mask.RegisterDragReleaseEventHandler(OnGroupMaskDragRelease);
            uiBehaviour.m_Group_Mask.RegisterClickEventHandler(OnGroupMaskMaskClick);

            uiBehaviour.m_FullScreen_ItemUse.RegisterClickEventHandler(OnGroupFullMaskClick);

            uiBehaviour.m_Button_ReSpawn.RegisterClickEventHandler(OnButtonReSpawnClick);
            uiBehaviour.m_Button_ChgClr.RegisterClickEventHandler(OnButtonChgCLRClick);
            uiBehaviour.m_Button_Destroy.RegisterClickEventHandler(OnButtonDestroyClick);
            uiBehaviour.m_Button_Switch.RegisterClickEventHandler(OnButtonSwitchClick);

            uiBehaviour.m_ButtonMask.RegisterClickEventHandler(OnResetItemClick);
            uiBehaviour.m_ButtonMask2.RegisterClickEventHandler(OnResetItemClick);
        }

        /// <summary>
        /// Called once the add-one-item ad has been watched. Confirming the dialog flies an effect
        /// from the dialog's button to the count label of the tool chosen in CheckCanUseItem. After
        /// 0.4 seconds, the same length as the effect, one temp item of that tool is granted. If
        /// m_itemId is none of the three tools, the effect ends at the world origin.
        /// </summary>
        internal void OnWatchOverAddOneItemAd()
        {
            DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_NoClose, null, MultiLanguageMgr.GetText("UseItemNow"), () =>
            {
                DlgTip.singleton.SetVisible(false);
                Vector3 endPos = new Vector3();
                if (m_itemId == (int)Common.EnumItemType.ItemChangeColor)
                    endPos = uiBehaviour.m_ItemChangeColorNum.CachedTransform.position;
                else if (m_itemId == (int)Common.EnumItemType.ItemClear)
                    endPos = uiBehaviour.m_ItemClearOneNum.CachedTransform.position;
                else if (m_itemId == (int)Common.EnumItemType.ItemSwitchPosition)
                    endPos = uiBehaviour.m_ItemSwitchPositionNum.CachedTransform.position;

                var startPos = DlgTip.singleton.uiBehaviour.m_Button_EnumGroup.CachedTransform.position;

                EffectPoolManager.singleton.PlayTweenEffect("lztuowei", startPos, endPos, 0.4f, Vector3.one, Vector3.one);

                UnityGameEntry.Instance.StartCoroutine(DelayRefreshItemNumber());
            });
        }

        /// <summary>
        /// Disarms whatever tool is armed: hides the mask and tips, clears the tool node and type,
        /// and clears hover state. If the switch tool had a first cell picked, that piece's
        /// position and scale go back to its cell. Returns false.
        /// </summary>
        bool OnResetItemClick(IXUIButton iXUIButton)
        {
            SetFullMaskEnable(false);
            ResetRightBottom();
            Singleton<SceneManager>.singleton.ResetToolUseNode();
            Singleton<GameToolManager>.singleton.SetCurrentType(GameToolManager.GameToolType.kNone);

            // Re-enables switch taps and sets switch progress back to 0, so the next arming starts
            // at its first cell.
            SwitchEnable = true;

            if (SwitchStep == 1)
            {
                Singleton<GameToolManager>.singleton.BeginNode.hexagonItem.TransformCached.localPosition = Hexagon.GetHex3DPos(Singleton<GameToolManager>.singleton.BeginNode.Pos);
                Singleton<GameToolManager>.singleton.BeginNode.hexagonItem.TransformCached.localScale = new Vector3(1, 1, 1);
            }
            SwitchStep = 0;
            Singleton<HexagonHoverManager>.singleton.Clear();

            return false;
        }

        /// <summary>
        /// Pays for a respawn: gold is deducted, the counter is raised, and the held pieces are
        /// swept away before a new set spawns. Returns true even when gold is short, after showing
        /// a one-second message.
        /// </summary>
        bool OnButtonReSpawnClick(IXUIButton uiButton)
        {
            // On a first game, reports the time of the first respawn tap once; afterwards the flag
            // key stays 0.
            if (UserOptions.Singleton.IsFirstStartGame)
            {
                if (PlayerPrefs.GetInt("IsFirstClickReSpawn",1) == 1)
                {
                    Singleton<StatisticEvent>.singleton.Event("TimeFirstUseGarbageProp", null, (int)Time.time);
                }
                PlayerPrefs.SetInt("IsFirstClickReSpawn", 0);
            }

            uint price = CalculateReSpawnPrice(Common.EnumItemType.ItemReSpawn);
            // The gold check comes first. With too little gold the message shows even while an
            // earlier respawn is still animating; with enough gold, a tap during the animation
            // returns false and pays nothing.
            if (PlayerRole.singleton.Gold >= price)
            {
                if (!m_bRespawnEnable)
                    return false;
                m_bRespawnEnable = false;
                PlayerRole.singleton.Gold -= price;
                // Raising the stored counter raises the next price: in classic mode going from 1
                // to 2 moves it from 100 to 200 gold.
                ++ReSpawnCount;

                UnityGameEntry.Instance.StartCoroutine(RespawnAnim());
                Singleton<PluginToolWrapper>.singleton.UmengEvent("UseGarbageCan");

                // Reports the purchase, with item name and price, through several analytics calls.
                Singleton<StatisticEvent>.singleton.UseItem("Respawn", 1, price);
                Dictionary<string, object> param = new Dictionary<string, object>();
                param.Add("osdk_user_id", Singleton<PluginToolWrapper>.singleton.GetDeviceID());
                param.Add("server_id", "YOUR_SERVER_ID");
                param.Add("role_id", Singleton<PluginToolWrapper>.singleton.GetDeviceID());
                param.Add("level", "1");
                param.Add("item", "Respawn");
                param.Add("price", price + "蜂蜜币");
                param.Add("number", "1");
                param.Add("op_id", PlatformConfig.singleton.Opid);
                Singleton<PluginToolWrapper>.singleton.BA("payConsume", param);

                Singleton<PluginToolWrapper>.singleton.UmengBuy("ReSpawn", 1, price);
            }
            else
            {
                ShowDlg(Client.Data.MultiLanguageMgr.GetText("NotEnoughGold"), 1f);
            }
            return true;
        }

        /// <summary>
        /// Arms the recolor tool. During a merge the tap does nothing, and CheckCanUseItem may
        /// refuse or offer an ad. Otherwise the tip, full-screen mask and node highlights stay up
        /// until a cell is tapped or the tool is reset. Nothing is paid here.
        /// </summary>
        bool OnButtonChgCLRClick(IXUIButton uiButton)
        {
            // Set before the merge and cost checks, so even a refused tap marks the key.
            PlayerPrefs.SetInt("IsUseItem", 1);

            if (MergeShowController.singleton.IsMergeShowing)
                return true;

            int itemId = (int)Common.EnumItemType.ItemChangeColor;
            if (!CheckCanUseItem(itemId))
                return false;

            uiBehaviour.m_ItemChangeColorTip.SetVisible(true);
            SetDlgContent(null);
            uiBehaviour.m_FullScreen_ItemUse.SetVisible(true);
            GameToolManager.singleton.SetCurrentType(GameToolManager.GameToolType.kChgCLR);
            uiBehaviour.m_ItemMask.SetVisible(true);
            SetAllHexagonNodesSelected(true);
            return true;
        }

        /// <summary>
        /// Arms the clear-one tool, with the same checks and screen changes as the recolor button.
        /// </summary>
        bool OnButtonDestroyClick(IXUIButton uiButton)
        {
            PlayerPrefs.SetInt("IsUseItem", 1);

            if (MergeShowController.singleton.IsMergeShowing)
                return true;

            int itemId = (int)Common.EnumItemType.ItemClear;
            if (!CheckCanUseItem(itemId))
                return false;

            uiBehaviour.m_ItemClearOneTip.SetVisible(true);
            SetDlgContent(null);
            uiBehaviour.m_FullScreen_ItemUse.SetVisible(true);
            GameToolManager.singleton.SetCurrentType(GameToolManager.GameToolType.kDesSingle);
            uiBehaviour.m_ItemMask.SetVisible(true);
            SetAllHexagonNodesSelected(true);
            return true;
        }

        /// <summary>
        /// Arms the switch tool like the other tools, and also sets switch progress to 0 with taps
        /// enabled so a new switch always starts at its first cell.
        /// </summary>
        bool OnButtonSwitchClick(IXUIButton uiButton)
        {
            PlayerPrefs.SetInt("IsUseItem", 1);

            if (MergeShowController.singleton.IsMergeShowing)
                return true;

            int itemId = (int)Common.EnumItemType.ItemSwitchPosition;
            if (!CheckCanUseItem(itemId))
                return false;

            uiBehaviour.m_ItemSwitchPositionTip.SetVisible(true);
            SetDlgContent(null);
            uiBehaviour.m_FullScreen_ItemUse.SetVisible(true);
            GameToolManager.singleton.SetCurrentType(GameToolManager.GameToolType.kSwitch);
            uiBehaviour.m_ItemMask.SetVisible(true);
            SetAllHexagonNodesSelected(true);
            SwitchEnable = true;
            SwitchStep = 0;

            return true;
        }

        /// <summary>
        /// Moves the held group with the finger. The group is drawn 10 percent of the screen height
        /// above the touch, 192 pixels on a 1920-pixel-tall screen, and pulled to local z -5.
        /// OperationManager receives the shifted world point.
        /// </summary>
        bool OnGroupMaskDrag(IXUIObject uiObject, Vector2 delta)
        {
            // Reads as (step 4 and not delayForSafety) or step 3, since && binds before ||; in
            // those cases dragging is ignored.
            if (TutorialManager.singleton.TutorialStep == 4 && !(TutorialManager.singleton.delayForSafety) ||
                TutorialManager.singleton.TutorialStep == 3)
            {
                return true;
            }

            if (m_bFirstDrag)
            {
                Singleton<AudioManager>.singleton.Play(ConfigMgr.singleton.Music_DragItemBegin);
                m_bFirstDrag = false;
            }

            float offset = 0.1f * Screen.height;

            Vector2 pos = UIManager.singleton.CurrentTouch.Pos;
            pos.y += offset;

            Vector3 newPos = UIManager.singleton.UICamera.ScreenToWorldPoint(pos);
            newPos.z = 0;

            uiBehaviour.m_Base.CachedTransform.position = newPos;
            Vector3 localpos = uiBehaviour.m_Base.CachedTransform.localPosition;
            localpos.z = -5;
            uiBehaviour.m_Base.CachedTransform.localPosition = localpos;

            OperationManager.singleton.OnDrag(newPos);

            return true;
        }

        /// <summary>
        /// Drops the held group. When OperationManager has target cells, each piece is paired with
        /// a cell by index, stopping at the shorter list, and added to the board. The held list is
        /// then emptied, and a new group spawns once any merge animation ends. The board returns to
        /// its origin either way, and OperationManager.OnDragRelease runs last.
        /// </summary>
        bool OnGroupMaskDragRelease(IXUIObject uiObject)
        {
            if (TutorialManager.singleton.TutorialStep == 4 && !(TutorialManager.singleton.delayForSafety) ||
                TutorialManager.singleton.TutorialStep == 3)
            {
                return true;
            }

            m_bFirstDrag = true;
            uiBehaviour.m_Base.CachedTransform.localPosition = Vector3.zero;

            // An empty target list means nothing was placed; only the end sound (when not merged)
            // and OnDragRelease follow.
            if (OperationManager.singleton.ListHexagonPos.Count > 0)
            {
                // A successful drop restarts the 8-second respawn tip timer.
                recordTime = DateTime.Now;

                List<HexagonNode> ListHexagonNode = new List<HexagonNode>();
                for (int i = 0; i < HexagonSet.singleton.ListHexagon.Count &&
                    i < OperationManager.singleton.ListHexagonPos.Count; ++i)
                {
                    HexagonItem obj = HexagonSet.singleton.ListHexagon[i];
                    CVector3 pos = OperationManager.singleton.ListHexagonPos[i];

                    HexagonNode node = new HexagonNode(obj.Level, pos, obj, EnumBombletType.eBombletType_Undefined, EnumBombletDir.eBombletDir_Undefined);
                    ListHexagonNode.Add(node);
                }
                //刷新分数相关
                ScoreManager.singleton.ClearScoreList();
                SceneManager.singleton.AddHexagon(ListHexagonNode);
                // Emptied after the nodes are handed to the scene; the coroutine below refills it
                // with a new group.
                HexagonSet.singleton.ListHexagon.Clear();

                if (TutorialManager.singleton.TutorialStep == 1)
                {
                    TutorialManager.singleton.StepOneToTwo();
                }
                else if (TutorialManager.singleton.TutorialStep == 4)
                {
                    TutorialManager.singleton.StepFourToFive();
                }

                // Spawns through a coroutine that waits out any merge animation, so a new group
                // never appears while a merge is showing.
                uiBehaviour.StartCoroutine(DelayAddHexagonNode());

                GameLogicManager.singleton.OnEachStepFinish();

                // In tutorial step 5, from tip sequence 5 on, a score of at least 370 takes the
                // good branch and anything lower the bad one.
                if (TutorialManager.singleton.TutorialStep == 5 && TutorialManager.singleton.TipSequence >= 5)
                {
                    if (PlayerRole.singleton.Score >= 370)
                    {
                        TutorialManager.singleton.StepFiveNextNextGood();
                    }
                    else
                    {
                        TutorialManager.singleton.StepFiveNextNextBad();
                    }
                    
                }

                UserOptions.Singleton.Step++;


                // A drop with no merge extends the streak, and exactly the third in a row offers
                // the recolor tip. Later no-merge drops offer nothing more until a merge sets the
                // streak back to 0.
                if (!SceneManager.singleton.Merged)
                {
                    m_unEliminateCount++;
                    Debug.Log("DlgController OnGroupMaskDragRelease m_unEliminateCount is " + m_unEliminateCount);
                    if (m_unEliminateCount == 3)
                    {
                        int needGold = (int)CalculateReSpawnPrice(Common.EnumItemType.ItemChangeColor);
                        int ownItemNum = ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemChangeColor).number;

                        this.showChangeColorTipNum++;
                        showTip(uiBehaviour.m_ItemChangeColorTip, needGold, ownItemNum, (int)Common.EnumItemType.ItemChangeColor);
                    }
                }
                else
                {
                    m_unEliminateCount = 0;

                }

            }



            // The end-of-drag sound plays only when nothing merged, on every release including
            // empty ones.
            if (!SceneManager.singleton.Merged)
            {
                Singleton<AudioManager>.singleton.Play(ConfigMgr.singleton.Music_DragItemEnd);
            }

            OperationManager.singleton.OnDragRelease();
            return true;
        }

        /// <summary>
        /// Polls every 0.1 seconds while a merge is showing, then spawns the next group.
        /// </summary>
        IEnumerator DelayAddHexagonNode()
        {
            while (MergeShowController.singleton.IsMergeShowing)
            {
                yield return new WaitForSeconds(0.1f);
            }
            HexagonSet.singleton.Spawn(false);
        }

        /// <summary>
        /// On touch down, each held piece gets OnDrag. Tutorial steps gate this like the drag
        /// handler, but test HaveChangedDirection instead of delayForSafety.
        /// </summary>
        bool OnGroupMaskPressDown(IXUIObject uiObject)
        {
            if (TutorialManager.singleton.TutorialStep == 4 && !(TutorialManager.singleton.HaveChangedDirection) ||
                TutorialManager.singleton.TutorialStep == 3)
            {
                return true;
            }

            for (int i = 0; i < HexagonSet.singleton.ListHexagon.Count; i++)
            {
                HexagonSet.singleton.ListHexagon[i].OnDrag();
            }

            return true;
        }

        /// <summary>
        /// A tap on the board flips the held group's direction and turns the board by 180. Through
        /// tutorial step 3 taps are ignored, and step 4 accepts only the first flip. A group of one
        /// piece or none is never flipped.
        /// </summary>
        bool OnGroupMaskMaskClick(IXUIObject uiObject)
        {
            if (TutorialManager.singleton.TutorialStep <= 4)
            {
                if (TutorialManager.singleton.HaveChangedDirection || TutorialManager.singleton.TutorialStep < 4)
                {
                    return true;
                }
            }

            if (HexagonSet.singleton.ListHexagon.Count <= 1)
            {
                return true;
            }

            Singleton<AudioManager>.singleton.Play(ConfigMgr.singleton.Music_Switch);

            HexagonSet.singleton.IsDirectReverse = !HexagonSet.singleton.IsDirectReverse;

            // 180 plus 180 gives 360, which is kept; only a result above 360 wraps, so 360 plus
            // 180 gives 180.
            m_nAngle += 180;
            if (m_nAngle > 360)
            {
                m_nAngle -= 360;
            }


            if (TutorialManager.singleton.TutorialStep == 4)
            {
                if (!TutorialManager.singleton.HaveChangedDirection)
                {
                    TutorialManager.singleton.OnFinishChangedDirection();
                }
            }

            return true;
        }

        /// <summary>
        /// Handles a tap on the full-screen mask while a tool is armed; with the switch tool, taps
        /// are refused while SwitchEnable is false. A tap on a valid cell runs the tool when a tool
        /// node is set, or at switch step 1 even without one. When the first test fails for lack of
        /// a tool node, SetSceneSelect runs a second time on the same touch.
        /// </summary>
        bool OnGroupFullMaskClick(IXUIObject uiObject)
        {
            if (GameToolManager.singleton.CurrentType == GameToolManager.GameToolType.kSwitch && !SwitchEnable)
                return false;

            if (SetSceneSelect() && SceneManager.singleton.NodeToolUsed != null)
            {
                GameToolManager.singleton.HandleToolUse();
            }
            else if (SetSceneSelect() && SceneManager.singleton.NodeToolUsed == null && SwitchStep == 1)
            {
                GameToolManager.singleton.HandleToolUse();
            }
            return true;
        }

        /// <summary>
        /// Time of the last show or successful drop; the respawn tip fires once 8 seconds have
        /// passed since it.
        /// </summary>
        private DateTime recordTime;
        /// <summary>
        /// Drops in a row that did not merge; only the value 3 triggers a tip.
        /// </summary>
        private int m_unEliminateCount = 0;
        private TimeSpan ShowTimeSpan = new TimeSpan(0, 0, 8);

        /// <summary>
        /// Per-session tip attempts for each tool, reset in OnShow; showTip refuses a type once its
        /// count passes 4. The switch tool has no counter.
        /// </summary>
        public int showClearOneTipNum = 0;
        public int showChangeColorTipNum = 0;
        public int showReSpawnPositionTipNum = 0;

        /// <summary>
        /// Minimum gap between resets of the stored daily tip counts.
        /// </summary>
        private TimeSpan oneDay = new TimeSpan(1, 0, 0, 0);

        /// <summary>
        /// Shows one tool tip for 3 seconds. The tip is skipped when any tool tip is already
        /// showing, when the tool is neither owned nor affordable, or when its session count is
        /// above 4. For a shown tip, the stored daily count for its type is raised and logged, and
        /// this method compares that count to no limit. A switch-position type has no session or
        /// daily count.
        /// </summary>
        public void showTip(IXUIGroup group, int needGold, int ownItemNum, int type)
        {
            // A stored date at least a day old resets the daily tip counters and stores today.
            if (PlayerPrefs.HasKey("showItemTipTime"))
            {
                DateTime today = DateTime.Today;
                // Both sides come from DateTime.Today or a date string, so the gap is in whole
                // days; a stored yesterday gives exactly one day and triggers the reset.
                DateTime lastShowDate = DateTime.Parse(PlayerPrefs.GetString("showItemTipTime"));
                if ((today - lastShowDate) >= oneDay)
                {
                    PlayerPrefs.SetString("showItemTipTime", DateTime.Today.ToLongDateString());
                    PlayerPrefs.SetInt("showClearOneTipNum", 0);
                    PlayerPrefs.SetInt("showChangeColorTipNum", 0);
                    PlayerPrefs.SetInt("showReSpawnPositionTipNum", 0);
                }
            }
            else
            {
                PlayerPrefs.SetString("showItemTipTime", DateTime.Today.ToLongDateString());
                PlayerPrefs.SetInt("showClearOneTipNum", 0);
                PlayerPrefs.SetInt("showChangeColorTipNum", 0);
                PlayerPrefs.SetInt("showReSpawnPositionTipNum", 0);
            }

            // Only one tool tip shows at a time; a new one is dropped, not queued, while any of
            // the four is visible.
            if (!(uiBehaviour.m_ItemReSpawnPositionTip.IsVisible() ||
               uiBehaviour.m_ItemChangeColorTip.IsVisible() ||
               uiBehaviour.m_ItemClearOneTip.IsVisible() ||
               uiBehaviour.m_ItemSwitchPositionTip.IsVisible()))
            {
                Debug.Log("DlgController->showTip needGold: " + needGold + "    ownItemNum: " + ownItemNum);
                Debug.Log("DlgController->showTip PlayerRole Gold: " + PlayerRole.singleton.Gold);

                // A tool the player can neither use from stock nor buy is not offered.
                if (ownItemNum == 0 && needGold > PlayerRole.singleton.Gold)
                {
                    return;
                }

                int tipNum = 0;
                if (type == (int)EnumItemType.ItemClear)
                    tipNum = this.showClearOneTipNum;
                else if (type == (int)EnumItemType.ItemChangeColor)
                    tipNum = this.showChangeColorTipNum;
                else if (type == (int)EnumItemType.ItemReSpawn)
                    tipNum = this.showReSpawnPositionTipNum;

                if (tipNum > 4)
                {
                    return;
                }

                int oneDayCount = 0;
                if (type == (int)EnumItemType.ItemClear)
                {
                    oneDayCount = PlayerPrefs.GetInt("showClearOneTipNum");
                    oneDayCount++;

                    PlayerPrefs.SetInt("showClearOneTipNum", oneDayCount);
                }
                else if (type == (int)EnumItemType.ItemChangeColor)
                {
                    oneDayCount = PlayerPrefs.GetInt("showChangeColorTipNum");
                    oneDayCount++;

                    PlayerPrefs.SetInt("showChangeColorTipNum", oneDayCount);
                }
                else if (type == (int)EnumItemType.ItemReSpawn)
                {
                    oneDayCount = PlayerPrefs.GetInt("showReSpawnPositionTipNum");
                    oneDayCount++;

                    PlayerPrefs.SetInt("showReSpawnPositionTipNum", oneDayCount);
                }
                Debug.Log("DlgController->showTip() oneDayCount:  " + oneDayCount);

                // The coroutine hides the group after 3 seconds; if something such as
                // ResetRightBottom hides it sooner, the coroutine still hides it again later.
                group.SetVisible(true);
                uiBehaviour.StartCoroutine(WaitForSecondStart3(group));
            }
        }

        /// <summary>
        /// Hides the given group after 3 seconds of scaled time.
        /// </summary>
        public IEnumerator WaitForSecondStart3(IXUIGroup group)
        {
            yield return new WaitForSeconds(3f);
            group.SetVisible(false);
        }

        /// <summary>
        /// Starts a fresh round of prices. Step-limit mode deletes the current level's keys so the
        /// getters fall back to 0. Classic mode writes 0 to its shared keys, including all three
        /// score-band ad bits. Any other mode keeps its stored counts, and temp items are cleared
        /// in every mode.
        /// </summary>
        public void ClearAllTempItemInfo()
        {
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_SetpLimit)
            {
                PlayerPrefs.DeleteKey("HasWatchItemAdLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel);
                PlayerPrefs.DeleteKey("ReSpawnCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel);
                PlayerPrefs.DeleteKey("ChangeColorCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel);
                PlayerPrefs.DeleteKey("ClearOneCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel);
                PlayerPrefs.DeleteKey("SwitchPosCountLevel" + GameMode.GameModeStepLimit.Singleton.CurrentLevel);
            }
            else if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
            {
                PlayerPrefs.SetInt("HasWatchItemAdThisPeriod", 0);
                PlayerPrefs.SetInt("ReSpawnCountClassic", 0);
                PlayerPrefs.SetInt("ChangeColorCountClassic", 0);
                PlayerPrefs.SetInt("ClearOneCountClassic", 0);
                PlayerPrefs.SetInt("SwitchPosCountClassic", 0);
            }
            ItemManager.singleton.ClearTempItems();
        }

        /// <summary>
        /// True when at least one tool costs more than the gold held and none of it is owned; temp
        /// items are not counted. The loop walks enum values by integer from ChangeColor to
        /// SwitchPosition, so any enum value lying between those two is checked as well.
        /// </summary>
        private bool HasCannotAffordItem()
        {
            uint totalGold = PlayerRole.singleton.Gold;
            for (int i = (int)EnumItemType.ItemChangeColor; i <= (int)EnumItemType.ItemSwitchPosition; i++)
            {
                if (CalculateReSpawnPrice((EnumItemType)i) > totalGold && !(ItemManager.singleton.GetItemInfo(i).number > 0))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Waits 0.4 seconds, the flight time of the effect, then grants one temp item of m_itemId.
        /// </summary>
        IEnumerator DelayRefreshItemNumber()
        {
            yield return new WaitForSeconds(0.4f);
            ItemManager.singleton.AddTempItemNumber(m_itemId, 1);
        }


        /// <summary>
        /// Tool chosen when the player accepted the ad offer; -1 until then.
        /// </summary>
        int m_itemId = -1;

        /// <summary>
        /// Shows a message and closes it after duration seconds. The previous close is cancelled
        /// first, so a newer message gets its full time: one shown 0.5 seconds into a one-second
        /// message closes at 1.5, not 1.
        /// </summary>
        private void ShowDlg(string content, float duration)
        {
            if (lastDelayCloseDlgCoroutine != null)
                uiBehaviour.StopCoroutine(lastDelayCloseDlgCoroutine);
            SetDlgContent(content);
            lastDelayCloseDlgCoroutine = uiBehaviour.StartCoroutine(DelayCloseDlg(duration));
        }

        /// <summary>
        /// Handle of the pending close, kept only so ShowDlg can stop it.
        /// </summary>
        UnityEngine.Coroutine lastDelayCloseDlgCoroutine = null;

        IEnumerator DelayCloseDlg(float duration)
        {
            yield return new WaitForSeconds(duration);
            SetDlgContent(null);
        }

        /// <summary>
        /// Null or empty text hides the message group; any other text shows it.
        /// </summary>
        void SetDlgContent(string content)
        {
            if (content == null || content == "")
                uiBehaviour.m_Group_Dlg.SetVisible(false);
            else
            {
                uiBehaviour.m_Group_Dlg.SetVisible(true);
                uiBehaviour.m_Label_Dlg.SetText(content);
            }
        }

        /// <summary>
        /// Price labels for the three tools; the respawn label is written separately.
        /// </summary>
        private void SetItemsPrice()
        {
                uiBehaviour.m_LabelChangeColorGoldNeed.SetText(CalculateReSpawnPrice(Common.EnumItemType.ItemChangeColor).ToString());
                uiBehaviour.m_LabelClearOneGoldNeed.SetText(CalculateReSpawnPrice(Common.EnumItemType.ItemClear).ToString());
                uiBehaviour.m_LabelSwitchPositionGoldNeed.SetText(CalculateReSpawnPrice(Common.EnumItemType.ItemSwitchPosition).ToString());
        }
        /// <summary>
        /// For each tool, shows the first that applies: the temp item count on a red badge, the
        /// owned count on a green badge, or the gold price when neither count is above 0.
        /// </summary>
        public void RefreshItemsNumber()
        {
            if (ItemManager.singleton.GetTempItemNumber((int)Common.EnumItemType.ItemChangeColor) > 0)
            {
                uiBehaviour.m_ItemChangeColorGoldNeed.SetVisible(false);
                uiBehaviour.m_ItemChangeColorNum.SetVisible(true);
                uiBehaviour.m_SpriteChangeColorNumBg.SetSprite("info_red");
                uiBehaviour.m_LabelChangeColorNum.SetText(ItemManager.singleton.GetTempItemNumber((int)Common.EnumItemType.ItemChangeColor).ToString());
            }
            else
            {
                if (ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemChangeColor).number <= 0)
                {
                    uiBehaviour.m_ItemChangeColorGoldNeed.SetVisible(true);
                    uiBehaviour.m_ItemChangeColorNum.SetVisible(false);
                }
                else
                {
                    uiBehaviour.m_ItemChangeColorGoldNeed.SetVisible(false);
                    uiBehaviour.m_ItemChangeColorNum.SetVisible(true);
                    uiBehaviour.m_SpriteChangeColorNumBg.SetSprite("info_green");
                    uiBehaviour.m_LabelChangeColorNum.SetText(ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemChangeColor).number.ToString());
                }
            }



            // Same priority for the clear-one tool.
            if (ItemManager.singleton.GetTempItemNumber((int)Common.EnumItemType.ItemClear) > 0)
            {
                uiBehaviour.m_ItemClearOneGoldNeed.SetVisible(false);
                uiBehaviour.m_ItemClearOneNum.SetVisible(true);
                uiBehaviour.m_SpriteDestroyNumBg.SetSprite("info_red");
                uiBehaviour.m_LabelClearOneNum.SetText(ItemManager.singleton.GetTempItemNumber((int)Common.EnumItemType.ItemClear).ToString());
            }
            else
            {
                if (ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemClear).number <= 0)
                {
                    uiBehaviour.m_ItemClearOneGoldNeed.SetVisible(true);
                    uiBehaviour.m_ItemClearOneNum.SetVisible(false);
                }
                else
                {
                    uiBehaviour.m_ItemClearOneGoldNeed.SetVisible(false);
                    uiBehaviour.m_ItemClearOneNum.SetVisible(true);
                    uiBehaviour.m_SpriteDestroyNumBg.SetSprite("info_green");
                    uiBehaviour.m_LabelClearOneNum.SetText(ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemClear).number.ToString());
                }
            }



            // Same priority for the switch tool.
            if (ItemManager.singleton.GetTempItemNumber((int)Common.EnumItemType.ItemSwitchPosition) > 0)
            {
                uiBehaviour.m_ItemSwitchPositionGoldNeed.SetVisible(false);
                uiBehaviour.m_ItemSwitchPositionNum.SetVisible(true);
                uiBehaviour.m_SpriteSwitchPositionNumBg.SetSprite("info_red");
                uiBehaviour.m_LabelSwitchPositionNum.SetText(ItemManager.singleton.GetTempItemNumber((int)Common.EnumItemType.ItemSwitchPosition).ToString());
            }
            else
            {
                if (ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemSwitchPosition).number <= 0)
                {
                    uiBehaviour.m_ItemSwitchPositionGoldNeed.SetVisible(true);
                    uiBehaviour.m_ItemSwitchPositionNum.SetVisible(false);
                }
                else
                {
                    uiBehaviour.m_ItemSwitchPositionGoldNeed.SetVisible(false);
                    uiBehaviour.m_ItemSwitchPositionNum.SetVisible(true);
                    uiBehaviour.m_SpriteSwitchPositionNumBg.SetSprite("info_green");
                    uiBehaviour.m_LabelSwitchPositionNum.SetText(ItemManager.singleton.GetItemInfo((int)Common.EnumItemType.ItemSwitchPosition).number.ToString());
                }
            }
        }

        /// <summary>
        /// Returns the lower-right area to idle: the items bar shows in step-limit and classic
        /// modes, every tool tip and the item mask hide, node highlights go off and prices are
        /// rewritten. The armed tool type is left unchanged.
        /// </summary>
        public void ResetRightBottom()
        {
            if (Singleton<GameLogicManager>.singleton.GameMode == EnumGameModeType.EnumGameMode_SetpLimit || Singleton<GameLogicManager>.singleton.GameMode == EnumGameModeType.EnumGameMode_Classic)
            {
                uiBehaviour.m_Items.SetVisible(true);
                SetDlgContent(null);
            }
            uiBehaviour.m_ItemMask.SetVisible(false);
            uiBehaviour.m_ItemSwitchPositionTip.SetVisible(false);
            uiBehaviour.m_ItemClearOneTip.SetVisible(false);
            uiBehaviour.m_ItemChangeColorTip.SetVisible(false);
            uiBehaviour.m_ItemReSpawnPositionTip.SetVisible(false);

            SetAllHexagonNodesSelected(false);
            SetItemsPrice();
        }

        /// <summary>
        /// Turns each scene node's selected marker on or off and records the choice; nodes whose
        /// marker is null are skipped.
        /// </summary>
        public void SetAllHexagonNodesSelected(bool bSelected)
        {
            m_bHasSetAllNodeSelected = bSelected;
            List<HexagonNode> listHexagonNode = SceneManager.singleton.GetAllHexagonNodes();

            for (int i = 0; i < listHexagonNode.Count; i++)
            {
                var go = listHexagonNode[i].hexagonItem.GameObjectSelected;
                if (null != go)
                {
                    go.SetActive(bSelected);
                }
            }
        }

        /// <summary>
        /// Same purchase path as a tap on the respawn button; the handler does not read its button
        /// argument.
        /// </summary>
        public void CallReSpawn()
        {
            OnButtonReSpawnClick(null);
        }

        //显示分值
        public void ShowAddScore(uint score, Vector3 worldPos)
        {
            if (uiBehaviour.m_Lbl_AddScore.CachedGameObject.activeSelf)
                uiBehaviour.m_Lbl_AddScore.CachedGameObject.SetActive(false);
            uiBehaviour.m_Lbl_AddScore.CachedGameObject.SetActive(true);
            uiBehaviour.m_Lbl_AddScore.SetText("+" + score);
            Vector3 pos = uiBehaviour.CachedTransform.InverseTransformPoint(worldPos);
            pos.z = uiBehaviour.m_Obj_AddScore.CachedTransform.localPosition.z;
            uiBehaviour.m_Location_AddScore.CachedGameObject.transform.localPosition = pos;
        }
        //播放Respawn的动画
        IEnumerator RespawnAnim()
        {
            // Each held piece tweens over 0.2 seconds to the Obj_ResEntry point, converted into
            // the board's local space, while shrinking to zero. After 0.4 seconds the respawn
            // label shows the raised price, a new group spawns, and respawn taps are accepted
            // again.
            Singleton<AudioManager>.singleton.Play("item_garbage_click");

            Vector3 worldPos = m_Obj_ResEntry.transform.position;
            Vector3 localPos = uiBehaviour.m_Base.CachedTransform.InverseTransformPoint(worldPos);

            foreach (var obj in HexagonSet.singleton.ListHexagon)
            {
                UIManager.singleton.BeginTweenPosition(obj.GameObjectCached, 0.2f, localPos);
                UIManager.singleton.BeginTweenScale(obj.GameObjectCached, 0.2f, Vector3.zero);
            }

            m_sAnim_ReSpawn.SetAnim("lajitong", false, 0);

            yield return new WaitForSeconds(0.4f);
            uiBehaviour.m_Label_GoldNeed.SetText(CalculateReSpawnPrice(Common.EnumItemType.ItemReSpawn).ToString());
            HexagonSet.singleton.Spawn(false);
            m_bRespawnEnable = true;
        }

        //设置道具/respawn特效显示
        public void SetllItemsEffectActive(bool bActive)
        {
            // Shows or hides the tool effects group together with the respawn glow, when Init
            // found it.
            uiBehaviour.m_ItemEffects.SetVisible(bActive);
            if (null != m_gameObectRespawnEffect)
            {
                m_gameObectRespawnEffect.SetActive(bActive);
            }
        }

        /// <summary>
        /// Plays the same Spine animation as a respawn purchase, but looping, until
        /// StopPlayGarbageAnimation resets it.
        /// </summary>
        public void LoopPlaybackGarbageAnimation()
        {
            m_sAnim_ReSpawn.SetAnim("lajitong", true, 0);
        }

        public void StopPlayGarbageAnimation()
        {
            m_sAnim_ReSpawn.ResetAnim();
        }

        /// <summary>
        /// Decides whether a tool may be armed, without paying for it. A temp item or an owned item
        /// allows it; otherwise gold must cover the price. When gold falls short, the ad offer from
        /// Update chooses between an ad dialog and a not-enough-gold message, and false is returned
        /// either way.
        /// </summary>
        bool CheckCanUseItem(int itemId)
        {
            int tempItemNum = ItemManager.singleton.GetTempItemNumber(itemId);
            if (tempItemNum > 0)
            {
                return true;
            }

            Item item = ItemManager.singleton.GetItemInfo(itemId);
            if (!(item.number > 0))
            {
                // Cast to int so a shortfall goes negative instead of wrapping the unsigned gold:
                // 120 gold against a 200 price gives -80.
                int goldLeftIfUseItem = (int)PlayerRole.singleton.Gold - (int)CalculateReSpawnPrice((EnumItemType)itemId);
                if (goldLeftIfUseItem < 0)
                {
                    if (m_isWatchItemAdEnabled)
                    {
                        // Accepting marks the ad as used for this level or score band and stores
                        // the tool before the ad plays, so OnWatchOverAddOneItemAd knows which
                        // item to grant.
                        DlgTip.singleton.ShowUIDlg(DlgTip.EnumDlgInitStyle.eDlgInit_Default, null, MultiLanguageMgr.GetText("AdForItem"), () =>
                         {
                             HasWatchItemAd = true;
                             m_itemId = itemId;
                             DlgTip.singleton.SetVisible(false);
                             AdManager.singleton.PlayAddOneItemAd();
                         });
                    }
                    else
                    {
                        ShowDlg(Client.Data.MultiLanguageMgr.GetText("NotEnoughGold"), 1f);
                    }
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Maps the current touch to a board cell. It succeeds only when the point falls on a hex
        /// cell whose three coordinates all lie within -3 to 3, then sets that cell as the tool
        /// target. A cell such as (4, -1) is rejected, though m_SelectCPos still takes it.
        /// </summary>
        bool SetSceneSelect()
        {
            Vector2 pos = UIManager.singleton.CurrentTouch.Pos;
            Vector3 point = UIManager.singleton.UICamera.ScreenToWorldPoint(pos);
            int x = 0;
            int y = 0;
            if (Hexagon.GetHexIndexByPos(new Vector2(point.x, point.y), out x, out y))
            {
                m_SelectCPos = new CVector3(x, y);
                if ((Mathf.Abs(m_SelectCPos.m_nX) > 3)
                    || Mathf.Abs(m_SelectCPos.m_nY) > 3
                    || Mathf.Abs(m_SelectCPos.m_nU) > 3)
                {
                    return false;
                }
                Singleton<SceneManager>.singleton.SetToolHexagonNode(m_SelectCPos);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Shows or hides the full-screen mask that catches tool target taps.
        /// </summary>
        public void SetFullMaskEnable(bool enable)
        {
            uiBehaviour.m_FullScreen_ItemUse.SetVisible(enable);
        }

        /// <summary>
        /// Price for any item, not only respawn, from its use count n: 100 * 2^(n-1) up to n = 3.
        /// So 0, 1, 2 and 3 uses cost 50, 100, 200 and 400, and every later use costs 400.
        /// ItemInvalid and unlisted types use a count of 0 and cost 50.
        /// </summary>
        public uint CalculateReSpawnPrice(Common.EnumItemType type)
        {
            int itemCount = 0;
            switch (type)
            {
                case EnumItemType.ItemInvalid:
                    break;
                case EnumItemType.ItemChangeColor:
                    itemCount = ChangeColorCount;
                    break;
                case EnumItemType.ItemClear:
                    itemCount = ClearOneCount;
                    break;
                case EnumItemType.ItemSwitchPosition:
                    itemCount = SwitchPosCount;
                    break;
                case EnumItemType.ItemReSpawn:
                    itemCount = ReSpawnCount;
                    break;
                default:
                    break;
            }

            // Math.Pow returns a double; for n = 0 it is 0.5, which becomes 50 after multiplying
            // by 100.
            if (itemCount <= 3)
            {
                return (uint)(100 * Math.Pow(2, itemCount - 1));
            }
            else
            {
                return 400;
            }
        }

        /// <summary>
        /// Set each frame in Update; CheckCanUseItem reads it to choose between the ad dialog and
        /// the gold message.
        /// </summary>
        private bool m_isWatchItemAdEnabled = false;

        /// <summary>
        /// Tracks whether Escape last opened the pause dialog; only the Escape handler changes it.
        /// </summary>
        bool m_hasShownDlgPause = false;

    }
}
