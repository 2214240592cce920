namespace ProppFrexx
{
    using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors;

    public class MixingConfig
    {
        internal Profile _config;
        internal Profile Storage { get { return _config; } }

        private MediaEntryType _src;

        #region ctor
        ACPDMixingOption _mixing_ACPDOptions;
        double _mixing_AutoCueInDB = -27;
        double _mixing_AutoCueOutDB = -36;
        double _mixing_AutoNextDB = -20;
        bool _mixing_AutoNextPriority;
        int _mixing_AutoFadeOutLengthMin = 2500;
        int _mixing_AutoFadeOutLengthMax = 6000;
        int _mixing_AutoFadeInLengthMin = 10;
        int _mixing_AutoFadeInLengthMax = 50;
        int _mixing_AutoMixDelayTime = 1500;
        int _mixing_ManualFadeInLength = 1000;
        int _mixing_ManualFadeOutLength = 5000;
        int _mixing_ManualMixDelayTime = 1500;
        int _mixing_HookFadeInLength;
        int _mixing_HookFadeOutLength = 200;
        int _mixing_HookMixTime = 800;
        string _mixing_HookOpener = string.Empty;
        string _mixing_HookSeperator = string.Empty;
        string _mixing_HookCloser = string.Empty;
        int _mixing_NoFadingTrackLength = 2;
        int _mixing_MaxPlayLength = 0;
        TrackInsertTransition _mixing_TrackInsertTransition;
        int _mixing_TrackInsertTransitionMaxLength = 90;

        public MixingConfig(Profile config, MediaEntryType entryType)
        {
            _config = config;
            _src = entryType;

            _mixing_ACPDOptions = (ACPDMixingOption)_config.GetValue(_src.ToString(), "MIXING_ACPDOptions", (int)_mixing_ACPDOptions);
            _mixing_AutoCueInDB = _config.GetValue(_src.ToString(), "MIXING_AutoCueInDB", Frexx.Default.MIXING_AutoCueInDB);
            _mixing_AutoNextDB = _config.GetValue(_src.ToString(), "MIXING_AutoNextDB", Frexx.Default.MIXING_AutoNextDB);
            _mixing_AutoNextPriority = _config.GetValue(_src.ToString(), "MIXING_AutoNextPriority", Frexx.Default.MIXING_AutoNextPriority);
            _mixing_AutoCueOutDB = _config.GetValue(_src.ToString(), "MIXING_AutoCueOutDB", Frexx.Default.MIXING_AutoCueOutDB);
            _mixing_AutoFadeInLengthMin = _config.GetValue(_src.ToString(), "MIXING_AutoFadeInLengthMin", Frexx.Default.MIXING_AutoFadeInLengthMin);
            _mixing_AutoFadeInLengthMax = _config.GetValue(_src.ToString(), "MIXING_AutoFadeInLengthMax", Frexx.Default.MIXING_AutoFadeInLengthMax);
            _mixing_AutoFadeOutLengthMin = _config.GetValue(_src.ToString(), "MIXING_AutoFadeOutLengthMin", Frexx.Default.MIXING_AutoFadeOutLengthMin);
            _mixing_AutoFadeOutLengthMax = _config.GetValue(_src.ToString(), "MIXING_AutoFadeOutLengthMax", Frexx.Default.MIXING_AutoFadeOutLengthMax);
            _mixing_AutoMixDelayTime = _config.GetValue(_src.ToString(), "MIXING_AutoMixDelayTime", Frexx.Default.MIXING_AutoMixDelayTime);
            _mixing_ManualFadeInLength = _config.GetValue(_src.ToString(), "MIXING_ManualFadeInLength", Frexx.Default.MIXING_ManualFadeInLength);
            _mixing_ManualFadeOutLength = _config.GetValue(_src.ToString(), "MIXING_ManualFadeOutLength", Frexx.Default.MIXING_ManualFadeOutLength);
            _mixing_ManualMixDelayTime = _config.GetValue(_src.ToString(), "MIXING_ManualMixDelayTime", Frexx.Default.MIXING_ManualMixDelayTime);
            _mixing_HookFadeInLength = _config.GetValue(_src.ToString(), "MIXING_HookFadeInLength", Frexx.Default.MIXING_HookFadeInLength);
            _mixing_HookFadeOutLength = _config.GetValue(_src.ToString(), "MIXING_HookFadeOutLength", Frexx.Default.MIXING_HookFadeOutLength);
            _mixing_HookMixTime = _config.GetValue(_src.ToString(), "MIXING_HookMixTime", Frexx.Default.MIXING_HookMixTime);
            _mixing_HookOpener = _config.GetValue(_src.ToString(), "MIXING_HookOpener", Frexx.Default.MIXING_HookOpener);
            _mixing_HookSeperator = _config.GetValue(_src.ToString(), "MIXING_HookSeperator", Frexx.Default.MIXING_HookSeperator);
            _mixing_HookCloser = _config.GetValue(_src.ToString(), "MIXING_HookCloser", Frexx.Default.MIXING_HookCloser);
            if (entryType == MediaEntryType.Music || entryType == MediaEntryType.Music2 || entryType == MediaEntryType.NewMusic)
            {
                _mixing_NoFadingTrackLength = _config.GetValue(_src.ToString(), "MIXING_NoFadingTrackLength", (int)Frexx.Default.MIXING_NoFadingTrackLength);
            }
            else
            {
                _mixing_NoFadingTrackLength = _config.GetValue(_src.ToString(), "MIXING_NoFadingTrackLength", _mixing_NoFadingTrackLength);
            }
            _mixing_LimitSegue = _config.GetValue(_src.ToString(), "MIXING_LimitSegue", _mixing_LimitSegue);
            _mixing_LimitSegueDB = _config.GetValue(_src.ToString(), "MIXING_LimitSegueDB", _mixing_LimitSegueDB);
            _mixing_LimitSegueToRamp1 = _config.GetValue(_src.ToString(), "MIXING_LimitSegueToRamp1", _mixing_LimitSegueToRamp1);
            _mixing_LimitSegueLengthMin = _config.GetValue(_src.ToString(), "MIXING_LimitSegueLengthMin", _mixing_LimitSegueLengthMin);
            _mixing_LimitSegueLengthMax = _config.GetValue(_src.ToString(), "MIXING_LimitSegueLengthMax", _mixing_LimitSegueLengthMax);
            _mixing_LimitForceAdjust = _config.GetValue(_src.ToString(), "MIXING_LimitForceAdjust", _mixing_LimitForceAdjust);
            _mixing_MixIn = (MixInOption)_config.GetValue(_src.ToString(), "MIXING_MixIn", (int)_mixing_MixIn);
            _mixing_MaxPlayLength = _config.GetValue(_src.ToString(), "MIXING_MaxPlayLength", _mixing_MaxPlayLength);
            _mixing_TrackInsertTransition = (TrackInsertTransition)(short)_config.GetValue(_src.ToString(), "MIXING_TrackInsertTransition", (int)(short)_mixing_TrackInsertTransition);
            _mixing_TrackInsertTransitionMaxLength = _config.GetValue(_src.ToString(), "MIXING_TrackInsertTransitionMaxLength", _mixing_TrackInsertTransitionMaxLength);
            _mixing_TrackInsertTransitionAttenuation = _config.GetValue(_src.ToString(), "MIXING_TrackInsertTransitionAttenuation", _mixing_TrackInsertTransitionAttenuation);
        }

        internal MixingConfig(double mixing_AutoCueInDB,
            double mixing_AutoCueOutDB,
            double mixing_AutoNextDB,
            bool mixing_AutoNextPriority,
            int mixing_AutoFadeInLengthMin,
            int mixing_AutoFadeInLengthMax,
            int mixing_AutoFadeOutLengthMin,
            int mixing_AutoFadeOutLengthMax,
            int mixing_AutoMixDelayTime,
            int mixing_ManualFadeInLength,
            int mixing_ManualFadeOutLength,
            int mixing_ManualMixDelayTime,
            int mixing_HookFadeInLength,
            int mixing_HookFadeOutLength,
            int mixing_HookMixTime,
            string mixing_HookOpener,
            string mixing_HookSeperator,
            string mixing_HookCloser,
            int mixing_NoFadingTrackLength,
            int mixing_MaxPlayLength,
            ACPDMixingOption mixing_ACPDOptions,
            MixInOption mixing_MixIn)
        {
            _mixing_ACPDOptions = mixing_ACPDOptions;
            _mixing_AutoCueInDB = mixing_AutoCueInDB;
            _mixing_AutoCueOutDB = mixing_AutoCueOutDB;
            _mixing_AutoNextDB = mixing_AutoNextDB;
            _mixing_AutoNextPriority = mixing_AutoNextPriority;
            _mixing_AutoFadeInLengthMin = mixing_AutoFadeInLengthMin;
            _mixing_AutoFadeInLengthMax = mixing_AutoFadeInLengthMax;
            _mixing_AutoFadeOutLengthMin = mixing_AutoFadeOutLengthMin;
            _mixing_AutoFadeOutLengthMax = mixing_AutoFadeOutLengthMax;
            _mixing_AutoMixDelayTime = mixing_AutoMixDelayTime;
            _mixing_ManualFadeInLength = mixing_ManualFadeInLength;
            _mixing_ManualFadeOutLength = mixing_ManualFadeOutLength;
            _mixing_ManualMixDelayTime = mixing_ManualMixDelayTime;
            _mixing_HookFadeInLength = mixing_HookFadeInLength;
            _mixing_HookFadeOutLength = mixing_HookFadeOutLength;
            _mixing_HookMixTime = mixing_HookMixTime;
            _mixing_HookOpener = mixing_HookOpener;
            _mixing_HookSeperator = mixing_HookSeperator;
            _mixing_HookCloser = mixing_HookCloser;
            _mixing_NoFadingTrackLength = mixing_NoFadingTrackLength;
            _mixing_MaxPlayLength = mixing_MaxPlayLength;
            if(mixing_MixIn > 0)
                _mixing_MixIn = mixing_MixIn;
            else
                _mixing_MixIn = MixInOption.CueIn;
        }
        #endregion

        public ACPDMixingOption MIXING_ACPDOptions
        {
            get { return _mixing_ACPDOptions; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_ACPDOptions", (int)value);
                _mixing_ACPDOptions = value;
            }
        }

        public double MIXING_AutoCueInDB
        {
            get { return _mixing_AutoCueInDB; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoCueInDB", value);
                _mixing_AutoCueInDB = value;
            }
        }

        public double MIXING_AutoCueOutDB
        {
            get { return _mixing_AutoCueOutDB; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoCueOutDB", value);
                _mixing_AutoCueOutDB = value;
            }
        }

        public double MIXING_AutoNextDB
        {
            get { return _mixing_AutoNextDB; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoNextDB", value);
                _mixing_AutoNextDB = value;
            }
        }

        public bool MIXING_AutoNextPriority
        {
            get { return _mixing_AutoNextPriority; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoNextPriority", value);
                _mixing_AutoNextPriority = value;
            }
        }

        public int MIXING_AutoFadeOutLengthMin
        {
            get { return _mixing_AutoFadeOutLengthMin; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoFadeOutLengthMin", value);
                _mixing_AutoFadeOutLengthMin = value;
            }
        }

        public int MIXING_AutoFadeOutLengthMax
        {
            get { return _mixing_AutoFadeOutLengthMax; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoFadeOutLengthMax", value);
                _mixing_AutoFadeOutLengthMax = value;
            }
        }

        public int MIXING_AutoFadeInLengthMin
        {
            get { return _mixing_AutoFadeInLengthMin; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoFadeInLengthMin", value);
                _mixing_AutoFadeInLengthMin = value;
            }
        }

        public int MIXING_AutoFadeInLengthMax
        {
            get { return _mixing_AutoFadeInLengthMax; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoFadeInLengthMax", value);
                _mixing_AutoFadeInLengthMax = value;
            }
        }

        public int MIXING_AutoMixDelayTime
        {
            get { return _mixing_AutoMixDelayTime; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_AutoMixDelayTime", value);
                _mixing_AutoMixDelayTime = value;
            }
        }

        public int MIXING_ManualFadeInLength
        {
            get { return _mixing_ManualFadeInLength; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_ManualFadeInLength", value);
                _mixing_ManualFadeInLength = value;
            }
        }

        public int MIXING_ManualFadeOutLength
        {
            get { return _mixing_ManualFadeOutLength; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_ManualFadeOutLength", value);
                _mixing_ManualFadeOutLength = value;
            }
        }

        public int MIXING_ManualMixDelayTime
        {
            get { return _mixing_ManualMixDelayTime; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_ManualMixDelayTime", value);
                _mixing_ManualMixDelayTime = value;
            }
        }

        public int MIXING_HookFadeInLength
        {
            get { return _mixing_HookFadeInLength; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_HookFadeInLength", value);
                _mixing_HookFadeInLength = value;
            }
        }

        public int MIXING_HookFadeOutLength
        {
            get { return _mixing_HookFadeOutLength; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_HookFadeOutLength", value);
                _mixing_HookFadeOutLength = value;
            }
        }

        public int MIXING_HookMixTime
        {
            get { return _mixing_HookMixTime; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_HookMixTime", value);
                _mixing_HookMixTime = value;
            }
        }

        public string MIXING_HookOpener
        {
            get { return _mixing_HookOpener; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_HookOpener", value);
                _mixing_HookOpener = value;
            }
        }

        public string MIXING_HookSeperator
        {
            get { return _mixing_HookSeperator; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_HookSeperator", value);
                _mixing_HookSeperator = value;
            }
        }

        public string MIXING_HookCloser
        {
            get { return _mixing_HookCloser; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_HookCloser", value);
                _mixing_HookCloser = value;
            }
        }

        bool _mixing_LimitSegue = false;
		public bool MIXING_LimitSegue
        {
            get { return _mixing_LimitSegue; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_LimitSegue", value);
                _mixing_LimitSegue = value;
            }
        }

        double _mixing_LimitSegueDB = -12;
        public double MIXING_LimitSegueDB
        {
            get { return _mixing_LimitSegueDB; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_LimitSegueDB", value);
                _mixing_LimitSegueDB = value;
            }
        }

        bool _mixing_LimitSegueToRamp1 = false;
        public bool MIXING_LimitSegueToRamp1
        {
            get { return _mixing_LimitSegueToRamp1; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_LimitSegueToRamp1", value);
                _mixing_LimitSegueToRamp1 = value;
            }
        }

        int _mixing_LimitSegueLengthMin = 1000;
        public int MIXING_LimitSegueLengthMin
        {
            get { return _mixing_LimitSegueLengthMin; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_LimitSegueLengthMin", value);
                _mixing_LimitSegueLengthMin = value;
            }
        }

        int _mixing_LimitSegueLengthMax = 10000;
		public int MIXING_LimitSegueLengthMax
        {
            get { return _mixing_LimitSegueLengthMax; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_LimitSegueLengthMax", value);
                _mixing_LimitSegueLengthMax = value;
            }
        }

        bool _mixing_LimitForceAdjust = false;
        public bool MIXING_LimitForceAdjust
        {
            get { return _mixing_LimitForceAdjust; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_LimitForceAdjust", value);
                _mixing_LimitForceAdjust = value;
            }
        }

        MixInOption _mixing_MixIn;
        public MixInOption MIXING_MixIn
        {
            get { return _mixing_MixIn; }
            set
            {
                if (value < 0) value = MixInOption.CueIn;
                _config.SetValue(_src.ToString(), "MIXING_MixIn", (int)value);
                _mixing_MixIn = value;
            }
        }

        public int MIXING_NoFadingTrackLength
        {
            get { return _mixing_NoFadingTrackLength; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_NoFadingTrackLength", value);
                _mixing_NoFadingTrackLength = value;
            }
        }

        public int MIXING_MaxPlayLength
        {
            get { return _mixing_MaxPlayLength; }
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_MaxPlayLength", value);
                _mixing_MaxPlayLength = value;
            }
        }

        public TrackInsertTransition MIXING_TrackInsertTransition
        {
            get => _mixing_TrackInsertTransition;
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_TrackInsertTransition", (int)(short)value);
                _mixing_TrackInsertTransition = value;
            }
        }

        public int MIXING_TrackInsertTransitionMaxLength
        {
            get => _mixing_TrackInsertTransitionMaxLength;
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_TrackInsertTransitionMaxLength", value);
                _mixing_TrackInsertTransitionMaxLength = value;
            }
        }

        double _mixing_TrackInsertTransitionAttenuation = 0d;
        public double MIXING_TrackInsertTransitionAttenuation
        {
            get => _mixing_TrackInsertTransitionAttenuation;
            set
            {
                _config.SetValue(_src.ToString(), "MIXING_TrackInsertTransitionAttenuation", value);
                _mixing_TrackInsertTransitionAttenuation = value;
            }
        }
    }

    public class HelpRtf : XtraForm
    {
        private IContainer components = null;
        private DevExpress.XtraRichEdit.RichEditControl richEditControl1;
        public HelpRtf(string title)
        {
            InitializeComponent();
            Text = title;
        }

        public void SetHelpText(string helpText)
        {
            richEditControl1.HtmlText = helpText;
        }

        void HelpRtf_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            richEditControl1.ShowPrintPreview();
            e.Cancel = true;
        }

        private void HelpRtf_Load(object sender, EventArgs e)
        {
            this.DesktopBounds = new Rectangle(new Point(
                Frexx.Instance._config.GetValue("HelpRtf", "window_x", Location.X),
                Frexx.Instance._config.GetValue("HelpRtf", "window_y", Location.Y)),
                new Size(Frexx.Instance._config.GetValue("HelpRtf", "window_width", Size.Width),
                Frexx.Instance._config.GetValue("HelpRtf", "window_height", Size.Height)));
            try
            {   //make sure the window is on the screen
                Rectangle r = new Rectangle(this.DesktopBounds.Location, new Size(this.DesktopBounds.Width, 25));
                Screen screen = Screen.FromRectangle(r);
                var x = Rectangle.Intersect(screen.WorkingArea, r);
                if (x == Rectangle.Empty || x.Width < 10 || x.Height < 10)
                {
                    screen = Screen.PrimaryScreen;
                    this.DesktopLocation = new Point(screen.WorkingArea.Width / 2 - this.Width / 2, screen.WorkingArea.Height / 2 - this.Height / 2);
                }
            }
            catch { }
        }

        void HelpRtf_FormClosed(object sender, FormClosedEventArgs e)
        {
            Frexx.Instance._config.BeginSave();
            try
            {
                Frexx.Instance._config.SetValue("HelpRtf", "window_width", this.DesktopBounds.Size.Width);
                Frexx.Instance._config.SetValue("HelpRtf", "window_height", this.DesktopBounds.Size.Height);
                Frexx.Instance._config.SetValue("HelpRtf", "window_x", this.DesktopBounds.Location.X);
                Frexx.Instance._config.SetValue("HelpRtf", "window_y", this.DesktopBounds.Location.Y);
            }
            catch
            {
            }
            Frexx.Instance._config.EndSave();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HelpRtf));
            this.richEditControl1 = new DevExpress.XtraRichEdit.RichEditControl();
            this.SuspendLayout();
            // 
            // richEditControl1
            // 
            this.richEditControl1.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.richEditControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.richEditControl1.Location = new System.Drawing.Point(0, 0);
            this.richEditControl1.Name = "richEditControl1";
            this.richEditControl1.Options.MailMerge.KeepLastParagraph = false;
            this.richEditControl1.ReadOnly = true;
            this.richEditControl1.Size = new System.Drawing.Size(790, 568);
            this.richEditControl1.TabIndex = 0;
            // 
            // HelpRtf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(790, 568);
            this.Controls.Add(this.richEditControl1);
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HelpRtf";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RTF";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.HelpRtf_HelpButtonClicked);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HelpRtf_FormClosed);
            this.Load += new System.EventHandler(this.HelpRtf_Load);

            this.ResumeLayout(false);
        }
        #endregion
    }

    public class LineEdit : XtraForm
    {
        string _configFile;
        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraEditors.SimpleButton cmdOk;
        private DevExpress.XtraEditors.SimpleButton cmdCancel;
        private DevExpress.XtraEditors.MemoEdit textBox1;
        private DevExpress.XtraEditors.LabelControl label;

        public LineEdit(string configFile, string title, string hint=null)
        {
            InitializeComponent();
            this.Text = title;
            _configFile = configFile;
            if (hint != null)
            {
                label.Text = hint;
            }
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Frexx.Default_Load(this, null);
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            base.OnClosing(e);
            Frexx.Default_FormClosing(this, null);
        }

        private void LineEdit_Load(object sender, EventArgs e)
        {
            LoadFile();
        }

        private void button1_Click(object sender, EventArgs e)
        {
            SaveFile();
        }

        private void LoadFile()
        {
            try
            {
                textBox1.Lines = System.IO.File.ReadAllLines(_configFile);
            }
            catch
            {
            }
        }

        private void SaveFile()
        {
            try
            {
                System.IO.File.WriteAllLines(_configFile, textBox1.Lines);
            }
            catch { }
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LineEdit));
            this.cmdOk = new DevExpress.XtraEditors.SimpleButton();
            this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
            this.textBox1 = new DevExpress.XtraEditors.MemoEdit();
            this.label = new DevExpress.XtraEditors.LabelControl();
            ((System.ComponentModel.ISupportInitialize)(this.textBox1.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdOk
            // 
            this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cmdOk.Location = new System.Drawing.Point(385, 342);
            this.cmdOk.Name = "cmdOk";
            this.cmdOk.Size = new System.Drawing.Size(75, 23);
            this.cmdOk.TabIndex = 1;
            this.cmdOk.Text = "&Cancel";
            // 
            // cmdCancel
            // 
            this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.cmdCancel.Location = new System.Drawing.Point(304, 342);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(75, 23);
            this.cmdCancel.TabIndex = 2;
            this.cmdCancel.Text = "&Save";
            this.cmdCancel.Click += new System.EventHandler(this.button1_Click);
            // 
            // textBox1
            // 
            this.textBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBox1.Location = new System.Drawing.Point(12, 34);
            this.textBox1.Name = "textBox1";
            this.textBox1.Properties.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.textBox1.Properties.WordWrap = false;
            this.textBox1.Size = new System.Drawing.Size(448, 302);
            this.textBox1.TabIndex = 3;
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(12, 12);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(154, 13);
            this.label.TabIndex = 4;
            this.label.Text = "One entry per line, # for comment";
            // 
            // LineEdit
            // 
            this.AcceptButton = this.cmdCancel;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cmdOk;
            this.ClientSize = new System.Drawing.Size(472, 377);
            this.Controls.Add(this.label);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdOk);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(186, 103);
            this.Name = "LineEdit";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LineEdit";
            this.Load += new System.EventHandler(this.LineEdit_Load);
            ((System.ComponentModel.ISupportInitialize)(this.textBox1.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
