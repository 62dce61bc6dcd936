/*
 * Writes each message to Unity's console log as "[name] message", with the name given at
 * construction; Debug goes through Debug.Log, while Error and Fatal both go through
 * Debug.LogError, Fatal adding a FATAL marker.
 */
using UnityEngine;

namespace Utility.Export
{
    /// <summary>
    /// A named log writing through the engine's log file. Usable before XLog.Init.
    /// </summary>
    public class Logger : IXLog
    {
        private string m_strName;

        public static bool IsInEditor
        {
            get
            {
                return Application.isEditor;
            }
        }

        public Logger(string name)
        {
            m_strName = name;
        }

        public void Debug(string message)
        {
            UnityEngine.Debug.Log("[" + m_strName + "] " + message);
        }

        public void Error(string message)
        {
            UnityEngine.Debug.LogError("[" + m_strName + "] " + message);
        }

        public void Fatal(string message)
        {
            // For the name "Game" and the message "x", this writes "[Game] FATAL x".
            UnityEngine.Debug.LogError("[" + m_strName + "] FATAL " + message);
        }
    }
}
