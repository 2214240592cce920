// The filter syntax that FilterHelper reads. A criterion filter starts with "?" (or "#" to compare case-sensitive);
// otherwise keys joined by "&&" or ";" must all match: "field:" contains (year: starts with), "field!:" does not,
// "field=:" equals, "field!=:" differs; on numbers, days and times: at least / less than / equal / other.
// Fields have one-letter forms (t a l m p i r b y g s e c n); a key without field searches the track name; "*" matches all.
namespace Local
{
    /// <summary>
    /// Constants are compiled into the code that uses them, so changing a value needs the
    /// referencing assemblies rebuilt.
    /// </summary>
    public static class Strings
    {
        public const string FILTER_START_CRITERION = "?", FILTER_START_CRITERION_CS = "#", FILTER_AND = "&&", FILTER_OR = ";", FILTER_ALL = "*", FILTER_FILE = "@";
        public const string FILTER_PREFIX_STARTWITH = "!", FILTER_PREFIX_ENDWITH = "=", FILTER_PREFIX_CS = "~";
        public const string FILTER_FILTERPREFIX_DIREQUALS = "ContainsAnyOf(", FILTER_FILTERPREFIX_ISOREQUAL = "MatchesAnyOf(";
        /// <summary>
        /// Each field has four long keys: "title:" contains, "title!:" does not contain, "title=:"
        /// equals, "title!=:" differs. The four one-letter keys "t:", "t!:", "t=:", "t!=:" follow
        /// the same pattern.
        /// </summary>
        public const string FILTER_TITLE_MATCH_ALL = "title:", FILTER_TITLE_STARTWITH = "title!:", FILTER_TITLE_ENDWITH = "title=:", FILTER_TITLE_EXACT = "title!=:", FILTER_TITLE = "t:", FILTER_TITLE_MATCH_ALL_SHORT = "t!:", FILTER_TITLE_STARTWITH_SHORT = "t=:", FILTER_TITLE_ENDWITH_SHORT = "t!=:";
        public const string FILTER_ARTIST_MATCH_ALL = "artist:", FILTER_ARTIST_STARTWITH = "artist!:", FILTER_ARTIST_ENDWITH = "artist=:", FILTER_ARTIST_EXACT = "artist!=:", FILTER_ARTIST = "a:", FILTER_ARTIST_MATCH_ALL_SHORT = "a!:", FILTER_ARTIST_STARTWITH_SHORT = "a=:", FILTER_ARTIST_ENDWITH_SHORT = "a!=:";
        public const string FILTER_ALBUM_MATCH_ALL = "album:", FILTER_ALBUM_STARTWITH = "album!:", FILTER_ALBUM_ENDWITH = "album=:", FILTER_ALBUM_EXACT = "album!=:", FILTER_ALBUM = "l:", FILTER_ALBUM_MATCH_ALL_SHORT = "l!:", FILTER_ALBUM_STARTWITH_SHORT = "l=:", FILTER_ALBUM_ENDWITH_SHORT = "l!=:";
        public const string FILTER_MOOD_MATCH_ALL = "mood:", FILTER_MOOD_STARTWITH = "mood!:", FILTER_MOOD_ENDWITH = "mood=:", FILTER_MOOD_EXACT = "mood!=:", FILTER_MOOD = "m:", FILTER_MOOD_MATCH_ALL_SHORT = "m!:", FILTER_MOOD_STARTWITH_SHORT = "m=:", FILTER_MOOD_ENDWITH_SHORT = "m!=:";
        public const string FILTER_GROUPING_MATCH_ALL = "grouping:", FILTER_GROUPING_STARTWITH = "grouping!:", FILTER_GROUPING_ENDWITH = "grouping=:", FILTER_GROUPING_EXACT = "grouping!=:", FILTER_GROUPING = "p:", FILTER_GROUPING_MATCH_ALL_SHORT = "p!:", FILTER_GROUPING_STARTWITH_SHORT = "p=:", FILTER_GROUPING_ENDWITH_SHORT = "p!=:";
        public const string FILTER_ISRC_MATCH_ALL = "isrc:", FILTER_ISRC_STARTWITH = "isrc!:", FILTER_ISRC_ENDWITH = "isrc=:", FILTER_ISRC_EXACT = "isrc!=:", FILTER_ISRC = "i:", FILTER_ISRC_MATCH_ALL_SHORT = "i!:", FILTER_ISRC_STARTWITH_SHORT = "i=:", FILTER_ISRC_ENDWITH_SHORT = "i!=:";
        public const string FILTER_RATING_MATCH_ALL = "rating:", FILTER_RATING_STARTWITH = "rating!:", FILTER_RATING_ENDWITH = "rating=:", FILTER_RATING_EXACT = "rating!=:", FILTER_RATING = "r:", FILTER_RATING_MATCH_ALL_SHORT = "r!:", FILTER_RATING_STARTWITH_SHORT = "r=:", FILTER_RATING_ENDWITH_SHORT = "r!=:";
        public const string FILTER_BPM_MATCH_ALL = "bpm:", FILTER_BPM_STARTWITH = "bpm!:", FILTER_BPM_ENDWITH = "bpm=:", FILTER_BPM_EXACT = "bpm!=:", FILTER_BPM = "b:", FILTER_BPM_MATCH_ALL_SHORT = "b!:", FILTER_BPM_STARTWITH_SHORT = "b=:", FILTER_BPM_ENDWITH_SHORT = "b!=:";
        /// <summary>
        /// For year, the plain key "year:" matches from the start rather than anywhere.
        /// </summary>
        public const string FILTER_YEAR_MATCH_ALL = "year:", FILTER_YEAR_STARTWITH = "year!:", FILTER_YEAR_ENDWITH = "year=:", FILTER_YEAR_EXACT = "year!=:", FILTER_YEAR = "y:", FILTER_YEAR_MATCH_ALL_SHORT = "y!:", FILTER_YEAR_STARTWITH_SHORT = "y=:", FILTER_YEAR_ENDWITH_SHORT = "y!=:";
        public const string FILTER_GENRE_MATCH_ALL = "genre:", FILTER_GENRE_STARTWITH = "genre!:", FILTER_GENRE_ENDWITH = "genre=:", FILTER_GENRE_EXACT = "genre!=:", FILTER_GENRE = "g:", FILTER_GENRE_MATCH_ALL_SHORT = "g!:", FILTER_GENRE_STARTWITH_SHORT = "g=:", FILTER_GENRE_ENDWITH_SHORT = "g!=:";
        /// <summary>
        /// agec, agem, last, plays and len have no one-letter form. On their values ":" means at
        /// least, "!:" less than, "=:" equal and "!=:" other.
        /// </summary>
        public const string FILTER_AGECREATION_MATCH_ALL = "agec:", FILTER_AGECREATION_STARTWITH = "agec!:", FILTER_AGECREATION_ENDWITH = "agec=:", FILTER_AGECREATION_EXACT = "agec!=:";
        public const string FILTER_AGEMODIFICATION_MATCH_ALL = "agem:", FILTER_AGEMODIFICATION_STARTWITH = "agem!:", FILTER_AGEMODIFICATION_ENDWITH = "agem=:", FILTER_AGEMODIFICATION_EXACT = "agem!=:";
        public const string FILTER_LASTPLAYED_MATCH_ALL = "last:", FILTER_LASTPLAYED_STARTWITH = "last!:", FILTER_LASTPLAYED_ENDWITH = "last=:", FILTER_LASTPLAYED_EXACT = "last!=:";
        public const string FILTER_PLAYCOUNT_MATCH_ALL = "plays:", FILTER_PLAYCOUNT_STARTWITH = "plays!:", FILTER_PLAYCOUNT_ENDWITH = "plays=:", FILTER_PLAYCOUNT_EXACT = "plays!=:";
        public const string FILTER_DURATION_MATCH_ALL = "len:", FILTER_DURATION_STARTWITH = "len!:", FILTER_DURATION_ENDWITH = "len=:", FILTER_DURATION_EXACT = "len!=:";
        public const string FILTER_STYLE_MATCH_ALL = "style:", FILTER_STYLE_STARTWITH = "style!:", FILTER_STYLE_ENDWITH = "style=:", FILTER_STYLE_EXACT = "style!=:", FILTER_STYLE = "s:", FILTER_STYLE_MATCH_ALL_SHORT = "s!:", FILTER_STYLE_STARTWITH_SHORT = "s=:", FILTER_STYLE_ENDWITH_SHORT = "s!=:";
        /// <summary>
        /// The one-letter energy key is named FILTER_EMERGY.
        /// </summary>
        public const string FILTER_ENERGY_MATCH_ALL = "energy:", FILTER_ENERGY_STARTWITH = "energy!:", FILTER_ENERGY_ENDWITH = "energy=:", FILTER_ENERGY_EXACT = "energy!=:", FILTER_EMERGY = "e:", FILTER_ENERGY_MATCH_ALL_SHORT = "e!:", FILTER_ENERGY_STARTWITH_SHORT = "e=:", FILTER_ENERGY_ENDWITH_SHORT = "e!=:";
        public const string FILTER_COUNTRY_MATCH_ALL = "country:", FILTER_COUNTRY_STARTWITH = "country!:", FILTER_COUNTRY_ENDWITH = "country=:", FILTER_COUNTRY_EXACT = "country!=:", FILTER_COUNTRY = "c:", FILTER_COUNTRY_MATCH_ALL_SHORT = "c!:", FILTER_COUNTRY_STARTWITH_SHORT = "c=:", FILTER_COUNTRY_ENDWITH_SHORT = "c!=:";
        public const string FILTER_GENDER_MATCH_ALL = "gender:", FILTER_GENDER_STARTWITH = "gender!:", FILTER_GENDER_ENDWITH = "gender=:", FILTER_GENDER_EXACT = "gender!=:", FILTER_GENDER = "n:", FILTER_GENDER_MATCH_ALL_SHORT = "n!:", FILTER_GENDER_STARTWITH_SHORT = "n=:", FILTER_GENDER_ENDWITH_SHORT = "n!=:";
    }
}
