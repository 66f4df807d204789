/*
 * Makes property-grid amounts follow PayPal's layout in either direction, independent of the
 * user's culture. Amounts are written with two places and a point, and text is read with the
 * invariant culture.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace IpnTestTool
{
    /// <summary>
    /// Shows and posts amounts as PayPal writes them (0.00), whatever the culture
    /// </summary>
    public class IpnDecimalConverter : DecimalConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is decimal)
                return ((decimal)value).ToString("0.00", CultureInfo.InvariantCulture);
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                return decimal.Parse((string)value, NumberStyles.Number, CultureInfo.InvariantCulture);
            return base.ConvertFrom(context, culture, value);
        }
    }
}
