/*
 * Extension helpers over Xamarin.Forms MessagingCenter that use an Events value's name as the
 * message key. Every Notify sends from one shared object, typed as object to match the sender type
 * Subscribe registers.
 */
#region NAMESPACES
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
#endregion

namespace JalneTo.Utility
{
    [Preserve(AllMembers = true)]
    public static class Utilities
    {
        /// <summary>
        /// Declared as object, so Send infers the sender type object and reaches subscriptions
        /// registered by Subscribe.
        /// </summary>
        static readonly object cc = new object();

        public static void Subscribe<TArgs>(this object subscriber, Events eventSubscribed, Action<TArgs> callBack)
        {
            // MessagingCenter matches on both sender type and argument type, so TArgs must match
            // exactly between Subscribe and Notify.
            MessagingCenter.Subscribe<object, TArgs>(subscriber, eventSubscribed.ToString(), (e, a) =>
            {
                callBack(a);
            });
        }

        public static void Notify<TArgs>(Events eventNotified, TArgs argument)
        {
            MessagingCenter.Send(cc, eventNotified.ToString(), argument);
        }
    }
}
