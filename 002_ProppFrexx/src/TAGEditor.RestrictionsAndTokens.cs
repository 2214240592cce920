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
		public void ReassignTrackData(bool isPFL)
		{
			if (qsc != null)
			{
				if (qsc.UseHookCuePoints)
				{
					K0k.Checked = true;
				}
				else
				{
					Y0L.Checked = true;
				}
				Wiw();
			}
			else
			{
				err.Text = string.Empty;
				p3a.Value = decimal.Zero;
				srR.Text = string.Empty;
				erp.Text = string.Empty;
				d0Q.Text = string.Empty;
				mrh.Text = string.Empty;
				SrV.Text = string.Empty;
				ArQ.Text = string.Empty;
				Vrj.Text = string.Empty;
				Y0L.Enabled = false;
				K0k.Enabled = false;
			}
		}

		public void TakeoverPFLSettings(bool closePFL, bool isPFL)
		{
			if (qsc != null)
			{
				if (qsc.UseHookCuePoints)
				{
					K0k.Checked = true;
				}
				else
				{
					Y0L.Checked = true;
				}
				Wiw();
				mJz();
				AUY(qsc, infoOnly: true);
			}
			else
			{
				err.Text = string.Empty;
				p3a.Value = decimal.Zero;
				srR.Text = string.Empty;
				erp.Text = string.Empty;
				d0Q.Text = string.Empty;
				mrh.Text = string.Empty;
				SrV.Text = string.Empty;
				ArQ.Text = string.Empty;
				Vrj.Text = string.Empty;
				Y0L.Enabled = false;
				K0k.Enabled = false;
				ArE.ClearNodes();
			}
		}

		public Un4seen.Bass.Misc.WaveForm WaveForm => null;

		private void SetRestrictionFromConfig(string config)
		{
			PFRestriction pFRestriction = PFRestriction.FromStringConfig(config);
			if (pFRestriction == null)
			{
				ClearRestriction_Click(null, System.EventArgs.Empty);
				return;
			}
			o3d.Time = System.DateTime.Today.Add(pFRestriction.TimeStart);
			h37.EditValue = System.DateTime.Today.Add(pFRestriction.TimeEnd);
			o3o.SetEditValue(pFRestriction.Days);
			b3W.SetEditValue(pFRestriction.Months);
			a3x.DateTime = pFRestriction.DateStart;
			R3G.DateTime = pFRestriction.DateEnd;
			J3H.Checked = pFRestriction.DateRepeated;
			l3J.Value = pFRestriction.NoRepeatDays;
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
			if (o3d.EditValue == null && h37.EditValue == null && o3o.EditValue == null && b3W.EditValue == null && a3x.EditValue == null && R3G.EditValue == null && u3f.EditValue == null && (int)l3J.Value == 0)
			{
				return string.Empty;
			}
			PFRDayOfWeek days = (PFRDayOfWeek)0;
			try
			{
				days = (PFRDayOfWeek)o3o.EditValue;
			}
			catch
			{
			}
			PFRMonthOfYear months = (PFRMonthOfYear)0;
			try
			{
				months = (PFRMonthOfYear)b3W.EditValue;
			}
			catch
			{
			}
			PFRestriction pFRestriction = new PFRestriction(o3d.Time.TimeOfDay, h37.Time.TimeOfDay, days, months, a3x.DateTime, R3G.DateTime, J3H.Checked);
			pFRestriction.NoRepeatDays = (int)l3J.Value;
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
			o3o.EditValue = null;
			o3o.RefreshEditValue();
			b3W.EditValue = null;
			b3W.RefreshEditValue();
			a3x.EditValue = null;
			R3G.EditValue = null;
			J3H.Checked = true;
			l3J.EditValue = 0;
			u3f.EditValue = null;
		}

		private void EditRuleSets_Click(object sender, System.EventArgs e)
		{
			if (System.Windows.Forms.Control.ModifierKeys == Keys.Alt)
			{
				SelectRuleSetFile();
				return;
			}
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
					if (File.Exists(openFileDialog.FileName))
					{
						xP.Ga.Config.ConfigFilePFRRuleSets = openFileDialog.FileName;
					}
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
			e.IsValid = true;
		}

		private void FillTokenLists()
		{
			if (xP.Ga.IoO() != null)
			{
				foreach (string item in xP.Ga.IoO())
				{
					I55.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item,
						Description = item
					});
				}
			}
			if (xP.Ga.Config.ListGenreAutoEdit)
			{
				I55.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				I55.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.joq() != null)
			{
				foreach (string item2 in xP.Ga.joq())
				{
					gcE.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item2,
						Description = item2
					});
				}
			}
			if (xP.Ga.Config.ListGroupingAutoEdit)
			{
				gcE.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				gcE.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.tov() != null)
			{
				foreach (string item3 in xP.Ga.tov())
				{
					Bce.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item3,
						Description = item3
					});
				}
			}
			if (xP.Ga.Config.ListMoodAutoEdit)
			{
				Bce.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				Bce.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.cow() != null)
			{
				foreach (string item4 in xP.Ga.cow())
				{
					k38.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item4,
						Description = item4
					});
				}
			}
			if (xP.Ga.Config.ListStyleAutoEdit)
			{
				k38.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				k38.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.Job() != null)
			{
				foreach (string item5 in xP.Ga.Job())
				{
					F3S.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item5,
						Description = item5
					});
				}
			}
			if (xP.Ga.Config.ListEnergyAutoEdit)
			{
				F3S.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				F3S.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.pu7() != null)
			{
				foreach (string item6 in xP.Ga.pu7())
				{
					t3O.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item6,
						Description = item6
					});
				}
			}
			if (xP.Ga.Config.ListGenderAutoEdit)
			{
				t3O.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				t3O.Properties.ShowRemoveTokenButtons = true;
			}
			if (xP.Ga.PuI() != null)
			{
				foreach (string item7 in xP.Ga.PuI())
				{
					T3L.Properties.Tokens.Add(new TokenEditToken
					{
						Value = item7,
						Description = item7
					});
				}
			}
			if (xP.Ga.Config.ListCountryAutoEdit)
			{
				T3L.Properties.TokenPopulateMode = TokenEditTokenPopupateMode.Default;
				T3L.Properties.ShowRemoveTokenButtons = true;
			}
		}

		private void SaveTokenLists()
		{
			if (xP.Ga.Config.ListGenreAutoEdit)
			{
				xP.Ga.toN(I55.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.NDq();
			}
			if (xP.Ga.Config.ListGroupingAutoEdit)
			{
				xP.Ga.moY(gcE.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.kDP();
			}
			if (xP.Ga.Config.ListMoodAutoEdit)
			{
				xP.Ga.MoM(Bce.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.hDM();
			}
			if (xP.Ga.Config.ListStyleAutoEdit)
			{
				xP.Ga.Po1(k38.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.bDw();
			}
			if (xP.Ga.Config.ListEnergyAutoEdit)
			{
				xP.Ga.Moz(F3S.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.rD9();
			}
			if (xP.Ga.Config.ListGenderAutoEdit)
			{
				xP.Ga.Hud(t3O.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.BoI();
			}
			if (xP.Ga.Config.ListCountryAutoEdit)
			{
				xP.Ga.KuT(T3L.Properties.Tokens.Select((TokenEditToken token) => token.Value.ToString()).ToArray());
				xP.Ga.bDz();
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				u5t.AllowDrop = false;
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
