using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.Utils.Drawing;
using Un4seen.Bass.Misc;
using System.Drawing;

namespace ProppFrexx
{
    #region ProgressHScrollBar
    /// <summary>
    /// Implementation of a HScrollBar Control which displays a ProgressColor in its track
    /// </summary>
    public class ProgressHScrollBar : DevExpress.XtraEditors.HScrollBar
    {
        private Color _progressColor;
        private bool _showProgressColor;

        #region public methods
        /// <summary>
        /// Repaints only when the color actually changes.
        /// </summary>
        public Color ProgressColor
        {
            get { return _progressColor; }
            set {

                if (_progressColor != value)
                {
                    _progressColor = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Changing this does not repaint by itself; it takes effect on the next paint.
        /// </summary>
        public bool ShowProgressColor
        {
            get { return _showProgressColor; }
            set
            {
                _showProgressColor = value;
            }
        }

        public ProgressHScrollBar()
        {
            _progressColor = Color.Tomato;
            ShowProgressColor = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// Draw the progress color
        /// </summary>
        /// <param name="e">the event params</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base scroll bar paints first, so the half-transparent fill is drawn over it.
            base.OnPaint(e);
            try
            {
                if (ShowProgressColor)
                {
                    // Fill width follows Value/Maximum, e.g. Value 30, Maximum 120, Width 200
                    // gives 50 pixels.
                    float len = ((float)Value / (float)Maximum) * Width;
                    // Holds the shared cache's lock while its brush is fetched and used.
                    lock (Un4seen.Bass.Misc.GDICache.SyncRoot)
                    {
                        // using a cache here speeds this up
                        e.Graphics.FillRectangle(GDICache.Instance.GetSolidBrush(Color.FromArgb(128, _progressColor)), 0, 0, len, Height);
                    }
                }
            }
            catch { }
        }
        #endregion public methods
    }
    #endregion ProgressHScrollBar
}
