using System;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraBars.Customization;
using DevExpress.XtraBars;

using Un4seen.Bass;
using Un4seen.Bass.Misc;

namespace ProppFrexx
{
    /// <summary>
    ///    Represents an object of the WaveFormHitTest class.
    /// </summary>
    public class WaveFormHitTest
    {
        #region Methods
        /// <summary>
        ///    Hit Testing a WaveForm.
        /// </summary>
        public static WaveFormHitTest HitTest(WaveForm waveForm, int frameStart, int frameEnd, int x, int y, int width, int height)
        {
            // Without wave data the result is null, not an empty hit test, so callers must check
            // for null.
            if (waveForm == null || waveForm.Wave == null || waveForm.Wave.data == null) return null;
            WaveFormHitTest waveFormHitTest = new WaveFormHitTest();

            // A frameEnd of -1 or beyond the data means "up to the last frame". A negative
            // frameStart becomes 0.
            if (frameEnd >= waveForm.Wave.data.Length) frameEnd = waveForm.Wave.data.Length - 1;
            if (frameEnd < 0) frameEnd = waveForm.Wave.data.Length - 1;
            if (frameStart < 0) frameStart = 0;

            int xTemp = x;
            int nWidth = width;
            // Corner zones are twice the system drag size. Example: a 4 px drag width with an 800
            // px view means x > 792. Right corners count only when the view reaches the last two
            // frames, and left corners only when it starts at frame 0 or 1. A point between the
            // top and bottom zones leaves HitPosition at Normal.
            if (xTemp > nWidth - SystemInformation.DragSize.Width * 2 && frameEnd >= waveForm.Wave.data.Length - 2)
            {
                int yTemp = y;
                int nHeight = height;
                if (yTemp > nHeight - SystemInformation.DragSize.Height * 2)
                {
                    waveFormHitTest.HitPosition = WaveFormHitTest.WaveFormPosition.RightBottom;
                }
                else if (y < SystemInformation.DragSize.Height * 2)
                {
                    waveFormHitTest.HitPosition = WaveFormHitTest.WaveFormPosition.RightTop;
                }
            }
            else if (x < SystemInformation.DragSize.Width * 2 && frameStart <= 1)
            {
                int yTemp = y;
                int nHeight = height;
                if (yTemp > nHeight - SystemInformation.DragSize.Height * 2)
                {
                    waveFormHitTest.HitPosition = WaveFormHitTest.WaveFormPosition.LeftBottom;
                }
                else if (y < SystemInformation.DragSize.Height * 2)
                {
                    waveFormHitTest.HitPosition = WaveFormHitTest.WaveFormPosition.LeftTop;
                }
            }

            // Position and NewPosition start equal. HitObjectType stays LowerHalf, the enum
            // default, unless y is in the upper half.
            waveFormHitTest.Position = waveFormHitTest.NewPosition = waveForm.GetBytePositionFromX(x, width, frameStart, frameEnd);
            if (y < height / 2) waveFormHitTest.HitObjectType = WaveFormHitTest.WaveFormObjectType.UpperHalf;

            // PRE-CALCs
            long bytesStart = waveForm.Frame2Bytes(frameStart);
            long bytesEnd = waveForm.Frame2Bytes(frameEnd);
            // Bytes per pixel. Example: 1,764,000 bytes over 800 px is 2205. A zero width makes
            // this infinite.
            double xPixelSize = (double)(bytesEnd - bytesStart) / (double)width;

            // Marker?
            if (waveForm.Wave.marker != null)
            {
                foreach (string key in waveForm.Wave.marker.Keys)
                {
                    // Markers are stored in wave positions, so they are converted to playback
                    // bytes before comparing with the view range.
                    long position = waveForm.Position2Playback(waveForm.Wave.marker[key]);
                    if (position >= bytesStart && position <= bytesEnd)
                    {
                        // we are in the range of the waveform
                        int xPoint = (int)Math.Round((double)(position - bytesStart) / xPixelSize);
                        // Markers allow ±3 px horizontally and only in the lower half, excluding
                        // the bottom 5 px. The first match in key order wins.
                        if (x >= xPoint - 3 && x <= xPoint + 3)
                        {
                            // Marker lower half hit?
                            if (y > height / 2 && y < (height - 5))
                            {
                                waveFormHitTest.HitObjectType = WaveFormHitTest.WaveFormObjectType.Marker;
                                waveFormHitTest.HitObject = waveFormHitTest.NewHitObject = key;
                                waveFormHitTest.Position = waveFormHitTest.NewPosition = position;
                                break;
                            }
                        }
                    }
                }
            }

            // searches for the start volume point
            int totalCount = waveForm.GetVolumePointCount();
            int startIndex = waveForm.SearchVolumePoint(bytesStart);
            // A negative search result is taken as the bitwise complement of the insertion index,
            // so the scan starts at the first point at or after bytesStart.
            if (startIndex < 0) startIndex = ~startIndex;
            // The scan expects points sorted by position, so it can stop at the first point past
            // bytesEnd.
            for (int i = startIndex; i < totalCount; i++)
            {
                WaveForm.VolumePoint vp = waveForm.GetVolumePoint(i);
                long pos = vp.Position;
                if (pos >= bytesStart && pos <= bytesEnd)
                {
                    // we are in the range of the waveform
                    int xPoint = (int)Math.Round((double)(pos - bytesStart) / xPixelSize);
                    // Level 0 maps to the bottom row and 1 to the top. Example: height 101 and
                    // level 0.5 give yPoint 50.
                    int yPoint = (height - 1) - (int)Math.Round((double)((height - 1) * vp.Level));
                    // A volume point within a ±2 px square replaces any marker hit found above,
                    // since it is checked last.
                    if (x >= xPoint - 2 && x <= xPoint + 2 && y >= yPoint - 2 && y <= yPoint + 2)
                    {
                        waveFormHitTest.HitObjectType = WaveFormHitTest.WaveFormObjectType.VolumePoint;
                        waveFormHitTest.HitObject = waveFormHitTest.NewHitObject = vp.Level;
                        waveFormHitTest.Position = waveFormHitTest.NewPosition = vp.Position;
                        break;
                    }
                }
                else if (pos > bytesEnd)
                {
                    break;
                }
            }

            return waveFormHitTest;
        }
        #endregion

        #region Constructors and Destructors
        /// <summary>
        ///    Initializes a new instance of the WaveFormHitTest class.
        /// </summary>
        public WaveFormHitTest()
        {
            // -1 marks "no position" until a hit test sets one.
            this.Position = -1;
            this.NewPosition = -1;
        }
        #endregion

        #region Public Overrides
        /// <summary>
        ///    Returns a String that represents the current WaveFormHitTest.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} ({1}), {2}", this.HitObjectType, this.HitObject, this.Position);
        }
        #endregion

        #region Fields
        /// <summary>
        ///    Gets the HitPosition.
        /// </summary>
        public long Position;
        /// <summary>
        ///    Gets the HitObjectType.
        /// </summary>
        public WaveFormHitTest.WaveFormObjectType HitObjectType;
        /// <summary>
        ///    Gets or sets the HitPosition.
        /// </summary>
        public WaveFormHitTest.WaveFormPosition HitPosition;
        /// <summary>
        ///    Gets the HitObject.
        /// </summary>
        public object HitObject;
        /// <summary>
        ///    Gets the NewHitPosition.
        /// </summary>
        public long NewPosition;
        /// <summary>
        ///    Gets the NewHitObject.
        /// </summary>
        public object NewHitObject;
        /// <summary>
        ///    Gets or sets the TAG.
        /// </summary>
        public object TAG;
        #endregion

        #region Nested Classes
        /// <summary>
        ///    An enumeration of WaveFormObjectType.
        /// </summary>
        public enum WaveFormObjectType
        {
            /// <summary>
            ///    Represents the LowerHalf.
            /// </summary>
            LowerHalf,
            /// <summary>
            ///    Represents the UpperHalf.
            /// </summary>
            UpperHalf,
            /// <summary>
            ///    Represents the Marker.
            /// </summary>
            Marker,
            /// <summary>
            ///    Represents the VolumePoint.
            /// </summary>
            VolumePoint,
        }

        /// <summary>
        ///    An enumeration of WaveFormPosition.
        /// </summary>
        public enum WaveFormPosition
        {
            /// <summary>
            ///    Represents the Normal.
            /// </summary>
            Normal,
            /// <summary>
            ///    Represents the LeftTop.
            /// </summary>
            LeftTop,
            /// <summary>
            ///    Represents the LeftBottom.
            /// </summary>
            LeftBottom,
            /// <summary>
            ///    Represents the RightTop.
            /// </summary>
            RightTop,
            /// <summary>
            ///    Represents the RightBottom.
            /// </summary>
            RightBottom,
        }
        #endregion
    }
}
