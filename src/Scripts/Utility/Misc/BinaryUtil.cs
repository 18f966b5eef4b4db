/*
 * Packs integers and fixed-point floats into one ulong bit buffer, passing the buffer and its bit
 * count through in and out parameters. Fields are read back last-written-first, so decoding must
 * run in the reverse order of encoding.
 */
using UnityEngine;

public class BinaryUtil {
	public static void IntToBin(int value, int len, ulong bitValueIn, out ulong bitValueOut, 
							   int bitCountIn, out int bitCountOut) {
		bitCountOut = bitCountIn;
		bitValueOut = bitValueIn;
		// The value is added at the current bit count without masking to len, so it must be
		// non-negative and fit in len bits. Writing 3 in 2 bits and then 5 in 3 bits gives buffer
		// 23 and count 5.
		bitValueOut = bitValueOut + ((ulong)value << (bitCountOut % 64));
		bitCountOut = bitCountOut + len;
	}
	
	public static int BinToInt(int len, ulong bitValueIn, out ulong bitValueOut, 
							   int bitCountIn, out int bitCountOut) {
		bitValueOut = bitValueIn;
		bitCountOut = bitCountIn;
		bitCountOut = bitCountOut - len;
		// Everything above the new count is the newest field: from buffer 23 and count 5, reading
		// 3 bits gives count 2, value 23 >> 2 = 5, and buffer 23 - 20 = 3.
		ulong newValue = bitValueOut >> bitCountOut;
		bitValueOut = bitValueOut - (newValue << (bitCountOut % 64));
		return (int)newValue;
	}

	public static void FloatToBin(float value, int len, int precision, 
								  int precisionBitLength, ulong bitValueIn, out ulong bitValueOut, 
								  int bitCountIn, out int bitCountOut) {
		int floorValue = Mathf.FloorToInt(value);
		// The integer part and the scaled fraction are stored separately: 2.75 with precision 100
		// writes 2 in len bits, then 75 in precisionBitLength bits.
		int floatValue = (int)((value - floorValue) * precision);
		
		bitValueOut = bitValueIn;
		bitCountOut = bitCountIn;
		IntToBin(floorValue, len, bitValueOut, out bitValueOut, bitCountOut, out bitCountOut);
		IntToBin(floatValue, precisionBitLength, bitValueOut, out bitValueOut, bitCountOut, out bitCountOut);
	}
	
	public static float BinToFloat(int len, int precision, int precisionBitLength, 
								   ulong bitValueIn, out ulong bitValueOut, 
								   int bitCountIn, out int bitCountOut) {
		bitValueOut = bitValueIn;
		bitCountOut = bitCountIn;
		// The fraction is read first because it was written last; 75 and then 2 with precision 100
		// give 2.75.
		int floatValue = BinToInt(precisionBitLength, bitValueOut, out bitValueOut, bitCountOut, out bitCountOut);
		int floorValue = BinToInt(len, bitValueOut, out bitValueOut, bitCountOut, out bitCountOut);
		
		float value = floorValue + ((float)floatValue / (float)precision);
		return value;
	}
}
