/*
 * Marks a level History, Current or Future, numbered 0 to 2.
 */
namespace Client.Common
{
    public enum EnumLevelState
    {
        History,
        Current,
        Future,
    }
}
