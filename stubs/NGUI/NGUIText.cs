// Stand-in for NGUI's NGUIText (NGUI 3.x UI toolkit, not available here): NGUI's colour codes
// ([rrggbb] ... [-]) and other bracket symbols in label text.
using System.Globalization;
using UnityEngine;

public static class NGUIText
{
	/// <summary>Reads six hex digits (rrggbb) at offset as an opaque colour.</summary>
	public static Color ParseColor(string text, int offset = 0)
	{
		int r = (Hex(text[offset]) << 4) | Hex(text[offset + 1]);
		int g = (Hex(text[offset + 2]) << 4) | Hex(text[offset + 3]);
		int b = (Hex(text[offset + 4]) << 4) | Hex(text[offset + 5]);
		return new Color(r / 255f, g / 255f, b / 255f, 1f);
	}

	/// <summary>The colour as six upper-case hex digits (rrggbb), as used inside [..] codes.</summary>
	public static string EncodeColor(Color c)
	{
		Color32 c32 = c;
		return c32.r.ToString("X2") + c32.g.ToString("X2") + c32.b.ToString("X2");
	}

	/// <summary>The text without its colour codes and other symbols.</summary>
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		for (int i = 0; i < text.Length; )
		{
			int length = SymbolLength(text, i);
			if (length > 0) text = text.Remove(i, length);
			else ++i;
		}
		return text;
	}

	/// <summary>Length of the symbol starting at index, or 0 when none starts there.</summary>
	public static int SymbolLength(string text, int index)
	{
		if (text[index] != '[') return 0;
		int close = text.IndexOf(']', index);
		if (close < 0) return 0;
		string inner = text.Substring(index + 1, close - index - 1);
		switch (inner)
		{
			case "-": case "b": case "i": case "u": case "s": case "c": case "sub": case "sup":
			case "/b": case "/i": case "/u": case "/s": case "/c": case "/sub": case "/sup": case "/url":
				return close - index + 1;
		}
		if (inner.StartsWith("url=")) return close - index + 1;
		if ((inner.Length == 2 || inner.Length == 6 || inner.Length == 8) && IsHex(inner)) return close - index + 1;
		return 0;
	}

	static bool IsHex(string s)
	{
		int unused;
		return int.TryParse(s, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out unused);
	}

	static int Hex(char ch)
	{
		if (ch >= '0' && ch <= '9') return ch - '0';
		if (ch >= 'a' && ch <= 'f') return ch - 'a' + 10;
		if (ch >= 'A' && ch <= 'F') return ch - 'A' + 10;
		return 15;
	}
}
