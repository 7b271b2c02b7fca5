using System;
using System.Globalization;

public static class MathTools
{
    static string[] units = { "", "K", "M", "B", "T" };

    /// <summary>
    /// Whole numbers under 1000 as they are, then two decimals and a unit per power of 1000:
    /// K, M, B, T, then aa, ab, ... az, ba, ... (1500 gives "1.50K"). Decimals are cut, not rounded
    /// (the tiny margin keeps 4350 from showing as 4.34K).
    /// </summary>
    public static string FormatNumber(double value)
    {
        if (value < 1000)
        {
            return Math.Floor(value).ToString(CultureInfo.InvariantCulture);
        }

        // The cap only guards against infinity; double.MaxValue needs 102 steps.
        int i = 0;
        while (value >= 1000 && i < 200)
        {
            value /= 1000;
            i++;
        }

        string unit = i < units.Length ? units[i] : "" + (char)('a' + (i - units.Length) / 26) + (char)('a' + (i - units.Length) % 26);
        return (Math.Floor(value * 100 + 1e-6) / 100).ToString("0.00", CultureInfo.InvariantCulture) + unit;
    }
}
