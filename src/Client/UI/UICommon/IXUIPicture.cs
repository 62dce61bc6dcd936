namespace Client.UI.UICommon
{
    public interface IXUIPicture : IXUIObject
    {
        // strPath is a resource path, e.g. "UI/DlgScene/t_qipan01".
        void SetTexture(string strPath);
    }
}
