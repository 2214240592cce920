/*
 * Exposes TagReader2 and ExportFormatsFile by reading ProppFrexx_Tagger's values on each access,
 * and holds a static DebugLogger field shared by all code that uses it.
 */
using System;
using System.Xml.Serialization;
using System.Windows.Forms;

namespace ProppFrexx
{
    public class ProppFrexx_ONAIR
    {
        public static DebugLogWorker DebugLogger;

        public static EntryTagReaderWorker TagReader2 => ProppFrexx_Tagger.TagReader2;

        public static string ExportFormatsFile => ProppFrexx_Tagger.ExportFormatsFile;

        internal static void HandleException(Exception ex)
        {
        }

        public ProppFrexx_ONAIR()
        {
            Ek.YJ.TnqDxz();
        }
    }
}
