/*
 * Declares three hexagon direction values, numbered 1 to 3, with no zero member.
 */
namespace Client.Logic
{
    internal enum EnumHexagonDirection
    {
        eHexagonDir_0 = 1,

        eHexagonDir_120 = 2,

        eHexagonDir_240 = 3
    }
}
