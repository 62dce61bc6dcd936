/*
 * Scene dialog that only caches the merge location's transform in m_MergeTransform during Init;
 * Reset and RegisterEvent are empty overrides.
 */
using Client.UI.UICommon;

namespace Client.UI
{
    public class DlgScene : UI.UICommon.DlgBase<DlgScene, DlgSceneBehaviour>
    {
        public override string fileName
        {
            get { return "DlgScene"; }
        }
        public UnityEngine.Transform m_MergeTransform = null;

        public override void Init()
        {
            m_MergeTransform = uiBehaviour.m_MergeLocation.CachedTransform;
        }

        public override void Reset() { }

         public override void RegisterEvent()
        {
        }
    }
}
