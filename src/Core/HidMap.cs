/*
 * Converts a WinUI VirtualKey to a USB HID keyboard usage code, or returns null for a key it does
 * not map. Contiguous key ranges are computed as an offset from the first key of the range, and
 * the remaining keys come from a switch.
 */
using Windows.System;

namespace RemoteApp.Core;

// Traduce teclas de WinUI 3 (VirtualKey) a códigos USB HID keyboard/keypad
// (Usage Page 0x07) para los eventos relativos de teclado del protocolo.
internal static class HidMap
{
	// Teclas OEM de Win32 que VirtualKey no nombra.
	// These values are Win32 virtual-key codes. Their HID codes below follow the US key positions,
	// not the characters the keys produce.
	const VirtualKey OemMinus = (VirtualKey)0xBD;
	const VirtualKey OemPlus = (VirtualKey)0xBB;
	const VirtualKey Oem4 = (VirtualKey)0xDB;
	const VirtualKey Oem6 = (VirtualKey)0xDD;
	const VirtualKey Oem5 = (VirtualKey)0xDC;
	const VirtualKey Oem1 = (VirtualKey)0xBA;
	const VirtualKey Oem7 = (VirtualKey)0xDE;
	const VirtualKey Oem3 = (VirtualKey)0xC0;
	const VirtualKey OemComma = (VirtualKey)0xBC;
	const VirtualKey OemPeriod = (VirtualKey)0xBE;
	const VirtualKey Oem2 = (VirtualKey)0xBF;
	const VirtualKey OemPipe = (VirtualKey)0xE2;

	public static ushort? Hid(VirtualKey key)
	{
		// Letters are contiguous in both code sets: A gives 0x04, M gives 0x04+12=0x10, Z gives
		// 0x1D.
		if (key >= VirtualKey.A && key <= VirtualKey.Z)
			return (ushort)(0x04 + (key - VirtualKey.A));
		// HID orders the digit row 1 through 9 and then 0, while VirtualKey starts at 0, so 1 and
		// 0 are handled apart; Number2 gives 0x1F and Number9 gives 0x26.
		if (key == VirtualKey.Number1) return 0x1E;
		if (key >= VirtualKey.Number2 && key <= VirtualKey.Number9)
			return (ushort)(0x1F + (key - VirtualKey.Number2));
		if (key == VirtualKey.Number0) return 0x27;
		// The keypad follows the same order: NumberPad1 gives 0x59, NumberPad9 gives 0x61, and
		// NumberPad0 gives 0x62.
		if (key >= VirtualKey.NumberPad1 && key <= VirtualKey.NumberPad9)
			return (ushort)(0x59 + (key - VirtualKey.NumberPad1));
		if (key == VirtualKey.NumberPad0) return 0x62;
		// F1 gives 0x3A and F12 gives 0x45.
		if (key >= VirtualKey.F1 && key <= VirtualKey.F12)
			return (ushort)(0x3A + (key - VirtualKey.F1));
		// The generic Control, Shift and Menu keys map to the left-hand modifier codes, so a key
		// reported without a side is sent as the left one.
		return key switch
		{
			VirtualKey.Enter => 0x28,
			VirtualKey.Escape => 0x29,
			VirtualKey.Back => 0x2A,
			VirtualKey.Tab => 0x2B,
			VirtualKey.Space => 0x2C,
			VirtualKey.CapitalLock => 0x39,
			VirtualKey.Snapshot => 0x46,
			VirtualKey.Scroll => 0x47,
			VirtualKey.Pause => 0x48,
			VirtualKey.Insert => 0x49,
			VirtualKey.Home => 0x4A,
			VirtualKey.PageUp => 0x4B,
			VirtualKey.Delete => 0x4C,
			VirtualKey.End => 0x4D,
			VirtualKey.PageDown => 0x4E,
			VirtualKey.Right => 0x4F,
			VirtualKey.Left => 0x50,
			VirtualKey.Down => 0x51,
			VirtualKey.Up => 0x52,
			VirtualKey.NumberKeyLock => 0x53,
			VirtualKey.Divide => 0x54,
			VirtualKey.Multiply => 0x55,
			VirtualKey.Subtract => 0x56,
			VirtualKey.Add => 0x57,
			VirtualKey.Decimal => 0x63,
			VirtualKey.Control or VirtualKey.LeftControl => 0xE0,
			VirtualKey.Shift or VirtualKey.LeftShift => 0xE1,
			VirtualKey.Menu or VirtualKey.LeftMenu => 0xE2,
			VirtualKey.LeftWindows => 0xE3,
			VirtualKey.RightControl => 0xE4,
			VirtualKey.RightShift => 0xE5,
			VirtualKey.RightMenu => 0xE6,
			VirtualKey.RightWindows => 0xE7,
			VirtualKey.Application => 0x65,
			OemMinus => 0x2D,
			OemPlus => 0x2E,
			Oem4 => 0x2F,
			Oem6 => 0x30,
			Oem5 => 0x31,
			Oem1 => 0x33,
			Oem7 => 0x34,
			Oem3 => 0x35,
			OemComma => 0x36,
			OemPeriod => 0x37,
			Oem2 => 0x38,
			OemPipe => 0x64,
			_ => null
		};
	}
}
