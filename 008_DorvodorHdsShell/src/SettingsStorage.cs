/// <summary>
/// Holds a byte-array key for settings storage, fixed once construction finishes.
/// </summary>
internal class SettingsStorage
{
    private readonly byte[] _storageKey;
}
