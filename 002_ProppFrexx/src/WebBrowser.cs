/*
 * Embeds a WebView2 browser in a DevExpress user control with a toolbar for back, forward,
 * refresh, bookmark, an address combo, stop and print. The constructor builds the controls, starts
 * the asynchronous WebView2 setup and subscribes to control events. Once core initialization
 * succeeds, core events are wired, the toolbar is enabled and the home address is loaded. Every
 * navigation request, from GoTo, DoSearch, the address combo or the bookmark button, passes
 * through go, which normalizes the text with check_Address before navigating. Source and history
 * events push the current URL and back/forward availability back into the toolbar, and modifier
 * keys can divert audio downloads to the player.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraBars;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Microsoft.Web.WebView2.Core;
using System.Threading.Tasks;

namespace ProppFrexx
{
    public partial class WebBrowser : XtraUserControl
    {
        /// <summary>
        /// Its signature matches GoTo, so GoTo can be bound to this delegate.
        /// </summary>
        public delegate bool GoToCallback(string pAddress);

        /// <summary>
        /// Last view address that passed address_IsValid. go skips navigation when the normalized
        /// request equals it, so entering the current page again does not reload it. It starts
        /// empty.
        /// </summary>
        private string mLastCheckedAddress;
        BarManager barManager1;
        private Bar bar1;
        private BarDockControl barDockControl1;
        private BarDockControl barDockControl2;
        private BarDockControl barDockControl3;
        private BarDockControl barDockControl4;
        private DevExpress.Utils.ImageCollection imageCollection1;

        private DevExpress.XtraBars.BarLargeButtonItem toolWeb_Backwards;
        private DevExpress.XtraBars.BarLargeButtonItem toolWeb_Forwards;

        private DevExpress.XtraBars.BarEditItem toolWeb_Address;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraBars.BarButtonItem toolWeb_Refresh;
        private DevExpress.XtraBars.BarButtonItem toolWeb_Stop;
        private DevExpress.XtraBars.BarButtonItem toolSetBookmark;
        private DevExpress.Utils.ImageCollection imageCollection2;
        private DevExpress.XtraBars.BarButtonItem toolWeb_Print;
        private Microsoft.Web.WebView2.WinForms.WebView2 webView21;
        private System.ComponentModel.IContainer components;


        public WebBrowser()
        {
            mLastCheckedAddress = string.Empty;
            InitializeComponent();
            // InitializeComponent must run first because webView21 is created there. The setup
            // task is not awaited, so the constructor returns before the core exists, and its
            // result arrives through CoreWebView2InitializationCompleted.
            _ = InitializeWebViewAsync().ConfigureAwait(false);
            webView21.CoreWebView2InitializationCompleted += webView21_CoreWebView2InitializationCompleted;
            webView21.NavigationStarting += WebView21_NavigationStarting;
            webView21.NavigationCompleted += WebView21_NavigationCompleted;
            webView21.SourceChanged += WebView21_SourceChanged;
            webView21.Disposed += WebView21_Disposed;
        }

        // ✅ Add Load Event to Set Focus on Address Bar
        private void WebBrowserControl_Load(object sender, EventArgs e)
        {
            SetFocusAddress();
        }

        // ✅ Directly Moves Cursor into the Address Bar
        public void SetFocusAddress()
        {
            ((DevExpress.XtraBars.IBarManagerControl)barManager1).Activate();
            // Activates the bar manager, then opens the editor on the address item's first link
            // and selects its text so typing replaces the URL. Nothing happens if the item has no
            // link or the link is not on a bar.
            if (toolWeb_Address.Links.Count > 0)
            {
                if (toolWeb_Address.Links[0] is BarEditItemLink address && address.Bar != null)
                {
                    address.ShowEditor();
                    barManager1.ActiveEditor?.SelectAll();
                }
            }
        }

        /// <summary>
        /// Back and Forward also require the view's history to allow the move, so they stay off
        /// even when enabled is true; the other items follow the flag directly.
        /// </summary>
        private void SetNavigationState(bool enabled)
        {
            toolWeb_Backwards.Enabled = enabled && this.webView21 != null && this.webView21.CanGoBack;
            toolWeb_Forwards.Enabled = enabled && this.webView21 != null && this.webView21.CanGoForward;
            toolWeb_Address.Enabled = enabled;
            toolSetBookmark.Enabled = enabled;
            toolWeb_Print.Enabled = enabled;
            toolWeb_Refresh.Enabled = enabled;
            toolWeb_Stop.Enabled = enabled;
        }

        private void SetNavigationStateActivated()
        {
            SetNavigationState(true);
        }

        /// <summary>
        /// Disables the toolbar and, if the core was ever created, asks its profile to clear all
        /// browsing data; the clear call is not awaited.
        /// </summary>
        private void WebView21_Disposed(object sender, EventArgs e)
        {
            SetNavigationState(false);
            var profile = this.webView21.CoreWebView2?.Profile;
            profile?.ClearBrowsingDataAsync(Microsoft.Web.WebView2.Core.CoreWebView2BrowsingDataKinds.AllProfile);
        }

        /// <summary>
        /// On failure the error is shown and the toolbar keeps its designer state. On success the
        /// core-level handlers are attached here because CoreWebView2 does not exist before this
        /// event; then the toolbar is enabled and the home address is loaded.
        /// </summary>
        void webView21_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (!e.IsSuccess)
            {
                DevExpress.XtraEditors.XtraMessageBox.Show(string.Format(GetResourceString("RS_WEB_BROWSER_INIT_FAILED"), e.InitializationException));
                return;
            }

            webView21.CoreWebView2.SourceChanged += CoreWebView2_SourceChanged;
            webView21.CoreWebView2.HistoryChanged += CoreWebView2_HistoryChanged;
            webView21.CoreWebView2.DocumentTitleChanged += WebView2_Title_Changed;
            webView21.CoreWebView2.DownloadStarting += CoreWebView2_DownloadStarting;

            SetNavigationStateActivated();
            GoTo(GetResourceString("RS_WEB_BROWSER_HOLDER_ADRESS")); // HOME PAGE
        }

        private void CoreWebView2_DownloadStarting(object sender, CoreWebView2DownloadStartingEventArgs e)
        {
            // Only a URI longer than four characters is checked. Its last four characters,
            // lowercased, must occur anywhere in the audio extension resource; for "…/song.MP3",
            // ext is ".mp3". Shift+Alt exactly adds an audio MediaEntry to the track board and
            // cancels the download. Alt alone sends the URI to quick monitoring and cancels. Any
            // other key state, or a Shift+Alt entry that is not audio, lets the download proceed.
            var uri = e.DownloadOperation.Uri;
            if (!string.IsNullOrEmpty(uri) && uri.Length > 4)
            {
                var ext = uri.Substring(uri.Length - 4, 4).ToLower();
                if (GetResourceString("RS_WEB_BROWSER_AUDIO_EXTENSIONS").IndexOf(ext) >= 0)
                {
                    if (Control.ModifierKeys == (Keys.Shift | Keys.Alt)) // Shift-ALT gedrueckt -> Add to Playlist
                    {
                        MediaEntry me = new MediaEntry(uri, PlayerHelper.GetFileNameWithoutExtension(uri), TimeSpan.FromSeconds(-1));
                        if (me != null && me.IsAudioFile)
                        {
                            xP.Ga.MainForm.TrackBoardAdd(me);
                            e.Cancel = true;
                            return;
                        }
                    }
                    else if (Control.ModifierKeys == Keys.Alt) // ALT gedrueckt -> PlayNow
                    {
                        xP.Ga.MainForm.DoQuickMonitor(uri, true);
                        e.Cancel = true;
                    }
                }
            }
        }

        /// <summary>
        /// Stop is on only while a navigation is in flight, and Print only after it completes, so
        /// these two handlers toggle them in opposite directions.
        /// </summary>
        private void WebView21_NavigationStarting(object sender, CoreWebView2NavigationStartingEventArgs e)
        {
            toolWeb_Stop.Enabled = true;
            toolWeb_Print.Enabled = false;
        }

        private void WebView21_NavigationCompleted(object sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            toolWeb_Stop.Enabled = false;
            toolWeb_Print.Enabled = true;
        }

        private void WebView21_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {
            string address = webView21.Source.AbsoluteUri;

            //don't show the text edit content while user typing!
            if (barManager1.ActiveEditor != null)
                barManager1.ActiveEditItemLink.CloseEditor();

            // Only addresses that pass address_IsValid are shown and stored in
            // mLastCheckedAddress, which go compares against.
            if (address_IsValid(address))
            {
                toolWeb_Address.EditValue = address;
                mLastCheckedAddress = address;
            }
        }

        private void CoreWebView2_HistoryChanged(object sender, object e)
        {
            // Re-reads back/forward availability after every history change, since
            // SetNavigationState sets them only at activation and disposal.
            toolWeb_Backwards.Enabled = webView21.CoreWebView2.CanGoBack;
            toolWeb_Forwards.Enabled = webView21.CoreWebView2.CanGoForward;
        }

        private void CoreWebView2_SourceChanged(object sender, CoreWebView2SourceChangedEventArgs e)
        {
            // Unlike WebView21_SourceChanged, this writes every URL without the address_IsValid
            // check, leaves mLastCheckedAddress untouched and does not close an open editor.
            toolWeb_Address.EditValue = webView21.Source.AbsoluteUri;
        }

        private void WebView2_Title_Changed(object sender, object e)
        {
            // Mirrors the page title into the control's Text.
            this.Text = webView21.CoreWebView2.DocumentTitle;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed before components and the view are torn down. Each stage
                // swallows its own exceptions so a failing step does not stop the remaining
                // disposal.
                try
                {
                    webView21.CoreWebView2InitializationCompleted -= new EventHandler<CoreWebView2InitializationCompletedEventArgs>(webView21_CoreWebView2InitializationCompleted);
                    webView21.NavigationStarting -= new EventHandler<CoreWebView2NavigationStartingEventArgs>(WebView21_NavigationStarting);
                    webView21.NavigationCompleted -= new EventHandler<CoreWebView2NavigationCompletedEventArgs>(WebView21_NavigationCompleted);
                    webView21.SourceChanged -= new EventHandler<CoreWebView2SourceChangedEventArgs>(WebView21_SourceChanged);
                    webView21.Disposed -= new EventHandler(WebView21_Disposed);
                }
                catch
                {
                }
                if (components != null)
                    components.Dispose();
                try
                {
                    webView21.Dispose();
                }
                catch
                {
                }
            }
            try
            {
                base.Dispose(disposing);
            }
            catch
            {
            }
        }


        /// <summary>
        /// Builds one top bar carrying seven items in the order back, forward, refresh, bookmark,
        /// address, stop, print. Back, forward, stop and print start disabled. The address combo's
        /// SelectedIndexChanged, CloseUp and KeyDown events drive navigation, and Load focuses the
        /// address.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(WebBrowser));
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            barManager1 = new DevExpress.XtraBars.BarManager(components);
            this.bar1 = new DevExpress.XtraBars.Bar();
            this.toolWeb_Backwards = new DevExpress.XtraBars.BarLargeButtonItem();
            this.toolWeb_Forwards = new DevExpress.XtraBars.BarLargeButtonItem();
            this.toolSetBookmark = new DevExpress.XtraBars.BarButtonItem();
            this.toolWeb_Address = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.toolWeb_Refresh = new DevExpress.XtraBars.BarButtonItem();
            this.toolWeb_Stop = new DevExpress.XtraBars.BarButtonItem();
            this.toolWeb_Print = new DevExpress.XtraBars.BarButtonItem();
            this.barDockControl1 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl2 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl3 = new DevExpress.XtraBars.BarDockControl();
            this.barDockControl4 = new DevExpress.XtraBars.BarDockControl();
            this.imageCollection1 = new DevExpress.Utils.ImageCollection(components);
            this.imageCollection2 = new DevExpress.Utils.ImageCollection(components);
            this.webView21 = new Microsoft.Web.WebView2.WinForms.WebView2();
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(barManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).BeginInit();
            this.SuspendLayout();
            // 
            // mBarManager
            // 
            barManager1.AllowCustomization = false;
            barManager1.AllowMoveBarOnToolbar = false;
            barManager1.AllowQuickCustomization = false;
            barManager1.AllowShowToolbarsPopup = false;
            barManager1.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.bar1});
            barManager1.DockControls.Add(this.barDockControl1);
            barManager1.DockControls.Add(this.barDockControl2);
            barManager1.DockControls.Add(this.barDockControl3);
            barManager1.DockControls.Add(this.barDockControl4);
            barManager1.Form = this;
            barManager1.Images = this.imageCollection1;
            barManager1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.toolWeb_Backwards,
            this.toolWeb_Forwards,
            this.toolWeb_Address,
            this.toolWeb_Refresh,
            this.toolSetBookmark,
            this.toolWeb_Stop,
            this.toolWeb_Print});
            barManager1.LargeImages = this.imageCollection2;
            barManager1.MaxItemId = 27;
            barManager1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1});
            barManager1.ShowFullMenus = true;
            barManager1.ShowFullMenusAfterDelay = false;
            // 
            // mBar
            // 
            this.bar1.BarName = GetResourceString("RS_WEB_BROWSER_NAVIGATION");
            this.bar1.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top | DevExpress.XtraBars.BarCanDockStyle.Bottom;
            this.bar1.DockCol = 0;
            this.bar1.DockRow = 0;
            this.bar1.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.bar1.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.toolWeb_Backwards),
            new DevExpress.XtraBars.LinkPersistInfo(this.toolWeb_Forwards),
            new DevExpress.XtraBars.LinkPersistInfo(this.toolWeb_Refresh),
            new DevExpress.XtraBars.LinkPersistInfo(this.toolSetBookmark),
            new DevExpress.XtraBars.LinkPersistInfo(this.toolWeb_Address),
            new DevExpress.XtraBars.LinkPersistInfo(this.toolWeb_Stop),
            new DevExpress.XtraBars.LinkPersistInfo(this.toolWeb_Print)});
            this.bar1.OptionsBar.AllowQuickCustomization = false;
            this.bar1.OptionsBar.DisableClose = true;
            this.bar1.OptionsBar.DisableCustomization = true;
            this.bar1.OptionsBar.DrawDragBorder = false;
            this.bar1.OptionsBar.RotateWhenVertical = false;
            this.bar1.OptionsBar.UseWholeRow = true;
            this.bar1.Text = GetResourceString("RS_WEB_BROWSER_NAVIGATION");
            // 
            // mtoolWeb_Backwards
            // 
            this.toolWeb_Backwards.Caption = GetResourceString("RS_WEB_BROWSER_BACK");
            this.toolWeb_Backwards.CaptionAlignment = DevExpress.XtraBars.BarItemCaptionAlignment.Right;
            this.toolWeb_Backwards.Enabled = false;
            this.toolWeb_Backwards.Id = 2;
            this.toolWeb_Backwards.LargeImageIndex = 0;
            this.toolWeb_Backwards.Name = GetResourceString("RS_WEB_BROWSER_TOOLWEB_BACKWARDS");
            toolTipTitleItem1.Text = GetResourceString("RS_WEB_BROWSER_BACK_PAGE");
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = GetResourceString("RS_WEB_BROWSER_GO_TO_BACK_PAGE_IN_HISTORY");
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.toolWeb_Backwards.SuperTip = superToolTip1;
            this.toolWeb_Backwards.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(toolWeb_Backwards_ItemClick);
            // 
            // mtoolWeb_Forwards
            // 
            this.toolWeb_Forwards.Caption = GetResourceString("RS_WEB_BROWSER_FORWARD");
            this.toolWeb_Forwards.Enabled = false;
            this.toolWeb_Forwards.Id = 3;
            this.toolWeb_Forwards.LargeImageIndex = 1;
            this.toolWeb_Forwards.Name = GetResourceString("RS_WEB_BROWSER_TOOLWEB_FORWARDS");
            this.toolWeb_Forwards.ShowCaptionOnBar = false;
            toolTipTitleItem2.Text = GetResourceString("RS_WEB_BROWSER_FORWARD_PAGE");
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = GetResourceString("RS_WEB_BROWSER_GO_TO_FORWARD_IN_HISTORY");
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.toolWeb_Forwards.SuperTip = superToolTip2;
            this.toolWeb_Forwards.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(toolWeb_Forwards_ItemClick);
            // 
            // mtoolSetBookmark
            // 
            this.toolSetBookmark.Caption = GetResourceString("RS_WEB_BROWSER_ADD_BOOKMARK");
            this.toolSetBookmark.Hint = GetResourceString("RS_WEB_BROWSER_ADD_BOOKMARK");
            this.toolSetBookmark.Id = 7;
            this.toolSetBookmark.ImageIndex = 1;
            this.toolSetBookmark.Name = GetResourceString("RS_WEB_BROWSER_TOOLSET_BOOKMARK");
            toolTipTitleItem3.Text = GetResourceString("RS_WEB_BROWSER_ADD_BOOKMARK");
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = resources.GetString(GetResourceString("RS_WEB_BROWSER_ADD_FAVORITE_URL"));
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.toolSetBookmark.SuperTip = superToolTip3;
            this.toolSetBookmark.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(toolSetBookmark_ItemClick);
            // 
            // mtoolWeb_Address
            // 
            this.toolWeb_Address.AutoFillWidth = true;
            this.toolWeb_Address.Edit = this.repositoryItemComboBox1;
            this.toolWeb_Address.Id = 5;
            this.toolWeb_Address.Name = GetResourceString("RS_WEB_BROWSER_TOOLWEB_ADDRESS");
            this.toolWeb_Address.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.CaptionGlyph;
            // 
            // mrepositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AllowFocused = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.CycleOnDblClick = false;
            this.repositoryItemComboBox1.Name = GetResourceString("RS_WEB_BROWSER_REPOITORY_COMBO");
            this.repositoryItemComboBox1.PopupFormMinSize = new System.Drawing.Size(400, 0);
            this.repositoryItemComboBox1.PopupSizeable = true;
            this.repositoryItemComboBox1.SelectedIndexChanged += new EventHandler(repositoryItemComboBox1_SelectedIndexChanged);
            this.repositoryItemComboBox1.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(repositoryItemComboBox1_CloseUp);
            this.repositoryItemComboBox1.KeyDown += new KeyEventHandler(repositoryItemComboBox1_KeyDown);
            // 
            // mtoolWeb_Refresh
            // 
            this.toolWeb_Refresh.Caption = GetResourceString("RS_COMMON_REFRESH");
            this.toolWeb_Refresh.Hint = GetResourceString("RS_COMMON_REFRESH");
            this.toolWeb_Refresh.Id = 6;
            this.toolWeb_Refresh.ImageIndex = 0;
            this.toolWeb_Refresh.Name = GetResourceString("RS_WEB_BROWSER_TOOLWEB_REFRESH");
            toolTipTitleItem4.Text = GetResourceString("RS_COMMON_REFRESH");
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = GetResourceString("RS_WEB_BROWSER_CURRENT_WEBPAGE_RELOAD_DESCR");
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.toolWeb_Refresh.SuperTip = superToolTip4;
            this.toolWeb_Refresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(toolWeb_Refresh_ItemClick);
            // 
            // mtoolWeb_Stop
            // 
            this.toolWeb_Stop.Caption = GetResourceString("RS_COMMON_STOP");
            this.toolWeb_Stop.Enabled = false;
            this.toolWeb_Stop.Id = 8;
            this.toolWeb_Stop.ImageIndex = 2;
            this.toolWeb_Stop.Name = GetResourceString("RS_WEB_BROWSER_TOOLWEB_STOP");
            toolTipTitleItem5.Text = GetResourceString("RS_COMMON_STOP");
            toolTipItem5.Text = GetResourceString("RS_WEB_BROWSER_STOP_LOADING_ADRESS");
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.toolWeb_Stop.SuperTip = superToolTip5;
            this.toolWeb_Stop.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(toolWeb_Stop_ItemClick);
            // 
            // mtoolWeb_Print
            // 
            this.toolWeb_Print.Caption = GetResourceString("RS_WEB_BROWSER_PRINT");
            this.toolWeb_Print.Enabled = false;
            this.toolWeb_Print.Id = 10;
            this.toolWeb_Print.ImageIndex = 4;
            this.toolWeb_Print.Name = GetResourceString("RS_WEB_BROWSER_TOOLWEB_PRINT");
            toolTipTitleItem6.Text = GetResourceString("RS_WEB_BROWSER_PRINT");
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = GetResourceString("RS_WEB_BROWSER_PRINT_DESCR");
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.toolWeb_Print.SuperTip = superToolTip6;
            this.toolWeb_Print.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(toolWeb_Print_ItemClick);
            // 
            // barDockControl1
            // 
            this.barDockControl1.CausesValidation = false;
            this.barDockControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControl1.Location = new System.Drawing.Point(0, 0);
            this.barDockControl1.Size = new System.Drawing.Size(636, 36);
            // 
            // barDockControl2
            // 
            this.barDockControl2.CausesValidation = false;
            this.barDockControl2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControl2.Location = new System.Drawing.Point(0, 377);
            this.barDockControl2.Size = new System.Drawing.Size(636, 26);
            // 
            // barDockControl3
            // 
            this.barDockControl3.CausesValidation = false;
            this.barDockControl3.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControl3.Location = new System.Drawing.Point(0, 36);
            this.barDockControl3.Size = new System.Drawing.Size(0, 341);
            // 
            // barDockControl4
            // 
            this.barDockControl4.CausesValidation = false;
            this.barDockControl4.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControl4.Location = new System.Drawing.Point(636, 36);
            this.barDockControl4.Size = new System.Drawing.Size(0, 341);
            // 
            // mImageCollection1
            // 
            this.imageCollection1.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(GetResourceString("RS_WEB_BROWSER_HOLDER_IMAGESTREAM"))));
            // 
            // mImageCollection2
            // 
            this.imageCollection2.ImageSize = new System.Drawing.Size(24, 24);
            this.imageCollection2.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(GetResourceString("RS_WEB_BROWSER_COL_IMAGESTREAM"))));
            // 
            // webView21
            // 
            this.webView21.AllowExternalDrop = true;
            this.webView21.CreationProperties = null;
            this.webView21.DefaultBackgroundColor = System.Drawing.Color.White;
            this.webView21.Dock = System.Windows.Forms.DockStyle.Fill;
            this.webView21.Location = new System.Drawing.Point(0, 0);
            this.webView21.Name = GetResourceString("RS_WEB_BROWSER_WEBVIEW");
            this.webView21.Size = new System.Drawing.Size(800, 450);
            this.webView21.TabIndex = 0;
            this.webView21.ZoomFactor = 1D;
            // 
            // WebBrowserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.webView21);
            this.Controls.Add(this.barDockControl3);
            this.Controls.Add(this.barDockControl4);
            this.Controls.Add(this.barDockControl2);
            this.Controls.Add(this.barDockControl1);
            this.Name = GetResourceString("RS_WEB_BROWSER_CONTROL");
            this.Size = new System.Drawing.Size(636, 403);
            this.Load += new EventHandler(WebBrowserControl_Load);
            ((System.ComponentModel.ISupportInitialize)(barManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.imageCollection2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.webView21)).EndInit();
            this.ResumeLayout(false);
        }

        public bool GoTo(string pAddress)
        {
            // Returns true whenever go returns, whether or not a navigation actually started.
            go(pAddress);
            return true;
        }

        public void DoSearch(WebResearchEntry research, MediaEntry entry)
        {
            // A null research entry or media entry makes this a no-op; otherwise the entry builds
            // the URL and go normalizes it.
            if (research == null || entry == null)
                return;

            go(research.GetUrl(entry));
        }

        public void DoSearch(MediaEntry entry)
        {
            if (entry == null)
                return;

            // Uses the configured default research entry and returns without navigating when none
            // is configured.
            WebResearchEntry research = xP.Ga.Config.GetDefaultWebResearch();
            if (research == null)
                return;

            go(research.GetUrl(entry));
        }

        private bool address_IsValid(string pAddress)
        {
            string[] skips = new string[] { GetResourceString("Bpuy6Ks/NekMnzjxXw9PWyn2P4QDTlw5"), };
            // IndexOf == 0 is a prefix test: an address starting with any entry in skips is
            // rejected, and all others are valid.
            foreach(string skip in skips)
            {
                if (pAddress.IndexOf(skip) == 0)
                    return false;
            }
            return true;
        }

        private void mAddAddress(string pAddress)
        {
            if (pAddress != string.Empty)
            {
                bool found = false;
                for (int i = 0; i < this.repositoryItemComboBox1.Items.Count; i++)
                {
                    if (repositoryItemComboBox1.Items[i].ToString() == pAddress)
                    {
                        found = true;
                        break;
                    }
                }

                if (!found)
                    repositoryItemComboBox1.Items.Add(pAddress);
            }
        }

        private string check_Address(string address)
        {
            // Null or empty input becomes about:blank.
            if (string.IsNullOrEmpty(address))
                return "about:blank";

            if (!address.Contains(GetResourceString("RS_WEB_BROWSER_ADDRESS_MARKER")))
            {
                return "https://duckduckgo.com/?q=" + System.Uri.EscapeDataString(address).Replace("%20", "+");
            }

            if (!address.ToLower().StartsWith("https://") && !address.ToLower().StartsWith("http://"))
            {
                return "http://" + address;
            }

            return address;
        }

        //---> Syncronized Edit Delegates
        private void go(string pAddress) //sync method to enter a new address in webbrowser
        {
            // The comparison runs after normalization. When the address differs from
            // mLastCheckedAddress, the address item is updated before Navigate. If Navigate
            // throws, for example before the core exists, only the address item changes.
            pAddress = check_Address(pAddress);
            if (mLastCheckedAddress != pAddress)
            {
                this.toolWeb_Address.EditValue = pAddress;
                try
                {
                    webView21.CoreWebView2.Navigate(pAddress);
                }
                catch { }
            }
        }

        private string mCurrentAddress
        {
            get
            {
                // Returns the open editor's value as text, or null when no editor is active or its
                // value is null. The combo handlers read it to navigate to what the user chose.
                if (this.barManager1.ActiveEditor != null)
                {
                    if (this.barManager1.ActiveEditor.EditValue != null)
                        return this.barManager1.ActiveEditor.EditValue.ToString();
                }
                return null;
            }
        }

        private void repositoryItemComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.barManager1.ActiveEditor != null)
            {
                // Navigates only for a real selection (index not -1) made while the popup is
                // closed; picks inside the open popup are handled by CloseUp.
                if (!((ComboBoxEdit)this.barManager1.ActiveEditor).IsPopupOpen && ((ComboBoxEdit)this.barManager1.ActiveEditor).SelectedIndex != -1)
                    this.GoTo(this.mCurrentAddress);
            }
        }

        private void repositoryItemComboBox1_CloseUp(object sender, CloseUpEventArgs e)
        {
            // Runs whenever the list closes, whether or not an item was picked; go ignores a value
            // equal to the last address.
            this.GoTo(this.mCurrentAddress);
        }

        private void repositoryItemComboBox1_KeyDown(object sender, KeyEventArgs e)
        {
            ComboBoxEdit edit = sender as ComboBoxEdit;
            // Escape selects the text and marks the key as handled.
            if (e.KeyData == Keys.Escape)
            {
                e.Handled = true;
                edit.SelectAll();
            }

            if (e.KeyData == Keys.Return)
            {
                // PostEditor pushes the typed text into toolWeb_Address.EditValue before it is
                // read, so the new text is navigated rather than the previous value.
                this.barManager1.ActiveEditItemLink.PostEditor();
                edit.SelectAll();
                e.Handled = true;
                string address = this.toolWeb_Address.EditValue.ToString();
                this.GoTo(address);
            }
        }

        private void toolWeb_Backwards_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Errors from GoBack are swallowed; the same holds for GoForward below.
            try
            {
                webView21.GoBack();
            }
            catch
            {
            }
        }

        private void toolWeb_Forwards_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                webView21.GoForward();
            }
            catch
            {
            }
        }

        private void toolWeb_Stop_ItemClick(object sender, ItemClickEventArgs e)
        {
            webView21.Stop();
        }

        private async void toolWeb_Refresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Ctrl alone first clears all of the profile's browsing data and waits for that before
            // reloading; any other key state reloads at once.
            if (Control.ModifierKeys == Keys.Control)
            {
                //Hard Refresh
                await webView21.CoreWebView2.Profile.ClearBrowsingDataAsync();
            }
            this.webView21.Reload();
        }

        private void toolSetBookmark_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The exact modifier state decides the action: Ctrl opens the bookmark page, Shift
            // adds the current address to the combo history, Alt removes it from the history, and
            // any other state goes home. Shift and Alt ignore an empty address, a non-string value
            // and NoStreamAddress.
            if (Control.ModifierKeys == Keys.Control)
            {
                this.GoTo(MyTranslationTable.SpecialWebBookmarks); // Set to Bookmark-Page
            }
            else if (Control.ModifierKeys == Keys.Shift)
            {
                string address = this.toolWeb_Address.EditValue as string;
                if (!string.IsNullOrEmpty(address) && address != MyTranslationTable.NoStreamAddress)
                {
                    mAddAddress(address);
                }
            }
            else if (Control.ModifierKeys == Keys.Alt)
            {
                string address = this.toolWeb_Address.EditValue as string;
                if (!string.IsNullOrEmpty(address) && address != MyTranslationTable.NoStreamAddress)
                {
                    repositoryItemComboBox1.Items.Remove(address);
                }
            }
            else
            {
                this.GoTo(GetResourceString("RS_WEB_BROWSER_HOLDER_ADRESS"));
            }
        }

        private void toolWeb_Print_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Errors from the print dialog, including calls made before the core exists, are
            // swallowed.
            try
            {
                webView21.CoreWebView2.ShowPrintUI();
            }
            catch
            {
            }
        }

        public void UpdateUserRights()
        {
            // The Standard text-edit style makes the address combo accept typed text.
            repositoryItemComboBox1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
        }

        private async Task InitializeWebViewAsync()
        {
            try
            {
                // 💾 Ensure a valid UserDataFolder (WebView2's browsing data directory)
                string currentUserDataFolder = Environment.GetEnvironmentVariable(GetResourceString("UDF_WEB_CACHE"));
                // The desired data folder lies in the temp directory and is named after the entry
                // assembly's file name plus a suffix. The environment variable named by
                // UDF_WEB_CACHE is reconciled with it, and the environment is then always created
                // on the desired folder.
                string desiredUserDataFolder = Path.Combine(
                    Path.GetTempPath(),
                    Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location) + GetResourceString("UDF_CACHE_FOLDER_SUFFIX")
                );

                // 💡 Clean up the folder only if the variable **is set but needs replacing**
                if (!string.IsNullOrEmpty(currentUserDataFolder) && !currentUserDataFolder.Equals(desiredUserDataFolder))
                {
                    // When the variable points elsewhere, one subfolder of the old location is
                    // deleted recursively, and then the variable is pointed at the desired folder.
                    // Deletion errors are ignored, so the switch still happens.
                    try
                    {
                        // Only delete it if the directory actually exists
                        if (Directory.Exists(Path.Combine(currentUserDataFolder, GetResourceString("UDF_FAVORITES_SUFFIX"))))
                        {
                            Directory.Delete(Path.Combine(currentUserDataFolder, GetResourceString("UDF_FAVORITES_SUFFIX")), true);
                        }
                    }
                    catch
                    {
                        // Silently handle read-only/disk contention issues
                    }

                    // Now switch to the new path cleanly
                    Environment.SetEnvironmentVariable(GetResourceString("UDF_WEB_CACHE"), desiredUserDataFolder);
                }

                // Initialize only when the variable **isn't already defined**
                if (string.IsNullOrEmpty(currentUserDataFolder))
                {
                    // When the variable is unset, the folder is created if missing and the
                    // variable is set. If the variable already equals the desired folder, neither
                    // branch runs.
                    if (!Directory.Exists(desiredUserDataFolder))
                    {
                        Directory.CreateDirectory(desiredUserDataFolder);
                    }
                    Environment.SetEnvironmentVariable(GetResourceString("UDF_WEB_CACHE"), desiredUserDataFolder);
                }

                // 🌐 Create WebView2 environment with the current user data folder
                CoreWebView2Environment env = await CoreWebView2Environment.CreateAsync(null, desiredUserDataFolder, null);

                // Setup controller options
                var controllerOptions = env.CreateCoreWebView2ControllerOptions();
                // The view is initialized with the environment and these options, so every setting
                // made here must come before EnsureCoreWebView2Async.
                controllerOptions.IsInPrivateModeEnabled = true; // Cache scope control

                // Now initialize WebView2 instance
                await webView21.EnsureCoreWebView2Async(env, controllerOptions);
            }
            catch
            {
                // Gracefully handles first launch or permission denied scenarios
            }
            return;
        }
    }
}
