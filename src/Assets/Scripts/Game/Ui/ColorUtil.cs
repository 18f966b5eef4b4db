/*
 * Converts packed hex integers into Unity colors: FromHex reads 0xRRGGBB and leaves alpha at 1,
 * while FromHex32 reads 0xRRGGBBAA, each byte divided by 256.
 */
using UnityEngine;

public class ColorUtil {
	public static Color FromHex(uint hex) {
		float r = (float)((hex >> 16) & 0xFF) / 256.0f;
		float g = (float)((hex >> 8) & 0xFF) / 256.0f;
		float b = (float)((hex >> 0) & 0xFF) / 256.0f;
		return new Color(r, g, b);
	}

	public static Color FromHex32(uint hex) {
		float r = (float)((hex >> 24) & 0xFF) / 256.0f;
		float g = (float)((hex >> 16) & 0xFF) / 256.0f;
		float b = (float)((hex >> 8) & 0xFF) / 256.0f;
		float a = (float)((hex >> 0) & 0xFF) / 256.0f;
		return new Color(r, g, b, a);
	}
}
