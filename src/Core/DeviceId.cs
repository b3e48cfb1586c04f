using System;

namespace RemoteApp.Core;

/// <summary>
/// Device-ID helpers: formatting and parsing.
/// </summary>
public static class DeviceId
{
    /// <summary>Formats as three groups of three digits (123 456 789).</summary>
    public static string Format(uint id) =>
        $"{id / 1_000_000:000} {(id / 1_000) % 1_000:000} {id % 1_000:000}";

    /// <summary>
    /// Extracts the nine digits from user input, with or without spaces or hyphens.
    /// Returns null if the input is not a full device ID.
    /// </summary>
    public static uint? Parse(string text)
    {
        Span<char> digits = stackalloc char[9];
        var count = 0;
        foreach (var ch in text)
        {
            if (!char.IsAsciiDigit(ch)) continue;
            // More than nine digits is rejected, not truncated; "1234567890" returns null.
            if (count == 9) return null;
            digits[count++] = ch;
        }
        if (count != 9) return null;
        // Nine digits always fit in uint (max 999 999 999), so TryParse only guards the format.
        return uint.TryParse(digits, out var id) ? id : null;
    }
}
