/*
 * Bridges Unity's engine callbacks to the game's singletons. This component registers itself as
 * the static instance, keeps its parent alive across scene loads, finds four pool roots under that
 * parent and then hands each lifecycle step to ClientMain. Start sets up the UI manager before
 * ClientMain starts, and the input messages received here are forwarded to InputManager. Focus
 * loss saves data and records the mute state, which a later focus regain or quit puts back.
 */
using System;
using UnityEngine;
using Common;
using Client.UI.UICommon;
using Client.UI;
using norleTia.Audio;
using norleTia.Platform;
using Utility.Export;

public class UnityGameEntry : MonoBehaviour
{
    /// <summary>
    /// This is set in Awake and never cleared in this class, so Instance returns null before Awake
    /// and the most recent Awake's component afterwards.
    /// </summary>
    static UnityGameEntry s_instance = null;


	private Utility.Export.IXLog m_log = XLog.GetLog<UnityGameEntry>();

    public static UnityGameEntry Instance
    {
        get
        {
            return s_instance;
        }
    }
    public Transform m_objUIRoot = null;
    Transform m_transMapHexagonRoot = null;	// 6边形地图Transform

	public Transform MapHexagonRoot { 
		get
		{
			return m_transMapHexagonRoot;
		}
	}

    Transform m_transformCached = null;
    Transform m_transMergeTipsRoot = null;	// 连消tips的Transform  

	public Transform MergeTipsRoot { 
		get
		{
			return m_transMergeTipsRoot;
		}
	}

    Transform m_transHexagonGizmoRoot = null;
    Transform m_transEffectRoot = null;

	public Transform HexagonGizmoRoot { 
		get
		{
            return m_transHexagonGizmoRoot;
		}
	}

	public Transform EffectRoot { 
		get
		{
            return m_transEffectRoot;
		}
	}

    /// <summary>
    /// Setting this to true makes OnApplicationQuit skip ClientMain.singleton.Exit().
    /// </summary>
    bool m_bNeedReset = false;

    public bool NeedReset{
        get
        {
            return m_bNeedReset;
        }
        set
        {
            m_bNeedReset = value;
        }
    }


    void Awake()
    {
        Application.targetFrameRate = 30;
        s_instance = this;
        m_transformCached = transform;

        // Marking the parent rather than this object keeps the whole parent hierarchy alive across
        // scene loads, including the Pools children found below.
        if (null != transform.parent)
            GameObject.DontDestroyOnLoad(transform.parent.gameObject);

        // Without a parent, none of the four roots is searched, so all four stay null and each
        // logs its error below. The same checks also catch a parent that lacks any of the Pools
        // children.
        if ( null != m_transformCached.parent )
        {
            m_transMapHexagonRoot = m_transformCached.parent.Find("Pools/MapHexagon");
            m_transMergeTipsRoot = m_transformCached.parent.Find("Pools/MergeTipsSet");
            m_transHexagonGizmoRoot = m_transformCached.parent.Find("Pools/HexagonGizmo");
            m_transEffectRoot = m_transformCached.parent.Find("Pools/Effect");
        }

        if( null == m_transMapHexagonRoot )
        {
			m_log.Error("null == m_transMapHexagonRoot");
        }
        if (null == m_transMergeTipsRoot)
        {
			m_log.Error("null == m_transMergeTipsRoot");
        }
        if (null == m_transHexagonGizmoRoot)
        {
			m_log.Error("null == m_transHexagonGizmoRoot");
        }
        if (null == m_transEffectRoot)
        {
			m_log.Error("null == m_transEffectRoot");
        }

        // ClientMain.Awake is called only after the pool roots are resolved, so by then they can
        // be read through the properties.
        ClientMain.singleton.Awake();        
    }

 
    // Use this for initialization
    void Start ()
    {
        // m_objUIRoot is never assigned in this class. When it is null, UIManager is not
        // initialized here, but ClientMain.Start still runs.
        if( null != m_objUIRoot)
        {
            // The component is fetched by its type name and cast with as, so a missing or
            // mismatched component passes null into UIManager.Init.
            IXUITool uiTool = m_objUIRoot.GetComponent("XUITool") as IXUITool;
            UIManager.singleton.Init(uiTool, m_objUIRoot);
        }

        ClientMain.singleton.Start();
        if (norleTia.UserOptions.Singleton.IsFirstStartGame)
        {
            PluginToolWrapper.singleton.UmengEvent("FirstStart");
            PluginToolWrapper.singleton.EventStream_Level_played(2, "firststart");
            StatisticEvent.singleton.Event("CountQuarenoRunImage", null, -1);
        }
	}

	// Update is called once per frame
	void Update () 
	{
        ClientMain.singleton.Update();
    }
    void FixedUpdate()
    {
        ClientMain.singleton.FixedUpdate();
    }

    void OnLevelWasLoaded(int level)//关卡切换
    {
        ClientMain.singleton.OnLevelWasLoaded(level);
    }

    void OnPress(bool bPressed)
    {
        InputManager.singleton.OnPress(bPressed);
    }

    void OnClick()
    {
        InputManager.singleton.OnClick();
    }

    void OnDoubleClick()
    {


       // Unlike the other forwarded input messages, the double-click result is kept, stored as
       // UIManager's IsEventProcessed flag.
       UIManager.singleton.IsEventProcessed = InputManager.singleton.OnDoubleClick();
    }

    void OnDrag(Vector2 delta)
    {
        InputManager.singleton.OnDrag(delta);
    }

    void OnDrop(GameObject obj)
    {
        // Drops onto objects without an XUIObjectBase component are ignored.
        XUIObjectBase inputWrapper = obj.GetComponent<XUIObjectBase>();
        if( null != inputWrapper )
        {
            InputManager.singleton.OnDrop(inputWrapper);
        }
    }

    void OnTooltip(bool bShow)
    {
        InputManager.singleton.OnTooltip(bShow);
    }    

    /// <summary>
    /// Holds the mute state captured on focus loss, and restores it on regain or quit.
    /// </summary>
    bool m_bRecordAudioMuted = false;
    bool m_isFocus = true;
    void OnApplicationQuit()
    {
        // When quitting while unfocused, the mute state recorded at focus loss is restored first.
        if(!m_isFocus)
            AudioManager.singleton.IsMuted = m_bRecordAudioMuted;

		try
        {
            if( !NeedReset )
            {
		        ClientMain.singleton.Exit();
            }
            
            // Outside the editor, the process is killed right after the client exit. An exception
            // from either step is logged, and XLog.Close still runs.
            if(!UnityEngine.Application.isEditor)
            {
                System.Diagnostics.Process.GetCurrentProcess().Kill();
            }
        }
        catch(Exception e)
        {
			XLog.Log.Error(e.ToString());
        }

		XLog.Close();
    }

    void OnApplicationFocus(bool isFocus)
    {
        // The previous focus is kept before m_isFocus is overwritten, so the regain branch can
        // tell whether a loss came first. m_isFocus is updated even if the steps below throw.
        bool bWasFocused = m_isFocus;
        m_isFocus = isFocus;

        try
        {

            if (!isFocus)
            {
                // Data is saved before the mute state is recorded, so if SaveData throws,
                // m_bRecordAudioMuted keeps its earlier value.
                ClientMain.singleton.SaveData();
                m_bRecordAudioMuted = AudioManager.singleton.IsMuted;
            }
            else if (!bWasFocused)
            {
                // On regaining focus, the mute state recorded at the last focus loss is reapplied;
                // a regain with no loss before it (as at start-up) keeps the saved choice.
                AudioManager.singleton.IsMuted = m_bRecordAudioMuted;
            }
        }
        catch (Exception e)
        {
            XLog.Log.Error(e.ToString());
        }
    }
}
