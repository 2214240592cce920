/*
 * Filter and list editing for the player: it turns the restriction controls into a config string,
 * clears them, loads rule sets into a token editor, and syncs five token editors with line lists
 * kept by AppRuntime. Rule sets enter through LoadRuleSetConfig, which either loads the configured
 * file or asks the user for one. Both routes end in PFRestriction.LoadRuleSetList followed by
 * ReloadRuleSetTokens, which rebuilds the editor's tokens from PFRestriction.tUX.
 * PopulateTokenLists and SaveTokenLists use the same per-list auto-edit flags, so only lists that
 * could be edited are written back.
 */
namespace ProppFrexx
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Repository;
    using DevExpress.XtraTreeList.Nodes;
    using Audio.Runtime;

    partial class PFLPlayer
    {
        /// <summary>
        /// Returns an empty string when nothing is set; otherwise it builds a PFRestriction from
        /// the controls and returns its ToStringConfig text.
        /// </summary>
        private string BuildRestrictionConfig()
        {
            // DateRepeatCheck is not part of this test, so a filter where only that box changed
            // still counts as empty.
            if (StartTime.EditValue == null &&
                EndTime.EditValue == null &&
                DaysEdit.EditValue == null &&
                MonthsEdit.EditValue == null &&
                DateStartEdit.EditValue == null &&
                DateEndEdit.EditValue == null &&
                RuleSetTokens.EditValue == null &&
                (int)NoRepeatDays.Value == 0)
            {
                return string.Empty;
            }

            // Unboxing a null EditValue to the enum throws, as does a boxed value of another type;
            // the catch then keeps the default, so unset days or months do not abort the build.
            PFRDayOfWeek dow = default(PFRDayOfWeek);
            try { dow = (PFRDayOfWeek)this.DaysEdit.EditValue; } catch { }
            PFRMonthOfYear moy = default(PFRMonthOfYear);
            try { moy = (PFRMonthOfYear)this.MonthsEdit.EditValue; } catch { }

            PFRestriction tmp = new PFRestriction(
                StartTime.Time.TimeOfDay,
                EndTime.Time.TimeOfDay,
                dow,
                moy,
                DateStartEdit.DateTime,
                DateEndEdit.DateTime,
                DateRepeatCheck.Checked
                );
            // The spin value is truncated to int here and in the emptiness test above, so a value
            // such as 0.5 counts as zero.
            tmp.NoRepeatDays = (int)NoRepeatDays.Value;
            // The list is cleared before filling so it holds only the editor's current tokens;
            // each token's Description, not its Value, is stored as the rule-set name.
            if (RuleSetTokens.EditValue != null)
            {
                tmp.RuleSets.Clear();
                foreach (TokenEditToken rset in RuleSetTokens.GetTokenList())
                {
                    tmp.RuleSets.Add(rset.Description);
                }
            }
            return tmp.ToStringConfig();
        }

        /// <summary>
        /// Puts back the blank state that BuildRestrictionConfig checks for, but leaves
        /// DateRepeatCheck set to true rather than cleared.
        /// </summary>
        private void ResetFilters(object sender, EventArgs e)
        {
            this.StartTime.EditValue = null;
            this.EndTime.EditValue = null;
            this.DaysEdit.EditValue = null;
            // The checked-list editors are refreshed right after their value is nulled, so their
            // display matches the cleared value.
            this.DaysEdit.RefreshEditValue();
            this.MonthsEdit.EditValue = null;
            this.MonthsEdit.RefreshEditValue();
            this.DateStartEdit.EditValue = null;
            this.DateEndEdit.EditValue = null;
            this.DateRepeatCheck.Checked = true;
            this.NoRepeatDays.EditValue = 0;
            this.RuleSetTokens.EditValue = null;
        }

        private void EditRuleSets(object sender, EventArgs e)
        {
            // Tokens are reloaded after the modal editor closes, whatever its dialog result, and
            // before the editor is disposed.
            using (RuleSetEditor editor = new RuleSetEditor())
            {
                editor.ShowDialog(this);
                ReloadRuleSetTokens();
            }
        }

        /// <summary>
        /// Rebuilds the rule-set tokens from the keys of PFRestriction.tUX, inside
        /// BeginUpdate/EndUpdate so the editor updates once at the end.
        /// </summary>
        private void ReloadRuleSetTokens()
        {
            RuleSetTokens.Properties.BeginUpdate();
            // Clearing first removes names of rule sets that no longer exist.
            this.RuleSetTokens.Properties.Tokens.Clear();
            foreach (KeyValuePair<string, PFRRuleSet> liste in PFRestriction.tUX)
            {
                // A key that AddToken rejects is skipped, so one bad name does not stop the rest
                // from loading.
                try
                {
                    this.RuleSetTokens.Properties.Tokens.AddToken(liste.Key);
                }
                catch { }
            }
            RuleSetTokens.Properties.EndUpdate();
        }

        /// <summary>
        /// An empty path sends the user to the file prompt; a set path is loaded directly, and any
        /// exception from LoadRuleSetList goes to the caller, since only the prompt route catches
        /// it.
        /// </summary>
        private void LoadRuleSetConfig()
        {
            if (string.IsNullOrEmpty(AppRuntime.Config.ConfigFilePFRRuleSets))
            {
                PromptForRuleSetFile();
            }
            else
            {
                PFRestriction.LoadRuleSetList(AppRuntime.Config.ConfigFilePFRRuleSets);
                ReloadRuleSetTokens();
            }
        }

        /// <summary>
        /// Asks the user for a rule-set file, starting from a default path under the per-user
        /// application data folder that includes INTERNALVERSION.ToString(2), and loads whatever
        /// path the config holds afterwards.
        /// </summary>
        private void PromptForRuleSetFile()
        {
            string file = Path.GetFullPath(Path.Combine(Application.UserAppDataPath, Localization.StringTable.J2s(75294) + INTERNALVERSION.ToString(2)));
            file = Path.Combine(file, Localization.StringTable.J2s(75344));
            
            // The information box is shown before the file dialog opens, so the user reads it
            // first.
            XtraMessageBox.Show(
                this,
                Localization.StringTable.J2s(75398),
                Localization.StringTable.J2s(75690),
                MessageBoxButtons.OK,
                MessageBoxIcon.Information
                );
            using (OpenFileDialog sfd = new OpenFileDialog())
            {
                sfd.DefaultExt = Localization.StringTable.J2s(75738);
                sfd.Filter = Localization.StringTable.J2s(75760);
                sfd.AddExtension = true;
                sfd.DereferenceLinks = true;
                sfd.Multiselect = false;
                sfd.SupportMultiDottedExtensions = true;
                sfd.Title = Localization.StringTable.J2s(75820);
                // The default path is put into the dialog in advance, so pressing OK without
                // browsing picks that file.
                sfd.FileName = file;
                if (DialogResult.OK == sfd.ShowDialog(this) && !string.IsNullOrEmpty(sfd.FileName))
                {
                    // The path is only stored if the file exists; otherwise the load below uses
                    // the path the config held before.
                    if (File.Exists(sfd.FileName))
                    {
                        AppRuntime.Config.ConfigFilePFRRuleSets = sfd.FileName;
                    }
                    // A load failure is shown with its exception text added, so the editor stays
                    // open and the token list keeps its old contents.
                    try
                    {
                        PFRestriction.LoadRuleSetList(AppRuntime.Config.ConfigFilePFRRuleSets);
                        this.ReloadRuleSetTokens();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(
                            this,
                            Localization.StringTable.J2s(75920) + ex.Message,
                            Localization.StringTable.J2s(76038),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Accepts every token, so any text typed into a token editor is kept.
        /// </summary>
        private void OnValidateToken(object sender, TokenEditValidateTokenEventArgs e)
        {
            e.IsValid = true;
        }

        /// <summary>
        /// Fills each of five token editors from its own AppRuntime line source (Genre from setting
        /// lines, Grouping from history, Mood from favorites, Style from blocked, Energy from
        /// recent), using the same string as the token's Value and Description.
        /// </summary>
        private void PopulateTokenLists()
        {
            // A null source leaves that editor's current tokens as they are instead of emptying
            // them.
            if (AppRuntime.GetSettingLines() != null)
            {
                this.GenreTokens.Properties.Tokens.Clear();
                foreach (string tmp in AppRuntime.GetSettingLines())
                {
                    this.GenreTokens.Properties.Tokens.Add(
                        new TokenEditToken() { Value = tmp, Description = tmp });
                }
            }
            // With auto-edit on, new entries join the token collection and tokens get remove
            // buttons; with it off, these properties keep their current settings.
            if (AppRuntime.Config.ListGenreAutoEdit)
            {
                this.GenreTokens.Properties.TokenPopulateMode = DevExpress.XtraEditors.TokenEditTokenPopupateMode.AddToTokenCollection;
                this.GenreTokens.Properties.ShowRemoveTokenButtons = true;
            }

            if (AppRuntime.GetHistoryLines() != null)
            {
                this.GroupingTokens.Properties.Tokens.Clear();
                foreach (string tmp in AppRuntime.GetHistoryLines())
                {
                    this.GroupingTokens.Properties.Tokens.Add(
                        new TokenEditToken() { Value = tmp, Description = tmp });
                }
            }
            if (AppRuntime.Config.ListGroupingAutoEdit)
            {
                this.GroupingTokens.Properties.TokenPopulateMode = DevExpress.XtraEditors.TokenEditTokenPopupateMode.AddToTokenCollection;
                this.GroupingTokens.Properties.ShowRemoveTokenButtons = true;
            }

            if (AppRuntime.GetFavoriteLines() != null)
            {
                this.MoodTokens.Properties.Tokens.Clear();
                foreach (string tmp in AppRuntime.GetFavoriteLines())
                {
                    this.MoodTokens.Properties.Tokens.Add(
                        new TokenEditToken() { Value = tmp, Description = tmp });
                }
            }
            if (AppRuntime.Config.ListMoodAutoEdit)
            {
                this.MoodTokens.Properties.TokenPopulateMode = DevExpress.XtraEditors.TokenEditTokenPopupateMode.AddToTokenCollection;
                this.MoodTokens.Properties.ShowRemoveTokenButtons = true;
            }

            if (AppRuntime.GetBlockedLines() != null)
            {
                this.StyleTokens.Properties.Tokens.Clear();
                foreach (string tmp in AppRuntime.GetBlockedLines())
                {
                    this.StyleTokens.Properties.Tokens.Add(
                        new TokenEditToken() { Value = tmp, Description = tmp });
                }
            }
            if (AppRuntime.Config.ListStyleAutoEdit)
            {
                this.StyleTokens.Properties.TokenPopulateMode = DevExpress.XtraEditors.TokenEditTokenPopupateMode.AddToTokenCollection;
                this.StyleTokens.Properties.ShowRemoveTokenButtons = true;
            }

            if (AppRuntime.GetRecentLines() != null)
            {
                this.EnergyTokens.Properties.Tokens.Clear();
                foreach (string tmp in AppRuntime.GetRecentLines())
                {
                    this.EnergyTokens.Properties.Tokens.Add(
                        new TokenEditToken() { Value = tmp, Description = tmp });
                }
            }
            if (AppRuntime.Config.ListEnergyAutoEdit)
            {
                this.EnergyTokens.Properties.TokenPopulateMode = DevExpress.XtraEditors.TokenEditTokenPopupateMode.AddToTokenCollection;
                this.EnergyTokens.Properties.ShowRemoveTokenButtons = true;
            }
        }

        /// <summary>
        /// Writes each editor's token Values back to its line store and saves that store, only for
        /// lists whose auto-edit flag is set; the editor-to-store pairs are the same as in
        /// PopulateTokenLists.
        /// </summary>
        private void SaveTokenLists()
        {
            if (AppRuntime.Config.ListGenreAutoEdit)
            {
                AppRuntime.SetSettingLines(GenreTokens.Properties.Tokens.Select(a => a.Value.ToString()).ToArray());
                AppRuntime.SaveSettings();
            }
            if (AppRuntime.Config.ListGroupingAutoEdit)
            {
                AppRuntime.SetHistoryLines(GroupingTokens.Properties.Tokens.Select(a => a.Value.ToString()).ToArray());
                AppRuntime.SaveHistory();
            }
            if (AppRuntime.Config.ListMoodAutoEdit)
            {
                AppRuntime.SetFavoriteLines(MoodTokens.Properties.Tokens.Select(a => a.Value.ToString()).ToArray());
                AppRuntime.SaveFavorites();
            }
            if (AppRuntime.Config.ListStyleAutoEdit)
            {
                AppRuntime.SetBlockedLines(StyleTokens.Properties.Tokens.Select(a => a.Value.ToString()).ToArray());
                AppRuntime.SaveBlocked();
            }
            if (AppRuntime.Config.ListEnergyAutoEdit)
            {
                AppRuntime.SetRecentLines(EnergyTokens.Properties.Tokens.Select(a => a.Value.ToString()).ToArray());
                AppRuntime.SaveRecent();
            }
        }

        /// <summary>
        /// Stops playback, frees resources and bitmaps, then disposes the designer components and
        /// the base control, and finally disposes the two popups.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Any exception while stopping or freeing resources is swallowed, so the
                // components and the base class are still disposed.
                try
                {
                    this.PFLStop();
                    this.ReleaseResources();
                    if (PreviewBitmap != null)
                    {
                        PreviewBitmap.Dispose();
                    }
                    // Each bitmap field is set to null after it is disposed, so a second Dispose
                    // call does not dispose it again.
                    PreviewBitmap = null;
                    if (IconBitmap != null)
                    {
                        IconBitmap.Dispose();
                    }
                    IconBitmap = null;
                    if (ThumbnailBitmap != null)
                    {
                        ThumbnailBitmap.Dispose();
                    }
                    ThumbnailBitmap = null;
                }
                catch { }
                this.PicturePreview.AllowDrop = false;
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
            // The popups are disposed whatever the disposing flag is, and the IsDisposed check
            // stops a popup from being disposed twice when Dispose runs more than once.
            if (PreviewPopup != null && !this.PreviewPopup.IsDisposed)
            {
                this.PreviewPopup.Dispose();
            }
            if (FilterPopup != null && !this.FilterPopup.IsDisposed)
            {
                this.FilterPopup.Dispose();
            }
        }
    }
}
