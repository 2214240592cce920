// The player's designer (not in the sources): creates the controls the pieces use, places them plainly and wires their handlers.
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTab;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using ProppFrexx.UI;

namespace ProppFrexx
{
    public partial class PFLPlayer
    {
        SaveMetaDataType dlb { get { return MetaSaveType; } set { MetaSaveType = value; } }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            SuspendLayout();
            // bar manager, its items and menus
            barManager = new BarManager(components) { Form = this };
            void Item(BarItem item, string caption, ItemClickEventHandler click = null) { item.Caption = caption; if (click != null) item.ItemClick += click; barManager.Items.Add(item); }
            void Links(LinksInfo links, params BarItem[] items) { links.AddRange(items.Select(i => new LinkPersistInfo(i)).ToArray()); }
            PopupMenu PMenu(params BarItem[] items) { var m = new PopupMenu(components) { Manager = barManager }; Links(m.LinksPersistInfo, items); return m; }
            RepositoryItemTextEdit Txt() { return new RepositoryItemTextEdit(); }
            void Cue(BarEditItem item, RepositoryItem edit, string caption, ItemClickEventHandler toggle, ItemClickEventHandler apply) { item.Edit = edit; item.EditWidth = 100; Item(item, caption, toggle); item.ItemDoubleClick += apply; }
            volumeRepository = new RepositoryItemSpinEdit { IsFloatValue = true, MaxValue = 999 };
            spinRepository = new RepositoryItemSpinEdit { IsFloatValue = true, MinValue = -100, MaxValue = 100 };
            delayRepository = new RepositoryItemSpinEdit();
            balanceRepository = new RepositoryItemTrackBar { Maximum = 10000 };
            gainRepository = new RepositoryItemTrackBar { Minimum = -10000, Maximum = 10000 };
            balanceRepository.EditValueChanged += SetVolumeFromTrackBar;
            gainRepository.EditValueChanged += SetGainFromTrackBar;
            barManager.RepositoryItems.AddRange(new RepositoryItem[] { volumeRepository, spinRepository, delayRepository, balanceRepository, gainRepository,
                progressRepository = Txt(), searchRepository = Txt(), rateRepository = Txt(), timeRepository = Txt(),
                filterRepository = Txt(), tempoRepository = Txt(), pitchRepository = Txt(), dualRepository = Txt() });
            Item(openFileItem = new BarButtonItem(), "Open...", OnOpenFileItemClick);
            Item(refreshItem = new BarButtonItem(), "Save TAGs", OnRefreshItemClick);
            Item(ApplyItem = new BarButtonItem(), "Clear event data TAG", OnApplyItemClick);
            Item(ClearItem = new BarButtonItem(), "Save meta data file", OnClearItemClick);
            Item(SaveAllItem = new BarButtonItem(), "Remove meta data file", OnSaveAllClick);
            Item(ShowInfoItem = new BarButtonItem(), "File info...", OnShowInfoClick);
            Item(EditTagsButton = new BarButtonItem(), "Reload TAGs", OnReloadClick);
            Item(RemoveAllItem = new BarButtonItem(), "All", OnRemoveAllClick);
            Item(RemoveId3v2Item = new BarButtonItem(), "ID3v1", OnRemoveId3v2Click);
            Item(RemoveAppleItem = new BarButtonItem(), "ID3v2", OnRemoveAppleClick);
            Item(RemoveFlacItem = new BarButtonItem(), "ASF", OnRemoveFlacClick);
            Item(RemoveId3v1Item = new BarButtonItem(), "Xiph", OnRemoveId3v1Click);
            Item(RemoveApeItem = new BarButtonItem(), "APE", OnRemoveApeClick);
            Item(RemoveMatroskaItem = new BarButtonItem(), "FLAC", OnRemoveMatroskaClick);
            Item(RemoveAsfItem = new BarButtonItem(), "Apple", OnRemoveAsfClick);
            Item(RemoveXiphItem = new BarButtonItem(), "RIFF INFO", OnRemoveXiphClick);
            Item(RemoveListTagsItem = new BarButtonItem(), "BWF", OnRemoveListTagsClick);
            Item(RemoveNativeTagsItem = new BarButtonItem(), "CART", OnRemoveNativeTagsClick);
            Item(TagsMenu = new BarSubItem(), "Remove TAGs");
            Links(TagsMenu.LinksPersistInfo, RemoveAllItem, RemoveId3v2Item, RemoveAppleItem, RemoveFlacItem, RemoveId3v1Item, RemoveApeItem, RemoveMatroskaItem, RemoveAsfItem, RemoveXiphItem, RemoveListTagsItem, RemoveNativeTagsItem);
            TagsMenu.Popup += UpdateItemStates;
            Item(ReplayGainItem = new BarButtonItem(), "Reset ReplayGain", OnResetGainClick);
            Item(ctrlAltPItem = new BarButtonItem(), "Calculate ReplayGain", HandleResetItemClick);
            Item(ResetItem = new BarButtonItem(), "Detect BPM", OnResetItemClick2);
            Item(CloseItem = new BarButtonItem(), "Detect cue points", OnCloseItemClick);
            Item(barItem = new BarButtonItem(), "Reset track...", ConfirmClearTrack);
            Item(ctrlAltBItem = new BarButtonItem(), "Apply BPM", OnApplyBpmClick);
            Item(coverTagItem = new BarCheckItem(), "Auto BPM", OnAutoCalcBpmClick);
            Item(volumeEditItem = new BarEditItem { Edit = volumeRepository, EditWidth = 80 }, "BPM");
            volumeEditItem.EditValueChanged += OnPitchPercentChanged;
            Item(copyItem = new BarButtonItem(), "Store tempo", SyncTempoToMetaData);
            Item(spinEditItem = new BarEditItem { Edit = spinRepository, EditWidth = 80 }, "Tempo %");
            spinEditItem.EditValueChanged += ApplyTempoEditValue;
            Item(helpItem = new BarButtonItem(), "Fader orientation", ToggleFaderOrientation);
            Item(showWaveItem = new BarCheckItem { GroupIndex = 2 }, "Range 8 %", SetFaderRangeZero);
            Item(smartZoomItem = new BarCheckItem { GroupIndex = 2 }, "Range 16 %", SetFaderRangeOne);
            Item(autoBpmItem = new BarCheckItem { GroupIndex = 2 }, "Range 30 %", SetFaderRangeTwo);
            Item(analyzeItem = new BarButtonItem(), "Reset cue points", OnResetCuePointsClick);
            Item(resetItem = new BarButtonItem(), "Detect cue points", OnResetItemClick);
            Item(addVolumePointItem = new BarButtonItem(), "Add volume point", AddVolumePointAtHit);
            Item(saveTagItem = new BarButtonItem(), "Insert volume dip", ApplyCrossfadeRegion);
            Item(removeTagItem = new BarButtonItem(), "Remove volume point", RemoveVolumePointAtHit);
            Item(clearListItem = new BarButtonItem(), "Clear", ClearVolumePoints);
            Item(clearVolumeMenuItem = new BarSubItem(), "Clear volume points");
            Links(clearVolumeMenuItem.LinksPersistInfo, clearListItem);
            Item(volumeMenuItem = new BarSubItem(), "Volume points");
            Links(volumeMenuItem.LinksPersistInfo, addVolumePointItem, saveTagItem, removeTagItem, clearVolumeMenuItem);
            Item(exportItem = new BarButtonItem(), "Rebuild waveform", RunInBackground);
            Item(exitItem = new BarButtonItem(), "Save waveform", SaveWaveFormImage);
            Cue(cueInEditItem = new BarEditItem(), progressRepository, "Cue in", ToggleCueIn, SetCueInFromText);
            Cue(fullLevelEditItem = new BarEditItem(), searchRepository, "Full level", ToggleFullLevel, SetFullLevelFromText);
            Cue(rampEditItem = new BarEditItem(), dualRepository, "Ramp", ToggleRamp, SetRampFromText);
            Cue(ramp2EditItem = new BarEditItem(), timeRepository, "Ramp 2", ToggleRamp2, SetRamp2FromText);
            Cue(filterEditItem = new BarEditItem(), filterRepository, "Outro", ToggleOutro, SetOutroFromText);
            Cue(fadeOutEditItem = new BarEditItem(), rateRepository, "Fade out", ToggleFadeOut, SetFadeOutFromText);
            Cue(nextEditItem = new BarEditItem(), tempoRepository, "Next", ToggleNext, SetNextFromText);
            Cue(cueOutEditItem = new BarEditItem(), pitchRepository, "Cue out", ToggleCueOut, SetCueOutFromText);
            Item(balanceEditItem = new BarEditItem { Edit = balanceRepository, EditWidth = 120 }, "Volume", ToggleVolumeMute);
            Item(gainEditItem = new BarEditItem { Edit = gainRepository, EditWidth = 120 }, "Pan", ToggleGainReset);
            Item(statusItem = new BarStaticItem(), "");
            Item(altShiftPItem = new BarButtonItem(), "Reset peaks", ResetPeakMetersItem);
            Item(repeatItem = new BarCheckItem(), "Show RMS", ToggleMeterRmsStyle);
            Item(showListItem = new BarCheckItem(), "Hold peaks", ToggleMeterPeakStyle);
            Item(shuffleItem = new BarCheckItem(), "Show tooltips", SetMeterTooltipStyle);
            Item(normalizeItem = new BarButtonItem(), "Copy cover", CopyCoverToClipboard);
            Item(newItem = new BarButtonItem(), "Paste cover", PasteCoverFromClipboard);
            Item(saveItem = new BarButtonItem(), "Load cover...", BrowseCoverImage);
            Item(renameItem = new BarButtonItem(), "Remove cover", RemoveCover);
            Item(checkItem = new BarCheckItem { GroupIndex = 1, Checked = true }, "Leave cover as is");
            Item(coverSaveItem = new BarCheckItem { GroupIndex = 1 }, "Save cover as TAG");
            Item(pinItem = new BarCheckItem { GroupIndex = 1 }, "Save cover as folder file");
            Item(hideItem = new BarCheckItem { GroupIndex = 1 }, "Save cover as track-named file");
            Item(lockItem = new BarCheckItem { GroupIndex = 1 }, "Save cover as album-named file");
            Item(fileSubMenu = new BarSubItem(), "File");
            Links(fileSubMenu.LinksPersistInfo, openFileItem, refreshItem, ApplyItem, ClearItem, SaveAllItem, ShowInfoItem);
            Item(editSubMenu = new BarSubItem(), "Edit");
            Links(editSubMenu.LinksPersistInfo, EditTagsButton, TagsMenu, ReplayGainItem, ctrlAltPItem, ResetItem, CloseItem, barItem);
            Item(toolsSubMenu = new BarSubItem(), "Tools");
            Links(toolsSubMenu.LinksPersistInfo, ctrlAltBItem, coverTagItem, volumeEditItem, copyItem, analyzeItem, volumeMenuItem, exportItem, exitItem);
            fileMenu = PMenu(ctrlAltBItem, volumeEditItem, coverTagItem);
            fileMenu.BeforePopup += OnBpmMenuPopup;
            viewMenu = PMenu(spinEditItem, copyItem, helpItem, showWaveItem, smartZoomItem, autoBpmItem);
            viewMenu.BeforePopup += UpdatePlaybackItemsEnabled;
            contextMenu = PMenu(cueInEditItem, fullLevelEditItem, rampEditItem, ramp2EditItem, filterEditItem, fadeOutEditItem, nextEditItem, cueOutEditItem, analyzeItem, resetItem, volumeMenuItem, exportItem, exitItem);
            contextMenu.BeforePopup += UpdateCuePointMenuState;
            contextMenu2 = PMenu(fileSubMenu, editSubMenu, toolsSubMenu, spinEditItem, balanceEditItem, gainEditItem, statusItem);
            contextMenu2.BeforePopup += OnPopupOpening2;
            contextMenu2.CloseUp += EnableAllItems;
            transportMenu = PMenu(altShiftPItem, repeatItem, showListItem, shuffleItem);
            utilityMenu = PMenu(normalizeItem, newItem, saveItem, renameItem, checkItem, coverSaveItem, pinItem, hideItem, lockItem);
            utilityMenu.BeforePopup += UpdateMenuState;
            dropMenu = PMenu(ClearItem, SaveAllItem);
            dropMenu.BeforePopup += OnPopupOpening;
            animationTimer = new System.Windows.Forms.Timer(components);
            animationTimer.Tick += OnPositionTick;
            // controls (the licensed ones from the UI library stop here without a license)
            volumeFader = new AVFader { Size = new Size(50, 150) };
            panFader = new AVFader { Size = new Size(50, 120) };
            jogWheel = new JogWheel { Size = new Size(140, 140) };
            clockDisplay = new DigitalClock { Size = new Size(130, 30) };
            remainingClock = new DigitalClock { Size = new Size(130, 30) };
            BpmDisplay = new DigitalNumber { Size = new Size(80, 30) };
            leftMeter = new PeakMeter { Size = new Size(16, 150) };
            centerMeter = new PeakMeter { Size = new Size(16, 150) };
            rightMeter = new PeakMeter { Size = new Size(16, 150) };
            coverPicture = new PictureBox { Dock = DockStyle.Fill };
            infoLabel = new LabelControl { Dock = DockStyle.Top, Visible = false };
            dualProgressBar = new DualProgressBar { Dock = DockStyle.Bottom, Height = 6, Visible = false };
            progressBar = new ProgressHScrollBar { Dock = DockStyle.Top, Maximum = 10000 };
            PicturePreview = new PictureEdit { Size = new Size(166, 166), AllowDrop = true };
            LabelControl L(string text) { return new LabelControl { Text = text }; }
            headerLabel = L("Track:"); totalLabel = L(""); timeLabel = L(""); artistLabel = L(""); statusLabel2 = L(""); bpmLabel = L(""); keyLabel = L(""); sizeLabel = L(""); fileLabel = L("");
            elapsedLabel = L(""); ClockLabel = L(""); channelsLabel = L("L"); bitrateLabel = L("R"); muteLabel = L(""); statusLabel = L(""); copyrightLabel = L("");
            cueLabel = L("Cue points:");
            gapLabel = L("ReplayGain peak dB");
            GlassButton Glass(string text) { return new GlassButton { Text = text, Size = new Size(64, 26) }; }
            glassPlayButton = Glass("Play");
            glassLoopButton = Glass("Pause");
            cueButton2 = Glass("Cue");
            glassNextButton = Glass("Hook");
            glassPrevButton = Glass("<<");
            glassCueButton = Glass(">>");
            glassEjectButton = Glass("Eject");
            glassMuteButton = Glass("Mute");
            SimpleButton Btn(string text) { return new SimpleButton { Text = text, Size = new Size(72, 26), AutoSize = true }; }
            nextButton = Btn("Start");
            ejectButton2 = Btn("Loop end");
            cueInButton = Btn("Cue in");
            fullLevelButton = Btn("Full level");
            pauseButton = Btn("Ramp");
            browseButton = Btn("Ramp 2");
            outroButton = Btn("Outro");
            ejectButton = Btn("Fade out");
            cueButton = Btn("Next");
            cueOutButton = Btn("Cue out");
            addFolderButton = Btn("Open...");
            SaveButton = Btn("Save");
            ClearButton = Btn("Meta file");
            ResetButton = Btn("Detect BPM");
            exportLogButton = Btn("Remove TAGs");
            openFileButton = Btn("Close");
            addScheduleButton = Btn("Rule sets...");
            runButton = Btn("Reset");
            dropButton = new DropDownButton { Text = "Options", Size = new Size(90, 26), DropDownControl = dropMenu };
            PopupContainerEdit Popup(PopupContainerControl control) { var e = new PopupContainerEdit { Width = 80 }; e.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) }); e.Properties.PopupControl = control; return e; }
            FilterPopup = new PopupContainerControl { Size = new Size(220, 90) };
            PreviewPopup = new PopupContainerControl { Size = new Size(200, 130) };
            timePopupEdit = Popup(FilterPopup);
            folderPopupEdit = Popup(PreviewPopup);
            ComboBoxEdit List(params string[] items) { var c = new ComboBoxEdit { Width = 200 }; c.Properties.TextEditStyle = TextEditStyles.DisableTextEditor; c.Properties.Items.AddRange(items); return c; }
            deviceCombo = List("Stereo", "Mono", "Half mono", "Half mono flipped", "Off");
            modeCombo = List("WaveForm", "Spectrum peaks", "Spectrum", "Scope", "Voice print");
            genreCombo = List("0", "20", "40", "60", "80", "100");
            autoCheck = new CheckEdit { Text = "Smart zoom", AutoSize = true };
            ImageComboBoxEdit Types() { var c = new ImageComboBoxEdit(); c.Properties.Buttons.AddRange(new EditorButton[] { new EditorButton(ButtonPredefines.Combo) });
                c.Properties.Items.AddRange(Enum.GetValues(typeof(MediaEntryType)).Cast<int>().Distinct().Where(v => v >= 0 && v < 100).Select(v => new ImageComboBoxItem(((MediaEntryType)v).ToString(), v, -1)).ToArray()); return c; }
            entryTypeCombo = Types();
            modeImageCombo = Types();
            sourceCombo = new ComboBoxEdit { Width = 50 };
            encodingCombo = new ComboBoxEdit();
            channelCombo = new ComboBoxEdit();
            fileNameText = new TextEdit(); commentEdit = new TextEdit(); artistText = new TextEdit(); albumText = new TextEdit(); albumArtistText = new TextEdit(); trackEdit = new TextEdit();
            trackText = new TextEdit(); discEdit = new TextEdit(); bpmText = new TextEdit(); isrcText = new TextEdit(); composerText = new TextEdit(); albumEdit = new TextEdit(); lyricistText = new TextEdit();
            artistEdit = new TextEdit(); producerText = new TextEdit(); publisherText = new TextEdit(); copyrightText = new TextEdit(); encodedByText = new TextEdit();
            GenreTokens = new TokenEdit(); GroupingTokens = new TokenEdit(); MoodTokens = new TokenEdit(); StyleTokens = new TokenEdit(); EnergyTokens = new TokenEdit();
            energyTagToken = new TokenEdit(); energyTag2Token = new TokenEdit(); RuleSetTokens = new TokenEdit();
            commentMemo = new MemoEdit { Height = 44 };
            logMemo = new MemoEdit { Height = 44 };
            featureCheckedCombo = new CheckedComboBoxEdit();
            DaysEdit = new CheckedComboBoxEdit();
            MonthsEdit = new CheckedComboBoxEdit();
            qualitySpin = new SpinEdit(); bitrateSpin = new SpinEdit(); VolumeSpin = new SpinEdit(); frameSpin = new SpinEdit(); replayGainSpin = new SpinEdit(); gapSpin = new SpinEdit(); NoRepeatDays = new SpinEdit();
            VolumeSpin.Properties.IsFloatValue = frameSpin.Properties.IsFloatValue = replayGainSpin.Properties.IsFloatValue = gapSpin.Properties.IsFloatValue = true;
            cueTimeEdit = new TimeEdit(); effectiveDurationEdit = new TimeEdit(); playtimeEdit = new TimeEdit(); StartTime = new TimeEdit(); EndTime = new TimeEdit();
            DateStartEdit = new DateEdit();
            DateEndEdit = new DateEdit();
            DateRepeatCheck = new CheckEdit { Text = "Date repeated", AutoSize = true };
            historyTree = new TreeList { Dock = DockStyle.Fill };
            historyTree.Columns.AddRange(new TreeListColumn[] { nameColumn = new TreeListColumn { Caption = "TAG", VisibleIndex = 0, Width = 200 }, sizeColumn = new TreeListColumn { Caption = "Value", VisibleIndex = 1, Width = 500 } });
            // placing
            FlowLayoutPanel Flow(params Control[] cs) { var p = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoScroll = true }; p.Controls.AddRange(cs); return p; }
            TableLayoutPanel Grid(params Control[] cs)
            {
                var t = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 6 };
                for (int i = 0; i < 6; i++) t.ColumnStyles.Add(i % 2 == 0 ? new ColumnStyle(SizeType.AutoSize) : new ColumnStyle(SizeType.Percent, 33F));
                foreach (var c in cs) { c.Anchor = c is LabelControl ? AnchorStyles.Left : AnchorStyles.Left | AnchorStyles.Right; t.Controls.Add(c); }
                return t;
            }
            Control Docked(Control c, DockStyle dock, int size) { c.Dock = dock; if (dock == DockStyle.Right) c.Width = size; else if (dock != DockStyle.Fill) c.Height = size; return c; }
            infoGroup = new GroupControl { Text = "Track" };
            infoGroup.Controls.Add(Flow(headerLabel, totalLabel, timeLabel, artistLabel, statusLabel2, bpmLabel, keyLabel, sizeLabel, fileLabel, elapsedLabel, clockDisplay, remainingClock, BpmDisplay, ClockLabel, modeImageCombo, sourceCombo));
            var wave = new Panel();
            wave.Controls.AddRange(new Control[] { coverPicture, infoLabel, dualProgressBar });
            var transport = Flow(glassPlayButton, glassLoopButton, cueButton2, glassNextButton, glassPrevButton, glassCueButton, glassEjectButton, nextButton, ejectButton2, cueLabel,
                cueInButton, fullLevelButton, pauseButton, browseButton, outroButton, ejectButton, cueButton, cueOutButton, timePopupEdit, folderPopupEdit);
            var meters = Flow(leftMeter, centerMeter, rightMeter, channelsLabel, bitrateLabel, volumeFader, jogWheel);
            meters.Padding = new Padding(0, 172, 0, 0);
            bottomPanel = new PanelControl();
            bottomPanel.Controls.Add(Flow(addFolderButton, SaveButton, ClearButton, dropButton, ResetButton, exportLogButton, openFileButton));
            FilterPopup.Controls.Add(Flow(deviceCombo, modeCombo, autoCheck));
            PreviewPopup.Controls.Add(Flow(panFader, muteLabel, glassMuteButton));
            mainTabs = new XtraTabControl();
            mainTabs.TabPages.AddRange(new XtraTabPage[] { generalTab = new XtraTabPage { Text = "TAGs", AutoScroll = true }, advancedTab = new XtraTabPage { Text = "Details", AutoScroll = true }, historyTab = new XtraTabPage { Text = "Native TAGs" }, extrasTab = new XtraTabPage { Text = "Restrictions", AutoScroll = true } });
            generalTab.Controls.AddRange(new Control[] { Grid(L("File"), fileNameText, L("Title"), commentEdit, L("Artist"), artistText, L("Album"), albumText, L("Album artist"), albumArtistText, L("Genre"), GenreTokens,
                L("Grouping"), GroupingTokens, L("Mood"), MoodTokens, L("Rating"), genreCombo, L("Year"), trackEdit, L("Track"), trackText, L("Disc"), discEdit, L("BPM"), bpmText, L("ISRC"), isrcText,
                L("Type"), entryTypeCombo, L("Comment"), commentMemo, L("Moderator text"), logMemo), statusLabel, copyrightLabel });
            statusLabel.Dock = DockStyle.Top;
            copyrightLabel.Dock = DockStyle.Bottom;
            advancedTab.Controls.Add(Grid(L("Composer"), composerText, L("Conductor"), albumEdit, L("Lyricist"), lyricistText, L("Remixer"), artistEdit, L("Producer"), producerText, L("Publisher"), publisherText,
                L("Copyright"), copyrightText, L("Encoded by"), encodedByText, L("Style"), StyleTokens, L("Energy"), EnergyTokens, L("Gender"), energyTagToken, L("Country"), energyTag2Token,
                L("Options"), featureCheckedCombo, L("Start indicator"), encodingCombo, L("End indicator"), channelCombo, L("Tempo start"), qualitySpin, L("Tempo end"), bitrateSpin, L("Gain dB"), VolumeSpin,
                L("Tempo %"), frameSpin, L("ReplayGain dB"), replayGainSpin, gapLabel, gapSpin, L("Length"), cueTimeEdit, L("Effective length"), effectiveDurationEdit, L("Effective playtime"), playtimeEdit));
            historyTab.Controls.Add(historyTree);
            extrasTab.Controls.Add(Grid(L("Time from"), StartTime, L("Time to"), EndTime, L("Days"), DaysEdit, L("Months"), MonthsEdit, L("Date from"), DateStartEdit, L("Date to"), DateEndEdit,
                L("No repeat days"), NoRepeatDays, L(""), DateRepeatCheck, L("Rule sets"), RuleSetTokens, addScheduleButton, runButton));
            historyTab.PageVisible = extrasTab.PageVisible = false;
            foreach (Control c in new Control[] { fileNameText, albumArtistText, trackText, discEdit, commentMemo, composerText, albumEdit, publisherText, copyrightText, encodedByText, StyleTokens, EnergyTokens,
                SaveButton, entryTypeCombo, featureCheckedCombo, VolumeSpin, frameSpin, ResetButton, exportLogButton, historyTree, PicturePreview })
                c.Enabled = false;
            barItem.Enabled = false;
            Controls.AddRange(new Control[] { PicturePreview, Docked(mainTabs, DockStyle.Fill, 0), Docked(transport, DockStyle.Top, 66), Docked(meters, DockStyle.Right, 230), Docked(progressBar, DockStyle.Top, 17),
                Docked(wave, DockStyle.Top, 140), Docked(infoGroup, DockStyle.Top, 96), Docked(bottomPanel, DockStyle.Bottom, 34), FilterPopup, PreviewPopup });
            barManager.SetPopupContextMenu(PicturePreview, utilityMenu);
            foreach (var m in new[] { leftMeter, centerMeter, rightMeter }) barManager.SetPopupContextMenu(m, transportMenu);
            // handlers
            glassPlayButton.MouseDown += glassButtonPLAY_MouseDown;
            glassLoopButton.MouseDown += glassButtonPAUSE_MouseDown;
            cueButton2.MouseDown += glassButtonCUE_MouseDown;
            cueButton2.MouseUp += glassButtonCUE_MouseUp;
            glassNextButton.MouseClick += WaveFormCtrl_MouseClick;
            glassPrevButton.MouseDown += NudgeBackwardMouseDown;
            glassPrevButton.MouseUp += ReleaseTempoNudgeDown;
            glassCueButton.MouseDown += NudgeForwardMouseDown;
            glassCueButton.MouseUp += ReleaseTempoNudgeUp;
            glassEjectButton.Click += OnEjectClick;
            glassMuteButton.Click += ToggleMute;
            nextButton.MouseUp += OnBackToStartMouseUp;
            ejectButton2.MouseUp += OnLoopBackMouseUp;
            cueLabel.MouseClick += ResetCuePointsOnClick;
            cueInButton.MouseDown += simpleButtonSetCueIn_MouseDown;
            cueInButton.MouseUp += OnCueInMouseUp;
            fullLevelButton.MouseDown += simpleButtonSetFullLevel_MouseDown;
            fullLevelButton.MouseUp += OnFullLevelMouseUp;
            pauseButton.MouseDown += simpleButtonSetRamp_MouseDown;
            pauseButton.MouseUp += OnRampMouseUp;
            browseButton.MouseDown += simpleButtonSetRamp2_MouseDown;
            browseButton.MouseUp += OnRamp2MouseUp;
            outroButton.MouseDown += simpleButtonSetOutro_MouseDown;
            outroButton.MouseUp += OnOutroMouseUp;
            ejectButton.MouseDown += simpleButtonSetFadeOut_MouseDown;
            ejectButton.MouseUp += OnFadeOutMouseUp;
            cueButton.MouseDown += simpleButtonSetNext_MouseDown;
            cueButton.MouseUp += OnNextMouseUp;
            cueOutButton.MouseDown += simpleButtonSetCueOut_MouseDown;
            cueOutButton.MouseUp += OnCueOutMouseUp;
            timePopupEdit.Properties.Popup += HighlightOnDropDownOpen;
            timePopupEdit.Properties.CloseUp += ClearHighlightOnDropDownClose;
            folderPopupEdit.Properties.Popup += UpdateVolumeDisplay;
            remainingClock.MouseDown += ToggleSecondaryPopup;
            clockDisplay.Click += OnCueButtonClick;
            headerLabel.MouseClick += ConfirmClearTrackFromMouse;
            infoGroup.Click += SelectTimeInfoLabel;
            infoGroup.MouseDown += OnPopupMouseDown;
            timeLabel.MouseDown += ShowTimeInfoTemporarily;
            timeLabel.MouseUp += RestoreTimeInfoOnRightClick;
            BpmDisplay.MouseDown += OnBpmLabelMouseDown;
            BpmDisplay.MouseUp += OnBpmLabelMouseUp;
            volumeFader.ValueChanged += OnTempoFaderValueChanged;
            volumeFader.MouseUp += ShowPopupOnRightClick;
            panFader.ValueChanged += HandleVolumeFaderChanged;
            jogWheel.ValueChanged += OnJogWheelValueChanged;
            progressBar.Scroll += OnSeekBarScroll;
            foreach (var m in new[] { leftMeter, rightMeter }) { m.MouseClick += ToggleFilePopupOrReset; m.DoubleClick += ResetPeakMetersEvent; }
            coverPicture.MouseEnter += OnWaveBoxEnter;
            coverPicture.MouseEnter += CacheTimeInfoText;
            coverPicture.MouseLeave += RestoreCachedTimeInfo;
            coverPicture.MouseDown += OnWaveBoxMouseDown;
            coverPicture.MouseMove += OnWaveBoxMouseMove;
            coverPicture.MouseUp += OnWaveBoxMouseUp;
            PicturePreview.DoubleClick += ShowCoverPreview;
            PicturePreview.DragEnter += HandleDragEnter;
            PicturePreview.DragDrop += HandleDragDrop;
            deviceCombo.SelectedIndexChanged += SaveWaveFormSelection;
            modeCombo.SelectedIndexChanged += ChangeVisualizationMode;
            autoCheck.CheckedChanged += SaveSmartWaveZoom;
            entryTypeCombo.EditValueChanged += PushEditValueToTarget;
            entryTypeCombo.SelectedIndexChanged += ApplyEntryTypeSelection;
            modeImageCombo.EditValueChanged += PullEditValueFromTarget;
            channelCombo.EditValueChanged += CopyEditValueFromLabel;
            sourceCombo.EditValueChanged += ApplyTrackEndIndicator;
            fileNameText.Validating += ConfirmFilenameChange;
            copyrightLabel.MouseUp += OnInfoMouseUp;
            gapLabel.MouseClick += OnGainMouseClick;
            foreach (BaseEdit e in new BaseEdit[] { commentEdit, artistText, albumText, albumArtistText, GenreTokens, GroupingTokens, MoodTokens, genreCombo, trackEdit, trackText, discEdit, bpmText, isrcText, commentMemo, logMemo,
                composerText, albumEdit, lyricistText, artistEdit, producerText, publisherText, copyrightText, encodedByText, StyleTokens, EnergyTokens, energyTagToken, energyTag2Token, featureCheckedCombo, encodingCombo,
                qualitySpin, bitrateSpin, VolumeSpin, frameSpin, replayGainSpin, StartTime, EndTime, DaysEdit, MonthsEdit, DateStartEdit, DateEndEdit, NoRepeatDays, DateRepeatCheck, RuleSetTokens })
                e.EditValueChanged += OnEditorChanged;
            foreach (var t in new[] { GenreTokens, GroupingTokens, MoodTokens, StyleTokens, EnergyTokens, energyTagToken, energyTag2Token }) t.Properties.ValidateToken += OnValidateToken;
            addFolderButton.Click += OnOpenMenuItemClick;
            openFileButton.Click += OnSaveAndCloseClick;
            SaveButton.Click += (s, e) => ApplyChanges(true);
            ClearButton.MouseUp += OnSaveRemoveMouseUp;
            ResetButton.MouseClick += OnResetMouseClick;
            exportLogButton.Click += OnRemoveAllButtonClick;
            dropButton.Click += OpenOptionsDialog;
            addScheduleButton.Click += EditRuleSets;
            runButton.Click += ResetFilters;
            mainTabs.SelectedPageChanged += OnTabPageChanged;
            // the form
            ClientSize = new Size(1100, 760);
            Text = "ProppFrexx Player";
            Name = "PFLPlayer";
            KeyPreview = true;
            HelpButton = true;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterScreen;
            Load += OnLoadOpenMedia;
            FormClosing += OnFormClosing;
            Resize += OnOverviewResized;
            ResizeBegin += HideOverviewPicture;
            HelpButtonClicked += OnHelpRequested;
            ResumeLayout(false);
        }
    }
}
