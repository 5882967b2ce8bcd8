using Xamarin.Forms;

namespace JalneTo.CustomControls
{
    /// <summary>
    /// A Picker drawn without its underline by the platform renderer.
    /// </summary>
    public class BorderlessPicker : Picker
    {
    }
}
