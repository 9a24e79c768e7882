// Stand-in for Qarth's BigInteger: a class over System.Numerics.BigInteger with arithmetic and
// order comparisons (the game tests no two for equality); ToString gives plain digits, and JSON
// stores it as a string of those digits.
using System;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Qarth
{
    [JsonConverter(typeof(BigIntegerJsonConverter))]
    public class BigInteger
    {
        private readonly System.Numerics.BigInteger m_Value;

        public BigInteger(string value)
        {
            m_Value = System.Numerics.BigInteger.Parse(value.Split('.')[0], CultureInfo.InvariantCulture);
        }

        public BigInteger(long value)
        {
            m_Value = value;
        }

        private BigInteger(System.Numerics.BigInteger value)
        {
            m_Value = value;
        }

        public static implicit operator BigInteger(long value)
        {
            return new BigInteger(value);
        }

        public static BigInteger operator +(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value + b.m_Value); }
        public static BigInteger operator -(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value - b.m_Value); }
        public static BigInteger operator *(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value * b.m_Value); }
        public static BigInteger operator /(BigInteger a, BigInteger b) { return new BigInteger(a.m_Value / b.m_Value); }
        public static BigInteger operator -(BigInteger a) { return new BigInteger(-a.m_Value); }

        public static bool operator <(BigInteger a, BigInteger b) { return a.m_Value < b.m_Value; }
        public static bool operator >(BigInteger a, BigInteger b) { return a.m_Value > b.m_Value; }
        public static bool operator <=(BigInteger a, BigInteger b) { return a.m_Value <= b.m_Value; }
        public static bool operator >=(BigInteger a, BigInteger b) { return a.m_Value >= b.m_Value; }

        public override string ToString()
        {
            return m_Value.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class BigIntegerJsonConverter : JsonConverter<BigInteger>
    {
        public override BigInteger Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            return new BigInteger(reader.GetString());
        }

        public override void Write(Utf8JsonWriter writer, BigInteger value, JsonSerializerOptions options)
        {
            writer.WriteStringValue(value.ToString());
        }
    }
}
