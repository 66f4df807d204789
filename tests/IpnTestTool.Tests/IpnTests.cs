/*
 * Unit tests for the IpnTestTool model. The first test checks that the property type converters
 * read and write fixed text forms under a German culture, which it sets on the thread and restores
 * afterwards. The other tests check how CartIpn totals its items, which fields GetPostData sends
 * and how they are escaped, and that Save followed by Ipn.Load restores both the concrete
 * transaction class and its values. Each test builds its own objects and shares nothing with the
 * others.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using IpnTestTool;
using Xunit;

namespace IpnTestTool.Tests
{
    /// <summary>
    /// The rules the jobs rest on: converters, cart totals, posted text, saving and loading
    /// </summary>
    public class IpnTests
    {
        private static TypeConverter Converter(object source, string property)
        {
            // TypeDescriptor returns the converter attached to the property itself, which can
            // differ from the default converter of its type; an unknown property name gives null
            // and then throws.
            return TypeDescriptor.GetProperties(source)[property].Converter;
        }

        [Fact]
        public void ConvertersWriteAndReadPayPalsFormsWhateverTheCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE uses a comma as the decimal separator and its own month names, so the asserts
            // below only pass if the converters ignore the thread culture; the finally block
            // restores it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                WebAcceptIpn ipn = new WebAcceptIpn();
                TypeConverter reason = Converter(ipn, "reason_code");
                // The enum member spells the hyphen as _dash_, and the converter maps it both
                // ways.
                Assert.Equal("buyer-complaint", reason.ConvertToString(ReasonCode.buyer_dash_complaint));
                Assert.Equal(ReasonCode.buyer_dash_complaint, reason.ConvertFromString("buyer-complaint"));
                // GetStandardValues supplies the grid's dropdown list; each value is converted to
                // text, so the list shows hyphenated names.
                Assert.Contains("multi-currency", Converter(ipn, "pending_reason").GetStandardValues()
                    .Cast<object>().Select(v => Converter(ipn, "pending_reason").ConvertToString(v)));

                TypeConverter amount = Converter(ipn, "shipping");
                // Amounts are written with two decimals and a point even under de-DE: 1234.5
                // becomes "1234.50".
                Assert.Equal("1234.50", amount.ConvertToString(1234.5m));
                Assert.Equal(1234.5m, amount.ConvertFromString("1234.50"));

                TypeConverter date = Converter(ipn, "payment_date");
                DateTime paid = new DateTime(2026, 3, 5, 14, 7, 9, DateTimeKind.Utc);
                Assert.Equal("14:07:09 Mar 05, 2026 GMT", date.ConvertToString(paid));
                Assert.Equal(paid, date.ConvertFromString("14:07:09 Mar 05, 2026 GMT"));
                // Only the GMT text reads back as that clock time in UTC; the PST text reads back
                // as the same clock time 14:07:09 with no shift applied, and Assert.Equal on
                // DateTime compares ticks, not Kind.
                Assert.Equal(new DateTime(2026, 3, 5, 14, 7, 9), date.ConvertFromString("14:07:09 Mar 05, 2026 PST"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void CartTotalsItsItemsAndPaymentGrossIsForUsdOnly()
        {
            CartIpn cart = new CartIpn();
            cart.items.Add(new CartItem { mc_gross = 10.00m, tax = 1.00m, mc_shipping = 2.00m, mc_handling = 0.50m });
            cart.items.Add(new CartItem { mc_gross = 20.00m, tax = 2.00m });
            cart.CalculatePaymentData();
            Assert.Equal(2, cart.num_cart_items);
            Assert.Equal(3.00m, cart.tax);
            Assert.Equal(2.00m, cart.mc_shipping);
            Assert.Equal(0.50m, cart.mc_handling);
            // Worked through: items 10 + 20 = 30, tax 1 + 2 = 3, shipping 2 and handling 0.50 come
            // only from the first item, and 30 + 3 + 2 + 0.50 = 35.50.
            Assert.Equal(35.50m, cart.mc_gross);
            Assert.Equal(35.50m, cart.payment_gross);

            cart.mc_currency = CurrencyType.EUR;
            cart.CalculatePaymentData();
            // With a non-USD currency, payment_gross is reset to zero instead of following
            // mc_gross.
            Assert.Equal(0.00m, cart.payment_gross);
        }

        [Fact]
        public void PostDataIsWhatPayPalSends()
        {
            CartIpn cart = new CartIpn();
            cart.LoadSampleData();
            cart.CalculatePaymentData();
            // Set after the totals are calculated; the & and the spaces check escaping, since an
            // unescaped & would split the field.
            cart.items[0].option_name1 = "Colour & size";
            cart.pending_reason = PendingReason.multi_dash_currency;
            cart.payment_date = new DateTime(2026, 3, 5, 14, 7, 9, DateTimeKind.Utc);
            // Splitting on & is sound only because every value has been escaped.
            string[] fields = cart.GetPostData().Split('&');

            Assert.Contains("txn_type=cart", fields);
            Assert.Contains("num_cart_items=2", fields);
            Assert.Contains("mc_gross=125.00", fields);
            // Item fields carry a 1-based suffix, and option fields put the option number before
            // the item number, as in option_name1_1.
            Assert.Contains("item_number1=WID", fields);
            Assert.Contains("quantity1=2", fields);
            Assert.Contains("mc_gross_1=100.00", fields);
            Assert.Contains("item_name2=Widget%20Addon", fields);
            Assert.Contains("option_name1_1=Colour%20%26%20size", fields);
            Assert.Contains("pending_reason=multi-currency", fields);
            Assert.Contains("payment_date=14%3A07%3A09%20Mar%2005%2C%202026%20GMT", fields);
            // No IDs were generated, so txn_id is left out; unset options and the tool's own
            // settings (server_url, a false test_ipn, the items list) are never posted.
            Assert.DoesNotContain(fields, f => f.StartsWith("txn_id=") || f.StartsWith("option_name2_1=")
                || f.StartsWith("server_url=") || f.StartsWith("test_ipn=") || f.StartsWith("items="));

            cart.test_ipn = true;
            // A true test_ipn is sent as 1.
            Assert.Contains("test_ipn=1", cart.GetPostData().Split('&'));
        }

        [Fact]
        public void SaveAndLoadKeepTheTransactionTypeAndValues()
        {
            // GetTempFileName creates an empty file; both round trips reuse it and the finally
            // block deletes it.
            string file = Path.GetTempFileName();
            try
            {
                CartIpn cart = new CartIpn();
                cart.LoadSampleData();
                cart.GenerateIDs();
                cart.CalculatePaymentData();
                cart.Save(file);
                // Load is called on the base class and must return the saved subclass; comparing
                // post data compares every posted value.
                Ipn loaded = Ipn.Load(file);
                Assert.IsType<CartIpn>(loaded);
                Assert.Equal(cart.GetPostData(), loaded.GetPostData());

                SubscriptionIpn subscription = new SubscriptionIpn();
                subscription.LoadSampleData();
                subscription.GenerateIDs();
                subscription.Save(file);
                loaded = Ipn.Load(file);
                Assert.IsType<SubscriptionIpn>(loaded);
                Assert.Equal(subscription.GetPostData(), loaded.GetPostData());
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
