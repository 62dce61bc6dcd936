/*
 * Tracks the player's stamina, capped at ten points, and refills it one point per six minutes of
 * wall-clock time. Init restores the saved count and last recovery time from the user options and
 * credits every full interval that passed while the game was closed. Update then counts down to
 * the next point each frame and keeps the TimeLeft text current. ReduseEnergy starts the
 * countdown, and reaching the cap through Update or AddEnergy stops it and shows the full-stamina
 * text instead of a time. The class also raises gold and hides share buttons on two result
 * dialogs.
 */
using Client.Data;
using Client.UI;
using Client.UI.UICommon;
using Common;
using System;
using Utility.Export;

namespace Client.Logic
{
    /// <summary>
    /// 体力管理器
    /// </summary>
    public class EnergyManager : Singleton<EnergyManager>
    {
        private const uint m_unMaxEnergy = 10;//10点体力
        public uint MaxEnergy { get { return m_unMaxEnergy; } }

        /// <summary>
        /// 当前体力
        /// </summary>
        public uint CurrentEnergy
        {
            get
            {
                if (m_unCurrentEnergy < 0)
                    return 0;
                else if (m_unCurrentEnergy > MaxEnergy)
                    return MaxEnergy;
                return m_unCurrentEnergy;
            }
            set
            {
                // Values above the cap are stored as the cap, so 9 += 3 stores 10.
                if (value > MaxEnergy)
                    m_unCurrentEnergy = MaxEnergy;
                else if (value < 0)
                    m_unCurrentEnergy = 0;
                else
                    m_unCurrentEnergy = value;
            }
        }
      

        /// <summary>
        /// TimeSpan(0,6,0) is hours, minutes, seconds: six minutes per recovered point.
        /// </summary>
        TimeSpan m_RecoverSpan = new TimeSpan(0,6,0);//体力恢复时间间隔
        public string TimeLeft { get { return m_strTimeLeft; } }

        DateTime m_CurrentTime = DateTime.Now;//当前时间
        public DateTime LastRecordTime { get { return m_LastRecordTime; } }
        /// <summary>
        /// Start of the interval being counted down; Update and ReduseEnergy move it to the current
        /// time.
        /// </summary>
        DateTime m_LastRecordTime = DateTime.Now;//最后时间
        

        uint m_unCurrentEnergy = 10;//当前体力       
        /// <summary>
        /// True while a recovery countdown is running, false once stamina is full.
        /// </summary>
        bool m_bAddTime = false;//是否需要增加时间 

        TimeSpan m_NeedRecoverTime;//恢复时间

        string m_strTimeLeft = null;

        /// <summary>
        /// Localized label that replaces the countdown while stamina is full.
        /// </summary>
        string m_strFullEnengy = MultiLanguageMgr.GetText(1013);

        IXLog m_log = XLog.GetLog<EnergyManager>();
        /// <summary>
        /// 初始化体力
        /// </summary>
        public void Init()
        {
            //从配置文件获取
            m_unCurrentEnergy = norleTia.UserOptions.Singleton.EnergyCount;
            m_LastRecordTime = norleTia.UserOptions.Singleton.LastRecordTime;
            m_CurrentTime = DateTime.Now;
            // At the cap no countdown runs, however much time has passed.
            if (m_unCurrentEnergy == MaxEnergy)
            {
                m_bAddTime = false;
                m_strTimeLeft = m_strFullEnengy;
            }
            else
            {
                TimeSpan span = m_CurrentTime - m_LastRecordTime;
                // A saved time later than now puts the next point six minutes after that saved
                // time, so the countdown can show more than six minutes.
                if (span.TotalSeconds < 0)
                {
                    m_bAddTime = true;
                    m_NeedRecoverTime = m_LastRecordTime.Add(m_RecoverSpan) - m_CurrentTime;
                    m_strTimeLeft = FormatTimeShow(m_NeedRecoverTime); 
                }
                else
                {
                    // The comparison is strict. With exactly 6 minutes elapsed the loop credits
                    // nothing and leaves a zero countdown, which Update then pays out. Stamina
                    // that reaches the cap ends the loop with the full text.
                    while (span.CompareTo(m_RecoverSpan) > 0 || CurrentEnergy == MaxEnergy)
                    {
                        // Example: 7 points and 14 minutes since the record. One pass gives 8 with
                        // 8 minutes left, a second gives 9 with 2 left, and the countdown below
                        // becomes 6 - 2 = 4 minutes.
                        if (CurrentEnergy < MaxEnergy)
                        {
                            CurrentEnergy++;                            
                            // Moving the record forward one interval per credited point keeps
                            // Update's countdown aligned with the time actually left.
                            m_LastRecordTime = m_LastRecordTime.Add(m_RecoverSpan);
                            span = span.Subtract(m_RecoverSpan);
                        }
                        else
                        {
                            m_bAddTime = false;
                            m_strTimeLeft = m_strFullEnengy;
                            return;
                        }
                    }

                    m_bAddTime = true;
                    // The leftover elapsed time, always under one interval here, is subtracted
                    // from one interval to give the wait for the next point.
                    m_NeedRecoverTime = m_RecoverSpan - span;
                    m_strTimeLeft = FormatTimeShow(m_NeedRecoverTime); 
                }                
            }  
        }

        void showClassicTip()
        {
            // The tip appears on the start dialog only when a gain leaves one or two points.
            if (CurrentEnergy > 0 && CurrentEnergy <= 2)
            {
                DlgBase<DlgStart, DlgStartBehaviour>.singleton.ShowClassicModeTip();
            }
        }

        /// <summary>
        /// 体力更新计时
        /// </summary>
        public void Update()
        {
            if (m_bAddTime)
            {
                m_CurrentTime = DateTime.Now;
                // The wait is recomputed from the stored record time each frame rather than
                // decremented, so it follows the wall clock.
                m_NeedRecoverTime = m_LastRecordTime.Add(m_RecoverSpan) - m_CurrentTime;
                // Rebuilding from hours, minutes and seconds drops the fractional part, so the
                // text shows whole seconds.
                TimeSpan span = new TimeSpan(m_NeedRecoverTime.Hours, m_NeedRecoverTime.Minutes, m_NeedRecoverTime.Seconds);
                m_strTimeLeft = FormatTimeShow(span);

                if ((int)m_NeedRecoverTime.TotalSeconds <= 0)
                {
                    CurrentEnergy++;
                    showClassicTip();
                    // The next interval starts from now, not from the end of the previous one.
                    m_LastRecordTime = DateTime.Now;

                    if (CurrentEnergy == MaxEnergy)
                    {
                        m_bAddTime = false;
                        m_strTimeLeft = m_strFullEnengy;
                    }                    
                }
            }
        }

        /// <summary>
        /// 增加体力点
        /// </summary>
        /// <param name="num">增加体力数量</param>
        public bool AddEnergy(uint num = 1)
        {
            if (CurrentEnergy == MaxEnergy)
                return false;
            // The setter clamps, so adding more than the missing points is allowed; the result is
            // true whenever stamina was below the cap.
            CurrentEnergy += num;

            showClassicTip();

            if (CurrentEnergy == MaxEnergy)
            {
                m_bAddTime = false;
                m_strTimeLeft = m_strFullEnengy;
            }
            return true;
        }
        /// <summary>
        /// 增加金币点
        /// </summary>
        /// <param name="num">增加数量</param>
        public bool AddCoin(uint num = 1)
        {
            Singleton<GameMain.PlayerRole>.singleton.Gold += num;
            return true;
        }

        public void HideShare()
        {
            // Share buttons are hidden only on dialogs that are currently visible.
            if (DlgBase<DlgGameOver, DlgGameOverBehaviour>.singleton.IsVisible())
            {
                DlgBase<DlgGameOver, DlgGameOverBehaviour>.singleton.uiBehaviour.m_Button_Share.SetVisible(false);
                DlgBase<DlgGameOver, DlgGameOverBehaviour>.singleton.uiBehaviour.m_Button_Share2.SetVisible(false);
            }

            if (DlgBase<DlgStepLimitVictory, DlgStepLimitVictoryBehaviour>.singleton.IsVisible())
            {
                DlgBase<DlgStepLimitVictory, DlgStepLimitVictoryBehaviour>.singleton.uiBehaviour.m_Button_Share.SetVisible(false);
                DlgBase<DlgStepLimitVictory, DlgStepLimitVictoryBehaviour>.singleton.uiBehaviour.m_Button_Share2.SetVisible(false);
            }
        }

        /// <summary>
        /// 消耗体力点
        /// </summary>
        /// <param name="num">消耗体力数量</param>
        public bool ReduseEnergy(uint num = 1)
        {
            // The uint difference is read as int, so taking 3 from 2 wraps and reads as -1, which
            // refuses the spend without changing anything.
            int iLeft = (int)(m_unCurrentEnergy - num);

            if (iLeft < 0)
            {
                return false;
            }
            else
            {
                // Leaving the cap starts a fresh six-minute countdown from now, since no timer ran
                // while stamina was full.
                if (CurrentEnergy == MaxEnergy)
                {
                    m_LastRecordTime = DateTime.Now;
                    m_NeedRecoverTime = m_RecoverSpan;
                    m_strTimeLeft = FormatTimeShow(m_NeedRecoverTime);
                }

                CurrentEnergy -= num;
                m_bAddTime = true;

                return true;
            }
        }

        string FormatTimeShow(TimeSpan span)
        {
            string str = span.ToString();
            // Under an hour the text is mm:ss, such as 04:05 for four minutes five seconds;
            // otherwise the standard TimeSpan text with hours is kept.
            if (span.Hours == 0)
                str=string.Format("{0:00}:{1:00}", span.Minutes, span.Seconds); 
            return str;
        }
    }
}
