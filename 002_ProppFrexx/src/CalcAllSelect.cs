/*
 * Dialog with four check boxes, all preset on, choosing whether to read tags and to calculate
 * ACPD, ReplayGain and BPM. The public flags also start true and take the check box states only
 * when OK is clicked, so Cancel leaves them at their earlier values.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace ProppFrexx
{
	public class CalcAllSelect : XtraForm
	{
		private IContainer components;

		public bool ReadTAGs;

		public bool CalcACPD;

		public bool CalcReplayGain;

		public bool CalcBPM;

		private SimpleButton buttonCancel;

		private SimpleButton buttonOk;

		private CheckEdit checkEditReadTags;

		private CheckEdit checkEditCalcAcpd;

		private CheckEdit checkEditCalcReplayGain;

		private CheckEdit checkEditCalcBpm;
		
		public CalcAllSelect()
		{
			this.ReadTAGs = true;
			this.CalcACPD = true;
			this.CalcReplayGain = true;
			this.CalcBPM = true;
			this.InitializeComponent();
		}

		/// <summary>
		/// The OK button's DialogResult closes the form, so callers read these flags once
		/// ShowDialog returns OK.
		/// </summary>
		private void buttonOk_Click(object sender, EventArgs e)
		{
			this.ReadTAGs = this.checkEditReadTags.Checked;
			this.CalcACPD = this.checkEditCalcAcpd.Checked;
			this.CalcReplayGain = this.checkEditCalcReplayGain.Checked;
			this.CalcBPM = this.checkEditCalcBpm.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(CalcAllSelect));
			this.buttonCancel = new SimpleButton();
			this.buttonOk = new SimpleButton();
			this.checkEditReadTags = new CheckEdit();
			this.checkEditCalcAcpd = new CheckEdit();
			this.checkEditCalcReplayGain = new CheckEdit();
			this.checkEditCalcBpm = new CheckEdit();
			this.checkEditReadTags.Properties.BeginInit();
			this.checkEditCalcAcpd.Properties.BeginInit();
			this.checkEditCalcReplayGain.Properties.BeginInit();
			this.checkEditCalcBpm.Properties.BeginInit();
			base.SuspendLayout();
			this.buttonCancel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonCancel.DialogResult = DialogResult.Cancel;
			this.buttonCancel.Location = new Point(130, 115);
			this.buttonCancel.Name = AO.ON.bbQ(1804);
			this.buttonCancel.Size = new Size(75, 23);
			this.buttonCancel.TabIndex = 5;
			this.buttonCancel.Text = AO.ON.bbQ(1844);
			this.buttonOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(49, 115);
			this.buttonOk.Name = AO.ON.bbQ(1860);
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 4;
			this.buttonOk.Text = AO.ON.bbQ(1892);
			this.buttonOk.Click += this.buttonOk_Click;
			this.checkEditReadTags.EditValue = true;
			this.checkEditReadTags.Location = new Point(12, 12);
			this.checkEditReadTags.Name = AO.ON.bbQ(67168);
			this.checkEditReadTags.Properties.AutoWidth = true;
			this.checkEditReadTags.Properties.Caption = AO.ON.bbQ(67206);
			this.checkEditReadTags.Size = new Size(81, 19);
			this.checkEditReadTags.TabIndex = 0;
			this.checkEditCalcAcpd.EditValue = true;
			this.checkEditCalcAcpd.Location = new Point(12, 36);
			this.checkEditCalcAcpd.Name = AO.ON.bbQ(67230);
			this.checkEditCalcAcpd.Properties.AutoWidth = true;
			this.checkEditCalcAcpd.Properties.Caption = AO.ON.bbQ(67268);
			this.checkEditCalcAcpd.Size = new Size(175, 19);
			this.checkEditCalcAcpd.TabIndex = 1;
			this.checkEditCalcReplayGain.EditValue = true;
			this.checkEditCalcReplayGain.Location = new Point(12, 60);
			this.checkEditCalcReplayGain.Name = AO.ON.bbQ(67332);
			this.checkEditCalcReplayGain.Properties.AutoWidth = true;
			this.checkEditCalcReplayGain.Properties.Caption = AO.ON.bbQ(67382);
			this.checkEditCalcReplayGain.Size = new Size(132, 19);
			this.checkEditCalcReplayGain.TabIndex = 2;
			this.checkEditCalcBpm.EditValue = true;
			this.checkEditCalcBpm.Location = new Point(12, 84);
			this.checkEditCalcBpm.Name = AO.ON.bbQ(67430);
			this.checkEditCalcBpm.Properties.AutoWidth = true;
			this.checkEditCalcBpm.Properties.Caption = AO.ON.bbQ(67466);
			this.checkEditCalcBpm.Size = new Size(95, 19);
			this.checkEditCalcBpm.TabIndex = 3;
			base.AcceptButton = this.buttonOk;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.buttonCancel;
			base.ClientSize = new Size(217, 150);
			base.Controls.Add(this.checkEditCalcBpm);
			base.Controls.Add(this.checkEditCalcReplayGain);
			base.Controls.Add(this.checkEditCalcAcpd);
			base.Controls.Add(this.checkEditReadTags);
			base.Controls.Add(this.buttonOk);
			base.Controls.Add(this.buttonCancel);
			base.FormBorderStyle = FormBorderStyle.FixedDialog;
			base.Icon = (Icon)componentResourceManager.GetObject(AO.ON.bbQ(1750));
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			this.MinimumSize = new Size(223, 178);
			base.Name = AO.ON.bbQ(67498);
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterParent;
			this.Text = AO.ON.bbQ(67528);
			this.checkEditReadTags.Properties.EndInit();
			this.checkEditCalcAcpd.Properties.EndInit();
			this.checkEditCalcReplayGain.Properties.EndInit();
			this.checkEditCalcBpm.Properties.EndInit();
			base.ResumeLayout(false);
		}
	}
}
