using System;

namespace ProppFrexx
{
    public partial class MediaEntry
    {
        // The unset values of an entry's kind and options, by the names BatchConversion uses.
        public static class EntryTypes
        {
            public const MediaEntryType None = MediaEntryType.Undefined;
        }

        public static class ChannelOptions
        {
            public const MediaEntryOptions None = MediaEntryOptions.None;
        }

        /// <summary>
        /// Stream 0 makes the reader open the file or URL itself instead of using an existing
        /// channel.
        /// </summary>
        public Un4seen.Bass.AddOn.Tags.TAG_INFO ReadTagInfo(bool force) { return ReadTagInfo(force, 0); }
        public void GetTagInfo(bool force) { GetTagInfo(force, 0); }

        // The length in seconds.
        public double Length { get { return Duration.TotalSeconds; } }

        // An entry of the program's own (a container, a placeholder, a time update) rather than a file.
        public bool IsBuiltInEntry { get { return IsEmbeddedContainer || EntryType == MediaEntryType.Placeholder || EntryType == MediaEntryType.TimeUpdate; } }

        /// <summary>
        /// This reports only whether TAGs is set, not which tag format was read.
        /// </summary>
        public TAG.TAGAcceptedVersionFlags TAGAcceptedVersion { get { return TAGs == null ? TAG.TAGAcceptedVersionFlags.NoTAGs : TAG.TAGAcceptedVersionFlags.TAGsRead; } }
    }

    public static class TAG
    {
        // Whether an entry's TAGs have been read.
        public enum TAGAcceptedVersionFlags
        {
            NoTAGs, TAGsRead
        }
    }
}
