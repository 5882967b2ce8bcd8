/*
 * Loads an embedded image resource from this assembly for XAML, taking the id as content; a blank
 * or missing id yields null.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalneTo.MarkupExtensions
{
    [ContentProperty(nameof(ResourceId))]
    public class EmbeddedImage : IMarkupExtension
    {
        public string ResourceId { get; set; }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (string.IsNullOrWhiteSpace(ResourceId))
                return null;
            return ImageSource.FromResource(ResourceId, typeof(EmbeddedImage).Assembly);
        }
    }
}
