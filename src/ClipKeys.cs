/// <summary>
/// Indexes into GameMechanics.AudioFiles for clips played by name.
/// </summary>
public static class ClipKeys
{
    /// <summary>
    /// The slot after the timer-mode clip (21).
    /// </summary>
    public const int SIREN = 22;
}
