// The stand-in's own entry for the host (player and tests), outside Unity's API: folders,
// frame stepping, focus, quit and input.
using System;
using System.IO;

namespace UnityEngine.StandIn
{
    public static class Engine
    {
        static string s_strDataPath = Path.Combine(Directory.GetCurrentDirectory(), "data");
        static string s_strResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        static bool s_bQuitSent;

        // Application.persistentDataPath; also holds playerprefs.txt and player.log.
        public static string DataPath
        {
            get { return s_strDataPath; }
            set { s_strDataPath = Path.GetFullPath(value); }
        }

        // The root folder of Resources.Load.
        public static string ResourcesPath
        {
            get { return s_strResourcesPath; }
            set { s_strResourcesPath = Path.GetFullPath(value); }
        }

        // Application.systemLanguage.
        public static SystemLanguage SystemLanguage { get; set; } = SystemLanguage.English;

        // Set by Application.Quit() or Quit(); the host should stop running frames.
        public static bool QuitRequested { get; internal set; }

        // One frame of 1/30 s: Start, FixedUpdate, Update, coroutines, LateUpdate, end of frame,
        // deferred destroys. After Application.Quit, OnApplicationQuit is sent at its end.
        public static void RunFrame()
        {
            Lifecycle.RunFrame();
            if (QuitRequested)
            {
                Quit();
            }
        }

        public static void RunFrames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                RunFrame();
            }
        }

        // OnApplicationFocus(bool) to every script on live objects.
        public static void SendFocus(bool focus)
        {
            Lifecycle.SendToAll("OnApplicationFocus", focus);
        }

        // OnApplicationQuit to every script on live objects (once) and QuitRequested.
        public static void Quit()
        {
            QuitRequested = true;
            if (!s_bQuitSent)
            {
                s_bQuitSent = true;
                Lifecycle.SendToAll("OnApplicationQuit");
            }
        }

        // Input.mousePosition, in screen pixels.
        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        // The key is down during the next frame only.
        public static void KeyDown(KeyCode key)
        {
            Input.PressKey(key);
        }
    }
}
