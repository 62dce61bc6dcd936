namespace norleTia.Audio
{
    /// <summary>
    /// The audio service the game's sound manager offers.
    /// </summary>
    interface IAudioManager
    {
    }
}
