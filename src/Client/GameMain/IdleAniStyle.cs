namespace Client.GameMain
{
    /// <summary>
    /// The idle animation set of a tile; the value is the digit in "Idle0{style}_Ani{type}".
    /// </summary>
    public enum IdleAniStyle
    {
        AniStyle_Undefined = 0,
        AniStyle_01 = 1,
        AniStyle_02 = 2,
        AniStyle_03 = 3,
    }
}
