/*
 * Collects per-round statistics for the classic mode and sends them as two analytics events
 * through the plugin wrapper. Every setter checks the game mode on GameLogicManager and ignores
 * writes unless the classic mode is current, so counters keep their old values during other modes.
 * SendToUmeng packs the counters into string dictionaries and sends them, then calls Reset. Reset
 * writes the fields directly, so it clears them in any mode.
 */
using Common;
using System.Collections.Generic;
using Client.Logic;
using norleTia.Platform;

namespace Client.Platform
{
class UmengRecord : global::Common.Singleton<UmengRecord>
{
    /// <summary>
    /// 查看移动距离
    /// </summary>
    public uint Step {
        get {
            // Reads are not gated by mode, so values from the last classic round stay readable in
            // other modes.
            return m_unStep;
        }
        set {
            // A write outside the classic mode is dropped silently, so a += made during another
            // mode leaves the count unchanged.
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic) 
                m_unStep = value;
        }
    }
    /// <summary>
    /// 查看分数
    /// </summary>
    public uint Score {
        get {
            return m_unScore;
        }
        set{
            // Score is collected here but left out of both events sent below.
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unScore = value;
        }
    }
    /// <summary>
    /// 查看3合1
    /// </summary>
    public uint ThreeMergeOne{
        get {
            return m_unThreeMergeOne;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unThreeMergeOne = value;
        }
    }
    /// <summary>
    /// 查看4合1
    /// </summary>
    public uint FourMergeOne{
        get {
            return m_unFourMergeOne;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unFourMergeOne = value;
        }
    }
    /// <summary>
    /// 查看5合1
    /// </summary>
    public uint FiveMergeOne{
        get {
            return m_unFiveMergeOne;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unFiveMergeOne = value;
        }
    }
    /// <summary>
    /// 查看6合1
    /// </summary>
    public uint SixMergeOne{
        get {
            return m_unSixMergeOne;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unSixMergeOne = value;
        }
    }
    /// <summary>
    /// 查看7合1以上
    /// </summary>
    public uint SevenMoreMergeOne{
        get {
            return m_unSevenMoreMergeOne;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unSevenMoreMergeOne = value;
        }
    }
    /// <summary>
    /// 查看3格合并
    /// </summary>
    public uint ThreeStarMerge{
        get {
            return m_unThreeStarMerge;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unThreeStarMerge = value;
        }
    }
    /// <summary>
    /// 查看4格合并
    /// </summary>
    public uint FourStarMerge{
        get {
            return m_unFourStarMerge;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unFourStarMerge = value;
        }
    }
    /// <summary>
    /// 查看5格合并或以上
    /// </summary>
    public uint FiveStarMoreMerge{
        get {
            return m_unFiveStarMoreMerge;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unFiveStarMoreMerge = value;
        }
    }
    /// <summary>
    /// 2次连续合并
    /// </summary>
    public uint ContinuousMergeTwice{
        get {
            return m_unContinuousMergeTwice;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unContinuousMergeTwice = value;
        }
    }
    /// <summary>
    /// 3次连续合并
    /// </summary>
    public uint ContinuousMergeThrice{
        get {
            return m_unContinuousMergeThrice;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unContinuousMergeThrice = value;
        }
    }
    /// <summary>
    /// 4次或以上连续合并
    /// </summary>
    public uint ContinuousMergeQuarticMore{
        get {
            return m_unContinuousMergeQuarticMore;
        }
        set{
            if (Singleton<GameLogicManager>.singleton.GameMode == Common.EnumGameModeType.EnumGameMode_Classic)
                m_unContinuousMergeQuarticMore = value;
        }
    }
    public void Reset(){
        m_unStep = 0;
        m_unScore = 0;
        m_unThreeMergeOne = 0;
        m_unFourMergeOne = 0;
        m_unFiveMergeOne = 0;
        m_unSixMergeOne = 0;
        m_unSevenMoreMergeOne = 0;
        m_unThreeStarMerge = 0; 
        m_unFourStarMerge = 0;
        m_unFiveStarMoreMerge = 0; 
        m_unContinuousMergeTwice = 0;
        m_unContinuousMergeThrice = 0;  
        m_unContinuousMergeQuarticMore = 0; 
    }
    public void SendToUmeng(){
        // The first event carries the move count and the merge-size counts from three up to seven
        // or more.
        Dictionary<string, string> dic1 = new Dictionary<string, string>();
            // Values go out as decimal strings, since the event call takes a string-to-string
            // dictionary.
            dic1.Add("Step", this.Step.ToString());
			dic1.Add("ThreeMergeOne", this.ThreeMergeOne.ToString());
			dic1.Add("FourMergeOne", this.FourMergeOne.ToString());
			dic1.Add("FiveMergeOne", this.FiveMergeOne.ToString());
			dic1.Add("SixMergeOne", this.SixMergeOne.ToString());
			dic1.Add("SevenMoreMergeOne", this.SevenMoreMergeOne.ToString());
            // Both events are sent before Reset; an exception from the first send would skip the
            // second send and the reset.
            Singleton<PluginToolWrapper>.singleton.UmengEvent("TotalInSingle", dic1);

            // The second event carries the star-merge counts and the consecutive-merge counts.
            Dictionary<string, string> dic2 = new Dictionary<string, string>();
            dic2.Add("ThreeStarMerge", this.ThreeStarMerge.ToString());
            dic2.Add("FourStarMerge", this.FourStarMerge.ToString());
            // The key sent here is FiveMoreMerge, so readers of the event see that name rather
            // than the property's.
            dic2.Add("FiveMoreMerge", this.FiveStarMoreMerge.ToString());
            dic2.Add("ContinuousMergeTwice", this.ContinuousMergeTwice.ToString());
            dic2.Add("ContinuousMergeThrice", this.ContinuousMergeThrice.ToString());
            dic2.Add("ContinuousMergeQuarticMore", this.ContinuousMergeQuarticMore.ToString());
            Singleton<PluginToolWrapper>.singleton.UmengEvent("TotalInSingle2", dic2);
            // Resetting after sending means each event holds only what was counted since the
            // previous send.
            Reset();
    }

    #region 变量
    /// <summary>
    /// Backing fields, written by the setters only in the classic mode and by Reset in any mode.
    /// </summary>
    private uint m_unStep = 0;
    private uint m_unScore = 0;
    private uint m_unThreeMergeOne = 0; 
    private uint m_unFourMergeOne = 0;
    private uint m_unFiveMergeOne = 0; 
    private uint m_unSixMergeOne = 0;
    private uint m_unSevenMoreMergeOne = 0; 
    private uint m_unThreeStarMerge = 0; 
    private uint m_unFourStarMerge = 0;
    private uint m_unFiveStarMoreMerge = 0; 
    private uint m_unContinuousMergeTwice = 0;
    private uint m_unContinuousMergeThrice = 0; 
    private uint m_unContinuousMergeQuarticMore = 0; 
    #endregion
}
}
