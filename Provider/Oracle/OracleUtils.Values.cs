/*
 * Converts values between the text the design forms show and the values Oracle parameters take.
 * OracleValueToString writes null and DBNull as empty text and byte arrays as hex digits.
 * ObjectToOracleValue turns such input back into the CLR type for an OracleDbType, and it reads
 * the binary types through FromHex. Numbers and dates follow the current culture, while hex
 * follows invariant rules.
 */
using System;
using System.Globalization;

namespace JallaRel.Oracle
{
    /// <summary>Helpers over Oracle's names and values.</summary>
    public static partial class OracleUtils
    {
        /// <summary>A value as the design forms show it: no value is empty text, RAW data is hex.</summary>
        public static string OracleValueToString(object value)
        {
            if (value == null || value is DBNull)
                return "";
            byte[] bytes = value as byte[];
            // BitConverter writes {0x0A, 0xFF} as "0A-FF"; removing the dashes gives "0AFF", the
            // form FromHex reads back.
            if (bytes != null)
                return BitConverter.ToString(bytes).Replace("-", "");
            return Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>A value (typed text, say) as a value of the Oracle type; one that does not fit the type throws.</summary>
        public static object ObjectToOracleValue(object value, OracleDbType type)
        {
            // Null and DBNull come back unchanged rather than as empty text or zero.
            if (value == null || value is DBNull)
                return value;
            IFormatProvider culture = CultureInfo.CurrentCulture;
            switch (type)
            {
                case OracleDbType.Number: return Convert.ToDecimal(value, culture);
                case OracleDbType.Integer: return Convert.ToInt32(value, culture);
                case OracleDbType.Double: return Convert.ToDouble(value, culture);
                case OracleDbType.Float: return Convert.ToSingle(value, culture);
                case OracleDbType.Boolean: return Convert.ToBoolean(value, culture);
                case OracleDbType.Date: case OracleDbType.TimeStamp: case OracleDbType.TimeStampLTZ:
                    return Convert.ToDateTime(value, culture);
                case OracleDbType.TimeStampTZ:
                    return value is DateTimeOffset ? value : DateTimeOffset.Parse(Convert.ToString(value, culture), culture);
                case OracleDbType.IntervalDS:
                    return value is TimeSpan ? value : TimeSpan.Parse(Convert.ToString(value, culture), culture);
                case OracleDbType.Blob: case OracleDbType.Raw: case OracleDbType.LongRaw: case OracleDbType.BFile:
                    return value is byte[] ? value : FromHex(Convert.ToString(value, culture));
                // Object, collection and cursor types go through as given.
                case OracleDbType.Array: case OracleDbType.Record: case OracleDbType.Object: case OracleDbType.Cursor:
                case OracleDbType.Ref: case OracleDbType.Table: case OracleDbType.AnyData:
                    return value;
                // Any type not listed is sent as text.
                default: return Convert.ToString(value, culture);
            }
        }

        static byte[] FromHex(string text)
        {
            // Each byte takes two digits, so "0AF" is refused.
            if (text.Length % 2 != 0)
                throw new FormatException("A RAW value takes an even number of hex digits.");
            byte[] bytes = new byte[text.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = byte.Parse(text.Substring(2 * i, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            return bytes;
        }
    }
}
