/*
 * Shows a modal dialog for editing three mixing times (fade-in, fade-out, mix length) and three
 * hook audio file paths (opener, separator, closer). The constructor stores the caller's values in
 * the public fields and then copies them into the controls. The OK button copies the control
 * values back into the same fields, and the caller reads them once the dialog closes. Each hook
 * editor has a browse button that uses the main form's shared open-file dialog, and a monitor
 * button that previews the file through the main form. On every close, each of the three paths is
 * passed to the main form's check-and-eject call.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace ProppFrexx
{
    public class ConfigMixingHook : DevExpress.XtraEditors.XtraForm
    {
        /// <summary>
        /// These public fields carry the dialog's result. Only ConfirmMixSettings_Click changes
        /// them after construction, so after Cancel or the close box they still hold the
        /// constructor arguments.
        /// </summary>
        public int _mixing_HookFadeInLength;
        public int _mixing_HookFadeOutLength;
        public int _mixing_HookMixTime;
        public string _mixing_HookOpener;
        public string _mixing_HookSeperator;
        public string _mixing_HookCloser;

        private System.ComponentModel.IContainer components;
        private DevExpress.XtraEditors.SimpleButton btn_Cancel;
        private DevExpress.XtraEditors.SimpleButton btn_OK;
        private DevExpress.XtraEditors.GroupControl grp_Mixing;
        private DevExpress.XtraEditors.SpinEdit cbx_FadeIn;
        private DevExpress.XtraEditors.SpinEdit cbx_FadeOut;
        private DevExpress.XtraEditors.LabelControl lbl_FadeInUnit;
        private DevExpress.XtraEditors.LabelControl lbl_FadeIn;
        private DevExpress.XtraEditors.LabelControl lbl_FadeOutUnit;
        private DevExpress.XtraEditors.LabelControl lbl_FadeOut;
        private DevExpress.XtraEditors.GroupControl grp_Hooks;
        private DevExpress.XtraEditors.ButtonEdit edt_closer;
        private DevExpress.XtraEditors.ButtonEdit edt_separator;
        private DevExpress.XtraEditors.ButtonEdit edt_opener;
        private DevExpress.XtraEditors.LabelControl lbl_Closer;
        private DevExpress.XtraEditors.LabelControl lbl_Separator;
        private DevExpress.XtraEditors.LabelControl lbl_Opener;
        private DevExpress.XtraEditors.SpinEdit cbx_MixLgth;
        private DevExpress.XtraEditors.LabelControl lbl_MixLgthUnit;
        private DevExpress.XtraEditors.LabelControl lbl_MixLgth;

        public ConfigMixingHook(int mixing_HookFadeInLength,
	                            int mixing_HookFadeOutLength,
	                            int mixing_HookMixTime,
	                            string mixing_HookOpener,
	                            string mixing_HookSeperator,
	                            string mixing_HookCloser)
        {
            _mixing_HookFadeOutLength = 200; _mixing_HookMixTime = 800; _mixing_HookOpener = string.Empty; _mixing_HookSeperator = string.Empty; _mixing_HookCloser = string.Empty;
            // InitializeComponent must run before InitControls, because it creates the editors
            // that InitControls writes to.
            InitializeComponent();
            _mixing_HookFadeInLength = mixing_HookFadeInLength;
            _mixing_HookFadeOutLength = mixing_HookFadeOutLength;
            _mixing_HookMixTime = mixing_HookMixTime;
            _mixing_HookOpener = mixing_HookOpener;
            _mixing_HookSeperator = mixing_HookSeperator;
            _mixing_HookCloser = mixing_HookCloser;
            InitControls();
        }
		
        private void InitControls()
        {
            // The spin editors are integer-only (IsFloatValue false) and step by 50. Their maximum
            // is 20000, except fade-out, whose maximum is 200000.
            this.cbx_FadeIn.Value = (decimal)_mixing_HookFadeInLength;
            this.cbx_FadeOut.Value = (decimal)_mixing_HookFadeOutLength;
            this.cbx_MixLgth.Value = (decimal)_mixing_HookMixTime;
            //
            this.edt_opener.Text = _mixing_HookOpener;
            this.edt_separator.Text = _mixing_HookSeperator;
            this.edt_closer.Text = _mixing_HookCloser;
        }
	
        /// <summary>
        /// FormClosing fires for OK, Cancel and the close box alike. All three paths are passed
        /// every time, including unchanged or empty ones, because no emptiness check is made here.
        /// </summary>
        private void ConfigMixingHook_FormClosing(object sender, FormClosingEventArgs e)
        {
            AppGlobals.Current.MainForm.DoQuickMonitorCheckAndEject(this.edt_opener.Text);
            AppGlobals.Current.MainForm.DoQuickMonitorCheckAndEject(this.edt_separator.Text);
            AppGlobals.Current.MainForm.DoQuickMonitorCheckAndEject(this.edt_closer.Text);
        }
	
        /// <summary>
        /// Attached to btn_OK.Click. The button's DialogResult is OK, so this runs before the form
        /// closes and returns OK. Cancel has no handler and leaves the fields untouched.
        /// </summary>
        private void ConfirmMixSettings_Click(object sender, EventArgs e)
        {
            // The cast truncates the decimal, but the integer-only editors already hold whole
            // numbers, e.g. 850m becomes 850.
            _mixing_HookFadeInLength = (int)this.cbx_FadeIn.Value;
            _mixing_HookFadeOutLength = (int)this.cbx_FadeOut.Value;
            _mixing_HookMixTime = (int)this.cbx_MixLgth.Value;
            _mixing_HookOpener = this.edt_opener.Text;
            _mixing_HookSeperator = this.edt_separator.Text;
            _mixing_HookCloser = this.edt_closer.Text;
        }
	
        /// <summary>
        /// Each hook editor has two buttons. The glyph button is tagged "M" and previews the
        /// current file. The ellipsis button has an empty tag and falls through to the browse
        /// branch. Previewing an empty path does nothing.
        /// </summary>
        private void mixHookOpener_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if ((e.Button.Tag as string) == "M") // Monitor
            {
                if (!string.IsNullOrEmpty(this.edt_opener.Text))
                {
                    AppGlobals.Current.MainForm.DoQuickMonitor(this.edt_opener.Text, true);
                }
            }
            else
            {
                // The open-file dialog belongs to the main form and is shared. Title, Filter,
                // Multiselect and FileName are therefore set on every use, so nothing carries over
                // from a previous caller.
                AppGlobals.Current.MainForm.openFileDialog.Title = "Opener Hook";
                AppGlobals.Current.MainForm.openFileDialog.Filter = AppGlobals.Current.AudioFileFilter;
                AppGlobals.Current.MainForm.openFileDialog.Multiselect = false;
                AppGlobals.Current.MainForm.openFileDialog.FileName = this.edt_opener.Text;
                // InitialDirectory is only replaced when a path exists, e.g. a stored path
                // C:\x\in.wav opens in C:\x. With no path, the dialog keeps whatever directory its
                // last use left.
                if (!string.IsNullOrEmpty(this.edt_opener.Text))
                {
                    AppGlobals.Current.MainForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(this.edt_opener.Text);
                }
                if (AppGlobals.Current.MainForm.openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.edt_opener.Text = AppGlobals.Current.MainForm.openFileDialog.FileName;
                }
                else
                {
                    // The text box is read-only (DisableTextEditor), so cancelling the file dialog
                    // is the way to clear a hook. Cancelling always empties the path, even if one
                    // was set.
                    this.edt_opener.Text = string.Empty;
                }
            }
        }
	
        /// <summary>
        /// Same flow as the opener handler, applied to the separator editor.
        /// </summary>
        private void mixHookSeperator_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if ((e.Button.Tag as string) == "M") // Monitor
            {
                if (!string.IsNullOrEmpty(this.edt_separator.Text))
                {
                    AppGlobals.Current.MainForm.DoQuickMonitor(this.edt_separator.Text, true);
                }
            }
            else
            {
                AppGlobals.Current.MainForm.openFileDialog.Title = "Separator Hook";
                AppGlobals.Current.MainForm.openFileDialog.Filter = AppGlobals.Current.AudioFileFilter;
                AppGlobals.Current.MainForm.openFileDialog.Multiselect = false;
                AppGlobals.Current.MainForm.openFileDialog.FileName = this.edt_separator.Text;
                if (!string.IsNullOrEmpty(this.edt_separator.Text))
                {
                    AppGlobals.Current.MainForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(this.edt_separator.Text);
                }
                if (AppGlobals.Current.MainForm.openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.edt_separator.Text = AppGlobals.Current.MainForm.openFileDialog.FileName;
                }
                else
                {
                    this.edt_separator.Text = string.Empty;
                }
            }
        }
	
        /// <summary>
        /// Same flow as the opener handler, applied to the closer editor.
        /// </summary>
        private void mixHookCloser_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            if ((e.Button.Tag as string) == "M") // Monitor
            {
                if (!string.IsNullOrEmpty(this.edt_closer.Text))
                {
                    AppGlobals.Current.MainForm.DoQuickMonitor(this.edt_closer.Text, true);
                }
            }
            else
            {
                AppGlobals.Current.MainForm.openFileDialog.Title = "Closer Hook";
                AppGlobals.Current.MainForm.openFileDialog.Filter = AppGlobals.Current.AudioFileFilter;
                AppGlobals.Current.MainForm.openFileDialog.Multiselect = false;
                AppGlobals.Current.MainForm.openFileDialog.FileName = this.edt_closer.Text;
                if (!string.IsNullOrEmpty(this.edt_closer.Text))
                {
                    AppGlobals.Current.MainForm.openFileDialog.InitialDirectory = Path.GetDirectoryName(this.edt_closer.Text);
                }
                if (AppGlobals.Current.MainForm.openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.edt_closer.Text = AppGlobals.Current.MainForm.openFileDialog.FileName;
                }
                else
                {
                    this.edt_closer.Text = string.Empty;
                }
            }
        }
		
        /// <summary>
        /// Shows help keyed by the form caption. Setting e.Cancel stops WinForms from entering its
        /// default context-help cursor mode.
        /// </summary>
        private void OnHelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }

        /// <summary>
        /// Releases the designer's component container, if one exists, before the base form
        /// disposes its controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and lays out the controls. The spin defaults of 0, 200 and 800 match the field
        /// defaults in the constructor. btn_OK and btn_Cancel are the AcceptButton and
        /// CancelButton, so Enter and Escape close the dialog with OK or Cancel. FormClosing and
        /// the help button are wired at the end.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigMixingHook));
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject4 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject5 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject6 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            this.btn_Cancel = new DevExpress.XtraEditors.SimpleButton();
            this.btn_OK = new DevExpress.XtraEditors.SimpleButton();
            this.grp_Mixing = new DevExpress.XtraEditors.GroupControl();
            this.cbx_MixLgth = new DevExpress.XtraEditors.SpinEdit();
            this.cbx_FadeIn = new DevExpress.XtraEditors.SpinEdit();
            this.lbl_MixLgthUnit = new DevExpress.XtraEditors.LabelControl();
            this.cbx_FadeOut = new DevExpress.XtraEditors.SpinEdit();
            this.lbl_MixLgth = new DevExpress.XtraEditors.LabelControl();
            this.lbl_FadeInUnit = new DevExpress.XtraEditors.LabelControl();
            this.lbl_FadeIn = new DevExpress.XtraEditors.LabelControl();
            this.lbl_FadeOutUnit = new DevExpress.XtraEditors.LabelControl();
            this.lbl_FadeOut = new DevExpress.XtraEditors.LabelControl();
            this.grp_Hooks = new DevExpress.XtraEditors.GroupControl();
            this.edt_closer = new DevExpress.XtraEditors.ButtonEdit();
            this.edt_separator = new DevExpress.XtraEditors.ButtonEdit();
            this.edt_opener = new DevExpress.XtraEditors.ButtonEdit();
            this.lbl_Closer = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Separator = new DevExpress.XtraEditors.LabelControl();
            this.lbl_Opener = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.grp_Mixing)).BeginInit();
            this.grp_Mixing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_MixLgth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_FadeIn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_FadeOut.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grp_Hooks)).BeginInit();
            this.grp_Hooks.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edt_closer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edt_separator.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edt_opener.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(354, 207);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 3;
            this.btn_Cancel.Text = "";
            // 
            // btn_OK
            // 
            this.btn_OK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btn_OK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btn_OK.Location = new System.Drawing.Point(273, 207);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 2;
            this.btn_OK.Text = "";
            this.btn_OK.Click += new System.EventHandler(this.ConfirmMixSettings_Click);
            // 
            // grp_Mixing
            // 
            this.grp_Mixing.Controls.Add(this.cbx_MixLgth);
            this.grp_Mixing.Controls.Add(this.cbx_FadeIn);
            this.grp_Mixing.Controls.Add(this.lbl_MixLgthUnit);
            this.grp_Mixing.Controls.Add(this.cbx_FadeOut);
            this.grp_Mixing.Controls.Add(this.lbl_MixLgth);
            this.grp_Mixing.Controls.Add(this.lbl_FadeInUnit);
            this.grp_Mixing.Controls.Add(this.lbl_FadeIn);
            this.grp_Mixing.Controls.Add(this.lbl_FadeOutUnit);
            this.grp_Mixing.Controls.Add(this.lbl_FadeOut);
            this.grp_Mixing.Location = new System.Drawing.Point(12, 12);
            this.grp_Mixing.Name = "grp_Mixing";
            this.grp_Mixing.Size = new System.Drawing.Size(417, 78);
            this.grp_Mixing.TabIndex = 0;
            this.grp_Mixing.Text = "";
            // 
            // cbx_MixLgth
            // 
            this.cbx_MixLgth.EditValue = new decimal(new int[] { 800, 0, 0, 0 });
            this.cbx_MixLgth.Location = new System.Drawing.Point(63, 51);
            this.cbx_MixLgth.Name = "cbx_MixLgth";
            this.cbx_MixLgth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbx_MixLgth.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            this.cbx_MixLgth.Properties.IsFloatValue = false;
            this.cbx_MixLgth.Properties.Mask.EditMask = "";
            this.cbx_MixLgth.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.cbx_MixLgth.Properties.MaxValue = new decimal(new int[] { 20000, 0, 0, 0 });
            this.cbx_MixLgth.Size = new System.Drawing.Size(68, 20);
            this.cbx_MixLgth.TabIndex = 7;
            // 
            // cbx_FadeIn
            // 
            this.cbx_FadeIn.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.cbx_FadeIn.Location = new System.Drawing.Point(63, 24);
            this.cbx_FadeIn.Name = "cbx_FadeIn";
            this.cbx_FadeIn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbx_FadeIn.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            this.cbx_FadeIn.Properties.IsFloatValue = false;
            this.cbx_FadeIn.Properties.Mask.EditMask = "";
            this.cbx_FadeIn.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.cbx_FadeIn.Properties.MaxValue = new decimal(new int[] { 20000, 0, 0, 0 });
            this.cbx_FadeIn.Size = new System.Drawing.Size(68, 20);
            this.cbx_FadeIn.TabIndex = 1;
            // 
            // lbl_MixLgthUnit
            // 
            this.lbl_MixLgthUnit.Location = new System.Drawing.Point(137, 54);
            this.lbl_MixLgthUnit.Name = "lbl_MixLgthUnit";
            this.lbl_MixLgthUnit.Size = new System.Drawing.Size(13, 13);
            this.lbl_MixLgthUnit.TabIndex = 8;
            this.lbl_MixLgthUnit.Text = "";
            // 
            // cbx_FadeOut
            // 
            this.cbx_FadeOut.EditValue = new decimal(new int[] { 200, 0, 0, 0 });
            this.cbx_FadeOut.Location = new System.Drawing.Point(325, 25);
            this.cbx_FadeOut.Name = "cbx_FadeOut";
            this.cbx_FadeOut.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.cbx_FadeOut.Properties.Increment = new decimal(new int[] { 50, 0, 0, 0 });
            this.cbx_FadeOut.Properties.IsFloatValue = false;
            this.cbx_FadeOut.Properties.Mask.EditMask = "";
            this.cbx_FadeOut.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.cbx_FadeOut.Properties.MaxValue = new decimal(new int[] { 200000, 0, 0, 0 });
            this.cbx_FadeOut.Size = new System.Drawing.Size(68, 20);
            this.cbx_FadeOut.TabIndex = 4;
            // 
            // lbl_MixLgth
            // 
            this.lbl_MixLgth.Location = new System.Drawing.Point(12, 54);
            this.lbl_MixLgth.Name = "lbl_MixLgth";
            this.lbl_MixLgth.Size = new System.Drawing.Size(45, 13);
            toolTipTitleItem1.Text = "";
            toolTipItem1.Appearance.Image = ProppFrexx.Properties.Resources.Mix_Next_Pos;
            toolTipItem1.Appearance.Options.UseImage = true;
            toolTipItem1.Image = ProppFrexx.Properties.Resources.Mix_Next_Pos;
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.lbl_MixLgth.SuperTip = superToolTip1;
            this.lbl_MixLgth.TabIndex = 6;
            this.lbl_MixLgth.Text = "";
            // 
            // lbl_FadeInUnit
            // 
            this.lbl_FadeInUnit.Location = new System.Drawing.Point(137, 28);
            this.lbl_FadeInUnit.Name = "lbl_FadeInUnit";
            this.lbl_FadeInUnit.Size = new System.Drawing.Size(13, 13);
            this.lbl_FadeInUnit.TabIndex = 2;
            this.lbl_FadeInUnit.Text = "";
            // 
            // lbl_FadeIn
            // 
            this.lbl_FadeIn.Location = new System.Drawing.Point(15, 28);
            this.lbl_FadeIn.Name = "lbl_FadeIn";
            this.lbl_FadeIn.Size = new System.Drawing.Size(42, 13);
            toolTipTitleItem2.Text = "";
            toolTipItem2.Appearance.Image = ProppFrexx.Properties.Resources.Fade_In_Time;
            toolTipItem2.Appearance.Options.UseImage = true;
            toolTipItem2.Image = ProppFrexx.Properties.Resources.Fade_In_Time;
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = resources.GetString("");
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.lbl_FadeIn.SuperTip = superToolTip2;
            this.lbl_FadeIn.TabIndex = 0;
            this.lbl_FadeIn.Text = "";
            // 
            // lbl_FadeOutUnit
            // 
            this.lbl_FadeOutUnit.Location = new System.Drawing.Point(399, 28);
            this.lbl_FadeOutUnit.Name = "lbl_FadeOutUnit";
            this.lbl_FadeOutUnit.Size = new System.Drawing.Size(13, 13);
            this.lbl_FadeOutUnit.TabIndex = 5;
            this.lbl_FadeOutUnit.Text = "";
            // 
            // lbl_FadeOut
            // 
            this.lbl_FadeOut.Location = new System.Drawing.Point(269, 27);
            this.lbl_FadeOut.Name = "lbl_FadeOut";
            this.lbl_FadeOut.Size = new System.Drawing.Size(50, 13);
            toolTipTitleItem3.Text = "";
            toolTipItem3.Appearance.Image = ProppFrexx.Properties.Resources.Fade_Out_Time;
            toolTipItem3.Appearance.Options.UseImage = true;
            toolTipItem3.Image = ProppFrexx.Properties.Resources.Fade_Out_Time;
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.lbl_FadeOut.SuperTip = superToolTip3;
            this.lbl_FadeOut.TabIndex = 3;
            this.lbl_FadeOut.Text = "";
            // 
            // grp_Hooks
            // 
            this.grp_Hooks.Controls.Add(this.edt_closer);
            this.grp_Hooks.Controls.Add(this.edt_separator);
            this.grp_Hooks.Controls.Add(this.edt_opener);
            this.grp_Hooks.Controls.Add(this.lbl_Closer);
            this.grp_Hooks.Controls.Add(this.lbl_Separator);
            this.grp_Hooks.Controls.Add(this.lbl_Opener);
            this.grp_Hooks.Location = new System.Drawing.Point(12, 96);
            this.grp_Hooks.Name = "grp_Hooks";
            this.grp_Hooks.Size = new System.Drawing.Size(417, 105);
            this.grp_Hooks.TabIndex = 1;
            this.grp_Hooks.Text = "";
            // 
            // edt_closer
            // 
            this.edt_closer.Location = new System.Drawing.Point(63, 77);
            this.edt_closer.Name = "edt_closer";
            toolTipTitleItem4.Text = "";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            toolTipTitleItem5.Text = "";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.edt_closer.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject1, "", "", superToolTip4, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject2, "", "M", superToolTip5, true)});
            this.edt_closer.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.edt_closer.Size = new System.Drawing.Size(349, 20);
            this.edt_closer.TabIndex = 5;
            this.edt_closer.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.mixHookCloser_ButtonClick);
            // 
            // edt_separator
            // 
            this.edt_separator.Location = new System.Drawing.Point(63, 51);
            this.edt_separator.Name = "edt_separator";
            toolTipTitleItem6.Text = "";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            toolTipTitleItem7.Text = "";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.edt_separator.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject3, "", "", superToolTip6, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject4, "", "M", superToolTip7, true)});
            this.edt_separator.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.edt_separator.Size = new System.Drawing.Size(349, 20);
            this.edt_separator.TabIndex = 3;
            this.edt_separator.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.mixHookSeperator_ButtonClick);
            // 
            // edt_opener
            // 
            this.edt_opener.Location = new System.Drawing.Point(63, 25);
            this.edt_opener.Name = "edt_opener";
            toolTipTitleItem8.Text = "";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            toolTipTitleItem9.Text = "";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.edt_opener.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject5, "", "", superToolTip8, true),
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "", -1, true, true, false, DevExpress.XtraEditors.ImageLocation.MiddleCenter, null, new DevExpress.Utils.KeyShortcut(System.Windows.Forms.Keys.None), serializableAppearanceObject6, "", "M", superToolTip9, true)});
            this.edt_opener.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.edt_opener.Size = new System.Drawing.Size(349, 20);
            this.edt_opener.TabIndex = 1;
            this.edt_opener.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.mixHookOpener_ButtonClick);
            // 
            // lbl_Closer
            // 
            this.lbl_Closer.Location = new System.Drawing.Point(23, 80);
            this.lbl_Closer.Name = "lbl_Closer";
            this.lbl_Closer.Size = new System.Drawing.Size(34, 13);
            toolTipTitleItem10.Text = "";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "";
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.lbl_Closer.SuperTip = superToolTip10;
            this.lbl_Closer.TabIndex = 4;
            this.lbl_Closer.Text = "";
            // 
            // lbl_Separator
            // 
            this.lbl_Separator.Location = new System.Drawing.Point(5, 54);
            this.lbl_Separator.Name = "lbl_Separator";
            this.lbl_Separator.Size = new System.Drawing.Size(52, 13);
            toolTipTitleItem11.Text = "";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = "";
            superToolTip11.Items.Add(toolTipTitleItem11);
            superToolTip11.Items.Add(toolTipItem11);
            this.lbl_Separator.SuperTip = superToolTip11;
            this.lbl_Separator.TabIndex = 2;
            this.lbl_Separator.Text = "";
            // 
            // lbl_Opener
            // 
            this.lbl_Opener.Location = new System.Drawing.Point(17, 28);
            this.lbl_Opener.Name = "lbl_Opener";
            this.lbl_Opener.Size = new System.Drawing.Size(40, 13);
            toolTipTitleItem12.Text = "";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = "";
            superToolTip12.Items.Add(toolTipTitleItem12);
            superToolTip12.Items.Add(toolTipItem12);
            this.lbl_Opener.SuperTip = superToolTip12;
            this.lbl_Opener.TabIndex = 0;
            this.lbl_Opener.Text = "";
            // 
            // ConfigMixingHook
            // 
            this.AcceptButton = this.btn_OK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(441, 242);
            this.Controls.Add(this.grp_Hooks);
            this.Controls.Add(this.grp_Mixing);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfigMixingHook";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.OnHelpButtonClicked);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ConfigMixingHook_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.grp_Mixing)).EndInit();
            this.grp_Mixing.ResumeLayout(false);
            this.grp_Mixing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_MixLgth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_FadeIn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbx_FadeOut.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grp_Hooks)).EndInit();
            this.grp_Hooks.ResumeLayout(false);
            this.grp_Hooks.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.edt_closer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edt_separator.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edt_opener.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
