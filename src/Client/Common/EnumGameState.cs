/*
 * Named game states, numbered from zero in declaration order.
 */
namespace Client.Common
{
    public enum EnumGameState
    {
        gs_none,
        gs_login,
        gs_main,
        gs_gameend,
        gs_tutorial,
        ProcceedStep,
        BombBreakBlockAndDropFill,
    }
}
