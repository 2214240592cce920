/*
 * Writes the fields of a BASS TAG_INFO back into an audio file through TagLib#, using the
 * SaveMetaDataType flags to choose which groups to write. SaveTagInfo opens the file and copies
 * general tags, ReplayGain, BPM and the program's own tag onto the generic Tag. For RIFF sources
 * it also fills broadcast-wave BEXT and CART chunks, and it then replaces or removes cover art. A
 * local flag records whether anything was assigned, and the file is saved only when it was. The
 * TagLib Latin-1 setting is a process-wide static, copied from the main program on every call.
 */
using System;
using Un4seen.Bass.AddOn.Tags;
using TagLib;
using System.Globalization;
using Un4seen.Bass;
using TagLib.Riff;

namespace ProppFrexx
{
    /// <summary>
    /// Stateless holder for the static save routine; nothing is kept between calls.
    /// </summary>
    public class TAGHelper
    {
        /// <summary>
        /// Writing tag info with Taglib-Sharp: http://sourceforge.net/projects/taglib-sharp/
        /// </summary>
        public static bool SaveTagInfo(TAG_INFO tagInfo, string fileName, SaveMetaDataType what)
        {
            // A null tag set or SAVE_NONE counts as success without opening the file.
            if (tagInfo == null || what == SaveMetaDataType.SAVE_NONE)
                return true;

            // Stays false only when an IOException escapes. Reaching the end of the using block,
            // or any other exception, yields true.
            bool returnVal = false;
            try
            {
                // TagLib's ByteVector.UseBrokenLatin1Behavior is static, so it affects every
                // TagLib read and write in the process, not just this file. It must be set before
                // Create so that this file is parsed under the same setting.
                TagLib.ByteVector.UseBrokenLatin1Behavior = CTAudioAnalyzer.ProppFrexxMain.UseBrokenLatin1;

                // Disposing closes the file handle, so Save must happen inside this block.
                using (var tagLibFile = TagLib.File.Create(fileName))
                {
                    // Each group that assigns something sets this flag. The Id3v1 removal below
                    // does not set it, so that removal alone does not cause a save.
                    bool bChanged = false;
                    if (((what & SaveMetaDataType.SAVE_TAGs) != 0) && (tagLibFile.Tag != null))
                    {
                        bChanged = true;
                        tagLibFile.Tag.Title = tagInfo.title;
                        tagLibFile.Tag.Album = tagInfo.album;
                        // TAG_INFO keeps multi-value fields as one ';'-separated string, so "A ;
                        // B" becomes Performers ["A","B"]. An empty string gives a single empty
                        // entry.
                        string[] items = tagInfo.artist.Split(';');
                        for (int i = 0; i < items.Length; i++)
                            items[i] = items[i].Trim();
                        tagLibFile.Tag.Performers = items;
                        items = tagInfo.albumartist.Split(';');
                        for (int i = 0; i < items.Length; i++)
                            items[i] = items[i].Trim();
                        tagLibFile.Tag.AlbumArtists = items;
                        items = tagInfo.composer.Split(';');
                        for (int i = 0; i < items.Length; i++)
                            items[i] = items[i].Trim();
                        tagLibFile.Tag.Composers = items;
                        tagLibFile.Tag.Comment = tagInfo.comment;
                        // Genre also accepts '|' as a separator, so "Rock|Pop; Jazz" gives three
                        // genres.
                        items = tagInfo.genre.Split(';', '|');
                        for (int i = 0; i < items.Length; i++)
                            items[i] = items[i].Trim();
                        tagLibFile.Tag.Genres = items;
                        tagLibFile.Tag.Date = tagInfo.year;
                        tagLibFile.Tag.Copyright = tagInfo.copyright;
                        tagLibFile.Tag.EncodedBy = tagInfo.encodedby;
                        tagLibFile.Tag.Publisher = tagInfo.publisher;
                        tagLibFile.Tag.Conductor = tagInfo.conductor;
                        tagLibFile.Tag.Lyricist = tagInfo.lyricist;
                        tagLibFile.Tag.Remixer = tagInfo.remixer;
                        tagLibFile.Tag.Producer = tagInfo.producer;
                        tagLibFile.Tag.Grouping = tagInfo.grouping;
                        tagLibFile.Tag.Mood = tagInfo.mood;
                        tagLibFile.Tag.Style = tagInfo.style;
                        tagLibFile.Tag.Energy = tagInfo.energy;
                        tagLibFile.Tag.Gender = tagInfo.gender;
                        tagLibFile.Tag.Country = tagInfo.country;
                        tagLibFile.Tag.ISRC = tagInfo.isrc;
                        tagLibFile.Tag.PFRestrictions = tagInfo.pfrestrictions;
                        // Track has the form "number/total". "3/12" sets Track 3 and TrackCount
                        // 12, while "5" sets only Track 5. A part that is not an unsigned integer
                        // leaves the existing value in place.
                        items = tagInfo.track.Split('/');
                        if ((items.Length > 1) && (uint.TryParse(items[1], out uint val)))
                            tagLibFile.Tag.TrackCount = val;
                        if ((items.Length > 0) && (uint.TryParse(items[0], out val)))
                            tagLibFile.Tag.Track = val;
                        // Disc follows the same "number/total" rule as track.
                        items = tagInfo.disc.Split('/');
                        if ((items.Length > 1) && (uint.TryParse(items[1], out val)))
                            tagLibFile.Tag.DiscCount = val;
                        if ((items.Length > 0) && (uint.TryParse(items[0], out val)))
                            tagLibFile.Tag.Disc = val;
                        // Rating must parse as a byte (0-255). Anything else, including an empty
                        // string, leaves the stored rating unchanged.
                        if (byte.TryParse(tagInfo.rating, out byte val1))
                            tagLibFile.Tag.Rating = val1;
                    }
                    // ReplayGain strings are copied as they are, independently of the SAVE_TAGs
                    // group.
                    if (((what & SaveMetaDataType.SAVE_REPLAYGAIN) != 0) && (tagLibFile.Tag != null))
                    {
                        bChanged = true;
                        tagLibFile.Tag.ReplayGain_TrackGain = tagInfo.replaygain_track_gain;
                        tagLibFile.Tag.ReplayGain_TrackPeak = tagInfo.replaygain_track_peak;
                    }
                    if (((what & SaveMetaDataType.SAVE_BPM) != 0) && (tagLibFile.Tag != null))
                    {
                        bChanged = true;
                        // The invariant culture is tried first, so "128.6" works in every locale.
                        // The fallback uses the current culture, for example "128,6" under a
                        // comma-decimal locale. Math.Round rounds halves to even, so 128.5 becomes
                        // 128 and 128.6 becomes 129. If neither parse succeeds, BPM is left alone
                        // but bChanged is still set.
                        float val;
                        if (float.TryParse(tagInfo.bpm, NumberStyles.Float, CultureInfo.InvariantCulture, out val))
                            tagLibFile.Tag.BeatsPerMinute = (uint)Math.Round(val);
                        else if (float.TryParse(tagInfo.bpm, out val))
                            tagLibFile.Tag.BeatsPerMinute = (uint)Math.Round(val);
                    }
                    // The program's own tag is written whenever it is present, regardless of the
                    // what flags.
                    if ((tagLibFile.Tag != null) && (tagInfo.proppfrexx != null))
                    {
                        bChanged = true;
                        tagLibFile.Tag.ProppFrexx = tagInfo.proppfrexx;
                    }
                    // Extra handling depends on the tag type BASS read from the source; other
                    // types need nothing beyond the generic Tag.
                    switch (tagInfo.tagType)
                    {
                        case BASSTag.BASS_TAG_ID3:
                        case BASSTag.BASS_TAG_ID3V2:
                            // When the file had no ID3v1 block on disk, the ID3v1 tag is dropped
                            // so that saving does not write one the file did not have before.
                            if ((tagLibFile.TagTypesOnDisk & TagTypes.Id3v1) == 0)
                                tagLibFile.RemoveTags(TagTypes.Id3v1);
                            break;
                        case BASSTag.BASS_TAG_RIFF_INFO:
                        case BASSTag.BASS_TAG_RIFF_BEXT:
                        case BASSTag.BASS_TAG_RIFF_CART:
                            // BEXT is written only when the source carried a native BEXT
                            // description. GetTag with create=true adds the chunk if the file
                            // lacks one.
                            if (tagInfo.NativeTag("BEXT_DESCRIPTION") != null)
                            {
                                if (tagLibFile.GetTag(TagTypes.BroadcastExtension, true) is BextTag bextTag)
                                {
                                    if ((what & SaveMetaDataType.SAVE_TAGs) != 0)
                                    {
                                        bChanged = true;
                                        // The description is split on ';' without trimming, and
                                        // BextVersion is always set to 1.
                                        bextTag.BextDescription = tagInfo.NativeTag("BEXT_DESCRIPTION").Split(';');
                                        bextTag.BextOriginator = tagInfo.NativeTag("BEXT_ORIGINATOR");
                                        bextTag.BextOriginatorReference = tagInfo.NativeTag("BEXT_ORIGINATOR_REF");
                                        bextTag.BextOriginationDate = tagInfo.NativeTag("BEXT_ORIGINATION_DATE");
                                        bextTag.BextOriginationTime = tagInfo.NativeTag("BEXT_ORIGINATION_TIME");
                                        // An unparsable time reference keeps the chunk's existing
                                        // value.
                                        if (ulong.TryParse(tagInfo.NativeTag("BEXT_TIME_REFERENCE"), out ulong val))
                                            bextTag.BextTimeReference = val;
                                        bextTag.BextVersion = 1;
                                        bextTag.BextUMID = tagInfo.NativeTag("BEXT_UMID");
                                        bextTag.BextCodingHistory = tagInfo.NativeTag("BEXT_CODING_HISTORY");
                                    }
                                }
                            }
                            if (tagInfo.NativeTag("CART_VERSION") != null)
                            {
                                if (tagLibFile.GetTag(TagTypes.Cart, true) is CartTag cartTag)
                                {
                                    if ((what & SaveMetaDataType.SAVE_TAGs) != 0)
                                    {
                                        bChanged = true;
                                        cartTag.CartVersion = tagInfo.NativeTag("CART_VERSION");
                                        cartTag.CartTitle = tagInfo.NativeTag("CART_TITLE");
                                        if (string.IsNullOrEmpty(cartTag.CartTitle))
                                            cartTag.CartTitle = tagInfo.title;
                                        cartTag.CartArtist = tagInfo.NativeTag("CART_ARTIST");
                                        if (string.IsNullOrEmpty(cartTag.CartArtist))
                                            cartTag.CartArtist = tagInfo.artist;
                                        cartTag.CartCutID = tagInfo.NativeTag("CART_CUT_ID");
                                        if (string.IsNullOrEmpty(cartTag.CartCutID))
                                            cartTag.CartCutID = tagInfo.album;
                                        cartTag.CartClientID = tagInfo.NativeTag("CART_CLIENT_ID");
                                        if (string.IsNullOrEmpty(cartTag.CartClientID))
                                            cartTag.CartClientID = tagInfo.copyright;
                                        cartTag.CartCategory = tagInfo.NativeTag("CART_CATEGORY");
                                        if (string.IsNullOrEmpty(cartTag.CartCategory))
                                            cartTag.CartCategory = tagInfo.genre;
                                        cartTag.CartClassification = tagInfo.NativeTag("CART_CLASSIFICATION");
                                        if (string.IsNullOrEmpty(cartTag.CartClassification))
                                            cartTag.CartClassification = tagInfo.grouping;
                                        cartTag.CartOutCue = tagInfo.NativeTag("CART_OUTCUE");
                                        cartTag.CartStartDate = tagInfo.NativeTag("CART_START_DATE");
                                        cartTag.CartStartTime = tagInfo.NativeTag("CART_START_TIME");
                                        cartTag.CartEndDate = tagInfo.NativeTag("CART_END_DATE");
                                        cartTag.CartEndTime = tagInfo.NativeTag("CART_END_TIME");
                                        cartTag.CartProducerAppID = tagInfo.NativeTag("CART_PRODUCER_APP_ID");
                                        if (string.IsNullOrEmpty(cartTag.CartProducerAppID))
                                            cartTag.CartProducerAppID = tagInfo.encodedby;
                                        cartTag.CartProducerAppVersion = tagInfo.NativeTag("CART_PRODUCER_APP_VER");
                                        cartTag.CartUserDef = tagInfo.NativeTag("CART_USER_DEFINED");
                                        if (int.TryParse(tagInfo.NativeTag("CART_LEVEL_REF"), out int val1))
                                            cartTag.LevelReference = val1;
                                        // Each of the eight timers pairs a START_n usage string
                                        // with an END_n value. The value is set only if it parses
                                        // as an unsigned integer; otherwise the existing timer
                                        // value stays.
                                        cartTag.CartTimer1Usage = tagInfo.NativeTag("CART_TIMER_START_1");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_1"), out uint val2))
                                            cartTag.CartTimer1Value = val2;
                                        cartTag.CartTimer2Usage = tagInfo.NativeTag("CART_TIMER_START_2");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_2"), out val2))
                                            cartTag.CartTimer2Value = val2;
                                        cartTag.CartTimer3Usage = tagInfo.NativeTag("CART_TIMER_START_3");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_3"), out val2))
                                            cartTag.CartTimer3Value = val2;
                                        cartTag.CartTimer4Usage = tagInfo.NativeTag("CART_TIMER_START_4");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_4"), out val2))
                                            cartTag.CartTimer4Value = val2;
                                        cartTag.CartTimer5Usage = tagInfo.NativeTag("CART_TIMER_START_5");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_5"), out val2))
                                            cartTag.CartTimer5Value = val2;
                                        cartTag.CartTimer6Usage = tagInfo.NativeTag("CART_TIMER_START_6");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_6"), out val2))
                                            cartTag.CartTimer6Value = val2;
                                        cartTag.CartTimer7Usage = tagInfo.NativeTag("CART_TIMER_START_7");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_7"), out val2))
                                            cartTag.CartTimer7Value = val2;
                                        cartTag.CartTimer8Usage = tagInfo.NativeTag("CART_TIMER_START_8");
                                        if (uint.TryParse(tagInfo.NativeTag("CART_TIMER_END_8"), out val2))
                                            cartTag.CartTimer8Value = val2;
                                        cartTag.CartURL = tagInfo.NativeTag("CART_URL");
                                        cartTag.CartTagText = tagInfo.NativeTag("CART_TAG_TEXT");
                                    }
                                }
                            }
                            break;
                    }
                    // When both picture flags are set, SAVE_PICTURE takes precedence and
                    // REMOVE_PICTURE is ignored.
                    if ((what & SaveMetaDataType.SAVE_PICTURE) != 0)
                    {
                        bChanged = true;
                        // Any failure while building the picture is swallowed. Because bChanged is
                        // already set, the other changes are still saved.
                        try
                        {
                            // Only the first picture of tagInfo is written. It replaces slot 0 of
                            // the existing array, so any further embedded pictures stay. With no
                            // existing pictures, a one-slot array is created.
                            if (tagInfo.PictureCount > 0)
                            {
                                TagPicture picture = tagInfo.PictureGet(0);
                                if ((picture != null) && (picture.PictureImage != null))
                                {
                                    IPicture[] pictures = tagLibFile.Tag.Pictures;
                                    if (pictures == null || pictures.Length == 0)
                                        pictures = new IPicture[1];
                                    pictures[0] = Picture.FromImage(picture.PictureImage);
                                    (pictures[0] as Picture).Type = picture.PictureType;
                                    (pictures[0] as Picture).Description = picture.Description;
                                    tagLibFile.Tag.Pictures = pictures;
                                }
                                // The in-memory pictures are cleared after the attempt, even when
                                // the first one had no image.
                                tagInfo.RemoveAllPictures();
                            }
                        }
                        catch { }
                    }
                    else if ((what & SaveMetaDataType.REMOVE_PICTURE) != 0)
                    {
                        bChanged = true;
                        // Removes every embedded picture from the file and also clears the
                        // pictures held in tagInfo.
                        tagLibFile.Tag.Pictures = null;
                        tagInfo.RemoveAllPictures();
                    }

                    // Nothing is written to disk when no group assigned a value.
                    if (bChanged)
                        tagLibFile.Save();
                }
                returnVal = true;
            }
            catch (System.IO.IOException) { }
            catch
            {
                returnVal = true;
            }
            return returnVal;
        }
    }
}
