/*
 * Loads every asset under Resources/Music once into a name-keyed clip table. It plays one looping
 * background track on a dedicated AudioSource and effects on a growing pool of extra sources, all
 * on one GameObject that survives scene loads. Mute and master volume both act through
 * AudioListener.volume, and the mute state is stored in UserOptions. Before Init, Play and
 * PlayMusic only log errors. Update has to be called each frame for FadeToBgMusic to move the
 * volume.
 */
using System.Collections.Generic;
using UnityEngine;

namespace norleTia.Audio
{
    class AudioManager : Common.Singleton<AudioManager>, IAudioManager
    {
        public void Init()
        {
            if (m_bHaveInited) return;
            m_bHaveInited = true;
            // Dictionary.Add throws if two assets share a name. Assets that are not AudioClips are
            // stored as null, and Play and PlayMusic then reject those names.
            List<Object> all = new List<Object>(Resources.LoadAll("Music"));
            foreach (Object obj in all)
            {
                m_dictionaryAudioClip.Add(obj.name, obj as AudioClip);
            }
            m_gameObjectCached = new GameObject("AudioManager");
            GameObject.DontDestroyOnLoad(m_gameObjectCached);
            m_curMusicAudioSource = m_gameObjectCached.AddComponent<AudioSource>();

            // This applies the stored mute to AudioListener and writes the same value back to
            // UserOptions.
            IsMuted = UserOptions.Singleton.MuteSound;
        }

        public float VolumeBgMusic
        {
            get { return m_fVolumeBgMusic; }
            set
            {
                m_fVolumeBgMusic = value;
                if (null != m_curMusicAudioSource)
                    m_curMusicAudioSource.volume = m_fVolumeBgMusic;
            }
        }

        /// <summary>
        /// The new value reaches only effects started afterwards, because Play copies it into a
        /// source when it begins.
        /// </summary>
        public float VolumeEffect
        {
            get { return m_fVolumeEffect; }
            set
            {
                m_fVolumeEffect = value;
            }
        }

        public float VolumeMain
        {
            get { return m_fVolumeMain; }

            set
            {
                m_fVolumeMain = value;
                // While muted the listener stays at 0, and the new master volume takes effect when
                // unmuted.
                AudioListener.volume = m_bIsMuted ? 0 : m_fVolumeMain;
            }
        }

        public bool IsMuted
        {
            get { return m_bIsMuted; }
            set
            {
                m_bIsMuted = value;
                AudioListener.volume = m_bIsMuted ? 0 : VolumeMain;
                UserOptions.Singleton.MuteSound = m_bIsMuted;
            }
        }

        public bool EnableEffect
        {
            get { return m_bEnableEffect; }
            set
            {
                m_bEnableEffect = value;
            }
        }

        public bool Enable
        {
            get { return m_bEnable; }
            set
            {
                m_bEnable = value;
            }
        }

        public void Play(string name)
        {
            if (!m_bEnable || !m_bEnableEffect)
                return;
            if (!m_dictionaryAudioClip.ContainsKey(name) || m_dictionaryAudioClip[name] == null)
            {
                Debug.LogError("Music/" + name + "is null");
                return;
            }
            AudioClip audioClip = m_dictionaryAudioClip[name];

            // An idle source is reused before a new one is added. The pool grows to the largest
            // number of effects played at once and never shrinks.
            for (int i = 0; i < m_curAudioSources.Count; i++)
            {
                if (!m_curAudioSources[i].isPlaying)
                {
                    m_curAudioSources[i].clip = audioClip;
                    m_curAudioSources[i].volume = m_fVolumeEffect;
                    m_curAudioSources[i].Play();
                    return;
                }
            }
            AudioSource audio = m_gameObjectCached.AddComponent<AudioSource>();
            audio.clip = audioClip;
            audio.volume = m_fVolumeEffect;
            audio.Play();

            m_curAudioSources.Add(audio);
        }

        /// <summary>
        /// 背景音乐
        /// </summary>
        public void PlayMusic(string strAudio)
        {
            if (null == m_curMusicAudioSource)
            {
                m_log.Error("null == m_curMusicAudioSource");
                return;
            }
            // The name is recorded even when playback is disabled. A later request for the same
            // track therefore returns here without starting it.
            if (strAudio == m_strCurMusicFile) return;

            if (!m_dictionaryAudioClip.ContainsKey(strAudio) || m_dictionaryAudioClip[strAudio] == null)
            {
                Debug.LogError("Music/" + strAudio + "is null");
                return;
            }
            AudioClip audioClip = m_dictionaryAudioClip[strAudio];
            m_strCurMusicFile = strAudio;
            m_curMusicAudioSource.clip = audioClip;
            m_curMusicAudioSource.loop = true;
            m_curMusicAudioSource.volume = m_fVolumeBgMusic;
            if (m_bEnableMusic && m_bEnable)
            {
                m_curMusicAudioSource.Play();
            }
        }

        public void FadeToBgMusic(float goal, float speed = 2.0f)
        {
            // 先检测是否需要做任何事
            float diff = goal - VolumeBgMusic;
            // Stores the fade target and direction for Update to apply; it does nothing when
            // already at the goal.
            if (0 == diff) return;

            m_bNeedFadeTo = true;
            m_fFadeToGoal = goal;
            m_fFadeToSpeed = speed;
            m_bAdd = diff > 0;
        }

        public void Update()
        {
            if (m_bNeedFadeTo) UpdateFadeTo();
        }

        private void UpdateFadeTo()
        {
            // The goal check runs before each step, so the volume can pass the goal for one frame
            // before being set to it. For example, fading 0.5 to 0.3 at speed 2 with 0.016 s
            // frames reaches 0.276 after seven steps, then snaps to 0.3.
            if ((VolumeBgMusic >= m_fFadeToGoal && m_bAdd) || (VolumeBgMusic <= m_fFadeToGoal && !m_bAdd))
            {
                // 到达goal
                VolumeBgMusic = m_fFadeToGoal;
                m_bNeedFadeTo = false;
                return;
            }

            // Unscaled time keeps fades moving while the game is paused via timeScale.
            float speed = (m_bAdd ? m_fFadeToSpeed : -m_fFadeToSpeed) * Time.unscaledDeltaTime;
            VolumeBgMusic += speed;
        }


        GameObject m_gameObjectCached = null;
        AudioSource m_curMusicAudioSource = null;
        List<AudioSource> m_curAudioSources = new List<AudioSource>();
        Dictionary<string, AudioClip> m_dictionaryAudioClip = new Dictionary<string, AudioClip>();
        string m_strCurMusicFile = string.Empty;

        float m_fVolumeBgMusic = 0.5f;
        float m_fVolumeEffect = 0.5f;
        float m_fVolumeMain = 1.0f;

        bool m_bIsMuted = false;
        bool m_bEnableMusic = true;
        bool m_bEnableEffect = true;
        bool m_bEnable = true;
        bool m_bNeedFadeTo = false;
        bool m_bAdd = false;
        float m_fFadeToGoal = 0.3f;
        float m_fFadeToSpeed = 10.0f;
        bool m_bHaveInited = false;
        Utility.Export.IXLog m_log = XLog.GetLog<AudioManager>();
    }
}
