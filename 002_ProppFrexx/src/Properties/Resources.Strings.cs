namespace ProppFrexx.Properties
{
    // The string entries of Resources.resx that ControlCommandBuilder reads.
    internal partial class Resources {
        
        /// <summary>
        /// Each key must match a name in Resources.resx, since ResourceManager.GetString returns
        /// null for an unknown key. XZK is the lookup culture; when it is null, the current UI
        /// culture is used.
        /// </summary>
        internal static string CommandFormatCaption_zero_parameters {
            get {
                return ResourceManager.GetString("CommandFormatCaption_zero_parameters", XZK);
            }
        }
        
        internal static string CommandList_not_empty_add_last {
            get {
                return ResourceManager.GetString("CommandList_not_empty_add_last", XZK);
            }
        }
        
        internal static string ControlCommandBuilder_onCommandBuilderFormClosed_Control_Command_Builder {
            get {
                return ResourceManager.GetString("ControlCommandBuilder_onCommandBuilderFormClosed_Control_Command_Builder", XZK);
            }
        }
        
        internal static string ControlCommandBuilder_replaceButton_Click_Please_enter_action_ {
            get {
                return ResourceManager.GetString("ControlCommandBuilder_replaceButton_Click_Please_enter_action_", XZK);
            }
        }
        
        internal static string ControlCommand_Format_Title {
            get {
                return ResourceManager.GetString("ControlCommand_Format_Title", XZK);
            }
        }
        
        internal static string Error_caption {
            get {
                return ResourceManager.GetString("Error_caption", XZK);
            }
        }
    }
}
