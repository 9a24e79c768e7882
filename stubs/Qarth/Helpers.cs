// Stand-in for Qarth's small helpers: StringHelper (money and time text), Log, RandomHelper and
// the rectTransform() extension.
using System.Globalization;
using UnityEngine;

namespace Qarth
{
    public static class StringHelper
    {
        private static readonly string[] m_Suffixes = { "K", "M", "B", "T" };

        public static string FormatBigMoney(BigInteger value)
        {
            System.Numerics.BigInteger number = System.Numerics.BigInteger.Parse(value.ToString(), CultureInfo.InvariantCulture);
            string sign = number.Sign < 0 ? "-" : "";
            number = System.Numerics.BigInteger.Abs(number);
            if (number < 1000)
            {
                return sign + number.ToString(CultureInfo.InvariantCulture);
            }

            int group = 0;
            System.Numerics.BigInteger unit = 1;
            while (number >= unit * 1000)
            {
                unit *= 1000;
                group++;
            }

            System.Numerics.BigInteger hundredths = number * 100 / unit;
            string text = (hundredths / 100).ToString(CultureInfo.InvariantCulture);
            int fraction = (int)(hundredths % 100);
            if (fraction != 0)
            {
                text += "." + fraction.ToString("00").TrimEnd('0');
            }
            return sign + text + Suffix(group);
        }

        private static string Suffix(int group)
        {
            if (group <= m_Suffixes.Length)
            {
                return m_Suffixes[group - 1];
            }
            int index = group - m_Suffixes.Length - 1;
            return "" + (char)('a' + index / 26) + (char)('a' + index % 26);
        }

        public static string Second2NormalTime(this long seconds)
        {
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds % 3600 / 60, seconds % 60);
        }
    }

    public static class Log
    {
        public static void e(string msg)
        {
            Debug.LogError(msg);
        }
    }

    public static class RandomHelper
    {
        public static int Range(int min, int max)
        {
            return Random.Range(min, max);
        }
    }

    public static class ComponentExtension
    {
        public static RectTransform rectTransform(this Component component)
        {
            return component.transform as RectTransform;
        }
    }
}
