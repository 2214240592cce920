namespace ProppFrexx
{
    public partial class OptionDialog : DevExpress.XtraEditors.XtraForm
    {
        private void BuildControls()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem11 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem11 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(OptionDialog));
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem12 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem12 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem13 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem13 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem14 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem14 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem15 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem15 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem16 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem16 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem17 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem17 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip11 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem18 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem18 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip12 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem19 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem19 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem20 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip13 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem21 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem20 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem22 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip14 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem23 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem21 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip15 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem24 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem22 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip16 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem25 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem23 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip17 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem26 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem24 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem27 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip18 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem28 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem25 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip19 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem29 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem26 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip20 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem30 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem27 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip21 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem31 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem28 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip22 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem32 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem29 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip23 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem33 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem30 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip24 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem34 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem31 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip25 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem35 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem32 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip26 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem36 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem33 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip27 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem37 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem34 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip28 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem38 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem35 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip29 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem39 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem36 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip30 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem40 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem37 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip31 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem41 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem38 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip32 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem42 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem39 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip33 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem43 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem40 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip34 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem44 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem41 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip36 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem46 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem43 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip37 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem47 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem44 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip38 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem48 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem45 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip39 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem49 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem46 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip40 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem50 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem47 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip41 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem51 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem48 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip42 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem52 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem49 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip43 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem54 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem50 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip44 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem55 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem51 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip45 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem56 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem52 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip46 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem57 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem53 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip47 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem58 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem54 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip48 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem59 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem55 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip49 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem60 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem56 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip50 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem61 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem57 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip51 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem62 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem58 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip52 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem63 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem59 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip53 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem64 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem60 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip54 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem65 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem61 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip55 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem66 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem62 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip56 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem67 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem63 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip57 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem68 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem64 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip58 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem69 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem65 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip59 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem70 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem66 = new DevExpress.Utils.ToolTipItem();
            this.groupGeneral = new DevExpress.XtraEditors.GroupControl();
            this.checkNoPrescan = new DevExpress.XtraEditors.CheckEdit();
            this.labelOther = new DevExpress.XtraEditors.LabelControl();
            this.spinLoadToMemoryLimit = new DevExpress.XtraEditors.SpinEdit();
            this.labelLoadToMemory = new DevExpress.XtraEditors.LabelControl();
            this.checkAsyncWmDecoder = new DevExpress.XtraEditors.CheckEdit();
            this.checkDownmix = new DevExpress.XtraEditors.CheckEdit();
            this.checkForceSpeakerAssignment = new DevExpress.XtraEditors.CheckEdit();
            this.checkDecode32Bit = new DevExpress.XtraEditors.CheckEdit();
            this.spinConfigFormatVerify = new DevExpress.XtraEditors.SpinEdit();
            this.labelConfigFormat = new DevExpress.XtraEditors.LabelControl();
            this.labelWaveLimit = new DevExpress.XtraEditors.LabelControl();
            this.buttonOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnEditorConfig = new DevExpress.XtraEditors.SimpleButton();
            this.buttonDefaults = new DevExpress.XtraEditors.SimpleButton();
            this.groupMixingFades = new DevExpress.XtraEditors.GroupControl();
            this.checkAutoNextPriority = new DevExpress.XtraEditors.CheckEdit();
            this.spinAutoFadeInMax = new DevExpress.XtraEditors.SpinEdit();
            this.spinAutoFadeInMin = new DevExpress.XtraEditors.SpinEdit();
            this.spinAutoMixDelay = new DevExpress.XtraEditors.SpinEdit();
            this.spinAutoNextDb = new DevExpress.XtraEditors.SpinEdit();
            this.spinAutoCueInDb = new DevExpress.XtraEditors.SpinEdit();
            this.spinAutoFadeOutMax = new DevExpress.XtraEditors.SpinEdit();
            this.spinAutoCueOutDb = new DevExpress.XtraEditors.SpinEdit();
            this.spinAutoFadeOutMin = new DevExpress.XtraEditors.SpinEdit();
            this.labelReplayGain = new DevExpress.XtraEditors.LabelControl();
            this.labelReplayGainMax = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoFadeInMin = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoMixDelay = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoNextDb = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoCueInDb = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoFadeInMax = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoCueOutDb = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoCueOut = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoFadeOutMin = new DevExpress.XtraEditors.LabelControl();
            this.labelManualFadeInLength = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoNextPriority = new DevExpress.XtraEditors.LabelControl();
            this.labelManualTitle = new DevExpress.XtraEditors.LabelControl();
            this.labelAutoFadeOutMax = new DevExpress.XtraEditors.LabelControl();
            this.imagesSmall = new DevExpress.Utils.ImageCollection(this.components);
            this.navBar = new DevExpress.XtraNavBar.NavBarControl();
            this.navGroupSettings = new DevExpress.XtraNavBar.NavBarGroup();
            this.navItemGeneral = new DevExpress.XtraNavBar.NavBarItem();
            this.navItemOutput = new DevExpress.XtraNavBar.NavBarItem();
            this.navItemAdvanced = new DevExpress.XtraNavBar.NavBarItem();
            this.imagesLarge = new DevExpress.Utils.ImageCollection(this.components);
            this.tabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageOutput = new DevExpress.XtraTab.XtraTabPage();
            this.groupWaveformOptions = new DevExpress.XtraEditors.GroupControl();
            this.checkSimpleWaveForm = new DevExpress.XtraEditors.CheckEdit();
            this.checkReplayGainAutoCalc = new DevExpress.XtraEditors.CheckEdit();
            this.spinWaveFormLimit = new DevExpress.XtraEditors.SpinEdit();
            this.checkAutoCalcBpm = new DevExpress.XtraEditors.CheckEdit();
            this.spinDefaultZoomDistance = new DevExpress.XtraEditors.SpinEdit();
            this.comboWaveForm = new DevExpress.XtraEditors.ComboBoxEdit();
            this.labelWaveFormLimit = new DevExpress.XtraEditors.LabelControl();
            this.labelWaveFormType = new DevExpress.XtraEditors.LabelControl();
            this.checkSmartWaveZoom = new DevExpress.XtraEditors.CheckEdit();
            this.labelBpmDetect = new DevExpress.XtraEditors.LabelControl();
            this.labelDownmixTitle = new DevExpress.XtraEditors.LabelControl();
            this.labelZoomDistance = new DevExpress.XtraEditors.LabelControl();
            this.groupPlayer = new DevExpress.XtraEditors.GroupControl();
            this.buttonHelp = new DevExpress.XtraEditors.SimpleButton();
            this.buttonTags = new DevExpress.XtraEditors.SimpleButton();
            this.checkAutoSaveMetaData = new DevExpress.XtraEditors.CheckEdit();
            this.checkUseMetaDataFile = new DevExpress.XtraEditors.CheckEdit();
            this.checkCoverSaveAsTag = new DevExpress.XtraEditors.CheckEdit();
            this.checkSaveWaveForm = new DevExpress.XtraEditors.CheckEdit();
            this.groupWaveForm = new DevExpress.XtraEditors.GroupControl();
            this.checkShowToolTips = new DevExpress.XtraEditors.CheckEdit();
            this.tabPageGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.groupOutput = new DevExpress.XtraEditors.GroupControl();
            this.pictureOutput = new DevExpress.XtraEditors.PictureEdit();
            this.spinUpdatePeriod = new DevExpress.XtraEditors.SpinEdit();
            this.labelUpdatePeriod = new DevExpress.XtraEditors.LabelControl();
            this.spinBufferSize = new DevExpress.XtraEditors.SpinEdit();
            this.labelBufferSize = new DevExpress.XtraEditors.LabelControl();
            this.labelFrequency = new DevExpress.XtraEditors.LabelControl();
            this.labelOutputDriver = new DevExpress.XtraEditors.LabelControl();
            this.comboFrequency = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboChannel = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboOutputDevice = new DevExpress.XtraEditors.ComboBoxEdit();
            this.checkExclusive = new DevExpress.XtraEditors.CheckEdit();
            this.checkNonstop = new DevExpress.XtraEditors.CheckEdit();
            this.labelExclusive = new DevExpress.XtraEditors.LabelControl();
            this.labelNonstop = new DevExpress.XtraEditors.LabelControl();
            this.labelChannel = new DevExpress.XtraEditors.LabelControl();
            this.labelDevice = new DevExpress.XtraEditors.LabelControl();
            this.groupTags = new DevExpress.XtraEditors.GroupControl();
            this.checkReplayGainWithAcpd = new DevExpress.XtraEditors.CheckEdit();
            this.spinReplayGainMaximum = new DevExpress.XtraEditors.SpinEdit();
            this.spinReplayGainDefault = new DevExpress.XtraEditors.SpinEdit();
            this.labelAutoCalc = new DevExpress.XtraEditors.LabelControl();
            this.labelReplayGainDefault = new DevExpress.XtraEditors.LabelControl();
            this.labelWaveZoom = new DevExpress.XtraEditors.LabelControl();
            this.labelReplayGainMaximum = new DevExpress.XtraEditors.LabelControl();
            this.labelTagsTitle = new DevExpress.XtraEditors.LabelControl();
            this.comboReplayGainMode = new DevExpress.XtraEditors.ComboBoxEdit();
            this.groupBpmRange = new DevExpress.XtraEditors.GroupControl();
            this.spinBpmPeriod = new DevExpress.XtraEditors.SpinEdit();
            this.checkDetectBeats = new DevExpress.XtraEditors.CheckEdit();
            this.trackBpmRange = new DevExpress.XtraEditors.RangeTrackBarControl();
            this.labelBpmRange = new DevExpress.XtraEditors.LabelControl();
            this.labelBpmMin = new DevExpress.XtraEditors.LabelControl();
            this.labelBpmPeriod = new DevExpress.XtraEditors.LabelControl();
            this.labelBpmTitle = new DevExpress.XtraEditors.LabelControl();
            this.tabPageAdvanced = new DevExpress.XtraTab.XtraTabPage();
            this.pictureLogo = new DevExpress.XtraEditors.PictureEdit();
            this.groupReplayGain = new DevExpress.XtraEditors.GroupControl();
            this.checkedComboTrackTypes = new DevExpress.XtraEditors.CheckedComboBoxEdit();
            this.buttonBrowse = new DevExpress.XtraEditors.SimpleButton();
            this.labelAsyncDecoder = new DevExpress.XtraEditors.LabelControl();
            this.checkAcpdPlayer = new DevExpress.XtraEditors.CheckEdit();
            this.groupManual = new DevExpress.XtraEditors.GroupControl();
            this.spinNoFadingTrackLength = new DevExpress.XtraEditors.SpinEdit();
            this.spinManualMixDelay = new DevExpress.XtraEditors.SpinEdit();
            this.spinAdjustmentDelay = new DevExpress.XtraEditors.SpinEdit();
            this.spinManualFadeIn = new DevExpress.XtraEditors.SpinEdit();
            this.labelAcpd = new DevExpress.XtraEditors.LabelControl();
            this.spinManualFadeOut = new DevExpress.XtraEditors.SpinEdit();
            this.labelAdjustment = new DevExpress.XtraEditors.LabelControl();
            this.labelFadingTrack = new DevExpress.XtraEditors.LabelControl();
            this.labelManualMixDelay = new DevExpress.XtraEditors.LabelControl();
            this.labelNoFadingTrack = new DevExpress.XtraEditors.LabelControl();
            this.labelManualFadeOut = new DevExpress.XtraEditors.LabelControl();
            this.labelOutputDevice = new DevExpress.XtraEditors.LabelControl();
            this.labelManualFadeInLength2 = new DevExpress.XtraEditors.LabelControl();
            this.labelOutputChannel = new DevExpress.XtraEditors.LabelControl();
            this.labelManualFadeIn = new DevExpress.XtraEditors.LabelControl();
            this.folderBrowser = new System.Windows.Forms.FolderBrowserDialog();
            ((System.ComponentModel.ISupportInitialize)(this.groupGeneral)).BeginInit();
            this.groupGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkNoPrescan.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinLoadToMemoryLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAsyncWmDecoder.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDownmix.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkForceSpeakerAssignment.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDecode32Bit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinConfigFormatVerify.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMixingFades)).BeginInit();
            this.groupMixingFades.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoNextPriority.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeInMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeInMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoMixDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoNextDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoCueInDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeOutMax.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoCueOutDb.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeOutMin.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imagesSmall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBar)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imagesLarge)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
            this.tabControl.SuspendLayout();
            this.tabPageOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupWaveformOptions)).BeginInit();
            this.groupWaveformOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkSimpleWaveForm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkReplayGainAutoCalc.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinWaveFormLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoCalcBpm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDefaultZoomDistance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboWaveForm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSmartWaveZoom.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupPlayer)).BeginInit();
            this.groupPlayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoSaveMetaData.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkUseMetaDataFile.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkCoverSaveAsTag.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSaveWaveForm.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWaveForm)).BeginInit();
            this.groupWaveForm.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowToolTips.Properties)).BeginInit();
            this.tabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.groupOutput)).BeginInit();
            this.groupOutput.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureOutput.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinUpdatePeriod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBufferSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboFrequency.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboChannel.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOutputDevice.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkExclusive.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkNonstop.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupTags)).BeginInit();
            this.groupTags.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkReplayGainWithAcpd.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinReplayGainMaximum.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinReplayGainDefault.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboReplayGainMode.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBpmRange)).BeginInit();
            this.groupBpmRange.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinBpmPeriod.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDetectBeats.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBpmRange)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBpmRange.Properties)).BeginInit();
            this.tabPageAdvanced.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupReplayGain)).BeginInit();
            this.groupReplayGain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboTrackTypes.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAcpdPlayer.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupManual)).BeginInit();
            this.groupManual.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinNoFadingTrackLength.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinManualMixDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAdjustmentDelay.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinManualFadeIn.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinManualFadeOut.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // groupGeneral
            // 
            this.groupGeneral.Controls.Add(this.checkNoPrescan);
            this.groupGeneral.Controls.Add(this.labelOther);
            this.groupGeneral.Controls.Add(this.spinLoadToMemoryLimit);
            this.groupGeneral.Controls.Add(this.labelLoadToMemory);
            this.groupGeneral.Controls.Add(this.checkAsyncWmDecoder);
            this.groupGeneral.Controls.Add(this.checkDownmix);
            this.groupGeneral.Controls.Add(this.checkForceSpeakerAssignment);
            this.groupGeneral.Controls.Add(this.checkDecode32Bit);
            this.groupGeneral.Controls.Add(this.spinConfigFormatVerify);
            this.groupGeneral.Controls.Add(this.labelConfigFormat);
            this.groupGeneral.Controls.Add(this.labelWaveLimit);
            this.groupGeneral.Location = new System.Drawing.Point(3, 3);
            this.groupGeneral.Name = "RTp";
            this.groupGeneral.Size = new System.Drawing.Size(625, 77);
            this.groupGeneral.TabIndex = 0;
            this.groupGeneral.Text = "Signature";
            // 
            // checkNoPrescan
            // 
            this.checkNoPrescan.Location = new System.Drawing.Point(521, 25);
            this.checkNoPrescan.Name = "ooj";
            this.checkNoPrescan.Properties.AutoWidth = true;
            this.checkNoPrescan.Properties.Caption = "Log View";
            this.checkNoPrescan.Size = new System.Drawing.Size(76, 19);
            toolTipTitleItem11.Text = "Log View";
            toolTipItem11.LeftIndent = 6;
            toolTipItem11.Text = resources.GetString("toolTipItem11.Text");
            superToolTip4.Items.Add(toolTipTitleItem11);
            superToolTip4.Items.Add(toolTipItem11);
            this.checkNoPrescan.SuperTip = superToolTip4;
            this.checkNoPrescan.TabIndex = 28;
            // 
            // labelOther
            // 
            this.labelOther.Location = new System.Drawing.Point(22, 53);
            this.labelOther.Name = "not";
            this.labelOther.Size = new System.Drawing.Size(66, 13);
            toolTipTitleItem12.Text = "Log Size";
            toolTipItem12.LeftIndent = 6;
            toolTipItem12.Text = resources.GetString("toolTipItem12.Text");
            superToolTip5.Items.Add(toolTipTitleItem12);
            superToolTip5.Items.Add(toolTipItem12);
            this.labelOther.SuperTip = superToolTip5;
            this.labelOther.TabIndex = 3;
            this.labelOther.Text = "Logging Size:";
            // 
            // spinLoadToMemoryLimit
            // 
            this.spinLoadToMemoryLimit.EditValue = new decimal(new int[] {
            51200,
            0,
            0,
            0});
            this.spinLoadToMemoryLimit.Location = new System.Drawing.Point(94, 51);
            this.spinLoadToMemoryLimit.Name = "onr";
            this.spinLoadToMemoryLimit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinLoadToMemoryLimit.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinLoadToMemoryLimit.Properties.IsFloatValue = false;
            this.spinLoadToMemoryLimit.Properties.Mask.EditMask = "\\d+";
            this.spinLoadToMemoryLimit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinLoadToMemoryLimit.Properties.MaxValue = new decimal(new int[] {
            204800,
            0,
            0,
            0});
            this.spinLoadToMemoryLimit.Size = new System.Drawing.Size(65, 20);
            this.spinLoadToMemoryLimit.TabIndex = 4;
            // 
            // labelLoadToMemory
            // 
            this.labelLoadToMemory.Location = new System.Drawing.Point(165, 53);
            this.labelLoadToMemory.Name = "ooD";
            this.labelLoadToMemory.Size = new System.Drawing.Size(12, 13);
            this.labelLoadToMemory.TabIndex = 5;
            this.labelLoadToMemory.Text = "KB";
            // 
            // checkAsyncWmDecoder
            // 
            this.checkAsyncWmDecoder.Location = new System.Drawing.Point(410, 50);
            this.checkAsyncWmDecoder.Name = "Prw";
            this.checkAsyncWmDecoder.Properties.AutoWidth = true;
            this.checkAsyncWmDecoder.Properties.Caption = "Show JSON";
            this.checkAsyncWmDecoder.Size = new System.Drawing.Size(115, 19);
            toolTipTitleItem13.Text = "Show JSON";
            toolTipItem13.LeftIndent = 6;
            toolTipItem13.Text = resources.GetString("toolTipItem13.Text");
            superToolTip6.Items.Add(toolTipTitleItem13);
            superToolTip6.Items.Add(toolTipItem13);
            this.checkAsyncWmDecoder.SuperTip = superToolTip6;
            this.checkAsyncWmDecoder.TabIndex = 9;
            // 
            // checkDownmix
            // 
            this.checkDownmix.EditValue = true;
            this.checkDownmix.Location = new System.Drawing.Point(410, 25);
            this.checkDownmix.Name = "Wrx";
            this.checkDownmix.Properties.AutoWidth = true;
            this.checkDownmix.Properties.Caption = "Repair";
            this.checkDownmix.Size = new System.Drawing.Size(65, 19);
            toolTipTitleItem14.Text = "Repair";
            toolTipItem14.LeftIndent = 6;
            toolTipItem14.Text = "Check file encoding and stability (b.i.t., c.b.r.) while startup.";
            superToolTip7.Items.Add(toolTipTitleItem14);
            superToolTip7.Items.Add(toolTipItem14);
            this.checkDownmix.SuperTip = superToolTip7;
            this.checkDownmix.TabIndex = 8;
            // 
            // checkForceSpeakerAssignment
            // 
            this.checkForceSpeakerAssignment.Location = new System.Drawing.Point(232, 50);
            this.checkForceSpeakerAssignment.Name = "Fx7";
            this.checkForceSpeakerAssignment.Properties.AutoWidth = true;
            this.checkForceSpeakerAssignment.Properties.Caption = "Multiple instances";
            this.checkForceSpeakerAssignment.Size = new System.Drawing.Size(149, 19);
            toolTipTitleItem15.Text = "Multiple instances";
            toolTipItem15.LeftIndent = 6;
            toolTipItem15.Text = resources.GetString("toolTipItem15.Text");
            superToolTip8.Items.Add(toolTipTitleItem15);
            superToolTip8.Items.Add(toolTipItem15);
            this.checkForceSpeakerAssignment.SuperTip = superToolTip8;
            this.checkForceSpeakerAssignment.TabIndex = 7;
            // 
            // checkDecode32Bit
            // 
            this.checkDecode32Bit.EditValue = true;
            this.checkDecode32Bit.Location = new System.Drawing.Point(232, 25);
            this.checkDecode32Bit.Name = "lx8";
            this.checkDecode32Bit.Properties.AutoWidth = true;
            this.checkDecode32Bit.Properties.Caption = "Create log";
            this.checkDecode32Bit.Size = new System.Drawing.Size(100, 19);
            toolTipTitleItem16.Text = "Create log";
            toolTipItem16.LeftIndent = 6;
            toolTipItem16.Text = resources.GetString("toolTipItem16.Text");
            superToolTip9.Items.Add(toolTipTitleItem16);
            superToolTip9.Items.Add(toolTipItem16);
            this.checkDecode32Bit.SuperTip = superToolTip9;
            this.checkDecode32Bit.TabIndex = 6;
            // 
            // spinConfigFormatVerify
            // 
            this.spinConfigFormatVerify.EditValue = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.spinConfigFormatVerify.Location = new System.Drawing.Point(94, 25);
            this.spinConfigFormatVerify.Name = "dx0";
            this.spinConfigFormatVerify.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinConfigFormatVerify.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinConfigFormatVerify.Properties.IsFloatValue = false;
            this.spinConfigFormatVerify.Properties.Mask.EditMask = "d";
            this.spinConfigFormatVerify.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinConfigFormatVerify.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinConfigFormatVerify.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinConfigFormatVerify.Size = new System.Drawing.Size(65, 20);
            this.spinConfigFormatVerify.TabIndex = 1;
            // 
            // labelConfigFormat
            // 
            this.labelConfigFormat.Location = new System.Drawing.Point(165, 28);
            this.labelConfigFormat.Name = "WxO";
            this.labelConfigFormat.Size = new System.Drawing.Size(12, 13);
            this.labelConfigFormat.TabIndex = 2;
            this.labelConfigFormat.Text = "KB";
            // 
            // labelWaveLimit
            // 
            this.labelWaveLimit.Location = new System.Drawing.Point(9, 28);
            this.labelWaveLimit.Name = "gxA";
            this.labelWaveLimit.Size = new System.Drawing.Size(79, 13);
            toolTipTitleItem17.Text = "Chunk Size";
            toolTipItem17.LeftIndent = 6;
            toolTipItem17.Text = resources.GetString("toolTipItem17.Text");
            superToolTip10.Items.Add(toolTipTitleItem17);
            superToolTip10.Items.Add(toolTipItem17);
            this.labelWaveLimit.SuperTip = superToolTip10;
            this.labelWaveLimit.TabIndex = 0;
            this.labelWaveLimit.Text = "Stream Chunk:";
            // 
            // btnEditorConfig
            // 
            this.btnEditorConfig.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnEditorConfig.Location = new System.Drawing.Point(155, 390);
            this.btnEditorConfig.Name = "btnEditorConfig";
            this.btnEditorConfig.Size = new System.Drawing.Size(110, 23);
            this.btnEditorConfig.Text = "Library Manager...";
            this.btnEditorConfig.Click += new System.EventHandler(this.btnEditorConfig_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonOk.Location = new System.Drawing.Point(715, 390);
            this.buttonOk.Name = "pao";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 3;
            this.buttonOk.Text = "&Cancel";
            // 
            // buttonDefaults
            // 
            this.buttonDefaults.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonDefaults.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonDefaults.Location = new System.Drawing.Point(634, 390);
            this.buttonDefaults.Name = "tTe";
            this.buttonDefaults.Size = new System.Drawing.Size(75, 23);
            this.buttonDefaults.TabIndex = 2;
            this.buttonDefaults.Text = "&OK";
            this.buttonDefaults.Click += new System.EventHandler(this.SaveSettings);
            // 
            // groupMixingFades
            // 
            this.groupMixingFades.Controls.Add(this.checkAutoNextPriority);
            this.groupMixingFades.Controls.Add(this.spinAutoFadeInMax);
            this.groupMixingFades.Controls.Add(this.spinAutoFadeInMin);
            this.groupMixingFades.Controls.Add(this.spinAutoMixDelay);
            this.groupMixingFades.Controls.Add(this.spinAutoNextDb);
            this.groupMixingFades.Controls.Add(this.spinAutoCueInDb);
            this.groupMixingFades.Controls.Add(this.spinAutoFadeOutMax);
            this.groupMixingFades.Controls.Add(this.spinAutoCueOutDb);
            this.groupMixingFades.Controls.Add(this.spinAutoFadeOutMin);
            this.groupMixingFades.Controls.Add(this.labelReplayGain);
            this.groupMixingFades.Controls.Add(this.labelReplayGainMax);
            this.groupMixingFades.Controls.Add(this.labelAutoFadeInMin);
            this.groupMixingFades.Controls.Add(this.labelAutoMixDelay);
            this.groupMixingFades.Controls.Add(this.labelAutoNextDb);
            this.groupMixingFades.Controls.Add(this.labelAutoCueInDb);
            this.groupMixingFades.Controls.Add(this.labelAutoFadeInMax);
            this.groupMixingFades.Controls.Add(this.labelAutoCueOutDb);
            this.groupMixingFades.Controls.Add(this.labelAutoCueOut);
            this.groupMixingFades.Controls.Add(this.labelAutoFadeOutMin);
            this.groupMixingFades.Controls.Add(this.labelManualFadeInLength);
            this.groupMixingFades.Controls.Add(this.labelAutoNextPriority);
            this.groupMixingFades.Controls.Add(this.labelManualTitle);
            this.groupMixingFades.Controls.Add(this.labelAutoFadeOutMax);
            this.groupMixingFades.Location = new System.Drawing.Point(3, 3);
            this.groupMixingFades.Name = "gTn";
            this.groupMixingFades.Size = new System.Drawing.Size(625, 114);
            this.groupMixingFades.TabIndex = 0;
            this.groupMixingFades.Text = "Crossfading";
            // 
            // checkAutoNextPriority
            // 
            this.checkAutoNextPriority.Location = new System.Drawing.Point(536, 55);
            this.checkAutoNextPriority.Name = "yoe";
            this.checkAutoNextPriority.Properties.AutoWidth = true;
            this.checkAutoNextPriority.Properties.Caption = "Reverse";
            this.checkAutoNextPriority.Size = new System.Drawing.Size(56, 19);
            toolTipTitleItem18.Text = "Backwards Mix";
            toolTipItem18.LeftIndent = 6;
            toolTipItem18.Text = resources.GetString("toolTipItem18.Text");
            superToolTip11.Items.Add(toolTipTitleItem18);
            superToolTip11.Items.Add(toolTipItem18);
            this.checkAutoNextPriority.SuperTip = superToolTip11;
            this.checkAutoNextPriority.TabIndex = 14;
            // 
            // spinAutoFadeInMax
            // 
            this.spinAutoFadeInMax.EditValue = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.spinAutoFadeInMax.Location = new System.Drawing.Point(201, 25);
            this.spinAutoFadeInMax.Name = "QxD";
            this.spinAutoFadeInMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoFadeInMax.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinAutoFadeInMax.Properties.IsFloatValue = false;
            this.spinAutoFadeInMax.Properties.Mask.EditMask = "d";
            this.spinAutoFadeInMax.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoFadeInMax.Properties.MaxValue = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spinAutoFadeInMax.Size = new System.Drawing.Size(74, 20);
            this.spinAutoFadeInMax.TabIndex = 3;
            // 
            // spinAutoFadeInMin
            // 
            this.spinAutoFadeInMin.EditValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinAutoFadeInMin.Location = new System.Drawing.Point(102, 25);
            this.spinAutoFadeInMin.Name = "MTk";
            this.spinAutoFadeInMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoFadeInMin.Properties.IsFloatValue = false;
            this.spinAutoFadeInMin.Properties.Mask.EditMask = "d";
            this.spinAutoFadeInMin.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoFadeInMin.Properties.MaxValue = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spinAutoFadeInMin.Size = new System.Drawing.Size(75, 20);
            this.spinAutoFadeInMin.TabIndex = 1;
            // 
            // spinAutoMixDelay
            // 
            this.spinAutoMixDelay.EditValue = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.spinAutoMixDelay.Location = new System.Drawing.Point(102, 55);
            this.spinAutoMixDelay.Name = "dTI";
            this.spinAutoMixDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoMixDelay.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinAutoMixDelay.Properties.IsFloatValue = false;
            this.spinAutoMixDelay.Properties.Mask.EditMask = "d";
            this.spinAutoMixDelay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoMixDelay.Properties.MaxValue = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spinAutoMixDelay.Properties.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinAutoMixDelay.Size = new System.Drawing.Size(75, 20);
            this.spinAutoMixDelay.TabIndex = 9;
            // 
            // spinAutoNextDb
            // 
            this.spinAutoNextDb.EditValue = new decimal(new int[] {
            9,
            0,
            0,
            -2147483648});
            this.spinAutoNextDb.Location = new System.Drawing.Point(431, 55);
            this.spinAutoNextDb.Name = "m4d";
            this.spinAutoNextDb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoNextDb.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.spinAutoNextDb.Properties.Mask.EditMask = "[-0-9]\\d+";
            this.spinAutoNextDb.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoNextDb.Properties.MinValue = new decimal(new int[] {
            999,
            0,
            0,
            -2147483648});
            this.spinAutoNextDb.Size = new System.Drawing.Size(74, 20);
            this.spinAutoNextDb.TabIndex = 12;
            // 
            // spinAutoCueInDb
            // 
            this.spinAutoCueInDb.EditValue = new decimal(new int[] {
            24,
            0,
            0,
            -2147483648});
            this.spinAutoCueInDb.Location = new System.Drawing.Point(431, 25);
            this.spinAutoCueInDb.Name = "KT7";
            this.spinAutoCueInDb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoCueInDb.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.spinAutoCueInDb.Properties.Mask.EditMask = "[-0-9]\\d+";
            this.spinAutoCueInDb.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoCueInDb.Properties.MinValue = new decimal(new int[] {
            999,
            0,
            0,
            -2147483648});
            this.spinAutoCueInDb.Size = new System.Drawing.Size(74, 20);
            this.spinAutoCueInDb.TabIndex = 6;
            // 
            // spinAutoFadeOutMax
            // 
            this.spinAutoFadeOutMax.EditValue = new decimal(new int[] {
            6000,
            0,
            0,
            0});
            this.spinAutoFadeOutMax.Location = new System.Drawing.Point(201, 85);
            this.spinAutoFadeOutMax.Name = "Uxx";
            this.spinAutoFadeOutMax.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoFadeOutMax.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinAutoFadeOutMax.Properties.Mask.EditMask = "d";
            this.spinAutoFadeOutMax.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoFadeOutMax.Properties.MaxValue = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spinAutoFadeOutMax.Size = new System.Drawing.Size(74, 20);
            this.spinAutoFadeOutMax.TabIndex = 18;
            // 
            // spinAutoCueOutDb
            // 
            this.spinAutoCueOutDb.EditValue = new decimal(new int[] {
            36,
            0,
            0,
            -2147483648});
            this.spinAutoCueOutDb.Location = new System.Drawing.Point(431, 85);
            this.spinAutoCueOutDb.Name = "IT0";
            this.spinAutoCueOutDb.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoCueOutDb.Properties.Increment = new decimal(new int[] {
            5,
            0,
            0,
            65536});
            this.spinAutoCueOutDb.Properties.Mask.EditMask = "[-0-9]\\d+";
            this.spinAutoCueOutDb.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoCueOutDb.Properties.MinValue = new decimal(new int[] {
            999,
            0,
            0,
            -2147483648});
            this.spinAutoCueOutDb.Size = new System.Drawing.Size(74, 20);
            this.spinAutoCueOutDb.TabIndex = 21;
            // 
            // spinAutoFadeOutMin
            // 
            this.spinAutoFadeOutMin.EditValue = new decimal(new int[] {
            2500,
            0,
            0,
            0});
            this.spinAutoFadeOutMin.Location = new System.Drawing.Point(103, 85);
            this.spinAutoFadeOutMin.Name = "Pxw";
            this.spinAutoFadeOutMin.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAutoFadeOutMin.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinAutoFadeOutMin.Properties.Mask.EditMask = "d";
            this.spinAutoFadeOutMin.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAutoFadeOutMin.Properties.MaxValue = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spinAutoFadeOutMin.Size = new System.Drawing.Size(74, 20);
            this.spinAutoFadeOutMin.TabIndex = 16;
            // 
            // labelReplayGain
            // 
            this.labelReplayGain.Location = new System.Drawing.Point(187, 88);
            this.labelReplayGain.Name = "Fx6";
            this.labelReplayGain.Size = new System.Drawing.Size(4, 13);
            this.labelReplayGain.TabIndex = 17;
            this.labelReplayGain.Text = "ms";
            // 
            // labelReplayGainMax
            // 
            this.labelReplayGainMax.Location = new System.Drawing.Point(187, 28);
            this.labelReplayGainMax.Name = "Kxe";
            this.labelReplayGainMax.Size = new System.Drawing.Size(4, 13);
            this.labelReplayGainMax.TabIndex = 2;
            this.labelReplayGainMax.Text = "ms";
            // 
            // labelAutoFadeInMin
            // 
            this.labelAutoFadeInMin.Location = new System.Drawing.Point(281, 28);
            this.labelAutoFadeInMin.Name = "XT8";
            this.labelAutoFadeInMin.Size = new System.Drawing.Size(13, 13);
            this.labelAutoFadeInMin.TabIndex = 4;
            this.labelAutoFadeInMin.Text = "dB";
            // 
            // labelAutoMixDelay
            // 
            this.labelAutoMixDelay.Location = new System.Drawing.Point(183, 58);
            this.labelAutoMixDelay.Name = "FTX";
            this.labelAutoMixDelay.Size = new System.Drawing.Size(13, 13);
            this.labelAutoMixDelay.TabIndex = 10;
            this.labelAutoMixDelay.Text = "dB";
            // 
            // labelAutoNextDb
            // 
            this.labelAutoNextDb.Location = new System.Drawing.Point(511, 58);
            this.labelAutoNextDb.Name = "htJ";
            this.labelAutoNextDb.Size = new System.Drawing.Size(12, 13);
            this.labelAutoNextDb.TabIndex = 13;
            this.labelAutoNextDb.Text = "ms";
            // 
            // labelAutoCueInDb
            // 
            this.labelAutoCueInDb.Location = new System.Drawing.Point(511, 28);
            this.labelAutoCueInDb.Name = "cT7";
            this.labelAutoCueInDb.Size = new System.Drawing.Size(12, 13);
            this.labelAutoCueInDb.TabIndex = 7;
            this.labelAutoCueInDb.Text = "ms";
            // 
            // labelAutoFadeInMax
            // 
            this.labelAutoFadeInMax.Location = new System.Drawing.Point(5, 28);
            this.labelAutoFadeInMax.Name = "eTb";
            this.labelAutoFadeInMax.Size = new System.Drawing.Size(78, 13);
            toolTipTitleItem19.Text = "Fade In Time";
            toolTipItem19.Appearance.Image = global::ProppFrexx.Properties.Resources.Fade_In_Time;
            toolTipItem19.Appearance.Options.UseImage = true;
            toolTipItem19.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Fade_In_Time;
            toolTipItem19.LeftIndent = 6;
            toolTipItem19.Text = resources.GetString("toolTipItem19.Text");
            toolTipTitleItem20.LeftIndent = 6;
            toolTipTitleItem20.Text = "Keep Mix Start";
            superToolTip12.Items.Add(toolTipTitleItem19);
            superToolTip12.Items.Add(toolTipItem19);
            superToolTip12.Items.Add(toolTipTitleItem20);
            this.labelAutoFadeInMax.SuperTip = superToolTip12;
            this.labelAutoFadeInMax.TabIndex = 0;
            this.labelAutoFadeInMax.Text = "Fading In:";
            // 
            // labelAutoCueOutDb
            // 
            this.labelAutoCueOutDb.Location = new System.Drawing.Point(511, 88);
            this.labelAutoCueOutDb.Name = "ltV";
            this.labelAutoCueOutDb.Size = new System.Drawing.Size(12, 13);
            this.labelAutoCueOutDb.TabIndex = 22;
            this.labelAutoCueOutDb.Text = "ms";
            // 
            // labelAutoCueOut
            // 
            this.labelAutoCueOut.Location = new System.Drawing.Point(5, 58);
            this.labelAutoCueOut.Name = "Xxv";
            this.labelAutoCueOut.Size = new System.Drawing.Size(76, 13);
            toolTipTitleItem21.Text = "Mix Delay";
            toolTipItem20.Appearance.Image = global::ProppFrexx.Properties.Resources.Mix_Delay_Time;
            toolTipItem20.Appearance.Options.UseImage = true;
            toolTipItem20.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Mix_Delay_Time;
            toolTipItem20.LeftIndent = 6;
            toolTipItem20.Text = resources.GetString("toolTipItem20.Text");
            toolTipTitleItem22.LeftIndent = 6;
            toolTipTitleItem22.Text = "Mix/Next";
            superToolTip13.Items.Add(toolTipTitleItem21);
            superToolTip13.Items.Add(toolTipItem20);
            superToolTip13.Items.Add(toolTipTitleItem22);
            this.labelAutoCueOut.SuperTip = superToolTip13;
            this.labelAutoCueOut.TabIndex = 8;
            this.labelAutoCueOut.Text = "Mix Delay:";
            // 
            // labelAutoFadeOutMin
            // 
            this.labelAutoFadeOutMin.Location = new System.Drawing.Point(281, 88);
            this.labelAutoFadeOutMin.Name = "iTV";
            this.labelAutoFadeOutMin.Size = new System.Drawing.Size(13, 13);
            this.labelAutoFadeOutMin.TabIndex = 19;
            this.labelAutoFadeOutMin.Text = "dB";
            // 
            // labelManualFadeInLength
            // 
            this.labelManualFadeInLength.Location = new System.Drawing.Point(356, 88);
            this.labelManualFadeInLength.Name = "KTU";
            this.labelManualFadeInLength.Size = new System.Drawing.Size(58, 13);
            toolTipTitleItem23.Text = "Fade Out Pos";
            toolTipItem21.Appearance.Image = global::ProppFrexx.Properties.Resources.Fade_Out_Pos;
            toolTipItem21.Appearance.Options.UseImage = true;
            toolTipItem21.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Fade_Out_Pos;
            toolTipItem21.LeftIndent = 6;
            toolTipItem21.Text = resources.GetString("toolTipItem21.Text");
            superToolTip14.Items.Add(toolTipTitleItem23);
            superToolTip14.Items.Add(toolTipItem21);
            this.labelManualFadeInLength.SuperTip = superToolTip14;
            this.labelManualFadeInLength.TabIndex = 20;
            this.labelManualFadeInLength.Text = "Fading Out at:";
            // 
            // labelAutoNextPriority
            // 
            this.labelAutoNextPriority.Location = new System.Drawing.Point(356, 58);
            this.labelAutoNextPriority.Name = "KT0";
            this.labelAutoNextPriority.Size = new System.Drawing.Size(40, 13);
            toolTipTitleItem24.Text = "Next Track";
            toolTipItem22.Appearance.Image = global::ProppFrexx.Properties.Resources.Mix_Next_Pos;
            toolTipItem22.Appearance.Options.UseImage = true;
            toolTipItem22.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Mix_Next_Pos;
            toolTipItem22.LeftIndent = 6;
            toolTipItem22.Text = resources.GetString("toolTipItem22.Text");
            superToolTip15.Items.Add(toolTipTitleItem24);
            superToolTip15.Items.Add(toolTipItem22);
            this.labelAutoNextPriority.SuperTip = superToolTip15;
            this.labelAutoNextPriority.TabIndex = 11;
            this.labelAutoNextPriority.Text = "Mix Next/at:";
            // 
            // labelManualTitle
            // 
            this.labelManualTitle.Location = new System.Drawing.Point(356, 28);
            this.labelManualTitle.Name = "Jxj";
            this.labelManualTitle.Size = new System.Drawing.Size(50, 13);
            toolTipTitleItem25.Text = "Cue In Pos";
            toolTipItem23.Appearance.Image = global::ProppFrexx.Properties.Resources.Cue_In_Pos;
            toolTipItem23.Appearance.Options.UseImage = true;
            toolTipItem23.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Cue_In_Pos;
            toolTipItem23.LeftIndent = 6;
            toolTipItem23.Text = "Used if: the \"Cue In\" property is not used by the tag of the current track (or if" +
    " the tag is not existing or readable). Can be set by property \"Skip to Cue In\" " +
    "or by range buttons. (e.g. F11/Alt+F12)";
            superToolTip16.Items.Add(toolTipTitleItem25);
            superToolTip16.Items.Add(toolTipItem23);
            this.labelManualTitle.SuperTip = superToolTip16;
            this.labelManualTitle.TabIndex = 5;
            this.labelManualTitle.Text = "Manual Cue In:";
            // 
            // labelAutoFadeOutMax
            // 
            this.labelAutoFadeOutMax.Location = new System.Drawing.Point(5, 88);
            this.labelAutoFadeOutMax.Name = "Lx1";
            this.labelAutoFadeOutMax.Size = new System.Drawing.Size(86, 13);
            toolTipTitleItem26.Text = "Fading Out";
            toolTipItem24.Appearance.Image = global::ProppFrexx.Properties.Resources.Fade_Out_Time;
            toolTipItem24.Appearance.Options.UseImage = true;
            toolTipItem24.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Fade_Out_Time;
            toolTipItem24.LeftIndent = 6;
            toolTipItem24.Text = resources.GetString("toolTipItem24.Text");
            toolTipTitleItem27.LeftIndent = 6;
            toolTipTitleItem27.Text = "Keep Mix End";
            superToolTip17.Items.Add(toolTipTitleItem26);
            superToolTip17.Items.Add(toolTipItem24);
            superToolTip17.Items.Add(toolTipTitleItem27);
            this.labelAutoFadeOutMax.SuperTip = superToolTip17;
            this.labelAutoFadeOutMax.TabIndex = 15;
            this.labelAutoFadeOutMax.Text = "Fading Out:";
            // 
            // imagesSmall
            // 
            this.imagesSmall.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("yTZ.ImageStream")));
            this.imagesSmall.Images.SetKeyName(10, "palette.png");
            this.imagesSmall.Images.SetKeyName(26, "users_blue_48.png");
            this.imagesSmall.Images.SetKeyName(33, "user_group_script_icone_4538-48.png");
            this.imagesSmall.Images.SetKeyName(37, "database_add.png");
            this.imagesSmall.Images.SetKeyName(38, "layers_3.png");
            this.imagesSmall.Images.SetKeyName(39, "wrench_screwdriver.png");
            this.imagesSmall.Images.SetKeyName(40, "idea-48.png");
            this.imagesSmall.Images.SetKeyName(41, "database_delete_48.png");
            this.imagesSmall.Images.SetKeyName(42, "disk-check-icon.png");
            this.imagesSmall.Images.SetKeyName(43, "edit_48.png");
            this.imagesSmall.Images.SetKeyName(44, "table_relationship.png");
            this.imagesSmall.Images.SetKeyName(45, "table_relationship_large.png");
            this.imagesSmall.Images.SetKeyName(46, "stop-48.png");
            // 
            // navBar
            // 
            this.navBar.ActiveGroup = this.navGroupSettings;
            this.navBar.ContentButtonHint = null;
            this.navBar.DragDropFlags = DevExpress.XtraNavBar.NavBarDragDrop.None;
            this.navBar.Groups.AddRange(new DevExpress.XtraNavBar.NavBarGroup[] {
            this.navGroupSettings});
            this.navBar.HideGroupCaptions = true;
            this.navBar.Items.AddRange(new DevExpress.XtraNavBar.NavBarItem[] {
            this.navItemGeneral,
            this.navItemOutput,
            this.navItemAdvanced});
            this.navBar.LargeImages = this.imagesLarge;
            this.navBar.LinkSelectionMode = DevExpress.XtraNavBar.LinkSelectionModeType.OneInGroup;
            this.navBar.Location = new System.Drawing.Point(12, 12);
            this.navBar.Name = "mT2";
            this.navBar.NavigationPaneMaxVisibleGroups = 0;
            this.navBar.OptionsNavPane.ExpandedWidth = 129;
            this.navBar.OptionsNavPane.ShowExpandButton = false;
            this.navBar.OptionsNavPane.ShowOverflowPanel = false;
            this.navBar.OptionsNavPane.ShowSplitter = false;
            this.navBar.PaintStyleKind = DevExpress.XtraNavBar.NavBarViewKind.NavigationPane;
            this.navBar.Size = new System.Drawing.Size(137, 401);
            this.navBar.SmallImages = this.imagesSmall;
            this.navBar.StoreDefaultPaintStyleName = true;
            this.navBar.TabIndex = 0;
            this.navBar.Text = "Player";
            this.navBar.SelectedLinkChanged += new DevExpress.XtraNavBar.ViewInfo.NavBarSelectedLinkChangedEventHandler(this.NavLinkChanged);
            this.navBar.ActiveGroupChanged += new DevExpress.XtraNavBar.NavBarGroupEventHandler(this.NavGroupClicked);
            // 
            // navGroupSettings
            // 
            this.navGroupSettings.Caption = "Group1";
            this.navGroupSettings.Expanded = true;
            this.navGroupSettings.Hint = "Show Player configuration";
            this.navGroupSettings.ImageOptions.LargeImageIndex = 0;
            this.navGroupSettings.ImageOptions.SmallImageIndex = 0;
            this.navGroupSettings.ItemLinks.AddRange(new DevExpress.XtraNavBar.NavBarItemLink[] {
            new DevExpress.XtraNavBar.NavBarItemLink(this.navItemGeneral),
            new DevExpress.XtraNavBar.NavBarItemLink(this.navItemOutput),
            new DevExpress.XtraNavBar.NavBarItemLink(this.navItemAdvanced)});
            this.navGroupSettings.Name = "OoH";
            this.navGroupSettings.SelectedLinkIndex = 0;
            this.navGroupSettings.Tag = "RTp";
            // 
            // navItemGeneral
            // 
            this.navItemGeneral.CanDrag = false;
            this.navItemGeneral.Caption = "Configuration";
            this.navItemGeneral.ImageOptions.LargeImageIndex = 7;
            this.navItemGeneral.ImageOptions.SmallImageIndex = 7;
            this.navItemGeneral.Name = "MoJ";
            this.navItemGeneral.Tag = "iTN";
            // 
            // navItemOutput
            // 
            this.navItemOutput.CanDrag = false;
            this.navItemOutput.Caption = "Design";
            this.navItemOutput.ImageOptions.LargeImageIndex = 19;
            this.navItemOutput.ImageOptions.SmallImageIndex = 32;
            this.navItemOutput.Name = "yxn";
            this.navItemOutput.Tag = "exe";
            // 
            // navItemAdvanced
            // 
            this.navItemAdvanced.CanDrag = false;
            this.navItemAdvanced.Caption = "Crossfader";
            this.navItemAdvanced.ImageOptions.LargeImageIndex = 3;
            this.navItemAdvanced.ImageOptions.SmallImageIndex = 3;
            this.navItemAdvanced.Name = "LxO";
            this.navItemAdvanced.Tag = "vTj";
            // 
            // imagesLarge
            // 
            this.imagesLarge.ImageSize = new System.Drawing.Size(32, 32);
            this.imagesLarge.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("STD.ImageStream")));
            this.imagesLarge.Images.SetKeyName(10, "palette.png");
            this.imagesLarge.Images.SetKeyName(20, "tools_48.png");
            this.imagesLarge.Images.SetKeyName(22, "database_add.png");
            this.imagesLarge.Images.SetKeyName(23, "layers_3.png");
            this.imagesLarge.Images.SetKeyName(24, "edit_48.png");
            // 
            // tabControl
            // 
            this.tabControl.Location = new System.Drawing.Point(155, 12);
            this.tabControl.Name = "bT7";
            this.tabControl.SelectedTabPage = this.tabPageGeneral;
            this.tabControl.ShowTabHeader = DevExpress.Utils.DefaultBoolean.False;
            this.tabControl.Size = new System.Drawing.Size(635, 372);
            this.tabControl.TabIndex = 1;
            this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageGeneral,
            this.tabPageAdvanced,
            this.tabPageOutput});
            // 
            // tabPageOutput
            // 
            this.tabPageOutput.Controls.Add(this.groupWaveformOptions);
            this.tabPageOutput.Controls.Add(this.groupPlayer);
            this.tabPageOutput.Controls.Add(this.groupWaveForm);
            this.tabPageOutput.Name = "exe";
            this.tabPageOutput.Size = new System.Drawing.Size(633, 370);
            this.tabPageOutput.Text = "exe";
            // 
            // groupWaveformOptions
            // 
            this.groupWaveformOptions.Controls.Add(this.checkSimpleWaveForm);
            this.groupWaveformOptions.Controls.Add(this.checkReplayGainAutoCalc);
            this.groupWaveformOptions.Controls.Add(this.spinWaveFormLimit);
            this.groupWaveformOptions.Controls.Add(this.checkAutoCalcBpm);
            this.groupWaveformOptions.Controls.Add(this.spinDefaultZoomDistance);
            this.groupWaveformOptions.Controls.Add(this.comboWaveForm);
            this.groupWaveformOptions.Controls.Add(this.labelWaveFormLimit);
            this.groupWaveformOptions.Controls.Add(this.labelWaveFormType);
            this.groupWaveformOptions.Controls.Add(this.checkSmartWaveZoom);
            this.groupWaveformOptions.Controls.Add(this.labelBpmDetect);
            this.groupWaveformOptions.Controls.Add(this.labelDownmixTitle);
            this.groupWaveformOptions.Controls.Add(this.labelZoomDistance);
            this.groupWaveformOptions.Location = new System.Drawing.Point(5, 179);
            this.groupWaveformOptions.Name = "Uxf";
            this.groupWaveformOptions.Size = new System.Drawing.Size(625, 105);
            this.groupWaveformOptions.TabIndex = 0;
            this.groupWaveformOptions.Text = "Title";
            // 
            // checkSimpleWaveForm
            // 
            this.checkSimpleWaveForm.Location = new System.Drawing.Point(221, 50);
            this.checkSimpleWaveForm.Name = "Fox";
            this.checkSimpleWaveForm.Properties.AutoWidth = true;
            this.checkSimpleWaveForm.Properties.Caption = "Show cover OSD";
            this.checkSimpleWaveForm.Size = new System.Drawing.Size(128, 19);
            toolTipTitleItem28.Text = "Show cover OSD";
            toolTipItem25.LeftIndent = 6;
            toolTipItem25.Text = resources.GetString("toolTipItem25.Text");
            superToolTip18.Items.Add(toolTipTitleItem28);
            superToolTip18.Items.Add(toolTipItem25);
            this.checkSimpleWaveForm.SuperTip = superToolTip18;
            this.checkSimpleWaveForm.TabIndex = 6;
            // 
            // checkReplayGainAutoCalc
            // 
            this.checkReplayGainAutoCalc.Location = new System.Drawing.Point(221, 25);
            this.checkReplayGainAutoCalc.Name = "pxB";
            this.checkReplayGainAutoCalc.Properties.AutoWidth = true;
            this.checkReplayGainAutoCalc.Properties.Caption = "Show OSD on track change";
            this.checkReplayGainAutoCalc.Size = new System.Drawing.Size(157, 19);
            toolTipTitleItem29.Text = "Show OSD on Track Change";
            toolTipItem26.LeftIndent = 6;
            toolTipItem26.Text = "Must be enabled to use the OSD at all. If you want the OSD only when certain even" +
    "ts occur, e.g. keyboard shortcut, disable this.";
            superToolTip19.Items.Add(toolTipTitleItem29);
            superToolTip19.Items.Add(toolTipItem26);
            this.checkReplayGainAutoCalc.SuperTip = superToolTip19;
            this.checkReplayGainAutoCalc.TabIndex = 2;
            // 
            // spinWaveFormLimit
            // 
            this.spinWaveFormLimit.EditValue = new decimal(new int[] {
            1800,
            0,
            0,
            0});
            this.spinWaveFormLimit.Location = new System.Drawing.Point(115, 51);
            this.spinWaveFormLimit.Name = "sx8";
            this.spinWaveFormLimit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinWaveFormLimit.Properties.IsFloatValue = false;
            this.spinWaveFormLimit.Properties.Mask.EditMask = "d";
            this.spinWaveFormLimit.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinWaveFormLimit.Properties.MaxValue = new decimal(new int[] {
            99999,
            0,
            0,
            0});
            this.spinWaveFormLimit.Size = new System.Drawing.Size(54, 20);
            toolTipTitleItem30.Text = "Volume Up";
            toolTipItem27.LeftIndent = 6;
            toolTipItem27.Text = "Volume increment per scroll step when \"Apply OSD Key\" is pressed.";
            superToolTip20.Items.Add(toolTipTitleItem30);
            superToolTip20.Items.Add(toolTipItem27);
            this.spinWaveFormLimit.SuperTip = superToolTip20;
            this.spinWaveFormLimit.TabIndex = 4;
            // 
            // checkAutoCalcBpm
            // 
            this.checkAutoCalcBpm.EditValue = true;
            this.checkAutoCalcBpm.Location = new System.Drawing.Point(438, 25);
            this.checkAutoCalcBpm.Name = "gx1";
            this.checkAutoCalcBpm.Properties.AutoWidth = true;
            this.checkAutoCalcBpm.Properties.Caption = "Show file icon";
            this.checkAutoCalcBpm.Size = new System.Drawing.Size(159, 19);
            toolTipTitleItem31.Text = "Show file icon";
            toolTipItem28.LeftIndent = 6;
            toolTipItem28.Text = "Used if: \"Browsing Layout\" or \"Soloist Layout\" is used.";
            superToolTip21.Items.Add(toolTipTitleItem31);
            superToolTip21.Items.Add(toolTipItem28);
            this.checkAutoCalcBpm.SuperTip = superToolTip21;
            this.checkAutoCalcBpm.TabIndex = 12;
            // 
            // spinDefaultZoomDistance
            // 
            this.spinDefaultZoomDistance.EditValue = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.spinDefaultZoomDistance.Location = new System.Drawing.Point(125, 77);
            this.spinDefaultZoomDistance.Name = "giT";
            this.spinDefaultZoomDistance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinDefaultZoomDistance.Properties.IsFloatValue = false;
            this.spinDefaultZoomDistance.Properties.Mask.EditMask = "d";
            this.spinDefaultZoomDistance.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinDefaultZoomDistance.Properties.MaxValue = new decimal(new int[] {
            60,
            0,
            0,
            0});
            this.spinDefaultZoomDistance.Properties.MinValue = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.spinDefaultZoomDistance.Size = new System.Drawing.Size(44, 20);
            toolTipTitleItem32.Text = "Volume Up";
            toolTipItem29.LeftIndent = 6;
            toolTipItem29.Text = "Volume increment per scroll step when \"Apply OSD Key\" is pressed.";
            superToolTip22.Items.Add(toolTipTitleItem32);
            superToolTip22.Items.Add(toolTipItem29);
            this.spinDefaultZoomDistance.SuperTip = superToolTip22;
            this.spinDefaultZoomDistance.TabIndex = 8;
            // 
            // comboWaveForm
            // 
            this.comboWaveForm.EditValue = "Top Right";
            this.comboWaveForm.Location = new System.Drawing.Point(68, 25);
            this.comboWaveForm.Name = "hxH";
            this.comboWaveForm.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboWaveForm.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboWaveForm.Properties.DropDownRows = 5;
            this.comboWaveForm.Properties.ImmediatePopup = true;
            this.comboWaveForm.Properties.Items.AddRange(new object[] {
            "Top Left",
            "Bottom Left",
            "Bottom Right",
            "Top Right",
            "Center"});
            this.comboWaveForm.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboWaveForm.Size = new System.Drawing.Size(101, 20);
            this.comboWaveForm.TabIndex = 1;
            // 
            // labelWaveFormLimit
            // 
            this.labelWaveFormLimit.Location = new System.Drawing.Point(175, 54);
            this.labelWaveFormLimit.Name = "sxX";
            this.labelWaveFormLimit.Size = new System.Drawing.Size(20, 13);
            this.labelWaveFormLimit.TabIndex = 5;
            this.labelWaveFormLimit.Text = "secs";
            // 
            // labelWaveFormType
            // 
            this.labelWaveFormType.Location = new System.Drawing.Point(175, 80);
            this.labelWaveFormType.Name = "ZTw";
            this.labelWaveFormType.Size = new System.Drawing.Size(20, 13);
            this.labelWaveFormType.TabIndex = 9;
            this.labelWaveFormType.Text = "secs";
            // 
            // checkSmartWaveZoom
            // 
            this.checkSmartWaveZoom.EditValue = true;
            this.checkSmartWaveZoom.Location = new System.Drawing.Point(221, 77);
            this.checkSmartWaveZoom.Name = "Zxz";
            this.checkSmartWaveZoom.Properties.AutoWidth = true;
            this.checkSmartWaveZoom.Properties.Caption = "Show file position";
            this.checkSmartWaveZoom.Size = new System.Drawing.Size(110, 19);
            toolTipTitleItem33.Text = "Show file position";
            toolTipItem30.LeftIndent = 6;
            toolTipItem30.Text = "Show current time and total track time below cover OSD. Used if: \"Browsing Layout" +
    "\" or \"Soloist Layout\" is used.";
            superToolTip23.Items.Add(toolTipTitleItem33);
            superToolTip23.Items.Add(toolTipItem30);
            this.checkSmartWaveZoom.SuperTip = superToolTip23;
            this.checkSmartWaveZoom.TabIndex = 10;
            // 
            // labelBpmDetect
            // 
            this.labelBpmDetect.Location = new System.Drawing.Point(5, 80);
            this.labelBpmDetect.Name = "qxw";
            this.labelBpmDetect.Size = new System.Drawing.Size(107, 13);
            toolTipTitleItem34.Text = "Volume Up";
            toolTipItem31.LeftIndent = 6;
            toolTipItem31.Text = "Time until OSD will disappear. Used if: Do not use Soloist Layout or OSD flipover" +
    " time.";
            superToolTip24.Items.Add(toolTipTitleItem34);
            superToolTip24.Items.Add(toolTipItem31);
            this.labelBpmDetect.SuperTip = superToolTip24;
            this.labelBpmDetect.TabIndex = 7;
            this.labelBpmDetect.Text = "Cover Delay Time:";
            // 
            // labelDownmixTitle
            // 
            this.labelDownmixTitle.Location = new System.Drawing.Point(5, 54);
            this.labelDownmixTitle.Name = "wxk";
            this.labelDownmixTitle.Size = new System.Drawing.Size(80, 13);
            toolTipTitleItem35.Text = "Apply OSD Key";
            toolTipItem32.LeftIndent = 6;
            toolTipItem32.Text = "User defined keyboard key which activates the OSD while being pressed.";
            superToolTip25.Items.Add(toolTipTitleItem35);
            superToolTip25.Items.Add(toolTipItem32);
            this.labelDownmixTitle.SuperTip = superToolTip25;
            this.labelDownmixTitle.TabIndex = 3;
            this.labelDownmixTitle.Text = "Visibility:";
            // 
            // labelZoomDistance
            // 
            this.labelZoomDistance.Location = new System.Drawing.Point(5, 28);
            this.labelZoomDistance.Name = "oxt";
            this.labelZoomDistance.Size = new System.Drawing.Size(56, 13);
            toolTipTitleItem36.Text = "Position";
            toolTipItem33.LeftIndent = 6;
            toolTipItem33.Text = "Defines the menu item which will become the position of the root point of Cover O" +
    "SD.";
            superToolTip26.Items.Add(toolTipTitleItem36);
            superToolTip26.Items.Add(toolTipItem33);
            this.labelZoomDistance.SuperTip = superToolTip26;
            this.labelZoomDistance.TabIndex = 0;
            this.labelZoomDistance.Text = "OSD Section:";
            // 
            // groupPlayer
            // 
            this.groupPlayer.Controls.Add(this.buttonHelp);
            this.groupPlayer.Controls.Add(this.buttonTags);
            this.groupPlayer.Controls.Add(this.checkAutoSaveMetaData);
            this.groupPlayer.Controls.Add(this.checkUseMetaDataFile);
            this.groupPlayer.Controls.Add(this.checkCoverSaveAsTag);
            this.groupPlayer.Controls.Add(this.checkSaveWaveForm);
            this.groupPlayer.Location = new System.Drawing.Point(3, 60);
            this.groupPlayer.Name = "Dxu";
            this.groupPlayer.Size = new System.Drawing.Size(625, 113);
            this.groupPlayer.TabIndex = 1;
            this.groupPlayer.Text = "Player Surface Gadgets";
            // 
            // buttonHelp
            // 
            this.buttonHelp.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonHelp.Location = new System.Drawing.Point(440, 50);
            this.buttonHelp.Name = "pEX";
            this.buttonHelp.Size = new System.Drawing.Size(161, 20);
            toolTipTitleItem37.Text = "Show Search Tools";
            toolTipItem34.LeftIndent = 6;
            toolTipItem34.Text = "Show or Edit Search Tools. (ouble-click here to edit)";
            superToolTip27.Items.Add(toolTipTitleItem37);
            superToolTip27.Items.Add(toolTipItem34);
            this.buttonHelp.SuperTip = superToolTip27;
            this.buttonHelp.TabIndex = 9;
            this.buttonHelp.Text = "Search and History Path";
            this.buttonHelp.Click += new System.EventHandler(this.OpenDefaultValues);
            // 
            // buttonTags
            // 
            this.buttonTags.Cursor = System.Windows.Forms.Cursors.Default;
            this.buttonTags.Location = new System.Drawing.Point(440, 25);
            this.buttonTags.Name = "fnz";
            this.buttonTags.Size = new System.Drawing.Size(161, 20);
            toolTipTitleItem38.Text = "Show Font Tools";
            toolTipItem35.LeftIndent = 6;
            toolTipItem35.Text = "Show or modify cover treatment and deinterlacer. (double click here to modify)";
            superToolTip28.Items.Add(toolTipTitleItem38);
            superToolTip28.Items.Add(toolTipItem35);
            this.buttonTags.SuperTip = superToolTip28;
            this.buttonTags.TabIndex = 8;
            this.buttonTags.Text = "Font and Scale Path";
            this.buttonTags.Click += new System.EventHandler(this.OpenTagsDialog);
            // 
            // checkAutoSaveMetaData
            // 
            this.checkAutoSaveMetaData.Location = new System.Drawing.Point(221, 25);
            this.checkAutoSaveMetaData.Name = "Cxv";
            this.checkAutoSaveMetaData.Properties.AutoWidth = true;
            this.checkAutoSaveMetaData.Properties.Caption = "Show Search Tool On Start";
            this.checkAutoSaveMetaData.Size = new System.Drawing.Size(180, 19);
            toolTipTitleItem39.Text = "Show Search Tool On Start";
            toolTipItem36.LeftIndent = 6;
            toolTipItem36.Text = resources.GetString("toolTipItem36.Text");
            superToolTip29.Items.Add(toolTipTitleItem39);
            superToolTip29.Items.Add(toolTipItem36);
            this.checkAutoSaveMetaData.SuperTip = superToolTip29;
            this.checkAutoSaveMetaData.TabIndex = 6;
            // 
            // checkUseMetaDataFile
            // 
            this.checkUseMetaDataFile.Location = new System.Drawing.Point(13, 25);
            this.checkUseMetaDataFile.Name = "Cx1";
            this.checkUseMetaDataFile.Properties.AutoWidth = true;
            this.checkUseMetaDataFile.Properties.Caption = "Show Small Tool On Start";
            this.checkUseMetaDataFile.Size = new System.Drawing.Size(153, 19);
            toolTipTitleItem40.Text = "Show Small Tool On Start";
            toolTipItem37.LeftIndent = 6;
            toolTipItem37.Text = resources.GetString("toolTipItem37.Text");
            superToolTip30.Items.Add(toolTipTitleItem40);
            superToolTip30.Items.Add(toolTipItem37);
            this.checkUseMetaDataFile.SuperTip = superToolTip30;
            this.checkUseMetaDataFile.TabIndex = 5;
            // 
            // checkCoverSaveAsTag
            // 
            this.checkCoverSaveAsTag.Location = new System.Drawing.Point(221, 81);
            this.checkCoverSaveAsTag.Name = "Sx4";
            this.checkCoverSaveAsTag.Properties.AutoWidth = true;
            this.checkCoverSaveAsTag.Properties.Caption = "Show extended talk";
            this.checkCoverSaveAsTag.Size = new System.Drawing.Size(130, 19);
            toolTipTitleItem41.Text = "Show extended talk";
            toolTipItem38.LeftIndent = 6;
            toolTipItem38.Text = resources.GetString("toolTipItem38.Text");
            superToolTip31.Items.Add(toolTipTitleItem41);
            superToolTip31.Items.Add(toolTipItem38);
            this.checkCoverSaveAsTag.SuperTip = superToolTip31;
            this.checkCoverSaveAsTag.TabIndex = 10;
            // 
            // checkSaveWaveForm
            // 
            this.checkSaveWaveForm.Location = new System.Drawing.Point(221, 50);
            this.checkSaveWaveForm.Name = "Txd";
            this.checkSaveWaveForm.Properties.AutoWidth = true;
            this.checkSaveWaveForm.Properties.Caption = "Show timecode in play list";
            this.checkSaveWaveForm.Size = new System.Drawing.Size(170, 19);
            toolTipTitleItem42.Text = "Show Timecode In Play List";
            toolTipItem39.LeftIndent = 6;
            toolTipItem39.Text = "On system startup timecode can be added right to the playlist items. Careful in" +
    " views when some tracks are locked to a logfile.";
            superToolTip32.Items.Add(toolTipTitleItem42);
            superToolTip32.Items.Add(toolTipItem39);
            this.checkSaveWaveForm.SuperTip = superToolTip32;
            this.checkSaveWaveForm.TabIndex = 7;
            // 
            // groupWaveForm
            // 
            this.groupWaveForm.Controls.Add(this.checkShowToolTips);
            this.groupWaveForm.Location = new System.Drawing.Point(3, 3);
            this.groupWaveForm.Name = "exZ";
            this.groupWaveForm.Size = new System.Drawing.Size(625, 51);
            this.groupWaveForm.TabIndex = 0;
            this.groupWaveForm.Text = "System";
            // 
            // checkShowToolTips
            // 
            this.checkShowToolTips.EditValue = true;
            this.checkShowToolTips.Location = new System.Drawing.Point(13, 25);
            this.checkShowToolTips.Name = "eT0";
            this.checkShowToolTips.Properties.AutoWidth = true;
            this.checkShowToolTips.Properties.Caption = "Remind Me";
            this.checkShowToolTips.Size = new System.Drawing.Size(93, 19);
            toolTipTitleItem43.Text = "Remind Me";
            toolTipItem40.LeftIndent = 6;
            toolTipItem40.Text = resources.GetString("toolTipItem40.Text");
            superToolTip33.Items.Add(toolTipTitleItem43);
            superToolTip33.Items.Add(toolTipItem40);
            this.checkShowToolTips.SuperTip = superToolTip33;
            this.checkShowToolTips.TabIndex = 0;
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.groupOutput);
            this.tabPageGeneral.Controls.Add(this.groupTags);
            this.tabPageGeneral.Controls.Add(this.groupBpmRange);
            this.tabPageGeneral.Controls.Add(this.groupGeneral);
            this.tabPageGeneral.Name = "iTN";
            this.tabPageGeneral.Size = new System.Drawing.Size(633, 370);
            this.tabPageGeneral.Text = "iTN";
            // 
            // groupOutput
            // 
            this.groupOutput.Controls.Add(this.pictureOutput);
            this.groupOutput.Controls.Add(this.spinUpdatePeriod);
            this.groupOutput.Controls.Add(this.labelUpdatePeriod);
            this.groupOutput.Controls.Add(this.spinBufferSize);
            this.groupOutput.Controls.Add(this.labelBufferSize);
            this.groupOutput.Controls.Add(this.labelFrequency);
            this.groupOutput.Controls.Add(this.labelOutputDriver);
            this.groupOutput.Controls.Add(this.comboFrequency);
            this.groupOutput.Controls.Add(this.comboChannel);
            this.groupOutput.Controls.Add(this.comboOutputDevice);
            this.groupOutput.Controls.Add(this.checkExclusive);
            this.groupOutput.Controls.Add(this.checkNonstop);
            this.groupOutput.Controls.Add(this.labelExclusive);
            this.groupOutput.Controls.Add(this.labelNonstop);
            this.groupOutput.Controls.Add(this.labelChannel);
            this.groupOutput.Controls.Add(this.labelDevice);
            this.groupOutput.Location = new System.Drawing.Point(3, 86);
            this.groupOutput.Name = "pxe";
            this.groupOutput.Size = new System.Drawing.Size(625, 129);
            this.groupOutput.TabIndex = 4;
            this.groupOutput.Text = "Behaviour";
            // 
            // pictureOutput
            // 
            this.pictureOutput.EditValue = ((object)(resources.GetObject("Kxz.EditValue")));
            this.pictureOutput.Location = new System.Drawing.Point(315, 26);
            this.pictureOutput.Name = "cTT";
            this.pictureOutput.Properties.AllowFocused = false;
            this.pictureOutput.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureOutput.Properties.Appearance.Options.UseBackColor = true;
            this.pictureOutput.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureOutput.Properties.ReadOnly = true;
            this.pictureOutput.Properties.ShowMenu = false;
            this.pictureOutput.Size = new System.Drawing.Size(52, 20);
            toolTipTitleItem44.Text = "Seek file path and timecode";
            toolTipItem41.LeftIndent = 6;
            toolTipItem41.Text = "Press to activate, hold down to start moving the image. The timecode can be retri" +
    "eved from the file path containing a half-right name formatted special string " +
    "like \"SYYYYMMDDTHHMMSSZeit\".";
            superToolTip34.Items.Add(toolTipTitleItem44);
            superToolTip34.Items.Add(toolTipItem41);
            this.pictureOutput.SuperTip = superToolTip34;
            this.pictureOutput.TabIndex = 10;
            this.pictureOutput.Visible = false;
            // 
            // spinUpdatePeriod
            // 
            this.spinUpdatePeriod.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinUpdatePeriod.Location = new System.Drawing.Point(315, 104);
            this.spinUpdatePeriod.Name = "kqm";
            this.spinUpdatePeriod.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinUpdatePeriod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinUpdatePeriod.Properties.IsFloatValue = false;
            this.spinUpdatePeriod.Properties.Mask.EditMask = "d";
            this.spinUpdatePeriod.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinUpdatePeriod.Properties.MaxValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinUpdatePeriod.Size = new System.Drawing.Size(48, 20);
            this.spinUpdatePeriod.TabIndex = 17;
            // 
            // labelUpdatePeriod
            // 
            this.labelUpdatePeriod.Location = new System.Drawing.Point(369, 107);
            this.labelUpdatePeriod.Name = "SoH";
            this.labelUpdatePeriod.Size = new System.Drawing.Size(13, 13);
            this.labelUpdatePeriod.TabIndex = 18;
            this.labelUpdatePeriod.Text = "dB";
            // 
            // spinBufferSize
            // 
            this.spinBufferSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinBufferSize.Location = new System.Drawing.Point(136, 104);
            this.spinBufferSize.Name = "GoN";
            this.spinBufferSize.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinBufferSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinBufferSize.Properties.IsFloatValue = false;
            this.spinBufferSize.Properties.Mask.EditMask = "d";
            this.spinBufferSize.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinBufferSize.Properties.MaxValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spinBufferSize.Size = new System.Drawing.Size(70, 20);
            this.spinBufferSize.TabIndex = 14;
            // 
            // labelBufferSize
            // 
            this.labelBufferSize.Location = new System.Drawing.Point(275, 107);
            this.labelBufferSize.Name = "SxT";
            this.labelBufferSize.Size = new System.Drawing.Size(34, 13);
            toolTipTitleItem46.Text = "Alarm Signal";
            toolTipItem43.LeftIndent = 6;
            toolTipItem43.Text = resources.GetString("toolTipItem43.Text");
            superToolTip36.Items.Add(toolTipTitleItem46);
            superToolTip36.Items.Add(toolTipItem43);
            this.labelBufferSize.SuperTip = superToolTip36;
            this.labelBufferSize.TabIndex = 16;
            this.labelBufferSize.Text = "Omitted";
            // 
            // labelFrequency
            // 
            this.labelFrequency.Location = new System.Drawing.Point(212, 107);
            this.labelFrequency.Name = "Uoa";
            this.labelFrequency.Size = new System.Drawing.Size(13, 13);
            this.labelFrequency.TabIndex = 15;
            this.labelFrequency.Text = "dB";
            // 
            // labelOutputDriver
            // 
            this.labelOutputDriver.Location = new System.Drawing.Point(96, 107);
            this.labelOutputDriver.Name = "cox";
            this.labelOutputDriver.Size = new System.Drawing.Size(34, 13);
            toolTipTitleItem47.Text = "Omit Limit";
            toolTipItem44.LeftIndent = 6;
            toolTipItem44.Text = resources.GetString("toolTipItem44.Text");
            superToolTip37.Items.Add(toolTipTitleItem47);
            superToolTip37.Items.Add(toolTipItem44);
            this.labelOutputDriver.SuperTip = superToolTip37;
            this.labelOutputDriver.TabIndex = 13;
            this.labelOutputDriver.Text = "Reset";
            // 
            // comboFrequency
            // 
            this.comboFrequency.EditValue = "44100";
            this.comboFrequency.Location = new System.Drawing.Point(94, 26);
            this.comboFrequency.Name = "cow";
            this.comboFrequency.Properties.Appearance.Options.UseTextOptions = true;
            this.comboFrequency.Properties.Appearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.comboFrequency.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboFrequency.Properties.DropDownRows = 9;
            this.comboFrequency.Properties.ImmediatePopup = true;
            this.comboFrequency.Properties.Items.AddRange(new object[] {
            "44100",
            "48000",
            "88200",
            "96000",
            "176400",
            "192000"});
            this.comboFrequency.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboFrequency.Size = new System.Drawing.Size(75, 20);
            this.comboFrequency.TabIndex = 3;
            this.comboFrequency.SelectedIndexChanged += new System.EventHandler(this.FrequencyChanged);
            // 
            // comboChannel
            // 
            this.comboChannel.Location = new System.Drawing.Point(94, 78);
            this.comboChannel.Name = "uow";
            this.comboChannel.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboChannel.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboChannel.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboChannel.Size = new System.Drawing.Size(290, 20);
            this.comboChannel.TabIndex = 8;
            this.comboChannel.SelectedIndexChanged += new System.EventHandler(this.ChannelChanged);
            // 
            // comboOutputDevice
            // 
            this.comboOutputDevice.Location = new System.Drawing.Point(94, 52);
            this.comboOutputDevice.Name = "uTc";
            this.comboOutputDevice.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboOutputDevice.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboOutputDevice.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboOutputDevice.Size = new System.Drawing.Size(290, 20);
            this.comboOutputDevice.TabIndex = 6;
            this.comboOutputDevice.SelectedIndexChanged += new System.EventHandler(this.OutputDeviceChanged);
            // 
            // checkExclusive
            // 
            this.checkExclusive.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.checkExclusive.Location = new System.Drawing.Point(410, 104);
            this.checkExclusive.Name = "aoy";
            this.checkExclusive.Properties.AutoWidth = true;
            this.checkExclusive.Properties.Caption = "No decrease";
            this.checkExclusive.Size = new System.Drawing.Size(96, 19);
            toolTipTitleItem48.Text = "No decrease";
            toolTipItem45.LeftIndent = 6;
            toolTipItem45.Text = resources.GetString("toolTipItem45.Text");
            superToolTip38.Items.Add(toolTipTitleItem48);
            superToolTip38.Items.Add(toolTipItem45);
            this.checkExclusive.SuperTip = superToolTip38;
            this.checkExclusive.TabIndex = 19;
            this.checkExclusive.CheckedChanged += new System.EventHandler(this.ExclusiveChanged);
            // 
            // checkNonstop
            // 
            this.checkNonstop.Location = new System.Drawing.Point(410, 78);
            this.checkNonstop.Name = "wow";
            this.checkNonstop.Properties.AutoWidth = true;
            this.checkNonstop.Properties.Caption = "Drop Off";
            this.checkNonstop.Size = new System.Drawing.Size(62, 19);
            toolTipTitleItem49.Text = "Drop Off";
            toolTipItem46.LeftIndent = 6;
            toolTipItem46.Text = resources.GetString("toolTipItem46.Text");
            superToolTip39.Items.Add(toolTipTitleItem49);
            superToolTip39.Items.Add(toolTipItem46);
            this.checkNonstop.SuperTip = superToolTip39;
            this.checkNonstop.TabIndex = 12;
            // 
            // labelExclusive
            // 
            this.labelExclusive.Location = new System.Drawing.Point(175, 29);
            this.labelExclusive.Name = "jo2";
            this.labelExclusive.Size = new System.Drawing.Size(12, 13);
            this.labelExclusive.TabIndex = 4;
            this.labelExclusive.Text = "hrs";
            // 
            // labelNonstop
            // 
            this.labelNonstop.Location = new System.Drawing.Point(30, 29);
            this.labelNonstop.Name = "uoU";
            this.labelNonstop.Size = new System.Drawing.Size(58, 13);
            toolTipTitleItem50.Text = "Drag out";
            toolTipItem47.LeftIndent = 6;
            toolTipItem47.Text = resources.GetString("toolTipItem47.Text");
            superToolTip40.Items.Add(toolTipTitleItem50);
            superToolTip40.Items.Add(toolTipItem47);
            this.labelNonstop.SuperTip = superToolTip40;
            this.labelNonstop.TabIndex = 2;
            this.labelNonstop.Text = "Drag out track:";
            // 
            // labelChannel
            // 
            this.labelChannel.Location = new System.Drawing.Point(24, 81);
            this.labelChannel.Name = "dom";
            this.labelChannel.Size = new System.Drawing.Size(64, 13);
            toolTipTitleItem51.Text = "Omit Setting";
            toolTipItem48.LeftIndent = 6;
            toolTipItem48.Text = "Set omit limit if at least one input is more silent than the limit.";
            superToolTip41.Items.Add(toolTipTitleItem51);
            superToolTip41.Items.Add(toolTipItem48);
            this.labelChannel.SuperTip = superToolTip41;
            this.labelChannel.TabIndex = 7;
            this.labelChannel.Text = "Omit rule for:";
            // 
            // labelDevice
            // 
            this.labelDevice.Location = new System.Drawing.Point(52, 55);
            this.labelDevice.Name = "qoN";
            this.labelDevice.Size = new System.Drawing.Size(36, 13);
            toolTipTitleItem52.Text = "Late Mute";
            toolTipItem49.LeftIndent = 6;
            toolTipItem49.Text = "Time delay before muting after the reciprocal AM (automute) pin connection got i" +
    "nactive.";
            superToolTip42.Items.Add(toolTipTitleItem52);
            superToolTip42.Items.Add(toolTipItem49);
            this.labelDevice.SuperTip = superToolTip42;
            this.labelDevice.TabIndex = 5;
            this.labelDevice.Text = "Mute pin:";
            // 
            // groupTags
            // 
            this.groupTags.Controls.Add(this.checkReplayGainWithAcpd);
            this.groupTags.Controls.Add(this.spinReplayGainMaximum);
            this.groupTags.Controls.Add(this.spinReplayGainDefault);
            this.groupTags.Controls.Add(this.labelAutoCalc);
            this.groupTags.Controls.Add(this.labelReplayGainDefault);
            this.groupTags.Controls.Add(this.labelWaveZoom);
            this.groupTags.Controls.Add(this.labelReplayGainMaximum);
            this.groupTags.Controls.Add(this.labelTagsTitle);
            this.groupTags.Controls.Add(this.comboReplayGainMode);
            this.groupTags.Location = new System.Drawing.Point(3, 221);
            this.groupTags.Name = "qxu";
            this.groupTags.Size = new System.Drawing.Size(625, 71);
            this.groupTags.TabIndex = 4;
            this.groupTags.Text = "Layout";
            // 
            // checkReplayGainWithAcpd
            // 
            this.checkReplayGainWithAcpd.Location = new System.Drawing.Point(108, 50);
            this.checkReplayGainWithAcpd.Name = "Pxa";
            this.checkReplayGainWithAcpd.Properties.AutoWidth = true;
            this.checkReplayGainWithAcpd.Properties.Caption = "Do not use Soloist Layout";
            this.checkReplayGainWithAcpd.Size = new System.Drawing.Size(138, 19);
            toolTipTitleItem54.Text = "Do not use Soloist Layout";
            toolTipItem50.LeftIndent = 6;
            toolTipItem50.Text = resources.GetString("toolTipItem50.Text");
            superToolTip43.Items.Add(toolTipTitleItem54);
            superToolTip43.Items.Add(toolTipItem50);
            this.checkReplayGainWithAcpd.SuperTip = superToolTip43;
            this.checkReplayGainWithAcpd.TabIndex = 9;
            // 
            // spinReplayGainMaximum
            // 
            this.spinReplayGainMaximum.EditValue = new decimal(new int[] {
            6,
            0,
            0,
            -2147483648});
            this.spinReplayGainMaximum.Location = new System.Drawing.Point(521, 25);
            this.spinReplayGainMaximum.Name = "fxa";
            this.spinReplayGainMaximum.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinReplayGainMaximum.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinReplayGainMaximum.Properties.Mask.EditMask = "[-0-9]\\d+";
            this.spinReplayGainMaximum.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinReplayGainMaximum.Properties.MinValue = new decimal(new int[] {
            60,
            0,
            0,
            -2147483648});
            this.spinReplayGainMaximum.Size = new System.Drawing.Size(65, 20);
            this.spinReplayGainMaximum.TabIndex = 6;
            // 
            // spinReplayGainDefault
            // 
            this.spinReplayGainDefault.EditValue = new decimal(new int[] {
            6,
            0,
            0,
            -2147483648});
            this.spinReplayGainDefault.Location = new System.Drawing.Point(389, 25);
            this.spinReplayGainDefault.Name = "ai0";
            this.spinReplayGainDefault.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinReplayGainDefault.Properties.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.spinReplayGainDefault.Properties.Mask.EditMask = "[-0-9]\\d+";
            this.spinReplayGainDefault.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinReplayGainDefault.Properties.MinValue = new decimal(new int[] {
            60,
            0,
            0,
            -2147483648});
            this.spinReplayGainDefault.Size = new System.Drawing.Size(65, 20);
            this.spinReplayGainDefault.TabIndex = 3;
            // 
            // labelAutoCalc
            // 
            this.labelAutoCalc.Location = new System.Drawing.Point(592, 28);
            this.labelAutoCalc.Name = "Koz";
            this.labelAutoCalc.Size = new System.Drawing.Size(12, 13);
            this.labelAutoCalc.TabIndex = 7;
            this.labelAutoCalc.Text = "ms";
            // 
            // labelReplayGainDefault
            // 
            this.labelReplayGainDefault.Location = new System.Drawing.Point(460, 28);
            this.labelReplayGainDefault.Name = "wxC";
            this.labelReplayGainDefault.Size = new System.Drawing.Size(12, 13);
            this.labelReplayGainDefault.TabIndex = 4;
            this.labelReplayGainDefault.Text = "ms";
            // 
            // labelWaveZoom
            // 
            this.labelWaveZoom.Location = new System.Drawing.Point(491, 28);
            this.labelWaveZoom.Name = "zxf";
            this.labelWaveZoom.Size = new System.Drawing.Size(24, 13);
            toolTipTitleItem55.Text = "Opacity";
            toolTipItem51.LeftIndent = 6;
            toolTipItem51.Text = "Further by transition from opacity the number of opacity steps.";
            superToolTip44.Items.Add(toolTipTitleItem55);
            superToolTip44.Items.Add(toolTipItem51);
            this.labelWaveZoom.SuperTip = superToolTip44;
            this.labelWaveZoom.TabIndex = 5;
            this.labelWaveZoom.Text = "Steps:";
            // 
            // labelReplayGainMaximum
            // 
            this.labelReplayGainMaximum.Location = new System.Drawing.Point(344, 28);
            this.labelReplayGainMaximum.Name = "ixL";
            this.labelReplayGainMaximum.Size = new System.Drawing.Size(39, 13);
            toolTipTitleItem56.Text = "Start Time";
            toolTipItem52.LeftIndent = 6;
            toolTipItem52.Text = "Used if: Mix Next starts before the fade time (effect) of the current track. E.g." +
    " if an introduction of the next track sounds more appropriate.";
            superToolTip45.Items.Add(toolTipTitleItem56);
            superToolTip45.Items.Add(toolTipItem52);
            this.labelReplayGainMaximum.SuperTip = superToolTip45;
            this.labelReplayGainMaximum.TabIndex = 2;
            this.labelReplayGainMaximum.Text = "Transition:";
            // 
            // labelTagsTitle
            // 
            this.labelTagsTitle.Location = new System.Drawing.Point(5, 28);
            this.labelTagsTitle.Name = "qx2";
            this.labelTagsTitle.Size = new System.Drawing.Size(87, 13);
            toolTipTitleItem57.Text = "Ending Cooldown";
            toolTipItem53.LeftIndent = 6;
            toolTipItem53.Text = resources.GetString("toolTipItem53.Text");
            superToolTip46.Items.Add(toolTipTitleItem57);
            superToolTip46.Items.Add(toolTipItem53);
            this.labelTagsTitle.SuperTip = superToolTip46;
            this.labelTagsTitle.TabIndex = 0;
            this.labelTagsTitle.Text = "Hint Prohibition:";
            // 
            // comboReplayGainMode
            // 
            this.comboReplayGainMode.EditValue = "Library Streaming";
            this.comboReplayGainMode.Location = new System.Drawing.Point(110, 25);
            this.comboReplayGainMode.Name = "DwN";
            this.comboReplayGainMode.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.comboReplayGainMode.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboReplayGainMode.Properties.Items.AddRange(new object[] {
            "Library Streaming",
            "Local Streaming",
            "Content",
            "Disabled",
            "Ignore Start"});
            this.comboReplayGainMode.Properties.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            this.comboReplayGainMode.Size = new System.Drawing.Size(187, 20);
            this.comboReplayGainMode.TabIndex = 1;
            // 
            // groupBpmRange
            // 
            this.groupBpmRange.Controls.Add(this.spinBpmPeriod);
            this.groupBpmRange.Controls.Add(this.checkDetectBeats);
            this.groupBpmRange.Controls.Add(this.trackBpmRange);
            this.groupBpmRange.Controls.Add(this.labelBpmRange);
            this.groupBpmRange.Controls.Add(this.labelBpmMin);
            this.groupBpmRange.Controls.Add(this.labelBpmPeriod);
            this.groupBpmRange.Controls.Add(this.labelBpmTitle);
            this.groupBpmRange.Location = new System.Drawing.Point(3, 298);
            this.groupBpmRange.Name = "ixl";
            this.groupBpmRange.Size = new System.Drawing.Size(625, 64);
            this.groupBpmRange.TabIndex = 1;
            this.groupBpmRange.Text = "Cover";
            // 
            // spinBpmPeriod
            // 
            this.spinBpmPeriod.EditValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.spinBpmPeriod.Location = new System.Drawing.Point(326, 25);
            this.spinBpmPeriod.Name = "jy2";
            this.spinBpmPeriod.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinBpmPeriod.Properties.Mask.EditMask = "d";
            this.spinBpmPeriod.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinBpmPeriod.Properties.MaxValue = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.spinBpmPeriod.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinBpmPeriod.Size = new System.Drawing.Size(72, 20);
            this.spinBpmPeriod.TabIndex = 3;
            // 
            // checkDetectBeats
            // 
            this.checkDetectBeats.Location = new System.Drawing.Point(476, 25);
            this.checkDetectBeats.Name = "oyn";
            this.checkDetectBeats.Properties.AutoWidth = true;
            this.checkDetectBeats.Properties.Caption = "Skip missing art";
            this.checkDetectBeats.Size = new System.Drawing.Size(128, 19);
            toolTipTitleItem58.Text = "Skip missing art";
            toolTipItem54.LeftIndent = 6;
            toolTipItem54.Text = "Show internal logo instead of cover image if no cover image exists.";
            superToolTip47.Items.Add(toolTipTitleItem58);
            superToolTip47.Items.Add(toolTipItem54);
            this.checkDetectBeats.SuperTip = superToolTip47;
            this.checkDetectBeats.TabIndex = 5;
            // 
            // trackBpmRange
            // 
            this.trackBpmRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // trackBpmRange.Properties
            // 
            this.trackBpmRange.EditValue = new DevExpress.XtraEditors.Repository.TrackBarRange(70, 180);
            this.trackBpmRange.Location = new System.Drawing.Point(69, 24);
            this.trackBpmRange.Name = "bsA";
            this.trackBpmRange.Properties.AutoSize = false;
            this.trackBpmRange.Properties.Maximum = 240;
            this.trackBpmRange.Properties.Minimum = 40;
            this.trackBpmRange.Properties.TickFrequency = 10;
            this.trackBpmRange.Size = new System.Drawing.Size(182, 24);
            toolTipTitleItem59.Text = "Cover size";
            toolTipItem55.LeftIndent = 6;
            toolTipItem55.Text = "Display size of center view.";
            superToolTip48.Items.Add(toolTipTitleItem59);
            superToolTip48.Items.Add(toolTipItem55);
            this.trackBpmRange.SuperTip = superToolTip48;
            this.trackBpmRange.TabIndex = 1;
            this.trackBpmRange.Value = new DevExpress.XtraEditors.Repository.TrackBarRange(70, 180);
            this.trackBpmRange.EditValueChanged += new System.EventHandler(this.UpdateBpmLabel);
            this.trackBpmRange.KeyDown += new System.Windows.Forms.KeyEventHandler(this.BpmRangeKeyDown);
            // 
            // labelBpmRange
            // 
            this.labelBpmRange.Appearance.ForeColor = System.Drawing.Color.Gray;
            this.labelBpmRange.Appearance.Options.UseForeColor = true;
            this.labelBpmRange.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            this.labelBpmRange.Location = new System.Drawing.Point(75, 46);
            this.labelBpmRange.Name = "Poe";
            this.labelBpmRange.Size = new System.Drawing.Size(188, 13);
            toolTipTitleItem60.Text = "Cover size";
            toolTipItem56.LeftIndent = 6;
            toolTipItem56.Text = "Ein Klick auf den Regler setzt Werte zurück. (Empfehlung 130 px)";
            superToolTip49.Items.Add(toolTipTitleItem60);
            superToolTip49.Items.Add(toolTipItem56);
            this.labelBpmRange.SuperTip = superToolTip49;
            this.labelBpmRange.TabIndex = 6;
            this.labelBpmRange.Text = "( Recommended on HD 720p-resolution: 130 px)";
            // 
            // labelBpmMin
            // 
            this.labelBpmMin.Location = new System.Drawing.Point(5, 28);
            this.labelBpmMin.Name = "Ixx";
            this.labelBpmMin.Size = new System.Drawing.Size(58, 13);
            toolTipTitleItem61.Text = "Cover size";
            toolTipItem57.LeftIndent = 6;
            toolTipItem57.Text = "Display size of center view between 40 and 220 px.";
            superToolTip50.Items.Add(toolTipTitleItem61);
            superToolTip50.Items.Add(toolTipItem57);
            this.labelBpmMin.SuperTip = superToolTip50;
            this.labelBpmMin.TabIndex = 0;
            this.labelBpmMin.Text = "Size of Cover:";
            // 
            // labelBpmPeriod
            // 
            this.labelBpmPeriod.Location = new System.Drawing.Point(404, 28);
            this.labelBpmPeriod.Name = "cxE";
            this.labelBpmPeriod.Size = new System.Drawing.Size(20, 13);
            this.labelBpmPeriod.TabIndex = 4;
            this.labelBpmPeriod.Text = "secs";
            // 
            // labelBpmTitle
            // 
            this.labelBpmTitle.Location = new System.Drawing.Point(263, 28);
            this.labelBpmTitle.Name = "twO";
            this.labelBpmTitle.Size = new System.Drawing.Size(57, 13);
            toolTipTitleItem62.Text = "Max Fade Time";
            toolTipItem58.LeftIndent = 6;
            toolTipItem58.Text = "Maximum fade time between 240 and 360 s. ";
            superToolTip51.Items.Add(toolTipTitleItem62);
            superToolTip51.Items.Add(toolTipItem58);
            this.labelBpmTitle.SuperTip = superToolTip51;
            this.labelBpmTitle.TabIndex = 2;
            this.labelBpmTitle.Text = "Max. Art fading:";
            // 
            // tabPageAdvanced
            // 
            this.tabPageAdvanced.Controls.Add(this.pictureLogo);
            this.tabPageAdvanced.Controls.Add(this.groupReplayGain);
            this.tabPageAdvanced.Controls.Add(this.groupManual);
            this.tabPageAdvanced.Controls.Add(this.groupMixingFades);
            this.tabPageAdvanced.Name = "vTj";
            this.tabPageAdvanced.Size = new System.Drawing.Size(633, 370);
            this.tabPageAdvanced.Text = "vTj";
            // 
            // pictureLogo
            // 
            this.pictureLogo.EditValue = ((object)(resources.GetObject("GTP.EditValue")));
            this.pictureLogo.Location = new System.Drawing.Point(3, 238);
            this.pictureLogo.Name = "tee";
            this.pictureLogo.Properties.AllowFocused = false;
            this.pictureLogo.Properties.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.pictureLogo.Properties.Appearance.Options.UseBackColor = true;
            this.pictureLogo.Properties.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.pictureLogo.Properties.ReadOnly = true;
            this.pictureLogo.Properties.ShowMenu = false;
            this.pictureLogo.Size = new System.Drawing.Size(96, 101);
            this.pictureLogo.TabIndex = 19;
            // 
            // groupReplayGain
            // 
            this.groupReplayGain.Controls.Add(this.checkedComboTrackTypes);
            this.groupReplayGain.Controls.Add(this.buttonBrowse);
            this.groupReplayGain.Controls.Add(this.labelAsyncDecoder);
            this.groupReplayGain.Controls.Add(this.checkAcpdPlayer);
            this.groupReplayGain.Location = new System.Drawing.Point(105, 244);
            this.groupReplayGain.Name = "gTL";
            this.groupReplayGain.Size = new System.Drawing.Size(523, 95);
            this.groupReplayGain.TabIndex = 2;
            this.groupReplayGain.Text = "Fader Advanced Settings";
            // 
            // checkedComboTrackTypes
            // 
            this.checkedComboTrackTypes.EditValue = "Overrun";
            this.checkedComboTrackTypes.Location = new System.Drawing.Point(103, 53);
            this.checkedComboTrackTypes.Name = "sT6";
            this.checkedComboTrackTypes.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.checkedComboTrackTypes.Properties.Items.AddRange(new DevExpress.XtraEditors.Controls.CheckedListBoxItem[] {
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Overrun"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Underrun"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("No Batching"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Do Not Clip Delay"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Inhibit Device Format Changes"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Stereo Down"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("High Accuracy Delays"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Decode Async"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("No Fast NNT"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Low-Latency Cache Write"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Z: Start Mute"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Decode %"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Do Not Pause Timing"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Do Not Event Timing"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Z: No Burn Control"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Allow Nominal Sample Restitution"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Dither"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Output Flags Reset"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Channel Order Toggle"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Exclusive Listen"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Fast Snap"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("External Master Simple"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Exit ASIO on close"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Decode Scan All"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Decode Scan Timing"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("External Passive"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Low Impact Timing"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("No Audio Clock Checks MIME"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Save All Interleaved"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Mute/Remove-Out without Content"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Z: Sample Rate Compensation Control (SRCC)"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Per-Voice Adjust"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Original Position"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("One File Per Device Streams"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Validate Output Sample Rate"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Prefer Microsoft Software Implementation over Proprietary Implementation"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Rendering Flags Reset"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Sink Input Cross paired"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Exclusive Mode Prerelease Wait"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Disable Verbose Mode Flag WAV/AIFF Files"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Safe Fade In/Decrease"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Capture Timing"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Digital Platform"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Store Multiple Data in Mapping"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Low Power Off-Lock (Z:)"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Format Changes in Input Device"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Subdevice Hardware Matching Non-Default"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Cross Same Triggers"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Cross Start Mute in Triggers"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Mic Bias Low Power Mode"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Bias Control Detection Exception"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Open Device Level Adapter"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Default Source Overwrite"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Tag: Prefer ACE/Albumart"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Release on Reference Zero"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Disable Asynchronous POD Interface"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Export Clock as Reference Clock"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("MSB, DSD over PCM 2.8+ Encoding"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("MSB, DSD over PCM 2.6++ Encoding"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Equal Gain Power Accumulation"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Pickup and Scan All"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Z: Neural Integrity (Beta)"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Neural Upward Cascading (Refrain)"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Source Yes-Man"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Z: Automute"),
            new DevExpress.XtraEditors.Controls.CheckedListBoxItem("Elevated Mute Debug")});
            this.checkedComboTrackTypes.Size = new System.Drawing.Size(387, 20);
            this.checkedComboTrackTypes.TabIndex = 2;
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.ImageOptions.ImageIndex = 1;
            this.buttonBrowse.ImageOptions.ImageList = this.imagesSmall;
            this.buttonBrowse.Location = new System.Drawing.Point(329, 25);
            this.buttonBrowse.Name = "Iux";
            this.buttonBrowse.Size = new System.Drawing.Size(162, 22);
            toolTipTitleItem63.Text = "Start Soundcard Utility";
            toolTipItem59.LeftIndent = 6;
            toolTipItem59.Text = resources.GetString("toolTipItem59.Text");
            superToolTip52.Items.Add(toolTipTitleItem63);
            superToolTip52.Items.Add(toolTipItem59);
            this.buttonBrowse.SuperTip = superToolTip52;
            this.buttonBrowse.TabIndex = 3;
            this.buttonBrowse.Text = "&Run";
            this.buttonBrowse.Click += new System.EventHandler(this.OpenMixingConfig);
            // 
            // labelAsyncDecoder
            // 
            this.labelAsyncDecoder.Location = new System.Drawing.Point(25, 56);
            this.labelAsyncDecoder.Name = "aaw";
            this.labelAsyncDecoder.Size = new System.Drawing.Size(71, 13);
            toolTipTitleItem64.Text = "Open Driver Flags";
            toolTipItem60.LeftIndent = 6;
            toolTipItem60.Text = "Technical soundcard driver hacks.";
            superToolTip53.Items.Add(toolTipTitleItem64);
            superToolTip53.Items.Add(toolTipItem60);
            this.labelAsyncDecoder.SuperTip = superToolTip53;
            this.labelAsyncDecoder.TabIndex = 1;
            this.labelAsyncDecoder.Text = "Driver settings:";
            // 
            // checkAcpdPlayer
            // 
            this.checkAcpdPlayer.Location = new System.Drawing.Point(5, 25);
            this.checkAcpdPlayer.Name = "Hux";
            this.checkAcpdPlayer.Properties.AutoWidth = true;
            this.checkAcpdPlayer.Properties.Caption = "Crossfading";
            this.checkAcpdPlayer.Size = new System.Drawing.Size(206, 19);
            toolTipTitleItem65.Text = "Crossfading";
            toolTipItem61.LeftIndent = 6;
            toolTipItem61.Text = "Show or Edit Fader Advanced Settings. (Double-click here to Edit)";
            superToolTip54.Items.Add(toolTipTitleItem65);
            superToolTip54.Items.Add(toolTipItem61);
            this.checkAcpdPlayer.SuperTip = superToolTip54;
            this.checkAcpdPlayer.TabIndex = 0;
            // 
            // groupManual
            // 
            this.groupManual.Controls.Add(this.spinNoFadingTrackLength);
            this.groupManual.Controls.Add(this.spinManualMixDelay);
            this.groupManual.Controls.Add(this.spinAdjustmentDelay);
            this.groupManual.Controls.Add(this.spinManualFadeIn);
            this.groupManual.Controls.Add(this.labelAcpd);
            this.groupManual.Controls.Add(this.spinManualFadeOut);
            this.groupManual.Controls.Add(this.labelAdjustment);
            this.groupManual.Controls.Add(this.labelFadingTrack);
            this.groupManual.Controls.Add(this.labelManualMixDelay);
            this.groupManual.Controls.Add(this.labelNoFadingTrack);
            this.groupManual.Controls.Add(this.labelManualFadeOut);
            this.groupManual.Controls.Add(this.labelOutputDevice);
            this.groupManual.Controls.Add(this.labelManualFadeInLength2);
            this.groupManual.Controls.Add(this.labelOutputChannel);
            this.groupManual.Controls.Add(this.labelManualFadeIn);
            this.groupManual.Location = new System.Drawing.Point(3, 123);
            this.groupManual.Name = "iy1";
            this.groupManual.Size = new System.Drawing.Size(625, 109);
            this.groupManual.TabIndex = 1;
            this.groupManual.Text = "Meta Mixer";
            // 
            // spinNoFadingTrackLength
            // 
            this.spinNoFadingTrackLength.EditValue = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.spinNoFadingTrackLength.Location = new System.Drawing.Point(431, 25);
            this.spinNoFadingTrackLength.Name = "o81";
            this.spinNoFadingTrackLength.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinNoFadingTrackLength.Properties.IsFloatValue = false;
            this.spinNoFadingTrackLength.Properties.Mask.EditMask = "d";
            this.spinNoFadingTrackLength.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinNoFadingTrackLength.Properties.MaxValue = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.spinNoFadingTrackLength.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinNoFadingTrackLength.Size = new System.Drawing.Size(74, 20);
            this.spinNoFadingTrackLength.TabIndex = 18;
            // 
            // spinManualMixDelay
            // 
            this.spinManualMixDelay.EditValue = new decimal(new int[] {
            1500,
            0,
            0,
            0});
            this.spinManualMixDelay.Location = new System.Drawing.Point(103, 25);
            this.spinManualMixDelay.Name = "nyx";
            this.spinManualMixDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinManualMixDelay.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinManualMixDelay.Properties.IsFloatValue = false;
            this.spinManualMixDelay.Properties.Mask.EditMask = "d";
            this.spinManualMixDelay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinManualMixDelay.Properties.MaxValue = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spinManualMixDelay.Properties.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinManualMixDelay.Size = new System.Drawing.Size(75, 20);
            this.spinManualMixDelay.TabIndex = 1;
            // 
            // spinAdjustmentDelay
            // 
            this.spinAdjustmentDelay.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinAdjustmentDelay.Location = new System.Drawing.Point(431, 77);
            this.spinAdjustmentDelay.Name = "bol";
            this.spinAdjustmentDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinAdjustmentDelay.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinAdjustmentDelay.Properties.IsFloatValue = false;
            this.spinAdjustmentDelay.Properties.Mask.EditMask = "d";
            this.spinAdjustmentDelay.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinAdjustmentDelay.Properties.MaxValue = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.spinAdjustmentDelay.Properties.MinValue = new decimal(new int[] {
            20000,
            0,
            0,
            -2147483648});
            this.spinAdjustmentDelay.Size = new System.Drawing.Size(74, 20);
            this.spinAdjustmentDelay.TabIndex = 5;
            // 
            // spinManualFadeIn
            // 
            this.spinManualFadeIn.EditValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.spinManualFadeIn.Location = new System.Drawing.Point(103, 51);
            this.spinManualFadeIn.Name = "vxr";
            this.spinManualFadeIn.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinManualFadeIn.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinManualFadeIn.Properties.IsFloatValue = false;
            this.spinManualFadeIn.Properties.Mask.EditMask = "d";
            this.spinManualFadeIn.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinManualFadeIn.Properties.MaxValue = new decimal(new int[] {
            20000,
            0,
            0,
            0});
            this.spinManualFadeIn.Size = new System.Drawing.Size(74, 20);
            this.spinManualFadeIn.TabIndex = 4;
            // 
            // labelAcpd
            // 
            this.labelAcpd.Location = new System.Drawing.Point(356, 80);
            this.labelAcpd.Name = "bxF";
            this.labelAcpd.Size = new System.Drawing.Size(69, 13);
            toolTipTitleItem66.Text = "Transition Pos";
            toolTipItem62.LeftIndent = 6;
            toolTipItem62.Text = resources.GetString("toolTipItem62.Text");
            superToolTip55.Items.Add(toolTipTitleItem66);
            superToolTip55.Items.Add(toolTipItem62);
            this.labelAcpd.SuperTip = superToolTip55;
            this.labelAcpd.TabIndex = 4;
            this.labelAcpd.Text = "Crossfading at:";
            // 
            // spinManualFadeOut
            // 
            this.spinManualFadeOut.EditValue = new decimal(new int[] {
            5000,
            0,
            0,
            0});
            this.spinManualFadeOut.Location = new System.Drawing.Point(103, 77);
            this.spinManualFadeOut.Name = "CjR";
            this.spinManualFadeOut.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.spinManualFadeOut.Properties.Increment = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinManualFadeOut.Properties.IsFloatValue = false;
            this.spinManualFadeOut.Properties.Mask.EditMask = "d";
            this.spinManualFadeOut.Properties.Mask.UseMaskAsDisplayFormat = true;
            this.spinManualFadeOut.Properties.MaxValue = new decimal(new int[] {
            200000,
            0,
            0,
            0});
            this.spinManualFadeOut.Size = new System.Drawing.Size(74, 20);
            this.spinManualFadeOut.TabIndex = 5;
            // 
            // labelAdjustment
            // 
            this.labelAdjustment.Location = new System.Drawing.Point(511, 80);
            this.labelAdjustment.Name = "NxJ";
            this.labelAdjustment.Size = new System.Drawing.Size(13, 13);
            this.labelAdjustment.TabIndex = 6;
            this.labelAdjustment.Text = "dB";
            // 
            // labelFadingTrack
            // 
            this.labelFadingTrack.Location = new System.Drawing.Point(356, 28);
            this.labelFadingTrack.Name = "mTC";
            this.labelFadingTrack.Size = new System.Drawing.Size(56, 13);
            toolTipTitleItem67.Text = "Mix / Next Pos";
            toolTipItem63.LeftIndent = 6;
            toolTipItem63.Text = "Jump mark for Mix Next trigger. Used if: \"Fader Advanced Settings\" or \"Skip to Nex" +
    "t Cue In\" is enabled. (only displayed if needed)";
            superToolTip56.Items.Add(toolTipTitleItem67);
            superToolTip56.Items.Add(toolTipItem63);
            this.labelFadingTrack.SuperTip = superToolTip56;
            this.labelFadingTrack.TabIndex = 17;
            this.labelFadingTrack.Text = "Mix Next at:";
            // 
            // labelManualMixDelay
            // 
            this.labelManualMixDelay.Location = new System.Drawing.Point(184, 28);
            this.labelManualMixDelay.Name = "KxF";
            this.labelManualMixDelay.Size = new System.Drawing.Size(13, 13);
            this.labelManualMixDelay.TabIndex = 2;
            this.labelManualMixDelay.Text = "dB";
            // 
            // labelNoFadingTrack
            // 
            this.labelNoFadingTrack.Location = new System.Drawing.Point(511, 28);
            this.labelNoFadingTrack.Name = "dT7";
            this.labelNoFadingTrack.Size = new System.Drawing.Size(20, 13);
            this.labelNoFadingTrack.TabIndex = 19;
            this.labelNoFadingTrack.Text = "secs";
            // 
            // labelManualFadeOut
            // 
            this.labelManualFadeOut.Location = new System.Drawing.Point(6, 28);
            this.labelManualFadeOut.Name = "pTA";
            this.labelManualFadeOut.Size = new System.Drawing.Size(76, 13);
            toolTipTitleItem68.Text = "Mix Delay";
            toolTipItem64.Appearance.Image = global::ProppFrexx.Properties.Resources.Mix_Delay_Time;
            toolTipItem64.Appearance.Options.UseImage = true;
            toolTipItem64.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Mix_Delay_Time;
            toolTipItem64.LeftIndent = 6;
            toolTipItem64.Text = resources.GetString("toolTipItem64.Text");
            superToolTip57.Items.Add(toolTipTitleItem68);
            superToolTip57.Items.Add(toolTipItem64);
            this.labelManualFadeOut.SuperTip = superToolTip57;
            this.labelManualFadeOut.TabIndex = 0;
            this.labelManualFadeOut.Text = "Mix Delay:";
            // 
            // labelOutputDevice
            // 
            this.labelOutputDevice.Location = new System.Drawing.Point(183, 80);
            this.labelOutputDevice.Name = "Vol";
            this.labelOutputDevice.Size = new System.Drawing.Size(13, 13);
            this.labelOutputDevice.TabIndex = 6;
            this.labelOutputDevice.Text = "dB";
            // 
            // labelManualFadeInLength2
            // 
            this.labelManualFadeInLength2.Location = new System.Drawing.Point(183, 54);
            this.labelManualFadeInLength2.Name = "wTw";
            this.labelManualFadeInLength2.Size = new System.Drawing.Size(13, 13);
            this.labelManualFadeInLength2.TabIndex = 6;
            this.labelManualFadeInLength2.Text = "dB";
            // 
            // labelOutputChannel
            // 
            this.labelOutputChannel.Location = new System.Drawing.Point(6, 80);
            this.labelOutputChannel.Name = "EdV";
            this.labelOutputChannel.Size = new System.Drawing.Size(86, 13);
            toolTipTitleItem69.Text = "Fade Out";
            toolTipItem65.Appearance.Image = global::ProppFrexx.Properties.Resources.Fade_Out_Time;
            toolTipItem65.Appearance.Options.UseImage = true;
            toolTipItem65.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Fade_Out_Time;
            toolTipItem65.LeftIndent = 6;
            toolTipItem65.Text = "Used if: Next mix (NEXT_MIX flag) will NOT be triggered by \'Count Cue Out\' tag.";
            superToolTip58.Items.Add(toolTipTitleItem69);
            superToolTip58.Items.Add(toolTipItem65);
            this.labelOutputChannel.SuperTip = superToolTip58;
            this.labelOutputChannel.TabIndex = 3;
            this.labelOutputChannel.Text = "Fading Out:";
            // 
            // labelManualFadeIn
            // 
            this.labelManualFadeIn.Location = new System.Drawing.Point(6, 54);
            this.labelManualFadeIn.Name = "wyr";
            this.labelManualFadeIn.Size = new System.Drawing.Size(78, 13);
            toolTipTitleItem70.Text = "Speed Fade In";
            toolTipItem66.Appearance.Image = global::ProppFrexx.Properties.Resources.Fade_In_Time;
            toolTipItem66.Appearance.Options.UseImage = true;
            toolTipItem66.ImageOptions.Image = global::ProppFrexx.Properties.Resources.Fade_In_Time;
            toolTipItem66.LeftIndent = 6;
            toolTipItem66.Text = "Used if: the \"Fade In\" property is not used by the tag or if the tag is not exist" +
    "ing or is not readable.";
            superToolTip59.Items.Add(toolTipTitleItem70);
            superToolTip59.Items.Add(toolTipItem66);
            this.labelManualFadeIn.SuperTip = superToolTip59;
            this.labelManualFadeIn.TabIndex = 3;
            this.labelManualFadeIn.Text = "Fading In:";
            // 
            // folderBrowser
            // 
            this.folderBrowser.Description = "Select the local path to save html files with extended song info";
            // 
            // OptionDialog
            // 
            this.AcceptButton = this.buttonDefaults;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonOk;
            this.ClientSize = new System.Drawing.Size(802, 425);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.navBar);
            this.Controls.Add(this.buttonDefaults);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.btnEditorConfig);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.HelpButton = true;
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("IconOptions.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(808, 453);
            this.Name = "WQB";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Player";
            this.HelpButtonClicked += new System.ComponentModel.CancelEventHandler(this.HelpRequested);
            this.Load += new System.EventHandler(this.LoadSettings);
            ((System.ComponentModel.ISupportInitialize)(this.groupGeneral)).EndInit();
            this.groupGeneral.ResumeLayout(false);
            this.groupGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkNoPrescan.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinLoadToMemoryLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAsyncWmDecoder.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDownmix.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkForceSpeakerAssignment.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDecode32Bit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinConfigFormatVerify.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupMixingFades)).EndInit();
            this.groupMixingFades.ResumeLayout(false);
            this.groupMixingFades.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoNextPriority.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeInMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeInMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoMixDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoNextDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoCueInDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeOutMax.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoCueOutDb.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAutoFadeOutMin.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imagesSmall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.navBar)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imagesLarge)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.tabPageOutput.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupWaveformOptions)).EndInit();
            this.groupWaveformOptions.ResumeLayout(false);
            this.groupWaveformOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkSimpleWaveForm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkReplayGainAutoCalc.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinWaveFormLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoCalcBpm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDefaultZoomDistance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboWaveForm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSmartWaveZoom.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupPlayer)).EndInit();
            this.groupPlayer.ResumeLayout(false);
            this.groupPlayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkAutoSaveMetaData.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkUseMetaDataFile.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkCoverSaveAsTag.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkSaveWaveForm.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupWaveForm)).EndInit();
            this.groupWaveForm.ResumeLayout(false);
            this.groupWaveForm.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkShowToolTips.Properties)).EndInit();
            this.tabPageGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.groupOutput)).EndInit();
            this.groupOutput.ResumeLayout(false);
            this.groupOutput.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureOutput.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinUpdatePeriod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinBufferSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboFrequency.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboChannel.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboOutputDevice.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkExclusive.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkNonstop.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupTags)).EndInit();
            this.groupTags.ResumeLayout(false);
            this.groupTags.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkReplayGainWithAcpd.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinReplayGainMaximum.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinReplayGainDefault.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboReplayGainMode.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupBpmRange)).EndInit();
            this.groupBpmRange.ResumeLayout(false);
            this.groupBpmRange.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinBpmPeriod.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkDetectBeats.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBpmRange.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBpmRange)).EndInit();
            this.tabPageAdvanced.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupReplayGain)).EndInit();
            this.groupReplayGain.ResumeLayout(false);
            this.groupReplayGain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.checkedComboTrackTypes.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.checkAcpdPlayer.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.groupManual)).EndInit();
            this.groupManual.ResumeLayout(false);
            this.groupManual.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinNoFadingTrackLength.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinManualMixDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinAdjustmentDelay.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinManualFadeIn.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinManualFadeOut.Properties)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
