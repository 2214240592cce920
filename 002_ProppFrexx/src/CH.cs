/*
 * Converts a loosely typed value into a ProgramStartType, falling back to ProgramStartType.Fixed
 * for null, other types or failed parsing, and keeps a shared MediaEntry list created by the
 * static constructor.
 */
using System;
using System.Collections.Generic;
using ProppFrexx;

namespace ProppFrexx
{
    internal class ProgramStartTypeHelper
    {
        public static List<MediaEntry> Entries;

        public static ProgramStartType ToProgramStartType(object value)
        {
            try
            {
                if (value is string)
                {
                    int result = 0;
                    // Numeric text is tried first, so "7" casts straight to value 7 even if no
                    // member has that number; only non-numeric text reaches Enum.Parse, which
                    // ignores case, and an unknown name throws into the catch and returns Fixed.
                    if (int.TryParse((string)value, out result))
                    {
                        return (ProgramStartType)result;
                    }
                    return (ProgramStartType)Enum.Parse(typeof(ProgramStartType), value as string, true);
                }
                if (value is int)
                {
                    return (ProgramStartType)Convert.ToInt32(value);
                }
                if (!(value is ProgramStartType))
                {
                    return ProgramStartType.Fixed;
                }
                return (ProgramStartType)value;
            }
            catch
            {
                return ProgramStartType.Fixed;
            }
        }

        public ProgramStartTypeHelper()
        {
            Ek.YJ.TnqDxz();
        }

        static ProgramStartTypeHelper()
        {
            Ek.YJ.TnqDxz();
            Entries = new List<MediaEntry>();
        }
    }
}
