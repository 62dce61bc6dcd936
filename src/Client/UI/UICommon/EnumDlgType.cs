/*
 * Declares dialog type identifiers with fixed, non-consecutive integer values.
 */
namespace Client.UI.UICommon
{
    internal enum EnumDlgType
    {
        eDlgType_Login = 1,

        eDlgType_GameMain = 4,

        eDlgType_GameOver = 8,

        eDlgType_AllState = 16777215
    }
}
