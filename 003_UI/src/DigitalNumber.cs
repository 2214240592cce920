/*
 * Shows a double as seven-segment digits: large cells for the integral part, then two rows of
 * half-size cells, the upper for decimal digits and the lower for a minus sign or secondary
 * characters. Setting Number or a digit count splits the value into per-position digits in
 * modVariables. resetControl computes each cell's rectangle from the control size and alignment
 * and configures one SegmentDigitDrawer per cell. drawNumber then paints through a Graphics taken
 * from the window handle, not the one in the paint event. The create and busy flags keep layout
 * and digit drawing idle until the constructor's license check has passed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using ClockRendering;
using LicenseModel;
using Licensing;
using DigitalNumberDesigners;

namespace ProppFrexx.UI{
	/// <summary>
	/// Digitial number control supporting 7-segment like display.
	/// It displays a digital number according how it is configured.
	/// </summary>
	[
	ToolboxItem(true),
	Designer(typeof(DigitalNumberDesigner)),
	ToolboxBitmap(typeof(DigitalNumber),"Digital.DigitalNumber.png"),
	Guid("D03354A0-BA01-4a02-9A3B-6A9AC9D00745"),
	DefaultProperty("Number"),
	DefaultEvent("Click"),
	LicenseProvider(typeof(ProductLicenseProvider))
	]
	public class DigitalNumber : System.Windows.Forms.UserControl{
		internal ProductLicense License;
		/// <summary>
		/// Drawers for the large integral cells, one per integral digit, left to right.
		/// </summary>
		private SegmentDigitDrawer[] _digidisp;
		/// <summary>
		/// Drawers for the upper half-size row, one per decimal place; the decimal digits are drawn
		/// here.
		/// </summary>
		private SegmentDigitDrawer[] _digidisp_s = null;
		/// <summary>
		/// Drawers for the lower half-size row. It is always the same length as _digidisp_s and
		/// shows a minus sign or the Secondary characters.
		/// </summary>
		private SegmentDigitDrawer[] _digidisp_u = null;
		/// <summary>
		/// Guard for drawNumber: true during construction and while a draw is running, so a draw
		/// started meanwhile returns at once.
		/// </summary>
		private bool busy;
		/// <summary>
		/// Set only after the license check succeeds; resetControl and the change handlers return
		/// early while it is false.
		/// </summary>
		private bool create;
		private System.Drawing.Color _cacheddimcolor;
		/// <summary>
		/// Integral digits, most significant first, as absolute values. The array length must be at
		/// least _integrals before modVariables runs.
		/// </summary>
		private int[] _tdec;
		/// <summary>
		/// Decimal digits, first place first. The array length must be at least _decimals before
		/// modVariables runs.
		/// </summary>
		private volatile int[] _tfrac;
		/// <summary>
		/// Drawing surface for all painting. It is recreated from Handle when a clear fails or the
		/// size changes.
		/// </summary>
		private System.Drawing.Graphics _G;
		/// <summary>
		/// Scratch values used only by modVariables.
		/// </summary>
		private int tmp;
		private int tmp_num;
		private int num;
		private ContentAlignment _alignment;
		private int _integrals;
		private int _decimals;
		private double _number;
		private bool _suppresszero;
		private bool _secondary;
		private bool _dim;
		private string _secstr;

		/// <summary>
		/// Constructor
		/// </summary>
		public DigitalNumber(){ 
			// Blocks drawNumber until construction finishes; if the license check below fails, it
			// stays blocked.
			busy=true;
			_cacheddimcolor=System.Drawing.Color.Black;
			_tdec=new int[4];
			_tfrac=new int[2];
			_alignment=ContentAlignment.MiddleCenter;
			_integrals=4;
			_decimals=2;
			_dim=true;
			_secstr="";
			License = (ProductLicense)(LicenseManager.Validate(typeof(DigitalNumber),this));
			if(License==null){
				return;
			}
			InitializeComponent();
			SetStyle(ControlStyles.UserPaint | ControlStyles.SupportsTransparentBackColor, true);
			SetStyle(ControlStyles.Selectable,false); // dont receive focus
			UpdateStyles();
			// Reading Handle here creates the window so a Graphics can be bound to it.
			_G=System.Drawing.Graphics.FromHwnd(Handle);
			create=true;
			busy=false;
			modVariables(); // create the digit representation
			resetControl();
		}

		/// <summary>
		/// Dispose everything
		/// </summary>
		protected override void Dispose( bool disposing ){
			if( disposing ){
				if(License!=null){
					License.Dispose();
					License=null;
				}
				_digidisp=null;
				_digidisp_s=null;
				_digidisp_u=null;
			}
			// The Graphics is released whether or not disposing is true.
			if(_G!=null) _G.Dispose();
			base.Dispose( disposing );	
		}

		/// <summary>
		/// paint the back
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e){
			displayBackground();
		}

		/// <summary>
		/// modify some system variables
		/// </summary>
		private void modVariables(){
			// Scales the value to an integer holding every shown digit and truncates the rest.
			// With Number 12.345 and 2 decimals, tmp is 1234.
			tmp=(int)System.Math.Truncate(_number*System.Math.Pow(10.0,_decimals));
			num=_integrals+_decimals;
			// Walks from the most significant position to the least. With 4 integrals, 2 decimals
			// and tmp 1234, this gives _tdec {0,0,1,2} and _tfrac {3,4}. The %10 drops integral
			// digits that do not fit, and Abs turns the negative remainders of a negative value
			// into plain digits.
			for(int i=0;i<num;i++){
				tmp_num=(int)System.Math.Pow(10.0,num-i-1);
				if(i<_integrals){
					_tdec[i]=tmp/tmp_num%10;
					tmp-=(_tdec[i]*tmp_num);
					_tdec[i]=System.Math.Abs(_tdec[i]);
				}
				else{
					_tfrac[i-_integrals]=tmp/tmp_num%10;
					tmp-=(_tfrac[i-_integrals]*tmp_num);
					_tfrac[i-_integrals]=System.Math.Abs(_tfrac[i-_integrals]);	
				}
			}
		}

		/// <summary>
		/// paint the number
		/// </summary>
		protected override void OnPaint(PaintEventArgs e){
			// Ignores e.Graphics and draws onto the cached handle surface instead.
			drawNumber(_G);
		}

		/// <summary>
		/// display the background
		/// </summary>
		private void displayBackground(){
			// Clears the surface under a lock shared with other GDI users. If the clear throws,
			// the surface is rebuilt from Handle and the clear is tried once more, with any second
			// failure ignored.
			lock(ProppFrexx.UI.Utils.GDICache.SyncRoot){
				try{
					_G.Clear(BackColor);
				}catch{
					try{
						_G.Dispose();
					}catch{
					}
				    _G = System.Drawing.Graphics.FromHwnd(Handle);
    				try{
						_G.Clear(BackColor);
					}catch{
					}
				}
			}
			// Every drawer is reset once the surface is wiped.
			for(int i =0 ;i<_integrals;i++){
				_digidisp[i].ResetState();
			}
			for(int i =0 ;i<_decimals;i++){
				_digidisp_s[i].ResetState();
				_digidisp_u[i].ResetState();
			}
		}

		/// <summary>
		/// display the number
		/// </summary>
		private void drawNumber(System.Drawing.Graphics g){
			if(busy==true || IsDisposed==true){return;}
			busy=true;
			for(int i=0;i<_integrals;i++){
				// A negative value whose first integral digit is zero shows the minus sign in that
				// cell.
				if( i==0 && _number<0 && _tdec[i]==0){
					_digidisp[i].DrawCharacter('-',g);
				}
				else if(_tdec[i]==0 && _suppresszero == true &&i<_integrals-1){
					_digidisp[i].DrawLitSegments(g);
				}
				else{
					_digidisp[i].DrawSegment(_tdec[i],g);
				}
			}
			for(int i=0;i<_decimals;i++){
					_digidisp_s[i].DrawSegment(_tfrac[i],g);
			}
			// When the first integral cell is taken by a non-zero digit, the minus sign moves to
			// the first lower-row cell. With the secondary display on, the remaining lower cells
			// are passed to DrawLitSegments.
			if(_number<0 && _integrals>0 && _decimals>0 && _tdec[0]!=0){
				_digidisp_u[0].DrawCharacter('-',g);
				if(_secondary==true){
					for(int i=1;i<_decimals;i++){
						_digidisp_u[i].DrawLitSegments(g);
					}
				}
			}
			else if (_secondary == true){
				// The lower row shows the Secondary characters one per cell; cells beyond the
				// string's length are passed to DrawLitSegments.
				for(int i=0;i<_decimals;i++){
					if(_secstr!=null && _secstr.Length>i){
						_digidisp_u[i].DrawCharacter(_secstr[i],g);
					}
					else{
						_digidisp_u[i].DrawLitSegments(g);
					}
				}
			}
			busy=false;
		}

		/// <summary>
		/// Reset the control painting
		/// </summary>
		private void resetControl(){
			if(create==false){return;}
			try{
				_G.Clear(BackColor);
			}catch{
				try{
					_G.Dispose();
				}catch{
				}
				_G = System.Drawing.Graphics.FromHwnd(Handle);
				try{
					_G.Clear(BackColor);
				}catch{
				}
			}
			modColors(); // determine background color
			Rectangle r=new Rectangle(0,0,Width,Height);
			int mwidth,mheigth,mxwidth,mxheigth;
			int w=0;
			int h=0;
			// Cell width is the smaller of two size ratios and cell height is twice that width.
			// For the default 86x34 control, both steps are 15, giving cells of 15x30, half cells
			// 7 wide and gaps of 1. conw is then 5+60+14=79.
			int step1=(int)((r.Width-2)/5.6f);
			int step2=(int)((r.Height-2)/2.1f);
			mwidth = (step1<step2?step1:step2);
			mheigth = 2*mwidth;
			mxwidth = mwidth/2;
			mxheigth = mwidth/10;
			if(mxheigth<1){mxheigth=1;}
			// calculate the controls width and height
			int conw=(_integrals + _decimals-1)*mxheigth+_integrals*mwidth +_decimals* mxwidth;
			int yskew=mwidth/5;
			if(yskew<1){yskew=1;}
			else if(yskew>20){yskew=20;}
			// determine the alignment of the display, default is in the middle
			if(_alignment==ContentAlignment.MiddleCenter || _alignment==ContentAlignment.TopCenter || _alignment==ContentAlignment.BottomCenter){
				w=(r.Width-conw)/2 ;
			}
			else if(_alignment==ContentAlignment.MiddleLeft || _alignment==ContentAlignment.TopLeft || _alignment==ContentAlignment.BottomLeft){
				w=0 ;
			}
			else{
				w=r.Width-conw ;		
			}
			if(_alignment==ContentAlignment.MiddleCenter || _alignment==ContentAlignment.MiddleLeft || _alignment==ContentAlignment.MiddleRight){
				h=(r.Height-mheigth+yskew)/2;
			}
			else if(_alignment==ContentAlignment.BottomCenter || _alignment==ContentAlignment.BottomLeft || _alignment==ContentAlignment.BottomRight){
				h=r.Height-mheigth+yskew/2;
			}
			else{
				h = yskew/2 ;		
			}
		
			// calculate the integral digital display
			Rectangle marginintegral= new Rectangle(0,0,mwidth,mheigth);
			int x;
			int y=h;
			// Existing drawers are reused and reconfigured while the array length matches; they
			// are recreated only when the digit count changed.
			if(_digidisp==null || _digidisp.Length!=_integrals){_digidisp=new SegmentDigitDrawer[_integrals];}
			for(int i=0;i<_integrals;i++){
				r=marginintegral;
				// Each integral cell follows a gap. For the default size, cell i starts at
				// x=3+(i+1)+15*i, so 4, 20, 36 and 52.
				x=w + mxheigth*(i+1)+i*mwidth;
				r.Offset(x,y);
				if(_digidisp[i]==null){
					_digidisp[i]=new SegmentDigitDrawer(r,ForeColor,_cacheddimcolor);
				}
				else{
					_digidisp[i].Configure(r,ForeColor,_cacheddimcolor);
				}
			}

			// calculate the secondary digital display
			if(_digidisp_s==null || _digidisp_s.Length!=_decimals){
				_digidisp_s=new SegmentDigitDrawer[_decimals];
				_digidisp_u=new SegmentDigitDrawer[_decimals];
			}
			int yoffset = yskew/4;
			int mscndr = -yoffset+mheigth/2+1;
			for(int i=0;i<_decimals;i++){
				r=marginintegral;
				r.Width=mxwidth;
				r.Height= r.Height/2;
				// Half cells start after all integral cells and one more gap, spaced mxwidth+1
				// apart; for the default size that is x=68 and 76.
				x=w + (_integrals + 1)*mxheigth + _integrals*mwidth + i* (mxwidth + 1);
				r.Offset(x,y-yoffset);
				if(_digidisp_s[i]==null){
					_digidisp_s[i]=new SegmentDigitDrawer(r,ForeColor,_cacheddimcolor);
				}
				else{
					_digidisp_s[i].Configure(r,ForeColor,_cacheddimcolor);
				}
				r=marginintegral;
				r.Width=mxwidth;
				r.Height= r.Height/2;
				x= (_integrals + 1)*mxheigth + _integrals* mwidth + i* (mxwidth + 1);
				x+=w;
				// The lower row sits mscndr below the upper one. For the default size that is 16
				// pixels, putting its 15-pixel cells at y=19.
				r.Offset(x,y+mscndr);
				if(_digidisp_u[i]==null){
					_digidisp_u[i]=new SegmentDigitDrawer(r,ForeColor,_cacheddimcolor);
				}
				else{
					_digidisp_u[i].Configure(r,ForeColor,_cacheddimcolor);
			   }
			}
		}

		/// <summary>
		/// backcolor has changed
		/// </summary>
		protected override void OnBackColorChanged(EventArgs e){
			if(create==false){return;}
			resetControl();
			drawNumber(_G);
			base.OnBackColorChanged(e);
		}

		/// <summary>
		/// forecolor has changed
		/// </summary>
		protected override void OnForeColorChanged(EventArgs e){
			if(create==false){return;}
			resetControl();			
			drawNumber(_G);
			base.OnForeColorChanged(e);
		}

		/// <summary>
		/// size has been changed
		/// </summary>
		protected override void OnResize(EventArgs e){
			if(create==false){return;}
			// Rebuilds the handle surface after the size change before laying out and drawing
			// again.
			if(_G!=null){_G.Dispose();}
			_G = System.Drawing.Graphics.FromHwnd(Handle);
			resetControl();
			drawNumber(_G);
			base.OnResize(e);
		}

		/// <summary>
		/// size has been changed
		/// </summary>
		protected override void OnSizeChanged(EventArgs e){
			if(create==false){return;}
			if(_G!=null){_G.Dispose();}
			_G = System.Drawing.Graphics.FromHwnd(Handle);
			resetControl();
			drawNumber(_G);
			base.OnSizeChanged(e);
		}

		/// <summary>
		/// Modbackgroundcolor determines the background color of the control. 
		/// There are three main cases to determine:
		/// 1) user has set a backcolor of the control -> this is then used
		/// 2) no backcolor is set and the control itself is transparent (this is default) -> background color is form backcolor
		/// 3) like 2) and dimeffect is set to true -> darken the background color of the controls parent 
		/// </summary>
		private void modColors(){
			System.Drawing.Color tmp=BackColor;
			// A transparent control takes its form's BackColor as the base for the unlit color
			// when a form is found.
			if (tmp == Color.Transparent && FindForm() != null){
				tmp = FindForm().BackColor;
			}
			// With the dim effect on, both colors are darkened and the lighter result becomes the
			// unlit-segment color passed to every drawer. With it off, the unlit color is the
			// background itself.
			if(DimEffect==true){
				ProppFrexx.UI.Utils.HLSRGB bgcol=new ProppFrexx.UI.Utils.HLSRGB(tmp);
				ProppFrexx.UI.Utils.HLSRGB fgcol=new ProppFrexx.UI.Utils.HLSRGB(ForeColor);
				bgcol.DarkenColor(0.95f);
				fgcol.DarkenColor(0.22f);
				_cacheddimcolor=(bgcol.Luminance>fgcol.Luminance?bgcol.Color:fgcol.Color);
			}
			else{
				_cacheddimcolor=tmp;
			}
		}
	
		#region Properties
		/// <summary>
		/// Determines the position of the digital number display within the control bounds.
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(typeof(System.Drawing.ContentAlignment),"MiddleCenter"),
		Browsable(true),
		Description("Determines the position of the digital number display within the control bounds.")
		]
		public ContentAlignment NumberAlign{
			get{	
				return _alignment;
			}
			set{
				_alignment = value;
				resetControl();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or Sets the number of integral digits
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(4),
		Browsable(true),
		Description("Gets or Sets how many integral number digits should be displayed.")
		]
		public int IntegralNumbers{
			get{	
				return _integrals;
			}
			set{
				// Negative or unchanged counts are ignored. The digit array is resized before
				// modVariables, which indexes it up to the new count.
				if(value<0 || value==_integrals){return;}
				_integrals = value;
				_tdec=new int[_integrals];
				modVariables();
				resetControl();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or Sets the number of decimals
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(2),
		Browsable(true),
		Description("Gets or Sets the number of decimal places to be displayed.")
		]
		public int DecimalPlaces{
			get{	
				return _decimals;
			}
			set{
				if(value<0 || value==_decimals){return;}
				_decimals = value;
				_tfrac=new int[_decimals];
				modVariables();
				resetControl();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or Sets the number
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue(0d),
		Browsable(true),
		Description("Gets or Sets the current digital number value to be displayed.")
		]
		public double Number{
			get{	
				return _number;
			}
			set{
				// Clamps to the int range before splitting into digits. Then it draws directly
				// without invalidating the control.
				if(value>int.MaxValue){
					_number=(double)int.MaxValue;
				}
				else if(value<int.MinValue){
					_number=(double)int.MinValue;
				}
				else{
					_number = value;
				}
				modVariables();
				drawNumber(_G);
			}
		}

		/// <summary>
		/// Gets or Sets the suppression of the leading zero(es)
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(false),
		Browsable(true),
		Description("Gets or Sets if leading zeros should be suppressed (default is FALSE).")
		]
		public bool SuppressLeadingZero{
			get{	
				return _suppresszero;
			}
			set{
				_suppresszero = value;
				// Wipes the surface so the next paint redraws every cell under the new setting.
				displayBackground();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or Sets the secondary display visibility
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(false),
		Browsable(true),
		Description("Gets or Sets if the Secondary display should be displayed (default is TRUE).")
		]
		public bool ShowSeconday{
			get{	
				return _secondary;
			}
			set{
				_secondary = value;
				displayBackground();
				Invalidate();
			}
		}

		/// <summary>
		/// Gets or Sets the dimmed effect
		/// </summary>
		[
		Category("Appearance"),
		DefaultValue(true),
		Browsable(true),
		Description("Gets or Sets if a dimmed effect should be used when displaying the digital numbers.")
		]
		public bool DimEffect{
			get{	
				return _dim;
			}
			set{
				_dim = value;
				modColors();
				resetControl();
				Invalidate();
			}
		}
	
		/// <summary>
		/// Gets or Sets the secondary string
		/// </summary>
		[
		Category("Behavior"),
		DefaultValue(' '),
		Browsable(true),
		Description("Gets or Sets the lower right secondary characters to be displayed.")
		]
		public string Secondary{
			get{	
				return _secstr;
			}
			set{
				if(value==null){
					_secstr="";
				}
				else{
					// Stored upper-cased; null is stored as an empty string, which leaves every
					// lower cell to DrawLitSegments.
					_secstr= value.ToUpper();  
				}
				drawNumber(_G);
			}
		}
		#endregion

		#region "Windows Form Designer generated code"
		/// <summary>
		/// Sets the defaults of black background, red digits and an 86x34 size. It runs before
		/// create is set, so the color handlers return without laying anything out.
		/// </summary>
		private void InitializeComponent(){
			SuspendLayout();
			//
			// DigitalNumber
			//
			AutoScaleDimensions=new System.Drawing.SizeF(6,13);
			AutoScaleMode=System.Windows.Forms.AutoScaleMode.Font;
			BackColor=System.Drawing.Color.Black;
			ForeColor=System.Drawing.Color.Red;
			Name="DigitalNumber";
			Size=new System.Drawing.Size(86,34);
			ResumeLayout(false);
		}
		#endregion
	}
}
