/*
 * Declares the bomblet direction and bomblet size enums; each reserves 0 for Undefined and numbers
 * its three real values 1 to 3.
 */
namespace Client.Scene
{
    public enum EnumBombletDir
    {
        eBombletDir_Undefined = 0,

        eBombletDir_Angle0 = 1,

        eBombletDir_Angle60 = 2,

        eBombletDir_Angle120 = 3
    }

    public enum EnumBombletType
    {
        eBombletType_Undefined = 0,

        eBombletType_Small = 1,

        eBombletType_Middle = 2,

        eBombletTyp_Big = 3
    }
}
