/*
 * Decides whether a MediaEntry passes a filter string, using one of two modes that the constructor
 * fixes once. A string that starts with either criterion token is parsed as a DevExpress criteria
 * expression. ReplaceFilterContent and GetAllFileEntries then expand file references inside it
 * into literal values, and an ExpressionEvaluator runs the result against a reused
 * CriterionMediaEntry wrapper. Any other string is cut into keys, and each key becomes a SearchKey
 * that names one field and carries a match-mode marker. DoMatchSearchKeyList stops at the first
 * key that fails. DoMatch picks the mode by whether the key list exists, and both paths can load
 * tags on demand and count those loads in the caller's tagsRead counter.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.ComponentModel;
using System.IO;
using DevExpress.Data.Filtering;
using DevExpress.Data.Filtering.Helpers;


namespace ProppFrexx
{
    /// <summary>
    /// A simple wrapper class for filtering.
    /// Wraps the different filter implementation types (Criteon, SearchKeyList) into one object
    /// </summary>
    public class FilterHelper
    {
        #region Members

        /// <summary>
        /// Created only in keyword mode, and DoMatch uses its null or non-null state to pick the
        /// matching path. A parsed key with an empty value never gets in, so the list can end up
        /// empty.
        /// </summary>
        private List<SearchKey> _searchKeyList;
        /// <summary>
        /// Set only when the criterion text parsed and its file references expanded without an
        /// exception. If it stays null, DoMatchCriteriaOperator rejects every entry.
        /// </summary>
        private ExpressionEvaluator _expressionEvaluator;

        /// <summary>
        /// The raw filter text as passed to the constructor. Changing it later does not re-parse
        /// anything, because all parsing happens in the constructor.
        /// </summary>
        public string FilterExpression = string.Empty;
        /// <summary>
        /// Read on each keyword match, so toggling it after construction changes later results. It
        /// only affects keys that fall back to the Trackname field.
        /// </summary>
        public bool SearchInFileNames = false;

        /// <summary>
        /// One wrapper is reused for every entry in criterion mode so that each call avoids an
        /// allocation. It is pointed at the current entry before evaluation and cleared afterwards,
        /// so calls on the same instance share it.
        /// </summary>
        private CriterionMediaEntry _cme;
        /// <summary>
        /// True only for the case-sensitive criterion token. It is applied to the evaluator and,
        /// during each evaluation, to the custom any-of functions' case context.
        /// </summary>
        private bool _caseSensitive = false;

        #endregion


        /// <summary>
        /// Initializes a new instance of the <see cref="FilterHelper "/> class.
        /// </summary>
        /// <param name="filterExpression">The filter expression.</param>
        /// <param name="searchInFileNames">if set to <c>true</c> [search in file names].</param>
        public FilterHelper(string filterExpression, bool searchInFileNames)
        {
            FilterExpression = string.Empty;
            FilterExpression = filterExpression;
            SearchInFileNames = searchInFileNames;
            // The first characters of the text pick the mode. A null filterExpression throws here,
            // because StartsWith runs outside any try block.
            if (FilterExpression.StartsWith(Local.Strings.FILTER_START_CRITERION) || FilterExpression.StartsWith(Local.Strings.FILTER_START_CRITERION_CS))
            {
                // Any failure while parsing or expanding the criterion is swallowed. The helper is
                // then left with neither a key list nor an evaluator, and in that state it matches
                // nothing.
                try
                {
                    // This is worked out before parsing, so the flag holds even when parsing later
                    // fails.
                    _caseSensitive = FilterExpression.StartsWith(Local.Strings.FILTER_START_CRITERION_CS);
                    // Substring(1) drops only the single leading character before the rest goes to
                    // the DevExpress parser.
                    CriteriaOperator cop = CriteriaOperator.Parse(FilterExpression.Substring(1));
                    // The expansion has to happen before the evaluator is built, because the
                    // evaluator works on this operator tree. Operands read from files must already
                    // be in place when it is built.
                    ReplaceFilterContent(cop);
                    // The evaluator resolves property names through the CriterionMediaEntry
                    // property descriptors. A criterion that names a property missing from that
                    // type can fail here or during Fit.
                    _expressionEvaluator = new ExpressionEvaluator(TypeDescriptor.GetProperties(typeof(CriterionMediaEntry)), cop, _caseSensitive);
                }
                catch
                {
                }
            }
            else
            {
                // Both connector tokens only serve as cut points, and which of them appeared is
                // not stored. Empty pieces are removed, so doubled connectors add no keys. For
                // example, text with two connectors gives three keys if no piece is empty.
                string[] filterKeys = FilterExpression.Split(new string[] { Local.Strings.FILTER_AND, Local.Strings.FILTER_OR }, StringSplitOptions.RemoveEmptyEntries);
                // The capacity is only a hint. Keys can still be skipped below, so Count can be
                // lower than filterKeys.Length.
                _searchKeyList = new List<SearchKey>(filterKeys.Length);
                SearchKey.SearchWhat searchWhat = SearchKey.SearchWhat.Trackname;
                string hlp = string.Empty;
                for (int fki = 0; fki < filterKeys.Length; fki++)
                {
                    // Trimming removes the spaces that surround connectors, so a field token at
                    // the start of a key is still recognised.
                    string key = filterKeys[fki].Trim();
                    // The field is reset for each key. A key that matches no token below is
                    // therefore searched in the Trackname field, using its whole lowercased text.
                    searchWhat = SearchKey.SearchWhat.Trackname;
                    // The lowercased copy is used only to detect tokens without regard to case.
                    // The search value itself is cut from the original key, so the branches can
                    // choose whether to keep its case.
                    hlp = key.ToLower();
                    // In this else-if chain the first matching token wins. A token that is a
                    // prefix of another token has to be tested after the longer one. The numbers
                    // passed to Substring are fixed per branch and have to stay equal to the
                    // length of the token the branch tested.
                    if (hlp.StartsWith(Local.Strings.FILTER_TITLE_MATCH_ALL))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        // Substring(6) keeps everything after the first six characters. A key of
                        // exactly six characters therefore yields an empty value, which the
                        // IsNullOrEmpty check below drops.
                        hlp = key.Substring(6).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_TITLE_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        // The match mode travels as a marker string placed in front of the value
                        // passed to SearchKey. Here the value after the marker is lowercased.
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_TITLE_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_TITLE_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        // Branches that prepend FILTER_PREFIX_CS do not lowercase the value, so it
                        // keeps the letter case the user typed.
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_TITLE))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        // The two-character offset belongs to the short field token. It is tested
                        // after the three longer title tokens so that those keep their own
                        // offsets.
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_TITLE_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        // The three short forms below strip three or four characters. Each one is
                        // tested only after every long form for the same field has failed.
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_TITLE_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_TITLE_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Title;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST_MATCH_ALL))
                    {
                        // The artist branches follow the title pattern, with offsets of 7, 8, 8
                        // and 9 for the long forms and 2, 3, 3 and 4 for the short ones.
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(8).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(9);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST))
                    {
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ARTIST_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Artist;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM_MATCH_ALL))
                    {
                        // The album branches use the same offsets as the title branches, 6, 7, 7,
                        // 8, 2, 3, 3 and 4.
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = key.Substring(6).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM))
                    {
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ALBUM_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Album;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD_MATCH_ALL))
                    {
                        // The mood branches strip 5, 6, 6, 7, 2, 3, 3 and 4 characters in chain
                        // order.
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = key.Substring(5).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(6).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD))
                    {
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_MOOD_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Mood;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING_MATCH_ALL))
                    {
                        // The grouping tokens are longer, so the long-form offsets are 9 to 11
                        // characters before the usual 2, 3, 3 and 4 for the short forms.
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = key.Substring(9).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(10).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(10);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(11);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING))
                    {
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GROUPING_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Grouping;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC_MATCH_ALL))
                    {
                        // The ISRC branches strip 5, 6, 6, 7, 2, 3, 3 and 4 characters. The value
                        // is later compared with entry.ISRC as text.
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = key.Substring(5).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(6).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC))
                    {
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ISRC_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.ISRC;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING_MATCH_ALL))
                    {
                        // Rating values are text here. DoMatchSearchKeyList compares them as a
                        // number when the entry's rating parses as an integer.
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(8).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(9);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING))
                    {
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_RATING_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Rating;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM_MATCH_ALL))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        // No BPM branch lowercases its value, and the value is later compared
                        // against entry.BPM.
                        hlp = key.Substring(4);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(5);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(5);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        hlp = key.Substring(2);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_BPM_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.BPM;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR_MATCH_ALL))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        // Year keys are matched through SearchKey.DoMatch2 rather than DoMatch.
                        hlp = key.Substring(5).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(6).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_YEAR_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Year;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE_MATCH_ALL))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        // The genre branches strip 6, 7, 7, 8, 2, 3, 3 and 4 characters, the same
                        // offsets as the album branches.
                        hlp = key.Substring(6).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENRE_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Genre;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }


                    else if (hlp.StartsWith(Local.Strings.FILTER_AGECREATION_MATCH_ALL))
                    {
                        // Age by creation has only the four long forms and no lowercasing. Its
                        // value is compared with the file's age in days.
                        searchWhat = SearchKey.SearchWhat.AgeCreation;
                        hlp = key.Substring(5);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_AGECREATION_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.AgeCreation;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_AGECREATION_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.AgeCreation;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_AGECREATION_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.AgeCreation;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(7);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_AGEMODIFICATION_MATCH_ALL))
                    {
                        // Age by modification mirrors the creation branches, with the same offsets
                        // of 5, 6, 6 and 7. It is compared against the file's last write time.
                        searchWhat = SearchKey.SearchWhat.AgeModification;
                        hlp = key.Substring(5);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_AGEMODIFICATION_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.AgeModification;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_AGEMODIFICATION_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.AgeModification;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_AGEMODIFICATION_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.AgeModification;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(7);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_LASTPLAYED_MATCH_ALL))
                    {
                        // When global entry statistics are off, continue skips this key entirely,
                        // so the filter behaves as if it had not been typed. If it was the only
                        // key, the list stays empty and every entry matches.
                        if (!PropprFrexxApp.appConfig.KeepGlobalEntryStatistic)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.LastPlayed;
                        hlp = key.Substring(5);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_LASTPLAYED_STARTWITH))
                    {
                        // The same statistics setting gates each last-played form, so all four are
                        // dropped together.
                        if (!PropprFrexxApp.appConfig.KeepGlobalEntryStatistic)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.LastPlayed;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_LASTPLAYED_ENDWITH))
                    {
                        if (!PropprFrexxApp.appConfig.KeepGlobalEntryStatistic)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.LastPlayed;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_LASTPLAYED_EXACT))
                    {
                        if (!PropprFrexxApp.appConfig.KeepGlobalEntryStatistic)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.LastPlayed;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_PLAYCOUNT_MATCH_ALL))
                    {
                        // Play-count keys depend on the same statistics setting as last-played
                        // keys and are dropped under the same condition.
                        if (!PropprFrexxApp.appConfig.KeepGlobalEntryStatistic)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.PlayCount;
                        hlp = key.Substring(6);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_PLAYCOUNT_STARTWITH))
                    {
                        if (!PropprFrexxApp.appConfig.KeepGlobalEntryStatistic)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.PlayCount;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_PLAYCOUNT_ENDWITH))
                    {
                        // This test has the same meaning as the negated checks above, written as a
                        // comparison with false.
                        if (PropprFrexxApp.appConfig.KeepGlobalEntryStatistic == false)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.PlayCount;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_PLAYCOUNT_EXACT))
                    {
                        if (PropprFrexxApp.appConfig.KeepGlobalEntryStatistic == false)
                        {
                            continue;
                        }
                        searchWhat = SearchKey.SearchWhat.PlayCount;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(8);
                    }


                    else if (hlp.StartsWith(Local.Strings.FILTER_DURATION_MATCH_ALL))
                    {
                        // Duration has four long forms only and keeps the value's case. It is
                        // compared against entry.Duration.
                        searchWhat = SearchKey.SearchWhat.Duration;
                        hlp = key.Substring(4);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_DURATION_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Duration;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(5);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_DURATION_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Duration;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(5);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_DURATION_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Duration;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(6);
                    }


                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE_MATCH_ALL))
                    {
                        // The style branches strip 6, 7, 7, 8, 2, 3, 3 and 4 characters. The value
                        // is compared against the style stored in the entry's TAGs.
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = key.Substring(6).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(7);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE))
                    {
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_STYLE_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Style;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_ENERGY_MATCH_ALL))
                    {
                        // The energy branches strip 7, 8, 8, 9, 2, 3, 3 and 4 characters. The
                        // short field token is tested through FILTER_EMERGY.
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ENERGY_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(8).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ENERGY_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ENERGY_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(9);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_EMERGY))
                    {
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ENERGY_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ENERGY_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_ENERGY_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Energy;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }

                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY_MATCH_ALL))
                    {
                        // The country branches strip 8, 9, 9, 10, 2, 3, 3 and 4 characters.
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = key.Substring(8).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(9).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(9);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(10);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY))
                    {
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_COUNTRY_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Country;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(4);
                    }


                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER_MATCH_ALL))
                    {
                        // The gender branches strip 7, 8, 8, 9, 2, 3, 3 and 4 characters.
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = key.Substring(7).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER_STARTWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(8).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER_ENDWITH))
                    {
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(8);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER_EXACT))
                    {
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = Local.Strings.FILTER_PREFIX_CS + key.Substring(9);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER))
                    {
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = key.Substring(2).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER_MATCH_ALL_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = Local.Strings.FILTER_PREFIX_STARTWITH + key.Substring(3).ToLower();
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER_STARTWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = Local.Strings.FILTER_PREFIX_ENDWITH + key.Substring(3);
                    }
                    else if (hlp.StartsWith(Local.Strings.FILTER_GENDER_ENDWITH_SHORT))
                    {
                        searchWhat = SearchKey.SearchWhat.Gender;
                        hlp = Local.Strings.FILTER_PREFIX_CS  + key.Substring(4);
                    }


                    else if (hlp.Equals(Local.Strings.FILTER_ALL))
                    {
                        searchWhat = SearchKey.SearchWhat.ALL;
                        hlp = key.ToLower();
                    }

                    // SearchKey receives the chosen field and the value with any mode marker in
                    // front. Keys whose resulting Key is null or empty are not kept.
                    SearchKey sk = new SearchKey(searchWhat, hlp);
                    if (!string.IsNullOrEmpty(sk.Key))
                    {
                        _searchKeyList.Add(sk);
                    }
                }
            }
        }

        /// <summary>
        /// Check whether the given MediaEntry object fits to the filter rules
        /// </summary>
        public bool DoMatch(MediaEntry entry, bool forceTAGs)
        {
            // For callers that do not need the tag-load count, this overload passes a throwaway
            // counter.
            int hlp = 0;
            return DoMatch(entry, forceTAGs, ref hlp);
        }

        /// <summary>
        /// Check whether the given MediaEntry object fits to the filter rules
        /// </summary>
        public bool DoMatch(MediaEntry entry, bool forceTAGs, ref int tagsRead)
        {
            // The key list exists only in keyword mode. Without it the criterion path runs, and
            // that path rejects everything if no evaluator was built.
            if (_searchKeyList != null)
            { return DoMatchSearchKeyList(entry, forceTAGs, ref tagsRead); }

            return DoMatchCriteriaOperator(entry, forceTAGs, ref tagsRead);
        }

        /// <summary>
        /// Check whether the given MediaEntry object matches the Criterion rules
        /// </summary>
        private bool DoMatchCriteriaOperator(MediaEntry entry, bool forceTAGs, ref int tagsRead)
        {
            // A null evaluator means the criterion failed to parse or expand, so every entry is
            // rejected.
            if (_expressionEvaluator == null)
            { return false; }

            bool doMatch = false;
            try
            {
                // The wrapper is created on the first call and re-pointed on later ones. forceTAGs
                // is passed along so the wrapper can load tags when a property needs them.
                if (_cme == null)
                    _cme = new CriterionMediaEntry(entry,forceTAGs);
                else
                    _cme.SetMediaEntry(entry, forceTAGs);

                // Both custom any-of functions read a shared case context while the evaluator
                // runs. The previous values are saved first so that they can be put back after
                // this evaluation.
                bool storeContainsCaseSensitive = MyContainsAnyOf.GetCaseSensitiveContext();
                MyContainsAnyOf.SetCaseSensitiveContext(_caseSensitive);
                bool storeMatchesCaseSensitive = MyMatchesAnyOf.GetCaseSensitiveContext();
                MyMatchesAnyOf.SetCaseSensitiveContext(_caseSensitive);

                // Fit returns true when the expression holds for the wrapper's property values.
                doMatch = _expressionEvaluator.Fit(_cme);

                // Restoring the saved values means this helper's case setting lasts only for the
                // length of its own evaluation.
                MyContainsAnyOf.SetCaseSensitiveContext(storeContainsCaseSensitive);
                MyMatchesAnyOf.SetCaseSensitiveContext(storeMatchesCaseSensitive);
                // The wrapper reports whether evaluating the expression loaded tags, and that adds
                // at most one to the counter per call.
                if (_cme.TagsRead)
                    tagsRead++;
            }
            catch
            { }
            finally
            {
                // Clearing the entry ensures the wrapper does not keep a reference to the last
                // entry after the call. This runs whether or not evaluation threw.
                if (_cme!=null)
                _cme.SetMediaEntry(null, forceTAGs);
            }
            return doMatch;
        }

        /// <summary>
        /// Checks each key against the field it names and stops at the first one that fails. Tags
        /// are loaded on demand, and tagsRead rises by one each time a load is triggered.
        /// </summary>
        private bool DoMatchSearchKeyList(MediaEntry entry, bool forceTAGs, ref int tagsRead)
        {
            if (_searchKeyList == null) { return false; }
            // Starting at true means an empty key list accepts every entry.
            bool ret = true;

            // The loop breaks as soon as ret turns false, so ret is true whenever a new key is
            // examined. The &= in each case therefore yields just that key's own result.
            foreach (SearchKey skey in _searchKeyList)
            {
                SearchKey.SearchWhat sw = skey.What;
                switch (sw)
                {
                    case SearchKey.SearchWhat.Trackname:
                        // Tags are loaded only when the caller forces it and the entry has none
                        // yet. Otherwise the field is compared as it currently stands.
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.Trackname);
                        // If the track name fails and file-name search is on, the key gets a
                        // second chance against the file name. Because ret was true before this
                        // key, assigning the file-name result is the same as ANDing it. For
                        // example, a key that misses the track name but occurs in the file name
                        // still passes.
                        if (ret == false && SearchInFileNames)
                        { ret = skey.DoMatch(entry.Filename); }
                        break;
                    case SearchKey.SearchWhat.Title:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.Title);
                        break;
                    case SearchKey.SearchWhat.Artist:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.Artist);
                        break;
                    case SearchKey.SearchWhat.Album:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.Album);
                        break;
                    case SearchKey.SearchWhat.Mood:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.Mood);
                        break;
                    case SearchKey.SearchWhat.Grouping:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.Grouping);
                        break;
                    case SearchKey.SearchWhat.ISRC:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.ISRC);
                        break;
                    case SearchKey.SearchWhat.Rating:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }

                        int rating = 0;
                        // A rating that parses as an invariant-culture integer is compared
                        // numerically, so the text "4" is compared as 4. Anything else is compared
                        // as text.
                        if (int.TryParse(entry.Rating, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out rating))
                        { ret &= skey.DoMatch(rating); }
                        else
                        { ret &= skey.DoMatch(entry.Rating); }
                        break;
                    case SearchKey.SearchWhat.BPM:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.BPM);
                        break;
                    case SearchKey.SearchWhat.Year:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        // Year is the one text field that goes through DoMatch2 instead of
                        // DoMatch.
                        ret &= skey.DoMatch2(entry.Year);
                        break;
                    case SearchKey.SearchWhat.Genre:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.Genre);
                        break;
                    case SearchKey.SearchWhat.AgeCreation:
                        try
                        {
                            // The age is a fractional number of days measured from now. For
                            // example, a file created 36 hours ago gives 1.5. Any exception while
                            // reading the file times makes the key fail.
                            FileInfo fi = new FileInfo(entry.Filename);
                            ret &= skey.DoMatch((DateTime.Now - fi.CreationTime).TotalDays);
                        }
                        catch
                        { ret = false; break; }
                        break;
                    case SearchKey.SearchWhat.AgeModification:
                        try
                        {
                            // The same calculation as above, based on LastWriteTime, so a file
                            // last written 12 hours ago gives 0.5.
                            FileInfo fi = new FileInfo(entry.Filename);
                            ret &= skey.DoMatch((DateTime.Now - fi.LastWriteTime).TotalDays);
                        }
                        catch
                        { ret = false; break; }
                        break;
                    case SearchKey.SearchWhat.LastPlayed:
                        try
                        {
                            // Unlike most fields, this case loads tags whenever they are empty,
                            // even if forceTAGs is false.
                            if (entry.IsEmptyTAGs)
                            {
                                entry.GetTagInfo(true);
                                tagsRead++;
                            }
                            // When no statistics record is returned, ret is left unchanged, so the
                            // key passes. Any exception makes it fail.
                            EntryStatistics es = EntryStatistics.GetStatistics(entry, true);
                            if (es != null)
                            {
                                ret &= skey.DoMatch((DateTime.Now - es.LastPlayed).TotalDays);
                            }
                        }
                        catch
                        {
                            ret = false;
                        }
                        break;
                    case SearchKey.SearchWhat.PlayCount:
                        try
                        {
                            if (entry.IsEmptyTAGs)
                            {
                                entry.GetTagInfo(true);
                                tagsRead++;
                            }
                            // The same lookup as for last played. An entry without statistics
                            // passes, and the key compares the stored play counter.
                            EntryStatistics es = EntryStatistics.GetStatistics(entry, true);
                            if (es != null)
                            {
                                ret &= skey.DoMatch(es.PlayCounter);
                            }
                        }
                        catch
                        { ret = false; }
                        break;
                    case SearchKey.SearchWhat.Duration:
                        if (forceTAGs)
                        {
                            // Duration uses its own reload test rather than IsEmptyTAGs. It
                            // reloads when there are no tags or when the duration is zero or
                            // negative.
                            if (entry.TAGs == null || entry.Duration <= TimeSpan.Zero)
                            {
                                entry.GetTagInfo(true);
                                tagsRead++;
                            }
                        }
                        ret &= skey.DoMatch(entry.Duration);
                        break;
                    case SearchKey.SearchWhat.Style:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        // When TAGs is null, null is passed to DoMatch, and what happens then is
                        // up to SearchKey.
                        ret &= skey.DoMatch(entry.TAGs == null ? null : entry.TAGs.style);
                        break;
                    case SearchKey.SearchWhat.Energy:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.TAGs == null ? null : entry.TAGs.energy);
                        break;
                    case SearchKey.SearchWhat.Gender:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.TAGs == null ? null : entry.TAGs.gender);
                        break;
                    case SearchKey.SearchWhat.Country:
                        if (forceTAGs && entry.IsEmptyTAGs)
                        {
                            entry.GetTagInfo(true);
                            tagsRead++;
                        }
                        ret &= skey.DoMatch(entry.TAGs == null ? null : entry.TAGs.country);
                        break;
                    case SearchKey.SearchWhat.ALL:
                        // An ALL key never rejects an entry, and since ret was already true here,
                        // this leaves the outcome to the other keys.
                        ret = true;
                        break;
                }

                if (ret == false)
                { break; } // ein Suchkriterium passt nicht, spar uns den Rest
            }

            return ret;
        }

        /// <summary>
        /// Replace Filter Content (e.g. with the help of files)
        /// </summary>
        /// <param name="co">filter criteria</param>
        private static void ReplaceFilterContent(CriteriaOperator co)
        {
            // Walks a parsed criteria tree in place and replaces constant operands that start with
            // the file token with the non-empty lines of that file. The In operator and the two
            // named function forms are expanded, and group and unary operators are descended into.
            if (co is InOperator)
            {
                InOperator io = (InOperator)co;
                // The loop runs backwards, so removing one operand and inserting several at index
                // i does not move the operands that are still to be visited, which all sit at
                // lower indices.
                for (int i = io.Operands.Count - 1; i >= 0; i--)
                {
                    CriteriaOperator cop = io.Operands[i];
                    if (cop is ConstantValue)
                    {
                        ConstantValue cv = (ConstantValue)cop;
                        if (cv.Value != null)
                        {
                            string s = cv.Value.ToString();
                            if (s.StartsWith(Local.Strings.FILTER_FILE))
                            {
                                // Substring(1) removes one leading character, and the rest is the
                                // file reference passed on, with an optional encoding.
                                string[] newItems = GetAllFileEntries(s.Substring(1));
                                // Each line is inserted at the same index, so the lines end up
                                // reversed. For a file with lines a, b and c the operands become
                                // c, b, a, which makes no difference to an In list. A null result
                                // from GetAllFileEntries makes the foreach throw, and the
                                // constructor's catch absorbs that.
                                io.Operands.RemoveAt(i);
                                foreach (string newItem in newItems)
                                {
                                    if (!string.IsNullOrEmpty(newItem))
                                    { io.Operands.Insert(i, new ConstantValue(newItem)); }
                                }
                            }
                        }
                    }
                }
            }
            else if (co is FunctionOperator)
            {
                FunctionOperator fo = (FunctionOperator)co;
                // The function is recognised by the start of its text form, and only the two
                // listed function kinds are expanded.
                if (fo.ToString().StartsWith(Local.Strings.FILTER_FILTERPREFIX_DIREQUALS) || fo.ToString().StartsWith(Local.Strings.FILTER_FILTERPREFIX_ISOREQUAL))
                {
                    // The loop stops at index 1, so operand 0 is never replaced, even if it is a
                    // constant that starts with the file token.
                    for (int i = fo.Operands.Count - 1; i > 0; i--)
                    {
                        CriteriaOperator cop = fo.Operands[i];
                        if (cop is ConstantValue)
                        {
                            ConstantValue cv = (ConstantValue)cop;
                            if (cv.Value != null)
                            {
                                string s = cv.Value.ToString();
                                if (s.StartsWith(Local.Strings.FILTER_FILE))
                                {
                                    string[] newItems = GetAllFileEntries(s.Substring(1));
                                    fo.Operands.RemoveAt(i);
                                    foreach (string newItem in newItems)
                                    {
                                        if (!string.IsNullOrEmpty(newItem))
                                        { fo.Operands.Insert(i, new ConstantValue(newItem)); }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // This check is separate from the one above. Group operands and a unary operand are
            // visited recursively, so file references nested under And, Or or Not are expanded as
            // well.
            if (co is GroupOperator) // e.g. CO.AND, CO.OR, CO.NOT, CO.NOTOPERATOR
            {
                foreach (CriteriaOperator c in ((GroupOperator)co).Operands)
                {
                    ReplaceFilterContent(c);
                }
            }
            else if (co is UnaryOperator) // e.g. NOT
            {
                ReplaceFilterContent(((UnaryOperator)co).Operand);
            }
        }

        /// <summary>
        /// Reads the lines of a list file, with its text given either as path alone or as
        /// path|encoding. It returns null if the file does not exist or if anything throws.
        /// </summary>
        private static string[] GetAllFileEntries(string fileName)
        {
            try
            {
                System.Text.Encoding encoding = null;
                // The text is split at the first '|' only. For example, "list.txt | utf-8" gives
                // the path "list.txt" and the encoding name "utf-8" after trimming. Without a '|',
                // the whole text is used as the path and is not trimmed.
                string[] parts = fileName.Split(new char[] { '|' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (parts != null && parts.Length > 1)
                {
                    fileName = parts[0].Trim();
                    try
                    {
                        // An unknown encoding name is ignored, and encoding stays null so that the
                        // default below is used.
                        encoding = System.Text.Encoding.GetEncoding(parts[1].Trim());
                    }
                    catch { }
                }
                // A missing file gives null rather than an empty array.
                if (File.Exists(fileName))
                {
                    // Encoding.Default is used when no encoding was given or when the given name
                    // could not be resolved.
                    if (encoding == null)
                        return File.ReadAllLines(fileName, System.Text.Encoding.Default);
                    else
                        return File.ReadAllLines(fileName, encoding);
                }
            }
            catch
            { }
            // Reached when the file is missing or reading threw, since both outcomes end up here.
            return null;
        }
    }
}
