namespace Client.UI.UICommon
{
    /// <summary>
    /// Named dialog layers; a lower layer is drawn in front.
    /// </summary>
    public enum EnumDialogLayer
    {
        Forward = -10,
        Alert = -9,
        Energy = -5,
        BackGround = 10,
    }
}
