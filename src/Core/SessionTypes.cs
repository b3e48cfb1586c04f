namespace RemoteApp.Core;

/// <summary>
/// Quality preset for the video stream. Values are fixed because the preset is shared with the
/// remote side as a number.
/// </summary>
public enum QualityPreset : uint
{
    Speed = 0,
    Balanced = 1,
    Quality = 2,
}

/// <summary>
/// Modifier key bits. One byte, power-of-two values. Bits combine, so Ctrl plus Shift is 3; only
/// the low five bits are used.
/// </summary>
[Flags]
public enum InputMods : byte
{
    None = 0,
    Shift = 1 << 0,
    Ctrl = 1 << 1,
    Alt = 1 << 2,
    Meta = 1 << 3,
    CapsLock = 1 << 4,
}

/// <summary>
/// Estadísticas de la sesión en curso. El valor por defecto (todo a cero, sin latencia)
/// vale antes de que llegue ninguna.
/// </summary>
public readonly record struct SessionStats(
    float Fps, float Loss, uint Kbps, uint RttMs, uint? LatencyMs, ulong FramesReceived);
