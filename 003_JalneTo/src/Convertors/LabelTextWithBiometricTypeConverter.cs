using System;
using System.Globalization;
using Xamarin.Forms;
using JalneTo.Utility;

namespace JalneTo.Convertors
{
    /// <summary>
    /// Returns the text given as the parameter, naming Face ID instead of Touch ID when the device
    /// unlocks with the face.
    /// </summary>
    public class LabelTextWithBiometricTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = parameter as string;
            if (text != null && Fingerprint.GetBiomatricType() == Fingerprint.BiometricAuthenticationType.Face)
                return text.Replace("Touch ID", "Face ID");
            return text;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
