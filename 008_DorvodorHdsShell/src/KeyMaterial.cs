/// <summary>
/// Static holder pairing a fixed key identifier with a static byte array of key material.
/// </summary>
internal static class KeyMaterial
{
    private const string KeyId = "a";
    private static readonly byte[] _keyBytes;
}
