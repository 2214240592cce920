/*
 * Event handlers for an options form that edits settings held on MainForm.Instance. Several
 * handlers open child dialogs modally inside using blocks; the hook and font dialogs copy values
 * back only when they return OK. The output section keeps its editors in step with the mode chosen
 * in TfR. EditRadioButtonEvent rebuilds the device list, SelectOutputDevice rebuilds the speaker
 * list from the chosen device's channel count, and the speaker, rate and exclusive handlers lead
 * into CheckWasapiFormat in mode 1. Two parallel DSP slots each attach or remove a plugin, toggle
 * its editor window and switch its program through BassVst.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using VelriFen.UI.Editors;
using Un4seen.Bass;
using Un4seen.Bass.AddOn.Vst;

namespace VelriFen
{
    public partial class OptionDialog : DevExpress.XtraEditors.XtraForm
    {
        private void CallHooks(object sender, EventArgs e)
        {
            // Seeds the hook dialog with the six current hook settings; the using block disposes
            // it whatever the result.
            using (ConfigMixingHook c = new ConfigMixingHook(MainForm.Instance.mySettings.MIXING_HookFadeInLength, MainForm.Instance.mySettings.MIXING_HookFadeOutLength, MainForm.Instance.mySettings.MIXING_HookMixTime,
                MainForm.Instance.mySettings.MIXING_HookOpener, MainForm.Instance.mySettings.MIXING_HookSeperator, MainForm.Instance.mySettings.MIXING_HookCloser))
            {
                // Only OK copies the six edited values back; Cancel or closing the dialog leaves
                // every hook setting as it was.
                if (c.ShowDialog(this) == DialogResult.OK)
                {
                    MainForm.Instance.mySettings.MIXING_HookFadeInLength = c._mixing_HookFadeInLength;
                    MainForm.Instance.mySettings.MIXING_HookFadeOutLength = c._mixing_HookFadeOutLength;
                    MainForm.Instance.mySettings.MIXING_HookMixTime = c._mixing_HookMixTime;
                    MainForm.Instance.mySettings.MIXING_HookOpener = c._mixing_HookOpener;
                    MainForm.Instance.mySettings.MIXING_HookSeperator = c._mixing_HookSeperator;
                    MainForm.Instance.mySettings.MIXING_HookCloser = c._mixing_HookCloser;
                }
            }
        }

        private void DoOptionsTags(object sender, EventArgs e)
        {
            // Shown modally with its result ignored: this handler writes nothing back, and the
            // using block disposes the dialog once it closes.
            using (OptionsTAGsDialog d = new OptionsTAGsDialog())
            {
                d.ShowDialog(this);
            }
        }

        private void DoDefaultStates(object sender, EventArgs e)
        {
            // Same pattern as the tag dialog: modal, result ignored, disposed on return.
            using (var dialog = new OptionDialogDefaultValues())
            {
                dialog.ShowDialog(this);
            }
        }

        private void DoAutomatics(object sender, EventArgs e)
        {
            // Same modal, result-ignored pattern as the two handlers above.
            using (var dialog = new OptionsPlaylistDialog())
            {
                dialog.ShowDialog(this);
            }
        }

        private void SelectFont(object sender, EventArgs e)
        {
            // The selector starts from the current UseFont, and NewFont replaces it only on OK.
            using (FontSelector fnt = new FontSelector(MainForm.Instance.mySettings.UseFont))
            {
                if (fnt.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    MainForm.Instance.mySettings.UseFont = fnt.NewFont;
                }
            }
        }

        /// <summary>
        /// Rebuilds the output editors for the mode picked in TfR. Index 0 fills the device list
        /// from outdev_asio and index 1 from outdev_wasapiex; any other index only performs the
        /// resets below.
        /// </summary>
        private void EditRadioButtonEvent(object sender, EventArgs e)
        {
            // Clearing both selections and zeroing the two numeric editors first means no value
            // from the previous mode survives; SelectOutputDevice returns at once while cfV is at
            // -1.
            cfV.SelectedIndex = -1;
            ffn.SelectedIndex = -1;
            Nfr.Value = 0;
            nfs.Value = 0;
            if (TfR.SelectedIndex == 0)
            {
                gfp.Visible = true;
                gfp.Checked = true;
                Pfj.Visible = true;
                cfV.Visible = true;
                Yfe.Text = AO.ON.bbQ(151564);
                ffn.Visible = true;
                Efk.Visible = true;
                Efk.Text = AO.ON.bbQ(151582);
                Yf4.Enabled = true;
                // In mode 0, bfh is forced unchecked and locked, so KfF stays enabled
                // independently of it.
                bfh.Checked = false;
                bfh.Enabled = false;
                Nfr.Enabled = true;
                sf0.Text = AO.ON.bbQ(41060);
                nfs.Enabled = false;
                KfF.Enabled = true;
                nfJ.Visible = true;
                Dfi.Visible = false;
                cfV.Properties.Items.Clear();
                // Starts at 1, so entry 0 of outdev_asio is never listed and list position i
                // stands for outdev_asio[i + 1], which SelectOutputDevice relies on. Example: with
                // four entries the list holds entries 1 to 3, and position 0 means entry 1.
                for (int c = 1; c < MainForm.Instance.outdev_asio.Length; c++)
                {
                    cfV.Properties.Items.Add(MainForm.Instance.outdev_asio[c]);
                }
                // Selects the first listed device as the default for this mode.
                cfV.SelectedIndex = 0;
            }
            else
            {
                if (TfR.SelectedIndex == 1)
                {
                    gfp.Visible = true;
                    gfp.Checked = true;
                    Pfj.Visible = false;
                    Pfj.Checked = false;
                    cfV.Visible = true;
                    Yfe.Text = AO.ON.bbQ(151564);
                    ffn.Visible = true;
                    Efk.Visible = true;
                    Efk.Text = AO.ON.bbQ(151612);
                    // In mode 1, Yf4 is forced checked and locked, while bfh starts unchecked but
                    // stays editable.
                    Yf4.Checked = true;
                    Yf4.Enabled = false;
                    bfh.Checked = false;
                    bfh.Enabled = true;
                    Nfr.Enabled = true;
                    sf0.Text = AO.ON.bbQ(41060);
                    nfs.Enabled = true;
                    // bfh was just cleared, so this disables KfF; OnExclusiveChanged enables it
                    // again once bfh is checked.
                    KfF.Enabled = bfh.Checked;
                    nfJ.Visible = false;
                    Dfi.Visible = true;
                    cfV.Properties.Items.Clear();
                    // Unlike mode 0, the whole array is listed, so list position equals array
                    // index.
                    cfV.Properties.Items.AddRange(MainForm.Instance.outdev_wasapiex);
                    cfV.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Refills the speaker list ffn for the selected device. It adds one base item, then one
        /// more item for each threshold (more than 0, 2, 4 and 6) that the device's channel count
        /// passes.
        /// </summary>
        private void SelectOutputDevice(object sender, EventArgs e)
        {
            // A value of -1 occurs while EditRadioButtonEvent resets the list, and nothing is
            // rebuilt then.
            if (cfV.SelectedIndex < 0)
            {
                return;
            }
            ffn.Properties.Items.Clear();
            if (TfR.SelectedIndex == 0)
            {
                try
                {
                    // The +1 offsets the skipped first entry of outdev_asio.
                    int num = cfV.SelectedIndex + 1;
                    ffn.Properties.Items.Add(AO.ON.bbQ(151642));
                    // Example: speakers = 4 passes the checks for more than 0 and more than 2 but
                    // not more than 4, giving three items; speakers = 0 leaves only the base item.
                    if (MainForm.Instance.outdev_asioinfo[num].speakers > 0)
                    {
                        ffn.Properties.Items.Add(AO.ON.bbQ(151664));
                    }
                    if (MainForm.Instance.outdev_asioinfo[num].speakers > 2)
                    {
                        ffn.Properties.Items.Add(AO.ON.bbQ(151718));
                    }
                    if (MainForm.Instance.outdev_asioinfo[num].speakers > 4)
                    {
                        ffn.Properties.Items.Add(AO.ON.bbQ(151790));
                    }
                    if (MainForm.Instance.outdev_asioinfo[num].speakers > 6)
                    {
                        ffn.Properties.Items.Add(AO.ON.bbQ(151852));
                    }
                }
                catch
                {
                }
                // Exceptions while reading the device info are swallowed and keep whatever items
                // were already added; the base item is added before the device lookup, so index 0
                // is selected.
                ffn.SelectedIndex = 0;
            }
            else
            {
                if (TfR.SelectedIndex == 1)
                {
                    try
                    {
                        // No offset here, matching the full AddRange done in EditRadioButtonEvent.
                        int num2 = cfV.SelectedIndex;
                        ffn.Properties.Items.Add(AO.ON.bbQ(151642));
                        // The same thresholds as the first branch, applied to the device's
                        // mixchans.
                        if (MainForm.Instance.outdev_wasapiex[num2].WasapiDeviceInfo.mixchans > 0)
                        {
                            ffn.Properties.Items.Add(AO.ON.bbQ(151664));
                        }
                        if (MainForm.Instance.outdev_wasapiex[num2].WasapiDeviceInfo.mixchans > 2)
                        {
                            ffn.Properties.Items.Add(AO.ON.bbQ(151718));
                        }
                        if (MainForm.Instance.outdev_wasapiex[num2].WasapiDeviceInfo.mixchans > 4)
                        {
                            ffn.Properties.Items.Add(AO.ON.bbQ(151790));
                        }
                        if (MainForm.Instance.outdev_wasapiex[num2].WasapiDeviceInfo.mixchans > 6)
                        {
                            ffn.Properties.Items.Add(AO.ON.bbQ(151852));
                        }
                    }
                    catch
                    {
                    }
                    ffn.SelectedIndex = 0;
                    // After the speaker list is rebuilt, the format is checked again against the
                    // newly selected device.
                    CheckWasapiFormat();
                }
            }
        }

        private void OnOutputSpeakersChanged(object sender, EventArgs e)
        {
            if (ffn.SelectedIndex < 0)
            {
                return;
            }
            // Only mode 1 validates the format; mode 0 accepts the speaker choice as it is.
            if (TfR.SelectedIndex == 1)
            {
                CheckWasapiFormat();
            }
        }

        private void OnOutputRateChanged(object sender, EventArgs e)
        {
            // Changes are ignored while no rate entry is selected or the mode is not 1.
            if (KfF.SelectedIndex >= 0 && TfR.SelectedIndex == 1)
            {
                CheckWasapiFormat();
            }
        }

        private void OnExclusiveChanged(object sender, EventArgs e)
        {
            if (TfR.SelectedIndex == 1)
            {
                // The rate editor follows the exclusive check box, and the format is checked again
                // because the channel request below depends on that box.
                KfF.Enabled = bfh.Checked;
                CheckWasapiFormat();
            }
        }

        /// <summary>
        /// Asks OutputDeviceConfig.CheckWasapiFormat whether the selected device accepts the chosen
        /// rate and channel count, passing both by ref. When it returns true, the possibly adjusted
        /// rate is written back to KfF.
        /// </summary>
        private void CheckWasapiFormat()
        {
            if (TfR.SelectedIndex == 1 && cfV.SelectedIndex >= 0)
            {
                int num = cfV.SelectedIndex;
                // KfF.Text must hold an integer here; int.Parse throws otherwise, and this method
                // does not catch the exception.
                int num2 = int.Parse(KfF.Text);
                // The channel request is 2 unless exclusive is checked and a speaker item beyond
                // the first is selected, in which case it is 8. For example, exclusive with index
                // 2 asks for 8, and non-exclusive always asks for 2.
                int num3 = 2;
                if (bfh.Checked && ffn.SelectedIndex > 0)
                {
                    num3 = 8;
                }
                if (OutputDeviceConfig.CheckWasapiFormat(MainForm.Instance.outdev_wasapiex[num].Device, bfh.Checked, ref num2, ref num3))
                {
                    KfF.Text = num2.ToString();
                    // A returned count of two or fewer channels puts the speaker list back on its
                    // first item.
                    if (num3 <= 2)
                    {
                        ffn.SelectedIndex = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the program lists for both DSP slots and sets each slot's second button to Right
        /// when a handle exists and to Close when the slot is empty.
        /// </summary>
        private void DisplayVST()
        {
            if (MainForm.Instance.myAudioConfig.Output._dsp1 != 0)
            {
                // No plugin info for the slot's file ends the whole method, so the second slot is
                // not refreshed in that case either.
                if ((MainForm.Instance.PlugInInfo(MainForm.Instance.myAudioConfig.Output._dsp1File) == null))
                {
                    return;
                }
                // BeginUpdate and EndUpdate group the clear and the refill into a single list
                // update.
                AfM.Properties.Items.BeginUpdate();
                AfM.Properties.Items.Clear();
                string[] array = BassVst.BASS_VST_GetProgramNames(MainForm.Instance.myAudioConfig.Output._dsp1);
                if (array != null)
                {
                    AfM.Properties.Items.AddRange(array);
                    // List order follows the plugin's program numbering, so the current program
                    // number selects the matching name.
                    AfM.SelectedIndex = BassVst.BASS_VST_GetProgram(MainForm.Instance.myAudioConfig.Output._dsp1);
                }
                AfM.Properties.Items.EndUpdate();
                ((RepositoryItemButtonEdit)AfM.Properties).Buttons[1].Kind = ButtonPredefines.Right;
            }
            else
            {
                ((RepositoryItemButtonEdit)AfM.Properties).Buttons[1].Kind = ButtonPredefines.Close;
            }
            // Same steps as the first slot, using _dsp2, _dsp2File and BfZ.
            if (MainForm.Instance.myAudioConfig.Output._dsp2 != 0)
            {
                if ((MainForm.Instance.PlugInInfo(MainForm.Instance.myAudioConfig.Output._dsp2File) == null))
                {
                    return;
                }
                BfZ.Properties.Items.BeginUpdate();
                BfZ.Properties.Items.Clear();
                string[] array2 = BassVst.BASS_VST_GetProgramNames(MainForm.Instance.myAudioConfig.Output._dsp2);
                if (array2 != null)
                {
                    BfZ.Properties.Items.AddRange(array2);
                    BfZ.SelectedIndex = BassVst.BASS_VST_GetProgram(MainForm.Instance.myAudioConfig.Output._dsp2);
                }
                BfZ.Properties.Items.EndUpdate();
                ((RepositoryItemButtonEdit)BfZ.Properties).Buttons[1].Kind = ButtonPredefines.Right;
            }
            else
            {
                ((RepositoryItemButtonEdit)BfZ.Properties).Buttons[1].Kind = ButtonPredefines.Close;
            }
        }

        /// <summary>
        /// Handles the first slot's editor buttons by their Tag. Connect attaches a plugin to an
        /// empty slot and removes the plugin from a filled one; show toggles the plugin's editor
        /// window. Any exception is swallowed.
        /// </summary>
        private void Button_ClickSTAERER(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                switch (e.Button.Tag as string)
                {
                    case "connect":
                        if (MainForm.Instance.myAudioConfig.Output._dsp1 == 0)
                        {
                            using (SelectDSPPlugin spRozk = new SelectDSPPlugin())
                            {
                                // Only OK with a non-empty path stores the file and tries to
                                // attach it; when DSP1Set reports success, the plugin's current
                                // program is saved to the mixer settings and the lists are
                                // refreshed.
                                if (spRozk.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(spRozk.SelectedDSPPlugin))
                                {
                                    MainForm.Instance.myAudioConfig.Output._dsp1File = spRozk.SelectedDSPPlugin;
                                    if (MainForm.Instance.myAudioConfig.Output.DSP1Set(0))
                                    {
                                        MixerSettings.MyMixerSetting._dsp1Program = BassVst.BASS_VST_GetProgram(MainForm.Instance.myAudioConfig.Output._dsp1);
                                        e.Button.Kind = ButtonPredefines.Right;
                                        DisplayVST();
                                    }
                                }
                                // This break leaves the switch whether or not a plugin was
                                // attached, so an empty slot never reaches the removal below.
                                break;
                            }
                        }
                        // Reached only when _dsp1 is non-zero: the plugin is removed, the list is
                        // cleared and the button goes back to Close.
                        MainForm.Instance.myAudioConfig.Output.DSP1Remove();
                        AfM.Properties.Items.Clear();
                        AfM.SelectedIndex = -1;
                        AfM.Text = AO.ON.bbQ(151934);
                        e.Button.Kind = ButtonPredefines.Close;
                        break;

                    case "show":
                        if (MainForm.Instance.myAudioConfig.Output._dsp1 != 0)
                        {
                            // An open editor is closed, disposed and cleared here, so a second
                            // press of show hides the window.
                            if (MainForm.Instance.myAudioConfig.Output._vst1Editor != null && !MainForm.Instance.myAudioConfig.Output._vst1Editor.IsDisposed)
                            {
                                MainForm.Instance.myAudioConfig.Output._vst1Editor.Close();
                                MainForm.Instance.myAudioConfig.Output._vst1Editor.Dispose();
                                MainForm.Instance.myAudioConfig.Output._vst1Editor = null;
                                break;
                            }
                            BASS_VST_INFO bASS_VST_INFO = MainForm.Instance.PlugInInfo(MainForm.Instance.myAudioConfig.Output._dsp1File);
                            // The info object from PlugInInfo is refilled from the live handle
                            // before hasEditor is read; no window is created for plugins without
                            // an editor.
                            BassVst.BASS_VST_GetInfo(MainForm.Instance.myAudioConfig.Output._dsp1, bASS_VST_INFO);
                            if (bASS_VST_INFO.hasEditor)
                            {
                                MainForm.Instance.myAudioConfig.Output._vst1Editor = new VSTEditor();
                                MainForm.Instance.myAudioConfig.Output._vst1Editor.Text = AO.ON.bbQ(151946) + bASS_VST_INFO.effectName;
                                // The window is shown first, and VSTInit then ties it to the
                                // slot's handle and file.
                                MainForm.Instance.myAudioConfig.Output._vst1Editor.Show();
                                MainForm.Instance.myAudioConfig.Output._vst1Editor.VSTInit(MainForm.Instance.myAudioConfig.Output._dsp1, MainForm.Instance.myAudioConfig.Output._dsp1File);
                            }
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the picked program to the plugin; the call is skipped when there is no plugin or
        /// when the list has been cleared to -1.
        /// </summary>
        private void VSTProgramChanged(object sender, EventArgs e)
        {
            if (MainForm.Instance.myAudioConfig.Output._dsp1 == 0 || AfM.SelectedIndex < 0)
            {
                return;
            }
            BassVst.BASS_VST_SetProgram(MainForm.Instance.myAudioConfig.Output._dsp1, AfM.SelectedIndex);
        }

        /// <summary>
        /// Counterpart of Button_ClickSTAERER for the second slot, working on _dsp2, _dsp2File,
        /// _vst2Editor, BfZ and _dsp2Program.
        /// </summary>
        private void Button_ClickSTAERER2(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                switch (e.Button.Tag as string)
                {
                    case "connect":
                        if (MainForm.Instance.myAudioConfig.Output._dsp2 == 0)
                        {
                            using (SelectDSPPlugin spRozk = new SelectDSPPlugin())
                            {
                                if (spRozk.ShowDialog(this) == DialogResult.OK && !string.IsNullOrEmpty(spRozk.SelectedDSPPlugin))
                                {
                                    MainForm.Instance.myAudioConfig.Output._dsp2File = spRozk.SelectedDSPPlugin;
                                    if (MainForm.Instance.myAudioConfig.Output.DSP2Set(0))
                                    {
                                        MixerSettings.MyMixerSetting._dsp2Program = BassVst.BASS_VST_GetProgram(MainForm.Instance.myAudioConfig.Output._dsp2);
                                        e.Button.Kind = ButtonPredefines.Right;
                                        DisplayVST();
                                    }
                                }
                                break;
                            }
                        }
                        MainForm.Instance.myAudioConfig.Output.DSP2Remove();
                        BfZ.Properties.Items.Clear();
                        BfZ.SelectedIndex = -1;
                        BfZ.Text = AO.ON.bbQ(151962);
                        e.Button.Kind = ButtonPredefines.Close;
                        break;

                    case "show":
                        if (MainForm.Instance.myAudioConfig.Output._dsp2 != 0)
                        {
                            if (MainForm.Instance.myAudioConfig.Output._vst2Editor != null && !MainForm.Instance.myAudioConfig.Output._vst2Editor.IsDisposed)
                            {
                                MainForm.Instance.myAudioConfig.Output._vst2Editor.Close();
                                MainForm.Instance.myAudioConfig.Output._vst2Editor.Dispose();
                                MainForm.Instance.myAudioConfig.Output._vst2Editor = null;
                                break;
                            }
                            BASS_VST_INFO bASS_VST_INFO = MainForm.Instance.PlugInInfo(MainForm.Instance.myAudioConfig.Output._dsp2File);
                            BassVst.BASS_VST_GetInfo(MainForm.Instance.myAudioConfig.Output._dsp2, bASS_VST_INFO);
                            if (bASS_VST_INFO.hasEditor)
                            {
                                MainForm.Instance.myAudioConfig.Output._vst2Editor = new VSTEditor();
                                MainForm.Instance.myAudioConfig.Output._vst2Editor.Text = AO.ON.bbQ(151974) + bASS_VST_INFO.effectName;
                                MainForm.Instance.myAudioConfig.Output._vst2Editor.Show();
                                MainForm.Instance.myAudioConfig.Output._vst2Editor.VSTInit(MainForm.Instance.myAudioConfig.Output._dsp2, MainForm.Instance.myAudioConfig.Output._dsp2File);
                            }
                        }
                        break;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Second-slot counterpart of VSTProgramChanged, driven by BfZ.
        /// </summary>
        private void VSTProgramChanged2(object sender, EventArgs e)
        {
            if (MainForm.Instance.myAudioConfig.Output._dsp2 == 0 || BfZ.SelectedIndex < 0)
            {
                return;
            }
            BassVst.BASS_VST_SetProgram(MainForm.Instance.myAudioConfig.Output._dsp2, BfZ.SelectedIndex);
        }

        private void OptionDialog_HelpRequested(object sender, CancelEventArgs e)
        {
            // Passes the form's title text to HelpHelper, then sets Cancel on the event arguments.
            HelpHelper.ShowHelp(this, this.Text);
            e.Cancel = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // UH5 is disposed only on an explicit dispose, before the base form releases its own
            // resources.
            if (disposing && (UH5 != null))
            {
                UH5.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
