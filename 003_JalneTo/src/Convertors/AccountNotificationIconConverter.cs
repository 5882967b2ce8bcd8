/*
 * Maps a NotificationModelEnum value to an embedded image for data binding: each of four
 * notification kinds picks its own PNG resource from the assembly that holds this converter, and
 * null or any other value gives a null ImageSource. ConvertBack throws, so the converter only
 * serves one-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;

namespace JalneTo.Convertors
{
    public class AccountNotificationIconConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            ImageSource imageSource = null;

            if (value == null)
            {
                return imageSource;
            }

            // The cast unboxes the value directly, so a value that is not a boxed enum, such as a
            // string, throws InvalidCastException instead of reaching the null result.
            NotificationModelEnum notificationModelEnum = (NotificationModelEnum)value;

            if(notificationModelEnum == NotificationModelEnum.BillDue)
            {
                // Resources are looked up in this converter's assembly, so each image must be
                // embedded there under exactly this name.
                return ImageSource.FromResource("JalneTo.Images.bill_due.png", typeof(AccountNotificationIconConverter).Assembly);
            }
            else if(notificationModelEnum == NotificationModelEnum.AutopaySuccess)
            {
                return ImageSource.FromResource("JalneTo.Images.autopay_success.png", typeof(AccountNotificationIconConverter).Assembly);
            }
            else if (notificationModelEnum == NotificationModelEnum.AutopayFailed)
            {
                return ImageSource.FromResource("JalneTo.Images.autopay_failed.png", typeof(AccountNotificationIconConverter).Assembly);
            }
            else if (notificationModelEnum == NotificationModelEnum.CardExpires)
            {
                return ImageSource.FromResource("JalneTo.Images.credit_card_expiry.png", typeof(AccountNotificationIconConverter).Assembly);
            }

            // Reached by any notification kind without a branch above; the binding gets null.
            return imageSource;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
