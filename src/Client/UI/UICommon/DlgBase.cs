using UnityEngine;
using UnityAssetEx.Export;

namespace Client.UI.UICommon
{
    /// <summary>
    /// A dialog: a plain singleton that owns its view. The view is loaded from "UI/" + fileName
    /// on first use, then the behaviour binds its widgets and the dialog runs Init and
    /// RegisterEvent once. The view starts hidden.
    /// </summary>
    public abstract class DlgBase<TDlg, TBehaviour> : IXUIDlg
        where TDlg : DlgBase<TDlg, TBehaviour>, new()
        where TBehaviour : DlgBehaviourBase
    {
        private static TDlg s_instance = null;

        private TBehaviour m_uiBehaviour = null;
        private bool m_bPrepared = false;

        public static TDlg singleton
        {
            get
            {
                if (null == s_instance)
                {
                    s_instance = new TDlg();
                }
                return s_instance;
            }
        }

        public TBehaviour uiBehaviour
        {
            get
            {
                if (null == m_uiBehaviour)
                {
                    Load();
                }
                return m_uiBehaviour;
            }
        }

        // Name of the view under Resources/UI.
        public abstract string fileName { get; }

        // Lower layers are in front.
        public virtual int layer
        {
            get { return 0; }
        }

        // Game states the dialog belongs to, as EnumDlgType flags.
        public virtual uint Type
        {
            get { return (uint)EnumDlgType.eDlgType_AllState; }
        }

        // True once the view is loaded and bound.
        public bool Prepared
        {
            get { return m_bPrepared; }
        }

        /// <summary>
        /// Loads and binds the view without showing it; does nothing once loaded.
        /// </summary>
        public void Load()
        {
            if (null != m_uiBehaviour)
            {
                return;
            }
            string strPath = "UI/" + fileName;
            Object template = ResourceManager.singleton.Load(strPath);
            if (null == template)
            {
                XLog.Log.Error("Dialog view not found: " + strPath);
                return;
            }
            GameObject goDlg = Object.Instantiate(template) as GameObject;
            goDlg.name = fileName;
            Transform transRoot = UIManager.singleton.UIRoot;
            if (null != transRoot)
            {
                goDlg.transform.SetParent(transRoot, false);
            }
            UIManager.singleton.AddDialog(this, goDlg.transform);

            m_uiBehaviour = goDlg.AddComponent<TBehaviour>();
            m_uiBehaviour.Init();
            Init();
            RegisterEvent();
            m_bPrepared = true;
            goDlg.SetActive(false);
        }

        public virtual void Init()
        {
        }

        public virtual void RegisterEvent()
        {
        }

        public virtual void Reset()
        {
        }

        // Runs on each hidden-to-shown change.
        protected virtual void OnShow()
        {
        }

        protected virtual void OnRefresh()
        {
        }

        public void Refresh()
        {
            OnRefresh();
        }

        // Called by UIManager each frame while the dialog is visible.
        public virtual void Update()
        {
        }

        public virtual void SetVisible(bool bIsVisible)
        {
            if (!bIsVisible)
            {
                // A dialog never loaded is hidden already.
                if (IsVisible())
                {
                    m_uiBehaviour.CachedGameObject.SetActive(false);
                }
                return;
            }
            Load();
            if (null == m_uiBehaviour || IsVisible())
            {
                return;
            }
            m_uiBehaviour.CachedGameObject.SetActive(true);
            OnShow();
        }

        public bool IsVisible()
        {
            return m_bPrepared && m_uiBehaviour.CachedGameObject.activeSelf;
        }
    }
}
