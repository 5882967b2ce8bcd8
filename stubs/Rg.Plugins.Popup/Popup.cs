// Stands in for Rg.Plugins.Popup's Popup (the plugin's start-up on the phone).
using System;

namespace Rg.Plugins.Popup
{
    public static class Popup
    {
        internal static bool IsInitialized { get; private set; }

        /// <summary>
        /// Readies the popup layer for the activity; popups cannot be pushed before this.
        /// </summary>
        public static void Init(object context)
        {
            IsInitialized = true;
        }
    }
}
