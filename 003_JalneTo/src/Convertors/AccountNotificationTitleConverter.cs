/*
 * Turns a NotificationModelEnum into a localized title from Strings for binding; four kinds have
 * titles, and null or any other kind gives an empty string. ConvertBack throws, so it only serves
 * one-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;

namespace JalneTo.Convertors
{
    public class AccountNotificationTitleConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // The cast unboxes directly, so a value that is not a boxed enum, such as a string,
            // throws InvalidCastException.
            NotificationModelEnum notificationModelEnum = (NotificationModelEnum)value;

            if (notificationModelEnum == NotificationModelEnum.BillDue)
            {
                return Strings.AccountNotificationTitleBillDue;
            }
            else if (notificationModelEnum == NotificationModelEnum.AutopaySuccess)
            {
                return Strings.AccountNotificationTitleAutopaySuccess;
            }
            else if (notificationModelEnum == NotificationModelEnum.AutopayFailed)
            {
                return Strings.AccountNotificationTitleAutopayFailed;
            }
            else if (notificationModelEnum == NotificationModelEnum.CardExpires)
            {
                return Strings.AccountNotificationTitleCreditCardExpiry;
            }

            // Any kind without a branch above gets an empty title rather than null.
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
