/*
 * Converters that pack bounded integers and fixed-point floats into a shared ulong bit buffer and
 * read them back. Each call offsets the value by a minimum and clamps it into the field's range.
 * It then hands the value to BinaryUtil with the incoming buffer and bit count, and gets the
 * updated buffer and count back through out parameters, so fields can be chained.
 */
using UnityEngine;

public abstract class AbstractBitConverter
{
    protected int _len;

    public AbstractBitConverter(int len)
    {
        _len = len;
    }

    /// <summary>
    /// Total bits used per value; the virtual getter lets the float converter add its fractional
    /// bits.
    /// </summary>
    public int bitSize
    {
        get
        {
            return _GetLength();
        }
    }

    protected virtual int _GetLength()
    {
        return _len;
    }
}

public class FloatBitConverter : AbstractBitConverter
{
    private int _precision;
    private float _minValue;
    private float _maxValue;
    private int _precisionBitLength;

    public FloatBitConverter(int len, int precisionLength, float minValue = 0) : base(len)
    {
        // len holds the whole-number bits and precisionLength the fractional bits, so the stored
        // range before the offset is 0 to 2^len - 1.
        _precision = (int)Mathf.Pow(2f, precisionLength);
        _minValue = minValue;
        _maxValue = Mathf.Pow(2f, len);
        _precisionBitLength = precisionLength;
    }

    public void ConvertToBits(float value, ulong bitValueIn, out ulong bitValueOut, int bitCountIn, out int bitCountOut)
    {
        // Example: with len 4, precisionLength 3 and minValue -8, the value 10 becomes 18, clamps
        // to 15, and reads back as 7; bitSize is 7.
        value -= _minValue;

        if (value < 0)
        {
            value = 0;
        }
        else if (value > _maxValue - 1)
        {
            value = _maxValue - 1;
        }

        BinaryUtil.FloatToBin(value, _len, _precision, _precisionBitLength, bitValueIn, out bitValueOut, bitCountIn, out bitCountOut);
    }

    public float ConvertToFloat(ulong bitValueIn, out ulong bitValueOut, int bitCountIn, out int bitCountOut)
    {
        float value = BinaryUtil.BinToFloat(_len, _precision, _precisionBitLength, bitValueIn, out bitValueOut, bitCountIn, out bitCountOut);
        value += _minValue;

        return value;
    }

    protected override int _GetLength()
    {
        return _len + _precisionBitLength;
    }
}

public class IntBitConverter : AbstractBitConverter
{
    private int _minValue;
    private int _maxValue;

    public IntBitConverter(int len, int minValue = 0) : base(len)
    {
        _minValue = minValue;
        _maxValue = (int)Mathf.Pow(2f, len);
    }

    public void ConvertToBits(int value, ulong bitValueIn, out ulong bitValueOut, int bitCountIn, out int bitCountOut)
    {
        // Example: with len 5 and minValue -10, 30 becomes 40 and clamps to 31, reading back as
        // 21; -20 becomes -30 and clamps to 0, reading back as -10.
        value -= _minValue;

        if (value < 0)
        {
            value = 0;
        }
        else if (value > _maxValue - 1)
        {
            value = _maxValue - 1;
        }

        BinaryUtil.IntToBin(value, _len, bitValueIn, out bitValueOut, bitCountIn, out bitCountOut);
    }

    public int ConvertToInt(ulong bitValueIn, out ulong bitValueOut, int bitCountIn, out int bitCountOut)
    {
        int value = BinaryUtil.BinToInt(_len, bitValueIn, out bitValueOut, bitCountIn, out bitCountOut);
        value += _minValue;

        return value;
    }
}
