using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ProppFrexx.UI.Utils
{
    /// <summary>
    /// Allows to cache and reuse GDI objects.
    /// </summary>
    /// <remarks>
    /// The <see cref="GDICache"/> class is a singleton class. The sole instance of the
    /// class is accessed through the <see cref="Instance"/> property.
    /// </remarks>
    public sealed class GDICache
    {
        #region Singleton Management Source

        /// <summary>
        /// Instance of the singleton
        /// </summary>
        private static volatile GDICache str;
        /// <summary>
        /// Set in the static constructor, so it exists before Instance can be read.
        /// </summary>
        private static object objGuard;
        /// <summary>
        /// Returns the current instance of the singleton.
        /// </summary>
        public static GDICache Instance
        {
            get
            {
                // Double-checked creation. The outer test skips the lock once the instance exists.
                // The inner test stops two threads that both passed the outer test from each
                // building an instance, which would subscribe the Application events twice. The
                // field is volatile so the unlocked read sees the reference written under the
                // lock.
                if (str == null)
                {
                    lock (objGuard)
                    {
                        if (str == null)
                        {
                            str = new GDICache();
                        }
                    }
                }
                return str;
            }
        }
        /// <summary>
        /// Returns an object suitable for synchronization of <see cref="GDICache"/> operations.
        /// </summary>
        public static object SyncRoot
        {
            get
            {
                // Reading this creates the instance if needed. It returns the same root that
                // CleanSomeCache locks, so callers holding it keep a cleanup waiting.
                return GDICache.Instance.arrObjects.SyncRoot;
            }
        }

        #endregion
        #region Other Members Source
        /// <summary>
        /// Cleanup cache size. When number of cached objects will reach specified number during idle time,
        /// the cache will be purged.
        /// </summary>
        public static int CleanupCacheSize
        {
            get
            {
                return intCleanupSize;
            }
            set
            {
                // Values of 1 or less are ignored and the previous size is kept. The size is only
                // compared against the object count. The list's initial capacity was taken from it
                // at construction and is not changed here.
                if (value > 1)
                    intCleanupSize = value;
            }
        }

        /// <summary>
        /// Number of stored objects.
        /// </summary>
        public static int CachedObjects
        {
            get
            {
                return GDICache.Instance.arrObjects.Count;
            }
        }
        /// <summary>
        /// Number of stored colored pens.
        /// </summary>
        public static int CachedColorPens
        {
            get
            {
                return GDICache.Instance.dictColorPens.Count;
            }
        }
        /// <summary>
        /// Number of stored Brush pens.
        /// </summary>
        public static int CachedBrushPens
        {
            get
            {
                return GDICache.Instance.dictBrushPens.Count;
            }
        }
        /// <summary>
        /// Number of stored fonts.
        /// </summary>
        public static int CachedFonts
        {
            get
            {
                return GDICache.Instance.dictFonts.Count;
            }
        }
        /// <summary>
        /// Number of stored hatch brushes.
        /// </summary>
        public static int CachedHatchBrushes
        {
            get
            {
                return GDICache.Instance.dictHatchBrushes.Count;
            }
        }
        /// <summary>
        /// Number of stored linear gradient brushes.
        /// </summary>
        public static int CachedLinearGradientBrushes
        {
            get
            {
                return GDICache.Instance.dictLinearGradientBrushes.Count;
            }
        }
        /// <summary>
        /// Number of stored path gradient brushes constructed from <see cref="GraphicsPath"/>.
        /// </summary>
        public static int CachedPathGradientBrushesWithPath
        {
            get
            {
                return GDICache.Instance.dictPathGradientBrushesWithPath.Count;
            }
        }
        /// <summary>
        /// Number of stored path gradient brushes constructed from an array of <see cref="Point"/> structures.
        /// </summary>
        public static int CachedPathGradientBrushesWithPoint
        {
            get
            {
                return GDICache.Instance.dictPathGradientBrushesWithPoint.Count;
            }
        }
        /// <summary>
        /// Number of stored path gradient brushes constructed from an array of <see cref="PointF"/> structs.
        /// </summary>
        public static int CachedPathGradientBrushesWithPointF
        {
            get
            {
                return GDICache.Instance.dictPathGradientBrushesWithPointF.Count;
            }
        }
        /// <summary>
        /// Number of stored solid brushes.
        /// </summary>
        public static int CachedSolidBrushes
        {
            get
            {
                return GDICache.Instance.dictSolidBrushes.Count;
            }
        }
        /// <summary>
        /// Number of stored texture brushes.
        /// </summary>
        public static int CachedTextureBrushes
        {
            get
            {
                return GDICache.Instance.dictTextureBrushes.Count;
            }
        }
        /// <summary>
        /// Forces <see cref="GDICache"/> to dispose all cached objects and clear all internal storages, if
        /// <paramref name="full"/> is true or the number of cached objects exceeds <see cref="CleanupCacheSize"/>.
        /// </summary>
        /// <param name="full">true to clear the cache regardless of its size.</param>
        public static void CleanCache(bool full)
        {
            GDICache.Instance.CleanSomeCache(full);
        }

        /// <summary>
        /// Disposes every cached object and empties all maps when cleanupAll is set or the count
        /// exceeds the cleanup size. With the default of 150, holding 151 objects triggers it on
        /// the next call. Objects already handed out by the Get methods are disposed as well, so
        /// callers must not keep them beyond the current use; an idle period can dispose them.
        /// </summary>
        private void CleanSomeCache(bool cleanupAll)
        {
            // With nothing cached, this returns before taking the lock, which keeps the per-idle
            // call cheap.
            if (arrObjects.Count == 0)
                return;
            if (cleanupAll || arrObjects.Count > intCleanupSize)
            {
                // The size test above runs outside the lock. Dispose and clear run inside it, so
                // code holding SyncRoot blocks a cleanup from disposing objects it is still using.
                lock (arrObjects.SyncRoot)
                {
                    // Remove all objects from internal caches first
                    foreach (IDisposable tmp in arrObjects)
                    {
                        // Dispose must come before Clear. Once the list is cleared, nothing here
                        // references these objects to release their GDI handles. The maps are
                        // cleared afterwards because every object in them is also in this list.
                        tmp.Dispose();
                    }
                    arrObjects.Clear();
                    dictColorPens.Clear();
                    dictBrushPens.Clear();
                    dictSolidBrushes.Clear();
                    dictTextureBrushes.Clear();
                    dictFonts.Clear();
                    dictLinearGradientBrushes.Clear();
                    dictHatchBrushes.Clear();
                    dictPathGradientBrushesWithPath.Clear();
                    dictPathGradientBrushesWithPoint.Clear();
                    dictPathGradientBrushesWithPointF.Clear();
                    // The keys of dictArgs are the objects just disposed. Clearing it drops the
                    // last references to them.
                    dictArgs.Clear();
                }
            }
        }

        private void OnIdle(object sender, EventArgs c)
        {
            // Runs on every idle and only purges once the count passes the cleanup size.
            CleanSomeCache(false);
        }

        private void OnQuit(object sender, EventArgs c)
        {
            // A full purge at exit, then both handlers are detached. Each new EventHandler wraps
            // the same method on the same instance, so it compares equal to the subscribed one and
            // -= removes it.
            CleanSomeCache(true);
            Application.Idle -= new EventHandler(OnIdle);
            Application.ApplicationExit -= new EventHandler(OnQuit);
        }

        #endregion
        #region Constructor Source
        /// <summary>
        /// Creates new instance of <see cref="GDICache"/>.
        /// </summary>
        private GDICache()
        {
            // Attach events
            Application.ApplicationExit += new EventHandler(OnQuit);
            // Application.Idle is raised for the thread that subscribed, so idle cleanup runs on
            // whichever thread first reads Instance.
            Application.Idle += new EventHandler(OnIdle);

            // Construct the array list
            arrObjects = ArrayList.Synchronized(new ArrayList(intCleanupSize));
            dictColorPens = new Dictionary<long, Pen>();
            dictBrushPens = new Dictionary<long, Pen>();
            dictSolidBrushes = new Dictionary<long, SolidBrush>();
            dictTextureBrushes = new Dictionary<long, TextureBrush>();
            dictFonts = new Dictionary<long, Font>();
            dictLinearGradientBrushes = new Dictionary<long, LinearGradientBrush>();
            dictHatchBrushes = new Dictionary<long, HatchBrush>();
            dictPathGradientBrushesWithPath = new Dictionary<long, PathGradientBrush>();
            dictPathGradientBrushesWithPoint = new Dictionary<long, PathGradientBrush>();
            dictPathGradientBrushesWithPointF = new Dictionary<long, PathGradientBrush>();
        }
        private static int intCleanupSize;
        static GDICache()
        {
            str = null;
            objGuard = new object();
            // This is the default cleanup size. The constructor also uses it as the list's initial
            // capacity.
            intCleanupSize = 150;
        }
        #endregion
        #region GdiObjectWithDelta Cache Source
        /// <summary>
        /// Internal list of all cached objects.
        /// </summary>
        private ArrayList arrObjects;
        private Dictionary<long, Pen> dictColorPens;
        private Dictionary<long, Pen> dictBrushPens;
        private Dictionary<long, SolidBrush> dictSolidBrushes;
        private Dictionary<long, TextureBrush> dictTextureBrushes;
        private Dictionary<long, Font> dictFonts;
        private Dictionary<long, LinearGradientBrush> dictLinearGradientBrushes;
        private Dictionary<long, HatchBrush> dictHatchBrushes;
        private Dictionary<long, PathGradientBrush> dictPathGradientBrushesWithPath;
        private Dictionary<long, PathGradientBrush> dictPathGradientBrushesWithPoint;
        private Dictionary<long, PathGradientBrush> dictPathGradientBrushesWithPointF;
        /// <summary>
        /// Holds the arguments each cached object was built from, keyed by the object itself. Only
        /// the overloads that call SameArgs store entries here.
        /// </summary>
        private Dictionary<object, object[]> dictArgs = new Dictionary<object, object[]>();

        /// <summary>
        /// True only when the object has a stored argument array of the same length whose items are
        /// all equal by object.Equals. Boxed Colors, floats, structs and enums compare by value. A
        /// missing entry or a different length returns false. This keeps overloads that share one
        /// map apart: a pen built from two arguments never matches a request with four.
        /// </summary>
        private bool SameArgs(object cached, object[] args)
        {
            object[] stored;
            if (!dictArgs.TryGetValue(cached, out stored) || stored.Length != args.Length)
                return false;
            for (int i = 0; i < args.Length; i++)
            {
                if (!object.Equals(stored[i], args[i]))
                    return false;
            }
            return true;
        }
        #endregion

        #region Public Constructors Source

        #region Wrapper Methods for GDI objects

        #region GetColorPen

        /// <summary>
        /// Gets <see cref="Pen"/> object of solid color and specified width.
        /// </summary>
        public Pen GetColorPen(Color color, float width)
        {
            // Calculate hash code
            long hashCode = color.GetHashCode();
            // The key packs the inputs into a long. Each step shifts the bits so far left by 3 and
            // XORs in the next hash. For hashes 5 and 2: 5 << 3 = 40, and 40 ^ 2 = 42. Different
            // inputs can give the same key, so the arguments are checked again through SameArgs.
            hashCode = (hashCode << 3);
            hashCode ^= width.GetHashCode();
            // Get Pen
            Pen pen = null;
            object[] args = { color, width };
            if (!dictColorPens.TryGetValue(hashCode, out pen) || !SameArgs(pen, args))
            {
                // Create new pen
                pen = new Pen(color, width);
                // Add this pen to collection of cached pens
                dictColorPens[hashCode] = pen;
                // The indexer is used rather than Add because the key may already hold a pen built
                // from other arguments. The replaced pen stays in arrObjects, so it is still
                // disposed at the next cleanup.
                dictArgs[pen] = args;
                // Add this pen to the list of all cached objects.
                arrObjects.Add(pen);
            }
            return pen;
        }

        /// <summary>
        /// Gets <see cref="Pen"/> object of specified color, width, start, and end <see cref="LineCap"/> styles.
        /// </summary>
        public Pen GetColorPen(Color color, float width, LineCap startCap, LineCap endCap)
        {
            // Calculate hash code
            long hashCode = color.GetHashCode();
            // The long keeps the bits of the sign-extended color hash as they move up 9 bits over
            // three shifts. A 32-bit int would drop them.
            hashCode = (hashCode << 3);
            hashCode ^= width.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= startCap.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= endCap.GetHashCode();
            // Get Pen
            Pen pen = null;
            object[] args = { color, width, startCap, endCap };
            // This overload shares dictColorPens with the other pen overloads. Its four-item args
            // array keeps these pens from matching a two- or three-item request on an equal key.
            if (!dictColorPens.TryGetValue(hashCode, out pen) || !SameArgs(pen, args))
            {
                // Create new pen
                pen = new Pen(color, width);
                // Set Cap styles
                pen.StartCap = startCap;
                pen.EndCap = endCap;
                // Add this pen to collection of cached pens
                dictColorPens[hashCode] = pen;
                dictArgs[pen] = args;
                // Add this pen to the list of all cached objects.
                arrObjects.Add(pen);
            }
            return pen;
        }

        /// <summary>
        /// Gets <see cref="Pen"/> object of specified color, width, and <see cref="DashStyle"/>.
        /// </summary>
        public Pen GetColorPen(Color color, float width, DashStyle dashStyle)
        {
            // Calculate hash code
            long hashCode = color.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= width.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= dashStyle.GetHashCode();
            // Get Pen
            Pen pen = null;
            object[] args = { color, width, dashStyle };
            if (!dictColorPens.TryGetValue(hashCode, out pen) || !SameArgs(pen, args))
            {
                // Create new pen
                pen = new Pen(color, width);
                pen.DashStyle = dashStyle;
                // Add this pen to collection of cached pens
                dictColorPens[hashCode] = pen;
                dictArgs[pen] = args;
                // Add this pen to the list of all cached objects.
                arrObjects.Add(pen);
            }
            return pen;
        }

        /// <summary>
        /// Gets <see cref="Pen"/> object of solid color and width of 1.
        /// </summary>
        public Pen GetColorPen(Color color)
        {
            // Shares cache entries with the (color, width) overload at width 1.
            return GetColorPen(color, 1.0f);
        }

        #endregion
        #region GetBrushPen

        /// <summary>
        /// Gets <see cref="Pen"/> object of specified <see cref="Brush"/> and width.
        /// </summary>
        public Pen GetBrushPen(Brush brush, float width)
        {
            // Checked before hashing; brush.GetHashCode would otherwise throw
            // NullReferenceException.
            if (brush == null)
                throw new ArgumentNullException("brush", "Argument_NullArgument");
            // Calculate hash code
            long hashCode = brush.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= width.GetHashCode();
            // Get Pen
            Pen pen = null;
            if (!dictBrushPens.TryGetValue(hashCode, out pen))
            {
                // Create new pen
                pen = new Pen(brush, width);
                // Add this pen to collection of cached pens
                dictBrushPens.Add(hashCode, pen);
                // Add this pen to the list of all cached objects.
                arrObjects.Add(pen);
            }
            return pen;
        }

        /// <summary>
        /// Gets <see cref="Pen"/> object of specified <see cref="Brush"/> with width of 1.
        /// </summary>
        public Pen GetBrushPen(Brush brush)
        {
            // Shares cache entries with the (brush, width) overload at width 1.
            return GetBrushPen(brush, 1.0f);
        }

        #endregion
        #region GetSolidBrush

        /// <summary>
        /// Gets <see cref="SolidBrush"/> of specified <see cref="Color"/>.
        /// </summary>
        public SolidBrush GetSolidBrush(Color color)
        {
            // Calculate hash code
            long hashCode = color.GetHashCode();
            // Get Brush
            SolidBrush brush = null;
            if (!dictSolidBrushes.TryGetValue(hashCode, out brush))
            {
                // Create new brush
                brush = new SolidBrush(color);
                // Add this brush to collection of cached brushes
                dictSolidBrushes.Add(hashCode, brush);
                // Add this brush to the list of all cached objects.
                arrObjects.Add(brush);
            }
            return brush;
        }

        #endregion
        #region GetTextureBrush

        /// <summary>
        /// Gets <see cref="TextureBrush"/> of specified <see cref="Image"/>, <see cref="WrapMode"/> and rectangle.
        /// </summary>
        public TextureBrush GetTextureBrush(Image image, WrapMode wrapMode, RectangleF dstRect)
        {
            // Checked before hashing; image.GetHashCode would otherwise throw
            // NullReferenceException.
            if (image == null)
                throw new ArgumentNullException("image", "Argument_NullArgument");
            // Calculate hash code
            long hashCode = image.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= wrapMode.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= dstRect.GetHashCode();
            // Get Brush
            TextureBrush brush = null;
            if (!dictTextureBrushes.TryGetValue(hashCode, out brush))
            {
                // Create new brush
                brush = new TextureBrush(image, wrapMode, dstRect);
                // Add this brush to collection of cached brushes
                dictTextureBrushes.Add(hashCode, brush);
                // Add this brush to the list of all cached objects.
                arrObjects.Add(brush);
            }
            return brush;
        }

        /// <summary>
        /// Gets <see cref="TextureBrush"/> of specified <see cref="Image"/>, <see cref="WrapMode"/>, and rectangle.
        /// </summary>
        public TextureBrush GetTextureBrush(Image image, WrapMode wrapMode, Rectangle dstRect)
        {
            // The rectangle is converted to RectangleF, so integer and float rectangles with the
            // same values share one cache entry.
            return GetTextureBrush(image, wrapMode, new RectangleF(dstRect.Left, dstRect.Top, dstRect.Width, dstRect.Height));
        }

        #endregion
        #region GetFont

        /// <summary>
        /// Gets a <see cref="Font"/> which uses the specified family name, size, style, unit, and character set.
        /// </summary>
        public Font GetFont(string familyName, float emSize, FontStyle style, GraphicsUnit unit, byte characterSet, bool isVerticalFont)
        {
            // Checked before hashing; familyName.GetHashCode would otherwise throw
            // NullReferenceException.
            if (familyName == null)
                throw new ArgumentNullException("familyName", "Argument_NullArgument");
            // Calculate hash code
            long hashCode = familyName.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= emSize.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= style.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= unit.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= characterSet.GetHashCode();
            // A bool hashes to 0 or 1, so a 1-bit shift leaves room for it. From a key of 42: 42
            // << 1 = 84, giving 85 when vertical and 84 when not.
            hashCode = (hashCode << 1);
            hashCode ^= isVerticalFont.GetHashCode();
            // Get Font
            Font font = null;
            object[] args = { familyName, emSize, style, unit, characterSet, isVerticalFont };
            if (!dictFonts.TryGetValue(hashCode, out font) || !SameArgs(font, args))
            {
                // Create new font
                font = new Font(familyName, emSize, style, unit, characterSet, isVerticalFont);
                // Add this font to collection of cached fonts
                dictFonts[hashCode] = font;
                dictArgs[font] = args;
                // Add this font to the list of all cached objects.
                arrObjects.Add(font);
            }
            return font;
        }

        /// <summary>
        /// Gets a <see cref="Font"/> which uses the specified family name, size, and style.
        /// </summary>
        public Font GetFont(FontFamily fontFamily, float emSize, FontStyle style)
        {
            // Calculate hash code
            long hashCode = fontFamily.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= emSize.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= style.GetHashCode();
            // Get Font
            Font font = null;
            // The family is recorded by Name. A different FontFamily instance with the same name
            // and an equal key therefore counts as a match.
            object[] args = { fontFamily.Name, emSize, style };
            if (!dictFonts.TryGetValue(hashCode, out font) || !SameArgs(font, args))
            {
                // Create new font
                font = new Font(fontFamily, emSize, style);
                // Add this font to collection of cached fonts
                dictFonts[hashCode] = font;
                dictArgs[font] = args;
                // Add this font to the list of all cached objects.
                arrObjects.Add(font);
            }
            return font;
        }

        /// <summary>
        /// Gets a <see cref="Font"/> which uses the specified font and <see cref="FontStyle"/>.
        /// </summary>
        public Font GetFont(Font font, FontStyle style)
        {
            // Checked before hashing; font.GetHashCode would otherwise throw
            // NullReferenceException.
            if (font == null)
                throw new ArgumentNullException("font", "Argument_NullArgument");
            // Calculate hash code
            long hashCode = font.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= style.GetHashCode();
            // Get Font
            Font genFont = null;
            // These record the source font's name, size, unit, character set and vertical flag,
            // plus the requested style. The source font's own style is not among them.
            object[] args = { font.Name, font.Size, font.Unit, font.GdiCharSet, font.GdiVerticalFont, style };
            if (!dictFonts.TryGetValue(hashCode, out genFont) || !SameArgs(genFont, args))
            {
                // Create new font
                genFont = new Font(font, style);
                // Add this font to collection of cached fonts
                dictFonts[hashCode] = genFont;
                dictArgs[genFont] = args;
                // Add this font to the list of all cached objects.
                arrObjects.Add(genFont);
            }
            return genFont;
        }

        #endregion
        #region GetLinearGradientBrush

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientBrush"/> class with the specified points and
        /// colors.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrush(Rectangle rect, Color color1, Color color2, LinearGradientMode
            linearGradientMode)
        {
            // Calculate hash code
            long hashCode = rect.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color1.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color2.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= linearGradientMode.GetHashCode();
            // Get Brush
            LinearGradientBrush linGradBrush = null;
            object[] args = { rect, color1, color2, linearGradientMode };
            // All four linear gradient overloads share this map. Differing argument counts and
            // types, such as Rectangle versus RectangleF or Point, keep their entries apart
            // through SameArgs even when keys are equal.
            if (!dictLinearGradientBrushes.TryGetValue(hashCode, out linGradBrush) || !SameArgs(linGradBrush, args))
            {
                // Create new brush
                linGradBrush = new LinearGradientBrush(rect, color1, color2, linearGradientMode);
                // Add this brush to collection of cached brushes
                dictLinearGradientBrushes[hashCode] = linGradBrush;
                dictArgs[linGradBrush] = args;
                // Add this brush to the list of all cached objects.
                arrObjects.Add(linGradBrush);
            }
            return linGradBrush;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientBrush"/> class with the specified bounds,
        /// colors, and orientation.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrush(RectangleF rect, Color color1, Color color2, float angle)
        {
            // Calculate hash code
            long hashCode = rect.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color1.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color2.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= angle.GetHashCode();
            // Get Brush
            LinearGradientBrush linGradBrush = null;
            object[] args = { rect, color1, color2, angle };
            if (!dictLinearGradientBrushes.TryGetValue(hashCode, out linGradBrush) || !SameArgs(linGradBrush, args))
            {
                // Create new brush
                linGradBrush = new LinearGradientBrush(rect, color1, color2, angle);
                // Add this brush to collection of cached brushes
                dictLinearGradientBrushes[hashCode] = linGradBrush;
                dictArgs[linGradBrush] = args;
                // Add this brush to the list of all cached objects.
                arrObjects.Add(linGradBrush);
            }
            return linGradBrush;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientBrush"/> class with the specified points,
        /// colors, and angle.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrush(RectangleF rect, Color color1, Color color2, 
            float angle, bool isAngleScalable)
        {
            // Calculate hash code
            long hashCode = rect.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color1.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color2.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= angle.GetHashCode();
            // A bool hashes to 0 or 1, so one bit of shift is enough for isAngleScalable.
            hashCode = (hashCode << 1);
            hashCode ^= isAngleScalable.GetHashCode();
            // Get Brush
            LinearGradientBrush linGradBrush = null;
            object[] args = { rect, color1, color2, angle, isAngleScalable };
            if (!dictLinearGradientBrushes.TryGetValue(hashCode, out linGradBrush) || !SameArgs(linGradBrush, args))
            {
                // Create new brush
                linGradBrush = new LinearGradientBrush(rect, color1, color2, angle, isAngleScalable);
                // Add this brush to collection of cached brushes
                dictLinearGradientBrushes[hashCode] = linGradBrush;
                dictArgs[linGradBrush] = args;
                // Add this brush to the list of all cached objects.
                arrObjects.Add(linGradBrush);
            }
            return linGradBrush;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinearGradientBrush"/> class with the specified points
        /// colors.
        /// </summary>
        public LinearGradientBrush GetLinearGradientBrush(Point point1, Point point2, Color color1, Color color2)
        {
            // Calculate hash code
            long hashCode = point1.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= point2.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color1.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= color2.GetHashCode();
            // Get Brush
            LinearGradientBrush linGradBrush = null;
            object[] args = { point1, point2, color1, color2 };
            if (!dictLinearGradientBrushes.TryGetValue(hashCode, out linGradBrush) || !SameArgs(linGradBrush, args))
            {
                // Create new brush
                linGradBrush = new LinearGradientBrush(point1, point2, color1, color2);
                // Add this brush to collection of cached brushes
                dictLinearGradientBrushes[hashCode] = linGradBrush;
                dictArgs[linGradBrush] = args;
                // Add this brush to the list of all cached objects.
                arrObjects.Add(linGradBrush);
            }
            return linGradBrush;
        }

        #endregion
        #region GetHatchBrush

        /// <summary>
        /// Gets <see cref="HatchBrush"/> of specified <see cref="HatchStyle"/>, fore and back <see cref="Color"/>.
        /// </summary>
        public HatchBrush GetHatchBrush(HatchStyle hatchStyle, Color foreColor, Color backColor)
        {
            // Calculate hash code
            long hashCode = hatchStyle.GetHashCode();
            // An enum hashes to its numeric value, so the hatch style ends up shifted 6 bits
            // before backColor is XORed in.
            hashCode = (hashCode << 3);
            hashCode ^= foreColor.GetHashCode();
            hashCode = (hashCode << 3);
            hashCode ^= backColor.GetHashCode();
            // Get Brush
            HatchBrush brush = null;
            if (!dictHatchBrushes.TryGetValue(hashCode, out brush))
            {
                // Create new brush
                brush = new HatchBrush(hatchStyle, foreColor, backColor);
                // Add this brush to collection of cached brushes
                dictHatchBrushes.Add(hashCode, brush);
                // Add this brush to the list of all cached objects.
                arrObjects.Add(brush);
            }
            return brush;
        }

        #endregion
        #region GetPathGradientBrush

        /// <summary>
        /// Initializes a new instance of the <see cref="PathGradientBrush"/> class with the specified
        /// <see cref="GraphicsPath"/>.
        /// </summary>
        public PathGradientBrush GetPathGradientBrush(GraphicsPath path)
        {
            // Checked before hashing; path.GetHashCode would otherwise throw
            // NullReferenceException.
            if (path == null)
                throw new ArgumentNullException("path", "Argument_NullArgument");
            // Calculate hash code
            long hashCode = path.GetHashCode();
            // Get Brush
            PathGradientBrush brush = null;
            if (!dictPathGradientBrushesWithPath.TryGetValue(hashCode, out brush))
            {
                // Create new brush
                brush = new PathGradientBrush(path);
                // Add this brush to collection of cached brushes
                dictPathGradientBrushesWithPath.Add(hashCode, brush);
                // Add this brush to the list of all cached objects.
                arrObjects.Add(brush);
            }
            return brush;
        }

        /// <summary>
        /// Gets <see cref="PathGradientBrush"/> of specified <see cref="Point"/> array and <see cref="WrapMode"/>.
        /// </summary>
        public PathGradientBrush GetPathGradientBrush(Point[] points, WrapMode wrapMode)
        {
            // Calculate hash code
            long hashCode = 0;
            // The key starts at 0 and folds in each point in order, so the same points in another
            // order usually give a different key. An empty array leaves only the wrap mode in the
            // key. A null array throws NullReferenceException at Length.
            for (int i = 0; i < points.Length; i++)
            {
                hashCode = (hashCode << 3);
                hashCode ^= points[i].GetHashCode();
            }
            hashCode = (hashCode << 3);
            hashCode ^= wrapMode.GetHashCode();
            // Get Brush
            PathGradientBrush brush = null;
            if (!dictPathGradientBrushesWithPoint.TryGetValue(hashCode, out brush))
            {
                // Create new brush
                brush = new PathGradientBrush(points, wrapMode);
                // Add this brush to collection of cached brushes
                dictPathGradientBrushesWithPoint.Add(hashCode, brush);
                // Add this brush to the list of all cached objects.
                arrObjects.Add(brush);
            }
            return brush;
        }

        /// <summary>
        /// Gets <see cref="PathGradientBrush"/> of specified <see cref="Point"/> array.
        /// </summary>
        public PathGradientBrush GetPathGradientBrush(Point[] points)
        {
            // Calls without a wrap mode share entries with explicit Clamp requests.
            return GetPathGradientBrush(points, WrapMode.Clamp);
        }

        /// <summary>
        /// Gets <see cref="PathGradientBrush"/> of specified <see cref="PointF"/> array and <see cref="WrapMode"/>.
        /// </summary>
        public PathGradientBrush GetPathGradientBrush(PointF[] points, WrapMode wrapMode)
        {
            // Calculate hash code
            long hashCode = 0;
            // The same folding as the Point overload, but these keys live in a separate map, so
            // Point and PointF arrays never share an entry.
            for (int i = 0; i < points.Length; i++)
            {
                hashCode = (hashCode << 3);
                hashCode ^= points[i].GetHashCode();
            }
            hashCode = (hashCode << 3);
            hashCode ^= wrapMode.GetHashCode();
            // Get Brush
            PathGradientBrush brush = null;
            if (!dictPathGradientBrushesWithPointF.TryGetValue(hashCode, out brush))
            {
                // Create new brush
                brush = new PathGradientBrush(points, wrapMode);
                // Add this brush to collection of cached brushes
                dictPathGradientBrushesWithPointF.Add(hashCode, brush);
                // Add this brush to the list of all cached objects.
                arrObjects.Add(brush);
            }
            return brush;
        }

        /// <summary>
        /// Gets <see cref="PathGradientBrush"/> of specified <see cref="PointF"/> array.
        /// </summary>
        public PathGradientBrush GetPathGradientBrush(PointF[] points)
        {
            // Calls without a wrap mode share entries with explicit Clamp requests.
            return GetPathGradientBrush(points, WrapMode.Clamp);
        }

        #endregion

        #endregion

        #endregion
    }
}
