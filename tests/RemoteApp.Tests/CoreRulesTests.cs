/*
 * Checks the app's pure rules with no engine: device ID parsing and formatting, Transfer progress
 * and its change notifications, HidMap's translation of Windows virtual keys to ushort codes, and
 * BufferAccess.Write filling a WinRT buffer from a byte array.
 */
using System.Runtime.InteropServices.WindowsRuntime;
using RemoteApp.Core;
using RemoteApp.Interop;
using Windows.System;

namespace RemoteApp.Tests;

public class CoreRulesTests
{
    /// <summary>
    /// Parse accepts nine digits with spaces or dashes between the groups and keeps leading zeros
    /// ("000000042" gives 42); eight, ten or no digits give null.
    /// </summary>
    [Theory]
    [InlineData("123 456 789", 123_456_789u)]
    [InlineData("123-456-789", 123_456_789u)]
    [InlineData("000000042", 42u)]
    [InlineData("12345678", null)]
    [InlineData("1234567890", null)]
    [InlineData("", null)]
    public void DeviceIdParse(string text, uint? expected) => Assert.Equal(expected, DeviceId.Parse(text));

    [Fact]
    public void DeviceIdFormatRoundTrips()
    {
        // Format zero-pads to nine digits in groups of three, and Parse reads that form back to
        // the same number.
        Assert.Equal("000 000 042", DeviceId.Format(42));
        Assert.Equal("987 654 321", DeviceId.Format(987_654_321));
        Assert.Equal(987_654_321u, DeviceId.Parse(DeviceId.Format(987_654_321)));
    }

    [Fact]
    public void TransferProgressFollowsBytesAndDone()
    {
        var t = new Transfer(1, "a.txt", outgoing: true);
        var notified = new List<string?>();
        t.PropertyChanged += (_, e) => notified.Add(e.PropertyName);

        // With no Total the progress is 0; otherwise it is Transferred / Total * 100 capped at
        // 100, so 50 of 200 gives 25 and 500 of 200 gives 100.
        Assert.Equal(0.0, t.Progress);
        t.Total = 200;
        t.Transferred = 50;
        Assert.Equal(25.0, t.Progress);
        t.Transferred = 500;
        Assert.Equal(100.0, t.Progress);
        t.Transferred = 10;
        // Failed leaves the ratio alone (10 of 200 stays at 5), while Done forces 100.
        t.Failed = true;
        Assert.Equal(5.0, t.Progress);
        t.Done = true;
        Assert.Equal(100.0, t.Progress);
        Assert.Equal("Enviando", t.Direction);
        Assert.Equal("a.txt", t.ToString());
        Assert.Equal("Recibiendo", new Transfer(2, "b", outgoing: false).Direction);
        Assert.Contains("Progress", notified);
        Assert.Contains("Transferred", notified);

        // Un valor igual no avisa de nada.
        notified.Clear();
        t.Failed = true;
        Assert.Empty(notified);
    }

    /// <summary>
    /// Each row pairs a virtual key with the code HidMap must return; the last two keys are cast
    /// from raw numbers.
    /// </summary>
    [Theory]
    [InlineData(VirtualKey.A, 0x04)]
    [InlineData(VirtualKey.Z, 0x1D)]
    [InlineData(VirtualKey.Number1, 0x1E)]
    [InlineData(VirtualKey.Number9, 0x26)]
    [InlineData(VirtualKey.Number0, 0x27)]
    [InlineData(VirtualKey.NumberPad1, 0x59)]
    [InlineData(VirtualKey.NumberPad0, 0x62)]
    [InlineData(VirtualKey.F1, 0x3A)]
    [InlineData(VirtualKey.F12, 0x45)]
    [InlineData(VirtualKey.Control, 0xE0)]
    [InlineData(VirtualKey.RightWindows, 0xE7)]
    [InlineData((VirtualKey)0xBD, 0x2D)]
    [InlineData((VirtualKey)0xE2, 0x64)]
    public void HidMapTranslatesKeys(VirtualKey key, int hid) => Assert.Equal((ushort)hid, HidMap.Hid(key));

    [Fact]
    public void HidMapHasNoCodeForUnmappedKeys()
    {
        // Keys outside the map give null, not a zero code.
        Assert.Null(HidMap.Hid(VirtualKey.F13));
        Assert.Null(HidMap.Hid(VirtualKey.None));
    }

    [Fact]
    public void BufferAccessCopiesAFrameOnlyWhenItFits()
    {
        // The buffer holds 8 bytes; a write succeeds only if the count fits the buffer and the
        // source array holds that many bytes, so 9 into 8 fails and 8 from a 4-byte array fails.
        var buffer = WindowsRuntimeBuffer.Create(8);
        byte[] frame = [1, 2, 3, 4, 5, 6, 7, 8, 9];
        Assert.True(BufferAccess.Write(buffer, frame, 8));
        Assert.Equal(frame[..8], buffer.ToArray());
        Assert.False(BufferAccess.Write(buffer, frame, 9));
        Assert.False(BufferAccess.Write(buffer, frame[..4], 8));
    }
}
