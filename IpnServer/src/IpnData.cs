/*
 * Wraps one posted IPN form and parses every top-level field once, in the constructor. Text fields
 * are copied as they are. Amounts and counts are parsed with the invariant culture, the date is
 * read from PayPal's layout, and test_ipn is true only for "1". The form itself is kept so that
 * numbered cart fields can be read by index later. A missing field gives null, 0 or
 * DateTime.MinValue. A field that is present but doesn't parse makes the constructor throw
 * FormatException.
 */
using System;
using System.Collections.Specialized;
using System.Globalization;

/// <summary>
/// The fields of an Instant Payment Notification, read from the posted form as PayPal writes them
/// </summary>
public class IpnData {
    /// <summary>
    /// Kept after construction because the cart_ methods read the numbered fields on demand, not up
    /// front.
    /// </summary>
    private NameValueCollection form;

    public readonly string txn_type;
    public readonly string txn_id;
    public readonly string payment_status;
    public readonly DateTime payment_date;
    public readonly string receiver_email;
    public readonly string payer_email;
    public readonly string first_name;
    public readonly string last_name;
    public readonly string mc_currency;
    public readonly decimal mc_gross;
    public readonly decimal tax;
    public readonly bool test_ipn;
    public readonly string item_number;
    public readonly string item_name;
    public readonly int quantity;
    public readonly int num_cart_items;

    public IpnData(NameValueCollection form) {
        this.form = form;
        txn_type = form["txn_type"];
        txn_id = form["txn_id"];
        payment_status = form["payment_status"];
        payment_date = ParseDate(form["payment_date"]);
        receiver_email = form["receiver_email"];
        payer_email = form["payer_email"];
        first_name = form["first_name"];
        last_name = form["last_name"];
        mc_currency = form["mc_currency"];
        mc_gross = ParseDecimal(form["mc_gross"]);
        tax = ParseDecimal(form["tax"]);
        // Any other value, including a missing field or "true", counts as a live post.
        test_ipn = form["test_ipn"] == "1";
        item_number = form["item_number"];
        item_name = form["item_name"];
        quantity = ParseInt(form["quantity"]);
        num_cart_items = ParseInt(form["num_cart_items"]);
    }

    /// <summary>
    /// Cart fields carry a 1-based suffix, so i = 2 reads "item_number2". Nothing checks i against
    /// num_cart_items; an index past the cart simply gives null.
    /// </summary>
    public string cart_item_number(int i) {
        return form["item_number" + i];
    }

    public string cart_item_name(int i) {
        return form["item_name" + i];
    }

    public int cart_quantity(int i) {
        return ParseInt(form["quantity" + i]);
    }

    private static int ParseInt(string value) {
        // Only null maps to 0. An empty string still reaches int.Parse and throws, and so does
        // "1,000".
        return (value == null) ? 0 : int.Parse(value, CultureInfo.InvariantCulture);
    }

    private static decimal ParseDecimal(string value) {
        // NumberStyles.Number accepts a point and thousands separators whatever the server's
        // culture, so "1,234.50" gives 1234.50.
        return (value == null) ? 0 : decimal.Parse(value, NumberStyles.Number, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Reads PayPal's "HH:mm:ss MMM dd, yyyy PST" as the time in the zone named
    /// </summary>
    private static DateTime ParseDate(string value) {
        if (value == null) {
            return DateTime.MinValue;
        }
        // Cutting at the last space drops the trailing zone word. The result has
        // DateTimeKind.Unspecified and holds the clock time as written. A value with no space
        // makes LastIndexOf give -1, and Substring then throws.
        string date = value.Trim();
        date = date.Substring(0, date.LastIndexOf(' '));
        return DateTime.ParseExact(date, "HH:mm:ss MMM dd, yyyy", CultureInfo.InvariantCulture);
    }
}
