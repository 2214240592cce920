/*
 * Shows a borderless, centered window with the product version, a message line, an optional memory
 * readout and a hidden OK button, which callers update through SetMessageText and ShowMemory.
 * Closing fades the window out unless CanClose is false, in which case every close request is
 * cancelled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using ProppFrexx.UI;

namespace ProppFrexx
{
	public class About : XtraForm
	{
		private IContainer components;

		private LabelControl labelVersion;

		private Panel panelMain;

		private Panel panelContent;

		private LabelControl labelLink;

		/// <summary>
		/// Starts hidden and serves as both AcceptButton and CancelButton of the form; wGo returns
		/// this same button.
		/// </summary>
		internal GlassButton buttonOk;
		internal GlassButton wGo { get { return buttonOk; } }

		private LabelControl labelMemory;

		private LabelControl labelMessage;

		private LabelControl labelLogo;

		private LabelControl labelSubtitle;

		private LabelControl labelTitle;

		private MemoEdit memoInfo;
		
		public bool CanClose;
		
		public About()
		{
			this.CanClose = true;
			this.InitializeComponent();
			this.labelVersion.Text = AO.ON.bbQ(65840) + Application.ProductVersion;
		}
		
		private void About_FormClosing(object sender, FormClosingEventArgs e)
		{
			if (!this.CanClose)
			{
				e.Cancel = true;
				return;
			}
			// Ten steps of 0.1 take Opacity from 1.0 to about zero, with DoEvents repainting
			// between 10 ms sleeps, so the fade lasts roughly 100 ms; setting 0.0 afterwards
			// clears any floating-point remainder.
			for (int i = 0; i < 10; i++)
			{
				base.Opacity -= 0.1;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			base.Opacity = 0.0;
		}
		
		private void labelLink_Click(object sender, EventArgs e)
		{
			try
			{
				System.Diagnostics.Process.Start(AO.ON.bbQ(65846));
			}
			catch
			{
			}
		}
		
		public void ShowMemory()
		{
			System.Diagnostics.Process currentProcess = System.Diagnostics.Process.GetCurrentProcess();
			// Passing true forces a garbage collection before measuring, so this call can pause;
			// the label shows managed heap bytes beside process private bytes.
			long totalMemory = GC.GetTotalMemory(true);
			this.labelMemory.Text = string.Format(AO.ON.bbQ(65918), totalMemory, currentProcess.PrivateMemorySize64);
			this.labelMemory.Visible = true;
		}
		
		public void SetMessageText(string text)
		{
			this.labelMessage.Text = text;
			this.labelMessage.Refresh();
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
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(About));
			this.labelVersion = new LabelControl();
			this.panelMain = new Panel();
			this.labelMessage = new LabelControl();
			this.panelContent = new Panel();
			this.memoInfo = new MemoEdit();
			this.labelLogo = new LabelControl();
			this.labelMemory = new LabelControl();
			this.buttonOk = new GlassButton();
			this.labelSubtitle = new LabelControl();
			this.labelTitle = new LabelControl();
			this.labelLink = new LabelControl();
			this.panelMain.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.memoInfo.Properties.BeginInit();
			base.SuspendLayout();
			this.labelVersion.Location = new Point(310, 73);
			this.labelVersion.Name = AO.ON.bbQ(66030);
			this.labelVersion.Size = new Size(42, 13);
			this.labelVersion.TabIndex = 4;
			this.labelVersion.Text = AO.ON.bbQ(66072);
			this.panelMain.BackColor = Color.Transparent;
			this.panelMain.BorderStyle = BorderStyle.FixedSingle;
			this.panelMain.Controls.Add(this.labelMessage);
			this.panelMain.Controls.Add(this.panelContent);
			this.panelMain.Controls.Add(this.labelLink);
			this.panelMain.Dock = DockStyle.Fill;
			this.panelMain.Location = new Point(0, 0);
			this.panelMain.Name = AO.ON.bbQ(66092);
			this.panelMain.Size = new Size(398, 288);
			this.panelMain.TabIndex = 6;
			this.labelMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.labelMessage.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			this.labelMessage.AutoEllipsis = true;
			this.labelMessage.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			this.labelMessage.Location = new Point(3, 270);
			this.labelMessage.Name = AO.ON.bbQ(9400);
			this.labelMessage.Size = new Size(390, 13);
			this.labelMessage.TabIndex = 8;
			this.labelMessage.Text = AO.ON.bbQ(66114);
			this.panelContent.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.panelContent.BackColor = Color.Transparent;
			this.panelContent.BackgroundImageLayout = ImageLayout.Stretch;
			this.panelContent.Controls.Add(this.memoInfo);
			this.panelContent.Controls.Add(this.labelLogo);
			this.panelContent.Controls.Add(this.labelMemory);
			this.panelContent.Controls.Add(this.buttonOk);
			this.panelContent.Controls.Add(this.labelSubtitle);
			this.panelContent.Controls.Add(this.labelTitle);
			this.panelContent.Controls.Add(this.labelVersion);
			this.panelContent.Location = new Point(0, 2);
			this.panelContent.Name = AO.ON.bbQ(66274);
			this.panelContent.Size = new Size(396, 237);
			this.panelContent.TabIndex = 7;
			this.memoInfo.EditValue = componentResourceManager.GetString(AO.ON.bbQ(66296));
			this.memoInfo.Location = new Point(11, 95);
			this.memoInfo.Name = AO.ON.bbQ(66354);
			this.memoInfo.Properties.BorderStyle = BorderStyles.NoBorder;
			this.memoInfo.Properties.ReadOnly = true;
			this.memoInfo.Size = new Size(374, 99);
			this.memoInfo.TabIndex = 8;
			this.labelLogo.Appearance.Image = (Image)componentResourceManager.GetObject(AO.ON.bbQ(66392));
			this.labelLogo.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			this.labelLogo.Location = new Point(11, 9);
			this.labelLogo.Name = AO.ON.bbQ(66462);
			this.labelLogo.Size = new Size(80, 80);
			this.labelLogo.TabIndex = 7;
			this.labelMemory.Appearance.TextOptions.VAlignment = VertAlignment.Top;
			this.labelMemory.Appearance.TextOptions.WordWrap = WordWrap.Wrap;
			this.labelMemory.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			this.labelMemory.Location = new Point(11, 200);
			this.labelMemory.Name = AO.ON.bbQ(66498);
			this.labelMemory.Size = new Size(249, 32);
			this.labelMemory.TabIndex = 6;
			this.labelMemory.Text = AO.ON.bbQ(66538);
			this.labelMemory.Visible = false;
			this.buttonOk.AllowFocus = true;
			this.buttonOk.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
			this.buttonOk.DialogResult = DialogResult.OK;
			this.buttonOk.Location = new Point(310, 209);
			this.buttonOk.Name = AO.ON.bbQ(66574);
			this.buttonOk.Size = new Size(75, 23);
			this.buttonOk.TabIndex = 5;
			this.buttonOk.Text = AO.ON.bbQ(66610);
			this.buttonOk.Visible = false;
			this.labelSubtitle.Appearance.Font = new Font(AO.ON.bbQ(47890), 18f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelSubtitle.Location = new Point(97, 60);
			this.labelSubtitle.Name = AO.ON.bbQ(4936);
			this.labelSubtitle.Size = new Size(180, 29);
			this.labelSubtitle.TabIndex = 4;
			this.labelSubtitle.Text = AO.ON.bbQ(66624);
			this.labelTitle.Appearance.Font = new Font(AO.ON.bbQ(47890), 21.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.labelTitle.Location = new Point(97, 9);
			this.labelTitle.Name = AO.ON.bbQ(66658);
			this.labelTitle.Size = new Size(279, 35);
			this.labelTitle.TabIndex = 4;
			this.labelTitle.Text = AO.ON.bbQ(66694);
			this.labelLink.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.labelLink.Appearance.Font = new Font(AO.ON.bbQ(47890), 6.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.labelLink.Appearance.ForeColor = Color.MidnightBlue;
			this.labelLink.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
			this.labelLink.AutoSizeMode = LabelAutoSizeMode.Horizontal;
			this.labelLink.Cursor = Cursors.Hand;
			this.labelLink.Location = new Point(0, 241);
			this.labelLink.Name = AO.ON.bbQ(66732);
			this.labelLink.Size = new Size(396, 24);
			this.labelLink.TabIndex = 4;
			this.labelLink.Text = AO.ON.bbQ(66778);
			this.labelLink.Click += this.labelLink_Click;
			base.AcceptButton = this.buttonOk;
			base.Appearance.BackColor = Color.FromArgb(249, 249, 249);
			base.Appearance.Options.UseBackColor = true;
			base.AutoScaleDimensions = new SizeF(6f, 13f);
			base.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.buttonOk;
			base.ClientSize = new Size(398, 288);
			base.ControlBox = false;
			base.Controls.Add(this.panelMain);
			this.DoubleBuffered = true;
			base.FormBorderStyle = FormBorderStyle.None;
			base.Icon = (Icon)componentResourceManager.GetObject(AO.ON.bbQ(1750));
			base.LookAndFeel.SkinName = AO.ON.bbQ(67084);
			base.LookAndFeel.UseDefaultLookAndFeel = false;
			this.MinimumSize = new Size(398, 288);
			base.Name = AO.ON.bbQ(67098);
			base.ShowInTaskbar = false;
			base.StartPosition = FormStartPosition.CenterScreen;
			this.Text = AO.ON.bbQ(67112);
			base.FormClosing += this.About_FormClosing;
			this.panelMain.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.memoInfo.Properties.EndInit();
			base.ResumeLayout(false);
		}
	}
}
