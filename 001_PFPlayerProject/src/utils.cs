/*
 * Works out what a point on a drawn waveform refers to, and holds the data of a sync event.
 * HitTest clamps the visible frame range and checks whether the point lies in a corner zone at
 * either end of the wave. It then converts x into a byte position and checks markers, then volume
 * points, with a later hit overriding an earlier one. The result carries the found values and
 * copies of them in the New fields, which start equal. SyncEvent only stores a position, type and
 * value, plus ID and SyncHandle fields.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;
using Un4seen.Bass;
using Un4seen.Bass.Misc;

namespace ProppFrexx
{
    #region WaveFormHitTest
    /// <summary>
    /// The WaveFormHitTest
    /// </summary>
    public class WaveFormHitTest
    {
        /// <summary>
        /// The WaveFormObjectType
        /// </summary>
        public enum WaveFormObjectType
        {
            /// <summary>
            /// LowerHalf is 0, so it is the result type whenever the point is in the lower half and
            /// hits nothing.
            /// </summary>
            LowerHalf = 0,
            UpperHalf = 1,
            Marker = 2,
            VolumePoint = 3
        }

        /// <summary>
        /// The WaveFormPosition
        /// </summary>
        public enum WaveFormPosition
        {
            /// <summary>
            /// Normal is the default and stays set unless the point is in a corner zone.
            /// </summary>
            Normal,
            LeftTop,
            LeftBottom,
            RightTop,
            RightBottom
        }

        #region public fields
        public long Position;
        public WaveFormObjectType HitObjectType;
        public WaveFormPosition HitPosition;
        public object HitObject;
        #endregion

        #region public fields
        public long NewPosition;
        public object NewHitObject;
        public object TAG;
        #endregion

        #region Constructor and ToString
        /// <summary>
        /// Constructor
        /// </summary>
        public WaveFormHitTest()
        {
            // -1 marks that no position has been found yet.
            Position = NewPosition = -1;
        }

        /// <summary>
        /// ToString
        /// </summary>
        public override string ToString()
        {
            return string.Format(Translation.Get(TKey.Common_DT0_DZ1_DX), HitObjectType, HitObject, Position);
        }

        #endregion

        #region HitTest

        /// <summary>
        /// HitTest
        /// </summary>
        public static WaveFormHitTest HitTest(WaveForm waveForm, int frameStart, int frameEnd, int x, int y, int width, int height)
        {
            // Returns null when there is no wave data to test against.
            if (waveForm == null || waveForm.Wave == null || waveForm.Wave.data == null)
                return null;

            var wfh = new WaveFormHitTest();

            // frameEnd is clamped to the last frame, and a negative frameEnd also means the last
            // frame. A negative frameStart means the first frame.
            if (frameEnd >= waveForm.Wave.data.Length)
                frameEnd = waveForm.Wave.data.Length - 1;

            if (frameEnd < 0)
                frameEnd = waveForm.Wave.data.Length - 1;

            if (frameStart < 0)
                frameStart = 0;

            // Corner zones are two drag sizes wide and tall, and they exist only when the view
            // shows the end of the wave (or, below, its start). With a 4-pixel drag width and a
            // width of 400, x must exceed 392 on the right. A point at middle height stays Normal.
            if (x > width - (SystemInformation.DragSize.Width * 2) && frameEnd >= waveForm.Wave.data.Length - 2)
            {
                if (y > height - (SystemInformation.DragSize.Height * 2))
                    wfh.HitPosition = WaveFormHitTest.WaveFormPosition.RightBottom;
                else if (y < SystemInformation.DragSize.Height * 2)
                    wfh.HitPosition = WaveFormHitTest.WaveFormPosition.RightTop;
            }
            else if (x < (SystemInformation.DragSize.Width * 2) && frameStart <= 1)
            {
                if (y > height - (SystemInformation.DragSize.Height * 2))
                    wfh.HitPosition = WaveFormHitTest.WaveFormPosition.LeftBottom;
                else if (y < SystemInformation.DragSize.Height * 2)
                    wfh.HitPosition = WaveFormHitTest.WaveFormPosition.LeftTop;
            }

            wfh.Position = wfh.NewPosition = waveForm.GetBytePositionFromX(x, width, frameStart, frameEnd);
            if (y < height / 2)
                wfh.HitObjectType = WaveFormHitTest.WaveFormObjectType.UpperHalf;

            long position;
            long bframe1 = waveForm.Frame2Bytes(frameStart);
            long bframe2 = waveForm.Frame2Bytes(frameEnd);
            // Bytes per pixel of the visible range: 441000 bytes across 441 pixels give 1000, so a
            // marker 20000 bytes past bframe1 sits at xx = 20.
            double fBytesPerPixel = (double)(bframe2 - bframe1) / (double)width;
            int xx, yy;

            if (waveForm.Wave.marker != null)
            {
                foreach (string s in waveForm.Wave.marker.Keys)
                {
                    // Marker positions are converted to playback positions before they are
                    // compared with the frame range.
                    position = waveForm.Position2Playback(waveForm.Wave.marker[s]);
                    if (position >= bframe1 && position <= bframe2)
                    {
                        xx = (int)Math.Round((position - bframe1) / fBytesPerPixel);
                        // A marker is hit within 3 pixels on either side, in the lower half only
                        // and not in the bottom 5 pixels. The first match ends the search.
                        if (x >= xx - 3 && x <= xx + 3)
                        {
                            if (y > height / 2 && y < height - 5)
                            {
                                wfh.HitObjectType = WaveFormHitTest.WaveFormObjectType.Marker;
                                wfh.HitObject = wfh.NewHitObject = s;
                                wfh.Position = wfh.NewPosition = position;
                                break;
                            }
                        }
                    }
                }
            }

            int count = waveForm.GetVolumePointCount();
            // A negative result is treated as the complement of an index, as BinarySearch returns,
            // so ~start gives the first point to check.
            int start = waveForm.SearchVolumePoint(bframe1);
            if (start < 0)
                start = ~start;

            for (int i = start; i < count; i++)
            {
                WaveForm.VolumePoint vp = waveForm.GetVolumePoint(i);
                position = vp.Position;
                // Only points inside the visible byte range are tested, and the scan stops at the
                // first point past bframe2, as points are read in position order.
                if (position >= bframe1 && position <= bframe2)
                {
                    xx = (int)Math.Round((position - bframe1) / fBytesPerPixel);
                    // Level 0 maps to the bottom row and 1 to the top; with height 101 and level
                    // 0.5, yy is 100 - 50 = 50.
                    yy = height - 1 - (int)Math.Round((double)((height - 1) * vp.Level));

                    // A volume point is hit within 2 pixels each way and replaces any marker hit
                    // found above.
                    if (x >= xx - 2 && x <= xx + 2 &&
                        y >= yy - 2 && y <= yy + 2)
                    {
                        wfh.HitObjectType = WaveFormHitTest.WaveFormObjectType.VolumePoint;
                        wfh.HitObject = wfh.NewHitObject = vp.Level;
                        wfh.Position = wfh.NewPosition = vp.Position;
                        break;
                    }
                }
                else if (position > bframe2)
                    break;
            }
            return wfh;
        }
        #endregion
    }//WaveFormHitTest
    #endregion WaveFormHitTest

    #region SyncEvent
    /// <summary>
    /// The SyncEvent
    /// </summary>
    public class SyncEvent
    {
        #region public fields
        /// <summary>
        /// ID and SyncHandle are not set by the constructor and stay 0 until assigned.
        /// </summary>
        public int ID;
        public int SyncHandle;
        public long Position;
        public SyncEventType SyncType;
        public object EventValue;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public SyncEvent(long position, SyncEventType syncType, object eventValue)
        {
            Position = -1;
            Position = position;
            SyncType = syncType;
            EventValue = eventValue;
        }

        #endregion
    }//SyncEvent
    #endregion
}
