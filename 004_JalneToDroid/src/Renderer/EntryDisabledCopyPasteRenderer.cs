/*
 * Android renderer for EntryDisabledCopyPaste that hides the entry's native background. It also
 * installs an action-mode callback that refuses to create the text selection and insertion menus,
 * which blocks cut, copy and paste from the floating toolbar.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Widget;
using Xamarin.Forms.Platform.Android;
using JalneTo.Droid.Renderer;
using JalneTo.CustomControls;
using static Android.Views.ActionMode;
using Xamarin.Forms;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;

[assembly: ExportRenderer(typeof(EntryDisabledCopyPaste), typeof(EntryDisabledCopyPasteRenderer))]

namespace JalneTo.Droid.Renderer
{
    public class EntryDisabledCopyPasteRenderer : EntryRenderer
    {
        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // A rectangle with a fully transparent stroke paints nothing, so it replaces the
            // platform underline with an invisible background.
            ShapeDrawable shapeDrawable = new ShapeDrawable(new RectShape());
            shapeDrawable.Paint.Alpha = 0;
            shapeDrawable.Paint.SetStyle(Paint.Style.Stroke);
            Control.SetBackground(shapeDrawable);

            if (Control != null)
            {
                // If assigning a callback throws, the exception is discarded and the control keeps
                // its default menus.
                try
                {
                    // The same kind of callback is used for both selected text and the insertion
                    // handle, so neither can open a menu.
                    Control.CustomSelectionActionModeCallback = new Callback();
                    Control.CustomInsertionActionModeCallback = new Callback();
                }
                catch (Exception e1)
                {

                }
            }
        }
    }
    /// <summary>
    /// Action-mode callback that returns false from OnCreateActionMode. Android then cancels the
    /// mode, so no contextual menu is ever shown.
    /// </summary>
    class Callback : Java.Lang.Object,
    ActionMode.ICallback
    {
        public bool OnActionItemClicked(ActionMode mode, IMenuItem item)
        {
            return false;
        }

        public bool OnCreateActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }

        public void OnDestroyActionMode(ActionMode mode) { }

        public bool OnPrepareActionMode(ActionMode mode, IMenu menu)
        {
            return false;
        }
    }
}
