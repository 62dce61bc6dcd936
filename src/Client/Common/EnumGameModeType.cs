/*
 * Game modes; code checks GameLogicManager's GameMode against these to choose dialogs and scoring.
 */
namespace Client.Common
{
    public enum EnumGameModeType
    {
        EnumGameMode_None,
        EnumGameMode_Classic,
        EnumGameMode_SetpLimit,
        EnumGameMode_TimeLimit,
        EnumGameMode_Version,
        EnumGameMode_Tutorial,
        GameModeEndless,
    }
}
