using DevExpress.XtraEditors;
using DevExpress.XtraTreeList;
using ProppFrexx.UI;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Un4seen.Bass.Misc;

#pragma warning disable 1591

namespace ProppFrexx
{
	public partial class TAGEditor : XtraForm, IPFLEnabled
	{
		/// <summary>
		/// With an entry, the cue mode follows UseHookCuePoints and the cues are shown for it.
		/// Without one, every cue field is emptied and both mode boxes are disabled.
		/// </summary>
		public void ReassignTrackData(bool isPFL)
		{
			if (qsc != null)
			{
				if (qsc.UseHookCuePoints)
				{
					cbLHk.Checked = true;
				}
				else
				{
					cbLegacy.Checked = true;
				}
				// Runs after the mode box is set, so ChangeCue sees the chosen mode.
				Wiw();
			}
			else
			{
				txtCueIn.Text = string.Empty;
				nudCIO.Value = decimal.Zero;
				txtLevel.Text = string.Empty;
				txtRamp1.Text = string.Empty;
				txtRamp2.Text = string.Empty;
				txtOutro.Text = string.Empty;
				txtFadeOut.Text = string.Empty;
				txtNext.Text = string.Empty;
				txtCueOut.Text = string.Empty;
				cbLegacy.Enabled = false;
				cbLHk.Enabled = false;
			}
		}

		/// <summary>
		/// Same as ReassignTrackData, plus the native ID3 fields and the track info. Without an
		/// entry the event tree is cleared too.
		/// </summary>
		public void TakeoverPFLSettings(bool closePFL, bool isPFL)
		{
			if (qsc != null)
			{
				if (qsc.UseHookCuePoints)
				{
					cbLHk.Checked = true;
				}
				else
				{
					cbLegacy.Checked = true;
				}
				Wiw();
				mJz();
				AUY(qsc, infoOnly: true);
			}
			else
			{
				txtCueIn.Text = string.Empty;
				nudCIO.Value = decimal.Zero;
				txtLevel.Text = string.Empty;
				txtRamp1.Text = string.Empty;
				txtRamp2.Text = string.Empty;
				txtOutro.Text = string.Empty;
				txtFadeOut.Text = string.Empty;
				txtNext.Text = string.Empty;
				txtCueOut.Text = string.Empty;
				cbLegacy.Enabled = false;
				cbLHk.Enabled = false;
				ArE.ClearNodes();
			}
		}

		public Un4seen.Bass.Misc.WaveForm WaveForm => null;

		private void SetRestrictionFromConfig(string config)
		{
			// A config that doesn't parse clears every field rather than leaving the previous
			// track's restriction in place.
			PFRestriction pFRestriction = PFRestriction.FromStringConfig(config);
			if (pFRestriction == null)
			{
				ClearRestriction_Click(null, System.EventArgs.Empty);
				return;
			}
			// The time editors hold DateTime values, so the times are hung on today's date;
			// GetRestrictionConfig reads back only TimeOfDay.
			o3d.Time = System.DateTime.Today.Add(pFRestriction.TimeStart);
			h37.EditValue = System.DateTime.Today.Add(pFRestriction.TimeEnd);
			checkedComboBoxEdit1.SetEditValue(pFRestriction.Days);
			checkedComboBoxEdit2.SetEditValue(pFRestriction.Months);
			a3x.DateTime = pFRestriction.DateStart;
			R3G.DateTime = pFRestriction.DateEnd;
			J3H.Checked = pFRestriction.DateRepeated;
			l3J.Value = pFRestriction.NoRepeatDays;
			// If the assignment throws, the rule sets are loaded once and it is tried again; a
			// second failure leaves the field as it was.
			try
			{
				u3f.EditValue = string.Join(AO.ON.bbQ(11750), pFRestriction.RuleSets);
			}
			catch
			{
				LoadRuleSets();
				try
				{
					u3f.EditValue = string.Join(AO.ON.bbQ(11750), pFRestriction.RuleSets);
				}
				catch
				{
				}
			}
		}

		private string GetRestrictionConfig()
		{
			// All fields unset and NoRepeatDays 0 means no restriction, stored as the empty
			// string.
			if (o3d.EditValue == null && h37.EditValue == null && checkedComboBoxEdit1.EditValue == null && checkedComboBoxEdit2.EditValue == null && a3x.EditValue == null && R3G.EditValue == null && u3f.EditValue == null && (int)l3J.Value == 0)
			{
				return string.Empty;
			}
			// An unset selection cannot be cast (null), so the days fall back to 0 rather than
			// failing the save.
			PFRDayOfWeek days = (PFRDayOfWeek)0;
			try
			{
				days = (PFRDayOfWeek)checkedComboBoxEdit1.EditValue;
			}
			catch
			{
			}
			PFRMonthOfYear months = (PFRMonthOfYear)0;
			try
			{
				months = (PFRMonthOfYear)checkedComboBoxEdit2.EditValue;
			}
			catch
			{
			}
			PFRestriction pFRestriction = new PFRestriction(o3d.Time.TimeOfDay, h37.Time.TimeOfDay, days, months, a3x.DateTime, R3G.DateTime, J3H.Checked);
			pFRestriction.NoRepeatDays = (int)l3J.Value;
			// With tokens present, RuleSets is replaced by their descriptions. With none, RuleSets
			// keeps what it already holds.
			if (u3f.EditValue != null)
			{
				pFRestriction.RuleSets.Clear();
				foreach (TokenEditToken token in u3f.GetTokenList())
				{
					pFRestriction.RuleSets.Add(token.Description);
				}
			}
			return pFRestriction.ToStringConfig();
		}

		private void ClearRestriction_Click(object sender, System.EventArgs e)
		{
			o3d.EditValue = null;
			h37.EditValue = null;
			checkedComboBoxEdit1.EditValue = null;
			checkedComboBoxEdit1.RefreshEditValue();
			checkedComboBoxEdit2.EditValue = null;
			checkedComboBoxEdit2.RefreshEditValue();
			a3x.EditValue = null;
			R3G.EditValue = null;
			J3H.Checked = true;
			// l3J goes back to 0 so that GetRestrictionConfig can again return the empty config.
			l3J.EditValue = 0;
			u3f.EditValue = null;
		}

		private void EditRuleSets_Click(object sender, System.EventArgs e)
		{
			// Alt held alone picks another rule set file instead of opening the editor.
			if (System.Windows.Forms.Control.ModifierKeys == Keys.Alt)
			{
				SelectRuleSetFile();
				return;
			}
			// Rule sets are reloaded before the editor opens, and the tokens are refilled after it
			// closes, so edits made there show at once.
			LoadRuleSets();
			using (RuleSetEditor ruleSetEditor = new RuleSetEditor())
			{
				ruleSetEditor.ShowDialog(this);
				FillRuleSetTokens();
			}
		}

		private void FillRuleSetTokens()
		{
			u3f.Properties.BeginUpdate();
			u3f.Properties.Tokens.Clear();
			// A failing key is skipped without stopping the rest, and EndUpdate is still reached.
			foreach (System.Collections.Generic.KeyValuePair<string, PFRRuleSet> item in PFRestriction.G7c)
			{
				try
				{
					u3f.Properties.Tokens.AddToken(item.Key);
				}
				catch
				{
				}
			}
			u3f.Properties.EndUpdate();
		}

		private void LoadRuleSets()
		{
			// With no file configured the user is asked for one. SelectRuleSetFile loads and fills
			// by itself, so this returns.
			if (string.IsNullOrEmpty(xP.Ga.Config.ConfigFilePFRRuleSets))
			{
				SelectRuleSetFile();
				return;
			}
			PFRestriction.LoadRuleSetList(xP.Ga.Config.ConfigFilePFRRuleSets);
			FillRuleSetTokens();
		}

		private void SelectRuleSetFile()
		{
			// Suggested path: user app data, a subfolder with backslashes turned into the platform
			// separator, and the version in two parts.
			string path = Path.GetFullPath(Path.Combine(System.Windows.Forms.Application.UserAppDataPath, AO.ON.bbQ(192348).Replace('\\', Path.DirectorySeparatorChar) + ProppFrexx_Tagger.INTERNALVERSION.ToString(2)));
			path = Path.Combine(path, AO.ON.bbQ(192398));
			XtraMessageBox.Show(this, AO.ON.bbQ(192452), AO.ON.bbQ(192744), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
			using (OpenFileDialog openFileDialog = new OpenFileDialog())
			{
				openFileDialog.DefaultExt = AO.ON.bbQ(192792);
				openFileDialog.Filter = AO.ON.bbQ(192814);
				openFileDialog.AddExtension = true;
				openFileDialog.DereferenceLinks = true;
				openFileDialog.Multiselect = false;
				openFileDialog.SupportMultiDottedExtensions = true;
				openFileDialog.Title = AO.ON.bbQ(192874);
				openFileDialog.FileName = path;
				if (DialogResult.OK == openFileDialog.ShowDialog(this) && !string.IsNullOrEmpty(openFileDialog.FileName))
				{
					// A chosen file that doesn't exist does not replace the configured path; the
					// load below then runs with the old one.
					if (File.Exists(openFileDialog.FileName))
					{
						xP.Ga.Config.ConfigFilePFRRuleSets = openFileDialog.FileName;
					}
					// Load errors are shown with their message instead of being thrown.
					try
					{
						PFRestriction.LoadRuleSetList(xP.Ga.Config.ConfigFilePFRRuleSets);
						FillRuleSetTokens();
					}
					catch (System.Exception ex)
					{
						XtraMessageBox.Show(this, AO.ON.bbQ(192974) + ex.Message, AO.ON.bbQ(193092), MessageBoxButtons.OK, MessageBoxIcon.Hand);
					}
				}
			}
		}

		private void TokenEdit_ValidateToken(object sender, TokenEditValidateTokenEventArgs e)
		{
			// Every typed token is accepted, so values outside the lists can be entered.
			e.IsValid = true;
		}

		private void FillTokenLists()
		{
			// Each getter is called twice, once for the test and once for the loop. A null list
			// leaves that editor as it is; tokens are appended to what it already holds.
			if (xP.Ga.IoO() != null)
			{
				foreach (string item in xP.Ga.IoO())
				{
					txtGenre.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item,
						Description = item
					});
				}
			}
			// Auto-edit allows adding and removing tokens. SaveTokenLists writes back only the
			// lists that have this switch on.
			if (xP.Ga.Config.ListGenreAutoEdit)
			{
				txtGenre.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				txtGenre.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.joq() != null)
			{
				foreach (string item2 in xP.Ga.joq())
				{
					txtGrouping.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item2,
						Description = item2
					});
				}
			}
			if (xP.Ga.Config.ListGroupingAutoEdit)
			{
				txtGrouping.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				txtGrouping.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.tov() != null)
			{
				foreach (string item3 in xP.Ga.tov())
				{
					txtMood.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item3,
						Description = item3
					});
				}
			}
			if (xP.Ga.Config.ListMoodAutoEdit)
			{
				txtMood.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				txtMood.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.cow() != null)
			{
				foreach (string item4 in xP.Ga.cow())
				{
					txtStyle.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item4,
						Description = item4
					});
				}
			}
			if (xP.Ga.Config.ListStyleAutoEdit)
			{
				txtStyle.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				txtStyle.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.Job() != null)
			{
				foreach (string item5 in xP.Ga.Job())
				{
					txtEnergy.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item5,
						Description = item5
					});
				}
			}
			if (xP.Ga.Config.ListEnergyAutoEdit)
			{
				txtEnergy.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				txtEnergy.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.pu7() != null)
			{
				foreach (string item6 in xP.Ga.pu7())
				{
					txtGender.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item6,
						Description = item6
					});
				}
			}
			if (xP.Ga.Config.ListGenderAutoEdit)
			{
				txtGender.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				txtGender.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.PuI() != null)
			{
				foreach (string item7 in xP.Ga.PuI())
				{
					txtCountry.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item7,
						Description = item7
					});
				}
			}
			if (xP.Ga.Config.ListCountryAutoEdit)
			{
				txtCountry.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				txtCountry.Properties.ShowRemoveTokenButtons = true;
			}
		}

		private void SaveTokenLists()
		{
			if (xP.Ga.Config.ListGenreAutoEdit)
			{
				// The token values become the stored list, then the paired call runs after it.
				xP.Ga.toN(txtGenre.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.NDq();
			}
			if (xP.Ga.Config.ListGroupingAutoEdit)
			{
				xP.Ga.moY(txtGrouping.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.kDP();
			}
			if (xP.Ga.Config.ListMoodAutoEdit)
			{
				xP.Ga.MoM(txtMood.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.hDM();
			}
			if (xP.Ga.Config.ListStyleAutoEdit)
			{
				xP.Ga.Po1(txtStyle.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.bDw();
			}
			if (xP.Ga.Config.ListEnergyAutoEdit)
			{
				xP.Ga.Moz(txtEnergy.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.rD9();
			}
			if (xP.Ga.Config.ListGenderAutoEdit)
			{
				xP.Ga.Hud(txtGender.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.BoI();
			}
			if (xP.Ga.Config.ListCountryAutoEdit)
			{
				xP.Ga.KuT(txtCountry.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.bDz();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				pic_Cover.AllowDrop = false;
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
