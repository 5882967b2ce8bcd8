/*
 * An Entry subclass that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace JalneTo.CustomControls
{
    public class EntryDisabledCopyPaste : Entry
    {       
        public EntryDisabledCopyPaste()
        {           
        }

    }
}
