using System;
using System.ComponentModel;
using System.Globalization;

namespace IpnTestTool
{
    /// <summary>
    /// Shows and posts dates as PayPal writes them (HH:mm:ss MMM dd, yyyy and a zone name), in GMT
    /// </summary>
    public class IpnDateTimeConverter : DateTimeConverter
    {
        private const string FORMAT = "HH:mm:ss MMM dd, yyyy";

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string) && value is DateTime)
                return ((DateTime)value).ToUniversalTime().ToString(FORMAT, CultureInfo.InvariantCulture) + " GMT";
            return base.ConvertTo(context, culture, value, destinationType);
        }

        /// <summary>
        /// Reads a date back; a time in GMT or UTC is read as universal time, one in another zone
        /// as it is written
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (!(value is string))
                return base.ConvertFrom(context, culture, value);
            string text = ((string)value).Trim();
            string zone = text.Substring(text.LastIndexOf(' ') + 1);
            DateTime date = DateTime.ParseExact(text.Substring(0, text.Length - zone.Length).Trim(), FORMAT, CultureInfo.InvariantCulture);
            return (zone == "GMT" || zone == "UTC") ? DateTime.SpecifyKind(date, DateTimeKind.Utc) : date;
        }
    }
}
