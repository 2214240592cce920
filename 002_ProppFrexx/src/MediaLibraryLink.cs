/*
 * Refers to a media library by filename and display name, and looks the live library up through
 * xP.Ga only when a track count or the resolved library is asked for. A link built from a name
 * alone keeps an empty filename, so IsMediaLibrary is false and ToString uses a different format.
 * Links sort by upper-cased name, while equality needs both filename and name to match.
 */
using System;

namespace ProppFrexx
{
    /// <summary>
    /// Implements a wrapper class for MediaLibrary that references the MediaLibrary by its filename.
    /// </summary>
    public class MediaLibraryLink : IComparable
    {
        private string _filename;

        private string _name;

        private bool _isAdditionalLibrary;

        private MediaLibraryLink()
        {
            Ek.YJ.TnqDxz();
            _filename = string.Empty;
            _name = string.Empty;
            _isAdditionalLibrary = true;
        }

        public MediaLibraryLink(MediaLibrary mediaLib)
        {
            Ek.YJ.TnqDxz();
            _filename = string.Empty;
            _name = string.Empty;
            _isAdditionalLibrary = true;
            _filename = mediaLib.Filename;
            _name = mediaLib.Name;
            _isAdditionalLibrary = mediaLib.IsAdditionalLibrary;
        }

        public MediaLibraryLink(string name)
        {
            Ek.YJ.TnqDxz();
            _filename = string.Empty;
            _name = string.Empty;
            _isAdditionalLibrary = true;
            _name = name;
        }

        public string Filename => _filename;

        public string Name => _name;

        public bool IsAdditionalLibrary => _isAdditionalLibrary;

        /// <summary>
        /// Returns -1 when no library is found under the filename, which makes ToString show the
        /// name alone.
        /// </summary>
        public int TrackCount
        {
            get
            {
                int result = -1;
                MediaLibrary mediaLibrary = xP.Ga.GetLibrary(_filename);
                if (mediaLibrary != null)
                {
                    result = mediaLibrary.TrackCount;
                }
                return result;
            }
        }

        /// <summary>
        /// Always null for a cartwall, whatever the link holds.
        /// </summary>
        public MediaLibrary ResolvedMediaLibrary(bool isCartwall)
        {
            MediaLibrary result = null;
            if (!isCartwall)
            {
                result = xP.Ga.GetLibraryFromLink(this);
            }
            return result;
        }

        public bool IsMediaLibrary
        {
            get
            {
                if (string.IsNullOrEmpty(_filename))
                {
                    return false;
                }
                return true;
            }
        }

        public override string ToString()
        {
            if (IsMediaLibrary)
            {
                int trackCount = TrackCount;
                if (trackCount >= 0)
                {
                    return string.Format(AO.ON.bbQ(23696), _name, trackCount);
                }
                return _name;
            }
            return string.Format(AO.ON.bbQ(242060), _name);
        }

        /// <summary>
        /// Ordering ignores case via ToUpper, so "rock" and "Rock" compare equal. Any non-link
        /// argument throws ArgumentException; a null argument throws NullReferenceException from
        /// obj.ToString() first.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is MediaLibraryLink)
            {
                MediaLibraryLink mediaLibraryLink = (MediaLibraryLink)obj;
                return Name.ToUpper().CompareTo(mediaLibraryLink.Name.ToUpper());
            }
            throw new ArgumentException(AO.ON.bbQ(242074), obj.ToString());
        }

        public override bool Equals(object obj)
        {
            if (!(obj is MediaLibraryLink mediaLibraryLink))
            {
                return false;
            }
            return Filename.Equals(mediaLibraryLink.Filename) && Name.Equals(mediaLibraryLink.Name);
        }

        /// <summary>
        /// Hashing on the filename alone stays consistent with Equals, since equal links always
        /// share a filename; name-only links with empty filenames all hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return Filename.GetHashCode();
        }
    }
}
