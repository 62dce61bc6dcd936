/*
 * Keeps a few play statistics in PlayerPrefs and forwards analytics calls to PluginToolWrapper.
 * Init loads the stored totals and, on the first day, raises the start count and writes it at
 * once. Callers change the public counters, and OnQuit writes the play time and both counters
 * back. Init must run before OnQuit, because OnQuit adds this run's time to the total that Init
 * loaded.
 */
using UnityEngine;
using System.Collections.Generic;
using Common;
using norleTia;
using norleTia.Platform;

class StatisticEvent : Singleton<StatisticEvent>
{
    public void Init()
    {
        m_lastPlayTotalTime = PlayerPrefs.GetFloat("TotalPlayTime", 0);
        m_nFirstDayStartGameCount = PlayerPrefs.GetInt("FirstDayStartGameCount", 0);
        if (UserOptions.Singleton.IsFirstDay)
        {
            // The pre-increment stores the new count, e.g. a stored 2 becomes 3 in both the field
            // and PlayerPrefs.
            PlayerPrefs.SetInt("FirstDayStartGameCount", ++m_nFirstDayStartGameCount);
        }
        m_nBuyStaminaCount      = PlayerPrefs.GetInt("BuyStaminaCount", 0);
        m_nClickShareCount      = PlayerPrefs.GetInt("ClickShareCount", 0);
    }

    public void OnQuit()
    {
        // Time.time counts seconds since the app started, so a stored 100 plus 30 seconds of this
        // run saves 130.
        PlayerPrefs.SetFloat("TotalPlayTime", m_lastPlayTotalTime + Time.time);
        PlayerPrefs.SetInt("BuyStaminaCount", m_nBuyStaminaCount);
        PlayerPrefs.SetInt("ClickShareCount", m_nClickShareCount);
    }

    public void Event(string eventId, Dictionary<string, string> attributes = null, int value = -1)
    {
        // -1 means there is no numeric value. Without a value, null attributes select the id-only
        // overload; with a value, the attributes are passed even when they are null.
        if (value == -1)
        {
            if (attributes == null)
            {
                Singleton<PluginToolWrapper>.singleton.UmengEvent(eventId);
            }
            else
            {
                Singleton<PluginToolWrapper>.singleton.UmengEvent(eventId, attributes);
            }
        }
        else
        {
            Singleton<PluginToolWrapper>.singleton.UmengEvent(eventId, attributes, value);
        }
    }

    public void EventStart(string eventId)
    {
        Singleton<PluginToolWrapper>.singleton.UmengEventBegin(eventId);
    }

    public void EventEnd(string eventId)
    {
        Singleton<PluginToolWrapper>.singleton.UmengEventEnd(eventId);
    }

    public void StartLevel(string level)
    {
        Singleton<PluginToolWrapper>.singleton.UmengStartLevel(level);
    }

    public void FinishLevel(string level)
    {
        Singleton<PluginToolWrapper>.singleton.UmengFinishLevel(level);
    }

    public void FailLevel(string level)
    {
        Singleton<PluginToolWrapper>.singleton.UmengFailLevel(level);
    }

    public void BuyItem(string item, int amount, double price)
    {
         Singleton<PluginToolWrapper>.singleton.UmengBuy(item, amount, price); 
    }

    public void UseItem(string item, int amount, double price)
    {
        Singleton<PluginToolWrapper>.singleton.UmengUse(item, amount, price);
    }

    public float TotalPlayTime
    {
        get
        {
            // The same sum that OnQuit saves, read live.
            return m_lastPlayTotalTime + Time.time;
        }
    }

    private float m_lastPlayTotalTime = 0;
    public int m_nFirstDayStartGameCount = 0;
    public int m_nBuyStaminaCount = 0;
    public int m_nClickShareCount = 0;
}
