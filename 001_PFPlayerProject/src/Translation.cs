// The texts PFLPlayer.cs looks up by key.
namespace ProppFrexx
{
    public enum TKey { Common_Informations, Player__MESSAGE_SetCueIn_CueOut, Player__TEXT_Bitrate__, Player__TEXT_Channels }

    public static class Translation
    {
        /// <summary>
        /// Indexed by each TKey's numeric value, so entries must stay in enum order.
        /// </summary>
        static readonly string[] texts = { "Information", "Please set the Cue-In and Cue-Out position first.", "{0} kbps", ", " };

        public static string Get(TKey key) { return texts[(int)key]; }
    }
}
