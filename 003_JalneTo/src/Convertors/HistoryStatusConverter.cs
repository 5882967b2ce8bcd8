/*
 * Turns a HistoryStatusEnum into its localized label from Strings, with one switch case per
 * status, and returns an empty string for null or for any value without a case. ConvertBack
 * throws, so the converter only serves one-way bindings.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using JalneTo.Logic.Models.Accounts;
using JalneTo.Resources;

namespace JalneTo.Convertors
{
    public class HistoryStatusConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return string.Empty;
            }

            // The cast unboxes directly, so a value that is not a boxed HistoryStatusEnum, such as
            // a string, throws InvalidCastException.
            HistoryStatusEnum historyStatusEnum = (HistoryStatusEnum)value;

            // Each case returns immediately, so the order of the cases does not affect the result.
            switch (historyStatusEnum)
            {
                case HistoryStatusEnum.Deleted:
                    return Strings.HistoryStatusDeleted;
                case HistoryStatusEnum.Failed:
                    return Strings.HistoryStatusFailed;
                case HistoryStatusEnum.MovedOrg:
                    return Strings.HistoryStatusMovedOrg;
                case HistoryStatusEnum.Refunded:
                    return Strings.HistoryStatusRefunded;
                case HistoryStatusEnum.Returned:
                    return Strings.HistoryStatusReturned;
                case HistoryStatusEnum.Scheduled:
                    return Strings.HistoryStatusScheduled;
                case HistoryStatusEnum.Voided:
                    return Strings.HistoryStatusVoided;
                case HistoryStatusEnum.Reversed:
                    return Strings.HistoryStatusReversed;
                case HistoryStatusEnum.Processing:
                    return Strings.HistoryStatusProcessing;
                case HistoryStatusEnum.Successful:
                    return Strings.HistoryStatusSuccessful;
                // Values with no case, such as an enum member not listed here or an integer cast
                // to the enum, break out and get the empty string below.
                default:
                    break;
            }

            return string.Empty;
            
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
