using System;
using System.ComponentModel;
using System.Globalization;

namespace IpnTestTool
{
    /// <summary>
    /// Shows and posts enum names as PayPal writes them: "_dash_" in a name stands for "-"
    /// (multi_dash_currency is multi-currency)
    /// </summary>
    public class IpnEnumConverter : EnumConverter
    {
        public IpnEnumConverter(Type type) : base(type)
        {
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
        {
            object result = base.ConvertTo(context, culture, value, destinationType);
            if (result is string)
                return ((string)result).Replace("_dash_", "-");
            return result;
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            if (value is string)
                value = ((string)value).Replace("-", "_dash_");
            return base.ConvertFrom(context, culture, value);
        }
    }
}
