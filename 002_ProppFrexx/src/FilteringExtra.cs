/*
 * Provides a filter-criteria function that tests whether a text operand matches any of several
 * search-term operands, using one shared instance built in the static constructor. Register adds
 * it to DevExpress CriteriaOperator so criteria can call it by Name, while ContainsAnyOf evaluates
 * it directly. The case flag lives on that shared instance, so SetCaseSensitiveContext affects
 * every later evaluation.
 */
namespace ProppFrexx
{
    using DevExpress.Data.Filtering;
    using System;
    using System.Collections.Generic;

    public class MyMatchesAnyOf : ICustomFunctionOperatorBrowsable, ICustomFunctionOperator
    {
        private static readonly MyMatchesAnyOf _instance;
        /// <summary>
        /// When false, the text and each term are lowered with the current culture before
        /// comparing.
        /// </summary>
        private bool _caseSensitive;

        public static void Register()
        {
            CriteriaOperator.RegisterCustomFunction(_instance);
        }

        public static bool Unregister()
        {
            return CriteriaOperator.UnregisterCustomFunction(_instance);
        }

        public static void SetCaseSensitiveContext(bool caseSensitive)
        {
            if (_instance != null)
            {
                _instance._caseSensitive = caseSensitive;
            }
        }

        public static bool GetCaseSensitiveContext()
        {
            return _instance != null && _instance._caseSensitive;
        }

        public FunctionCategory Category => FunctionCategory.Math;

        public string Description
        {
            get { return AO.ON.bbQ(12358); }
        }

        public bool IsValidOperandCount(int count)
        {
            return count > 0;
        }

        /// <summary>
        /// Every operand, including operand 0 (the text searched), must be a string.
        /// </summary>
        public bool IsValidOperandType(int operandIndex, int operandCount, Type type)
        {
            return type == typeof(string);
        }

        public int MaxOperandCount
        {
            get { return -1; }
        }

        public int MinOperandCount
        {
            get { return 2; }
        }

        /// <summary>
        /// Operand 0 is the text and the rest are terms; returns true at the first matching term,
        /// otherwise false.
        /// </summary>
        public object Evaluate(params object[] operands)
        {
            // Missing operands, no terms or non-string text count as a match, while blank text
            // never matches.
            if (operands == null) return true;
            int num = operands.Length;
            if (num <= 1) return true;

            string text = operands[0] as string;
            if (text == null) return true;

            if (!this._caseSensitive)
                text = text.ToLower();
            if (string.IsNullOrWhiteSpace(text))
                return false;

            bool result = false;
            int index = -1;
            for (int i = 1; i < num; i++)
            {
                string str = operands[i] as string;
                if (!string.IsNullOrWhiteSpace(str))
                {
                    if (!this._caseSensitive)
                        str = str.ToLower();

                    // Only the first occurrence is tested. A term matches if it is the whole text,
                    // or if it starts the text or follows whitespace and is followed by
                    // punctuation: in "rock, pop" the term "rock" is found at 0 before ',' and
                    // matches.
                    index = text.IndexOf(str);
                    if (index >= 0)
                    {
                        if (index == 0 && index + str.Length == text.Length)
                        {
                            result = true;
                        }
                        else if (index + str.Length < text.Length && char.IsPunctuation(text[index + str.Length]) && (index == 0 || char.IsWhiteSpace(text[index - 1])))
                        {
                            result = true;
                        }
                    }
                    // Otherwise the text is split on the listed separators and the term must equal
                    // a trimmed token. Tokens of two characters or fewer are dropped, so a term
                    // like "uk" can only match through the check above.
                    if (!result)
                    {
                        string[] array = text.Split(
                            new string[]
                            {
                                AO.ON.bbQ(12504), AO.ON.bbQ(12520), AO.ON.bbQ(12536), AO.ON.bbQ(12552), AO.ON.bbQ(12568), AO.ON.bbQ(12594), AO.ON.bbQ(12620), AO.ON.bbQ(12636), AO.ON.bbQ(12652), AO.ON.bbQ(12668), 
                                AO.ON.bbQ(12684), AO.ON.bbQ(12708), AO.ON.bbQ(12732), AO.ON.bbQ(12744), AO.ON.bbQ(12756), AO.ON.bbQ(12768), AO.ON.bbQ(12780), AO.ON.bbQ(12800), AO.ON.bbQ(12820), AO.ON.bbQ(12838), 
                                AO.ON.bbQ(12856), AO.ON.bbQ(12872), AO.ON.bbQ(12888), AO.ON.bbQ(12900), AO.ON.bbQ(12912), AO.ON.bbQ(12928), AO.ON.bbQ(12944), AO.ON.bbQ(12958), AO.ON.bbQ(9620), AO.ON.bbQ(12972), 
                                AO.ON.bbQ(12978), AO.ON.bbQ(12984), AO.ON.bbQ(12990), AO.ON.bbQ(12996), AO.ON.bbQ(11632), AO.ON.bbQ(11638)
                            },
                            StringSplitOptions.RemoveEmptyEntries);

                        var list = new List<string>(array.Length);
                        foreach (string pp in array)
                        {
                            if (!string.IsNullOrWhiteSpace(pp) && pp.Trim().Length > 2)
                                list.Add(pp.Trim());
                        }
                        result = list.Contains(str);
                    }
                    if (result)
                        break;
                }
            }
            return result;
        }

        public string Name
        {
            get { return AO.ON.bbQ(11604); }
        }

        public Type ResultType(params Type[] operands)
        {
            return typeof(bool);
        }

        /// <summary>
        /// The cast holds because Evaluate returns a bool on every path.
        /// </summary>
        public static bool ContainsAnyOf(params object[] operands)
        {
            return (bool)_instance.Evaluate(operands);
        }

        /// <summary>
        /// Runs before any static member is used, so _instance is set for Register and the other
        /// static methods.
        /// </summary>
        static MyMatchesAnyOf()
        {
            _instance = new MyMatchesAnyOf();
        }
    }
}
