// Stands in for Android.Views, Android.Widget and Android.Webkit: native views as plain objects
// holding what is set on them (nothing is drawn).
using Android.Content;
using Android.Graphics.Drawables;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        public View(Context context) => Context = context;

        public Context Context { get; }

        public Drawable Background { get; set; }

        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }

        public void SetBackground(Drawable background) => Background = background;

        public void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
        }
    }

    public abstract class ViewGroup : View
    {
        protected ViewGroup(Context context) : base(context)
        {
        }

        public class LayoutParams : Java.Lang.Object
        {
            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(LayoutParams source) : base(source.Width, source.Height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }

            public void SetMargins(int left, int top, int right, int bottom)
            {
                LeftMargin = left;
                TopMargin = top;
                RightMargin = right;
                BottomMargin = bottom;
            }
        }
    }

    public abstract class LayoutInflater : Java.Lang.Object
    {
    }

    public interface IMenu
    {
    }

    public interface IMenuItem
    {
    }

    public abstract class ActionMode : Java.Lang.Object
    {
        public interface ICallback
        {
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);

            bool OnCreateActionMode(ActionMode mode, IMenu menu);

            void OnDestroyActionMode(ActionMode mode);

            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
        }
    }
}

namespace Android.Widget
{
    using Android.Graphics;
    using Android.Views;

    /// <summary>
    /// The two action mode callbacks are only stored and never called here, unlike Android, which
    /// asks them for a menu when the user selects text or taps the cursor.
    /// </summary>
    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        /// <summary>
        /// Asked for the cut/copy/paste menu when text is selected; refusing shows none.
        /// </summary>
        public ActionMode.ICallback CustomSelectionActionModeCallback { get; set; }

        /// <summary>
        /// Asked for the paste menu when the cursor is tapped; refusing shows none.
        /// </summary>
        public ActionMode.ICallback CustomInsertionActionModeCallback { get; set; }
    }

    public class ListView : ViewGroup
    {
        public ListView(Context context) : base(context)
        {
        }

        /// <summary>
        /// What a row shows while it is pressed or selected.
        /// </summary>
        public Android.Graphics.Drawables.Drawable Selector { get; set; }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context)
        {
        }

        internal Color? Tint { get; private set; }

        public void SetColorFilter(Color color) => Tint = color;
    }
}

namespace Android.Webkit
{
    using Android.Views;

    public class WebView : ViewGroup
    {
        public WebView(Context context) : base(context)
        {
        }

        public string Url { get; private set; }

        internal string Data { get; private set; }

        /// <summary>
        /// The data is only kept, not rendered; mimeType, encoding and historyUrl are ignored here,
        /// whereas Android uses them to read the data and to name the history entry.
        /// </summary>
        public void LoadDataWithBaseURL(string baseUrl, string data, string mimeType, string encoding, string historyUrl)
        {
            Url = baseUrl;
            Data = data;
        }
    }
}
