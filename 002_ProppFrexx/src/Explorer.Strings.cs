// The texts Explorer.3.cs names: its file commands' dialogs, the drive status line (same texts as ExplorerTools') and the empty cue cell.
namespace ProppFrexx
{
    public static class Strings
    {
        public const string SelectDestinationFolder = "Select the folder to move the selected items to:", Move = "Move", Delete = "Delete", DashStrong = "\u2014";
        public const string Msg_Delete_Confirm = "Do you really want to permanently delete the {0} selected items?", MsgDeleteAll = "Do you really want to permanently delete '{0}'?";
        public static string Frmt_StatusBar1 { get { return AO.ON.bbQ(226406); } }
        public static string Frmt_StatusBar2 { get { return AO.ON.bbQ(226458); } }
    }
}
