/*
 * Captures the screen as still images or AVI video: the whole virtual desktop, a window picked by
 * clicking, an accessibility object under the mouse, or a dragged region. Init stores the target
 * and media kind and either starts interactive selection at once (isStart true), or runs the
 * selection first and leaves the capture to a later Launch call, which reuses the stored handle
 * and rectangle. Selection is driven by polling Windows Forms timers plus a low-level mouse hook
 * that swallows the choosing left click, while the shared OSD window outlines the current
 * candidate. Snapshots land in the shared capture bitmap, are announced through MediaReady and
 * saved by file extension. Video frames are pushed by FPS_Timer into an AVI stream until
 * StopCapture closes it and patches the measured frame rate into the file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;
using AlnoZa.Utils;
using System.Diagnostics;
using Accessibility;

namespace ScreenGrabberCtrl
{
	public class ScreenGrabber
	{
		#region Events
		/// <summary>
		/// Payload of MediaReady: the grabber's current capture bitmap, passed by reference, plus a
		/// status string; every raise in this class passes "ready".
		/// </summary>
		public class MediaReadyArgs: EventArgs {
			private Bitmap _bmpImage;
			private string _stringValue;

			public MediaReadyArgs(Bitmap bmpImage, string stringValue)
			{
				this._bmpImage = bmpImage;
				this._stringValue = stringValue;
			}

			public Bitmap BmpImage 
			{
				get
				{	
					return _bmpImage;
				}
			}

			public string StringValue
			{
				get
				{	
					return _stringValue;
				}
			}
		}

		public delegate void MediaReadyEvent(Object sender, MediaReadyArgs e);
		public event MediaReadyEvent MediaReady;

        /// <summary>
        /// Raised when a selection ends, with the chosen rectangle and wasCancelled true for Escape
        /// or a region too small to use.
        /// </summary>
        public delegate void InitializedEvent(Rectangle captureArea, Boolean wasCancelled);
        public event InitializedEvent Initialized;
		#endregion

		#region Public enums

		/// <summary>
		/// ScrollWnd and Unknown match no case in _StartCapture, so they start nothing; Unknown is
		/// what SetCurrentTypesToNone sets after a capture ends.
		/// </summary>
		public enum CaptureObjectType
		{
			Screen,
			Window,
			Object,
			Region,
			ScrollWnd,
			Unknown
		}

		public enum CaptureMediaType 
		{
			SnapShot,
			Video,
			None
		}
		#endregion

		#region Fields

		private ILogWriter log;

		// timer for redraw frame around the current selected window
        private Timer timer;
		// timer for grab object's info
		private Timer timer_grabobj;
		// timer for measure Frames Per Second rate
		private Timer FPS_Timer;
		// timer for flashing border during video recording
		private Timer flash_border_timer;
		// timer re click event
        private Timer click_delay_timer;
		// counts ticks of the click delay timer
		private static int click_delay;
		// object inited
		private bool _Initialized = false;
		// object we capture
		private CaptureObjectType _objectType;
		// media we want to get
		private CaptureMediaType _mediaType;
		// start or preview
		private bool _isStart;
		// name of file to save result
		private string _filename;
		// handle of window/object
		private IntPtr _handle = IntPtr.Zero;
		// rectangle of window/object
		private System.Drawing.Rectangle _handleRectangle;
		// bitmap for saving snapshot
		private Bitmap capture;

		/// <summary>
		/// SnapShotWnd captures only while this is false; window_OneFrame and window_Video reset
		/// it.
		/// </summary>
		private bool captWindow;
		/// <summary>
		/// Last window outlined by timer_Tick, compared on every tick so the frame is redrawn only
		/// when the window under the cursor changes.
		/// </summary>
		private IntPtr hWndCurrent = new IntPtr();
		/// <summary>
		/// Target frame rate; startRec overwrites it with a measured estimate, so a value set
		/// through FramesPerSecond holds only until recording starts.
		/// </summary>
		private int _selectedFPS = 20; // per sec.

		// object grabber (avi stream)
		private AviFile.AviManager v = null;
		// object grabber (avi stream)
		private AviFile.VideoStream vs = null;

		// objects for measurement Frames Per Second
		private long framecount = 0;
		/// <summary>
		/// TickCount at recording start; together with time_pausecount (total ms spent paused) it
		/// gives the active time as TickCount - time_pausecount - timestart.
		/// </summary>
		private int timestart = 0;
		private int timeend = 0;
		/// <summary>
		/// TickCount at the moment of pausing, used to add the pause length to time_pausecount on
		/// resume.
		/// </summary>
		private int time_pausestart = 0;
		private int time_pausecount = 0;
		private bool paused = false;
		/// <summary>
		/// Set only after a video stream is created; PauseCapture and StopCapture return early
		/// while it is false.
		/// </summary>
		private bool videoCaptureStarted = false;
		private double realFPS = 0;

		/// <summary>
		/// One floating outline window shared by window and object highlighting, the region
		/// preview, the pause indicator and the flashing border, so each user hides it or moves it
		/// before showing it elsewhere.
		/// </summary>
		private FloatingOSDWindow _osd = new FloatingOSDWindow();
		/// <summary>
		/// Toggle state of flash_border_timer; Init resets it so a new recording starts by showing
		/// the border.
		/// </summary>
		private bool borderVisible = false;

		// rect used for video and avi capturing
		private System.Drawing.Rectangle video_captureRect;

		// some constant used in video codec selection
		int _CodecFOURCC = 0; // 0 - means uncompressed video
		/// <summary>
		/// When both this and _CodecFOURCC are zero, startRec uses the AddVideoStream overload
		/// without compression options.
		/// </summary>
		int _CodecFOURCCType = 0; // 0 - means uncompressed video

		// class for mouse intecept
		InterceptMouse mouseInterceptor;
		// helper var
		bool wasIntercepted = false;

        #endregion

		#region Ctor
        public ScreenGrabber(ILogWriter log)
		{
			this.log = log;

            // The timers are Windows Forms timers, created disabled, so every tick below runs on
            // the thread that owns the message loop.
            timer = new Timer();
			click_delay_timer = new Timer();
			timer_grabobj = new Timer();
			flash_border_timer = new Timer();
			FPS_Timer = new Timer();

			// Polling interval of 50 ms for tracking the window under the mouse; timer_grabobj
			// uses the same rate for accessibility objects.
			timer.Interval = 50;
			timer.Tick += new EventHandler(timer_Tick);
			
            // This interval is also the public DelayBeforeCapture; the default 1000 ms means
            // selection is armed one second after it starts.
            click_delay_timer.Interval = 1000;
			click_delay_timer.Tick += new EventHandler(click_delay_timer_Tick);

			timer_grabobj.Interval = 50;
			timer_grabobj.Tick += new EventHandler(timer_grabobj_Tick);

			flash_border_timer.Interval = 1000;
			flash_border_timer.Tick += new EventHandler(flash_border_timer_Tick);

			// A 1 ms interval asks for frames as fast as the message loop delivers ticks;
			// FPS_Timer_Tick itself limits how many are written.
			FPS_Timer.Interval = 1;
			FPS_Timer.Tick += new EventHandler(FPS_Timer_Tick);

			this._Initialized = false;
			_handle = IntPtr.Zero;

			// The interceptor is only prepared here; the hook is installed lazily on the first
			// armed tick of timer or timer_grabobj.
			mouseInterceptor = new InterceptMouse(log);
		}
		#endregion

		#region Public Properties
		
		public CaptureObjectType ObjectType
		{
			get
			{	
				return _objectType;
			}
			set
			{	
				_objectType = value;
			}
		}

		public CaptureMediaType MediaType
		{
			get
			{	
				return _mediaType;
			}
			set
			{	
				_mediaType = value;
			}
		}

		// function return type of selected codec
		public int CodecType
		{
			get
			{
				return _CodecFOURCCType;
			}
			set
			{
				_CodecFOURCCType = value;
			}
		}

		// function return type of selected codec
		public int Codec
		{
			get
			{
				return _CodecFOURCC;
			}
			set
			{
				_CodecFOURCC = value;
			}
		}

		#endregion
		
		#region Private Methods
		/// <summary>
		/// Marks that no capture is in progress: Unknown and None match no case in _StartCapture
		/// and no branch in the timer handlers.
		/// </summary>
		private void SetCurrentTypesToNone()
		{
			_objectType = CaptureObjectType.Unknown;
			_mediaType = CaptureMediaType.None;
		}

		/// <summary>
		/// Dispatches on target and media kind. With _isStart true it begins interactive selection
		/// (the screen is captured at once); with _isStart false, as called from Launch after a
		/// completed selection, it captures the stored _handleRectangle and _handle directly.
		/// </summary>
		private void _StartCapture(CaptureObjectType ObjectType, CaptureMediaType MediaType, string Filename)
		{
			switch(ObjectType)
			{
				case CaptureObjectType.Screen:
					if(MediaType == CaptureMediaType.SnapShot)
						fullScreen_OneFrame();
					else if(MediaType == CaptureMediaType.Video)
						fullScreen_Video();
					break;

				case CaptureObjectType.Window:
					if(MediaType == CaptureMediaType.SnapShot)
					{
						if(_isStart) window_OneFrame();
						else SnapShotWnd(_handleRectangle, _handle);
					}
					else if(MediaType == CaptureMediaType.Video)
					{
						if(_isStart) window_Video();
						else startRec(_handleRectangle);
					}
					break;

				case CaptureObjectType.Object:
					if(MediaType == CaptureMediaType.SnapShot)
					{
						if(_isStart) object_OneFrame();
						else SnapShotWnd(_handleRectangle, _handle);
					}
					if(MediaType == CaptureMediaType.Video)
					{
						if(_isStart) object_Video();
						else startRec(_handleRectangle);
					}
					break;

				case CaptureObjectType.Region:
					if(MediaType == CaptureMediaType.SnapShot)
					{
						if(_isStart) region_OneFrame();
						else 
						{
							// SnapShot draws into an existing bitmap, so capture must be sized to
							// the stored rectangle first.
							capture = new Bitmap(_handleRectangle.Width, _handleRectangle.Height, PixelFormat.Format24bppRgb);
							SnapShot(_handleRectangle, false);
							MediaReadyArgs args = new MediaReadyArgs(capture, "ready");
							OnMediaReady(args);
							SaveSnapshot();
						}
					}
					if(MediaType == CaptureMediaType.Video)
					{
						if(_isStart) region_Video();
						else startRec(_handleRectangle);
					}
					break;
			}
		}
		#endregion

		#region Public Methods

		/// <summary>
		/// Sets _Initialized so the fullscreen path passes its guard. With isStart false, window,
		/// object and region selection begins and _Initialized is cleared until the selection
		/// finishes and sets it again, so Launch called earlier does nothing; the screen needs no
		/// selection. Returns 0.
		/// </summary>
		public int Init(CaptureObjectType ObjectType, CaptureMediaType MediaType, bool isStart, string Filename)
		{
			this._Initialized = true;
			this.borderVisible = false;

            _objectType = ObjectType;
            _mediaType = MediaType;
			this._isStart = isStart;
			this._filename = Filename;

			if(this._Initialized == true)
			{
				if(_isStart == true)
				{
					_StartCapture(_objectType, _mediaType, _filename);
				}
				else
				{
					switch (_objectType)
					{
						case CaptureObjectType.Window:
							this._Initialized = false;
							this.window_OneFrame();
							break;
						case CaptureObjectType.Object:
							this._Initialized = false;
							this.object_OneFrame();
							break;
						case CaptureObjectType.Region:
							this._Initialized = false;
							this.region_OneFrame();
							break;
						case CaptureObjectType.Screen:
							break;
					}
					return 0;
				}
			}
			else
				return -1;

			return 0;
		}

		/// <summary>
		/// Does nothing before Init or while a deferred selection is still open, and starts a
		/// capture only in deferred mode (isStart false).
		/// </summary>
		public void Launch()
		{
			if(!this._Initialized)
				return;
		
			// Clears pause bookkeeping so a previous recording's pauses are not subtracted from
			// the new one.
			this.time_pausestart = 0;
			this.time_pausecount = 0;

			if(!_isStart)
				_StartCapture(_objectType, _mediaType, _filename);
		}

		/// <summary>
		/// Toggles pause. Example: paused at TickCount 5000 and resumed at 8000 adds 3000 to
		/// time_pausecount, which later calculations subtract from elapsed time.
		/// </summary>
		public void PauseCapture()
		{
			if(!this._Initialized)
				return;

			if(!videoCaptureStarted)
				return;

			if(!paused)
			{
				this.time_pausestart = Environment.TickCount;
				paused = true;
				this.FPS_Timer.Enabled = false;
				this.flash_border_timer.Enabled = false;

				// While paused the frame and flash timers stop and the outline is shown steadily
				// around the capture area.
				this._osd.Show(this.video_captureRect.X, this.video_captureRect.Y, this.video_captureRect.Width, this.video_captureRect.Height);
			}
			else
			{
				this.time_pausecount += Environment.TickCount - this.time_pausestart;
				paused = false;
				this.FPS_Timer.Enabled = true;
				this.flash_border_timer.Enabled = true;
			}
		}

		// process FPS for save
		public void StopCapture()
		{
			if(!this._Initialized)
				return;

			if(!videoCaptureStarted)
				return;

			// Clearing the flag first makes a second StopCapture call return early.
			this.videoCaptureStarted = false;

			this.time_pausestart = 0;
			// timeend leaves out the paused time, so realFPS counts only active recording.
			this.timeend = Environment.TickCount - this.time_pausecount;
			this.FPS_Timer.Enabled = false;
			this.flash_border_timer.Enabled = false;
			this.v.Close();

			this._osd.Hide();

			// Count frame per second
			double scale = ((Convert.ToDouble(this.timeend) - Convert.ToDouble(this.timestart)) / 1000.0);
			// Example: timestart 1000, TickCount 13000 at stop, 2000 ms paused gives timeend
			// 11000, scale 10 s, and 200 frames give realFPS 20.0.
			this.realFPS = framecount/scale;

			// -----------------------------------------------
			FileStream fs = new FileStream(_filename, FileMode.Open, FileAccess.ReadWrite);
			fs.Seek(128, SeekOrigin.Begin);
			byte[] t = new byte[4];
			byte[] f = new byte[4];
			fs.Read(t, 0, 4);
			fs.Read(f, 0, 4);
			
			int tt = BitConverter.ToInt32(t, 0);
			int ff = BitConverter.ToInt32(f, 0);

			fs.Seek(128, SeekOrigin.Begin);
			// for windows media encoders we should to write -
			// number of frames per sec.
			tt = 1;
			ff = Convert.ToInt32(this.realFPS);
			t = (byte[])BitConverter.GetBytes(tt);
			f = (byte[])BitConverter.GetBytes(ff);
			fs.Write(t, 0, 4);
			fs.Write(f, 0, 4);
			fs.Close();
			// -----------------------------------------------

			SetCurrentTypesToNone();
		}

		// return handle of current window or 0 if current
		// capture type == entire screen
		public IntPtr GetHandle()
		{
			return _handle;
		}

		/// <summary>
		/// No subscribers leaves MediaReady null, so nothing is raised.
		/// </summary>
		protected virtual void OnMediaReady(MediaReadyArgs e) 
		{
			if(MediaReady != null)
			{	
				MediaReady(this, e);
			}
		}

		private void OnInitialized(Rectangle captureArea, Boolean wasCancelled)
		{
			if(Initialized != null)
			{	
				Initialized(captureArea, wasCancelled);
			}
		}


		// used by snapshot when 'capture mouse' option is selected
        static Bitmap CaptureCursor(ref int x, ref int y)
        {
            // Returns the current cursor image and, through x and y, the screen point where its
            // top-left corner belongs (cursor position minus hotspot; cursor at 500,300 with
            // hotspot 8,8 gives 492,292), or null when cursor info is unavailable, the cursor is
            // hidden, or the icon cannot be copied.
            Win32API.CURSORINFO cursorInfo = new Win32API.CURSORINFO();
            cursorInfo.cbSize = Marshal.SizeOf(cursorInfo);
            if (!Win32API.GetCursorInfo(out cursorInfo))
            {
                return null;
            }
            // cursor is not showing
            if (cursorInfo.flags != 1)
            {
                return null;
            }

            // CopyIcon gives this method its own icon, which DestroyIcon releases at the end
            // instead of the system cursor.
            IntPtr hicon = Win32API.CopyIcon(cursorInfo.hCursor);
            if (hicon == IntPtr.Zero)
            {
               return null;
            }

            Win32API.ICONINFO iconInfo;
            if (!Win32API.GetIconInfo(hicon, out iconInfo))
            {
                Win32API.DestroyIcon(hicon);
                return null;
            }

            x = cursorInfo.ptScreenPos.x - iconInfo.xHotspot;
            y = cursorInfo.ptScreenPos.y - iconInfo.yHotspot;

            Bitmap bmp;
            using (Bitmap maskBitmap = Image.FromHbitmap(iconInfo.hbmMask))
            {
                // Is this a monochrome cursor?
                if (maskBitmap.Height == maskBitmap.Width * 2)
                {
                    // A monochrome cursor's mask holds the AND mask above the XOR mask, so it is
                    // twice as tall as wide; a 32x64 mask gives a 32x32 result. The blits below
                    // use a fixed 32x32 size and offset 32.
                    bmp = new Bitmap(maskBitmap.Width, maskBitmap.Width);
                    Graphics desktopGraphics = Graphics.FromHwnd(Win32API.GetDesktopWindow());
                    IntPtr desktopHdc = desktopGraphics.GetHdc();
                    IntPtr maskHdc = Win32API.CreateCompatibleDC(desktopHdc);
                    IntPtr maskBmpPtr = maskBitmap.GetHbitmap();
                    IntPtr oldPtr = Win32API.SelectObject(maskHdc, maskBmpPtr);
                    using (Graphics graphics = Graphics.FromImage(bmp))
                    {
                        IntPtr hdc = graphics.GetHdc();
                        // Draw the cursor AND'ed with the mask.
                        Win32API.BitBlt(hdc, 0, 0, 32, 32, maskHdc, 0, 32, Win32API.TernaryRasterOperations.SRCCOPY);
                        // Invert the colors in the image where the mask is white.
                        Win32API.BitBlt(hdc, 0, 0, 32, 32, maskHdc, 0, 0, Win32API.TernaryRasterOperations.SRCINVERT);
                        graphics.ReleaseHdc(hdc);
                    }
                    {
                        Win32API.SelectObject(maskHdc, oldPtr);
                        Win32API.DeleteDC(maskHdc);
                        desktopGraphics.ReleaseHdc(desktopHdc);
                        desktopGraphics.Dispose();
                        Win32API.DeleteObject(maskBmpPtr);

                        // White left after the two passes becomes transparent, so only the cursor
                        // shape overlays the screenshot.
                        bmp.MakeTransparent(Color.White);
                    }
                }
                else
                {
                    // Colour cursors are converted directly from the copied icon.
                    using (Icon icon = Icon.FromHandle(hicon))
                    {
                        bmp = icon.ToBitmap();
                    }
                }

                // mask is owned and maintained by IconInfo struct
                // so delete this unmaintaned alloc.
                if (iconInfo.hbmMask != IntPtr.Zero)
                {
                    Win32API.DeleteObject(iconInfo.hbmMask);
                }
                if (iconInfo.hbmColor != IntPtr.Zero)
                {
                    Win32API.DeleteObject(iconInfo.hbmColor);
                }

                Win32API.DestroyIcon(hicon);
            }

            return bmp;
        }

        // process screen snapshot
		private void fullScreen_OneFrame()
		{
			// Requires Init to have set _Initialized.
			if(!this._Initialized)
				return;

			_handle = IntPtr.Zero;

            // get bounds of all virtual screen
            Rectangle captureArea = new Rectangle();
            // Union of all monitor bounds; screens at (-1920,0,1920,1080) and (0,0,2560,1440) give
            // (-1920,0) with size 4480x1440.
            foreach (Screen screen in Screen.AllScreens)
            {
                captureArea = Rectangle.Union(captureArea, screen.Bounds);
            }

			capture = new Bitmap(captureArea.Width, 
				captureArea.Height,  
				PixelFormat.Format24bppRgb);

			if(_mediaType == CaptureMediaType.SnapShot)
			{
				// Blocks the calling thread for DelayBeforeCapture ms before grabbing.
				System.Threading.Thread.Sleep(this.DelayBeforeCapture);
				SnapShot(captureArea, false);
				// Order on the snapshot path: Initialized, then MediaReady, then types reset, then
				// the file is saved if a name was given.
				this.OnInitialized(captureArea, false);
				MediaReadyArgs args = new MediaReadyArgs(capture, "ready");
                this.OnMediaReady(args);

				SetCurrentTypesToNone();

				if(_filename != null)
				{
					SaveSnapshot();
				}
			}
			else if(_mediaType == CaptureMediaType.Video)
			{
				this.OnInitialized(captureArea, false);
				startRec(captureArea);
			}
		}

        // process video capture
		private void fullScreen_Video()
		{	
			// The shared routine branches on _mediaType itself, so video only needs the same call.
			fullScreen_OneFrame();
		}

        // low-level mouse hook
		private IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam) 
		{
			// 0x0201 - left mouse button down
			if (nCode >= 0 && (int)wParam == 0x0201)
			{
				// Left mouse button down, this is what we're looking for.
				wasIntercepted = true;

				// We return this to eat the mouse click
				// i.e. The application that would normally
				// receive the mouse click, will not receive
				// it as we are returning 1 instead of
				// continuing on with CallNextHookEx()
				return (IntPtr)1;
			}
			else
			{
				// Make sure we're not hogging the mouse events
				return mouseInterceptor.NextHook(nCode, wParam, lParam);
			}
		}
        
        // process window snapshot, first step
		private void window_OneFrame()
		{
            // Resetting click_delay makes timer_Tick ignore ticks until click_delay_timer fires
            // once, so the mouse hook is not installed and no click can select a window during the
            // first DelayBeforeCapture ms.
            ScreenGrabberCtrl.ScreenGrabber.click_delay = 0;
            this.click_delay_timer.Enabled = true;
			captWindow = false;

            this.timer.Enabled = true;
		}

        // process video capture of selected window, first step
		private void window_Video()
		{
            ScreenGrabberCtrl.ScreenGrabber.click_delay = 0;
            this.click_delay_timer.Enabled = true;
			captWindow = false;
			
			// launch timer to track the window under the mouse
            this.timer.Enabled = true;
		}

        // process accessibility object snapshot (window, control, etc.), first step
		private void object_OneFrame()
		{
            // Start is equivalent to setting Enabled; unlike the window path captWindow is not
            // reset here.
            ScreenGrabberCtrl.ScreenGrabber.click_delay = 0;
            this.click_delay_timer.Start();

			// launch timer to process changes in current position of mouse
			this.timer_grabobj.Enabled = true;
		}

        // process video capture of window (control, etc.), first step
		private void object_Video()
		{
			ScreenGrabberCtrl.ScreenGrabber.click_delay = 0;
            this.click_delay_timer.Start();
			
			// launch timer to process changes in current position of mouse
			this.timer_grabobj.Enabled = true;
		}

        // process snapshot of selected region, first step
		private void region_OneFrame()
		{
			// The form is modeless, so the result arrives later through its mouse and key
			// handlers, not through this call.
			RegionSelectionWnd wnd = new RegionSelectionWnd(this);
			wnd.Show();
			wnd.Activate();
		}

        // process video capture of region, first step
        private void region_Video()
		{
            region_OneFrame();
		}
		
        // process snopshot
		private void SnapShot(Rectangle SelectedRect, bool captureMouse)
		{
		    // Copies the rectangle from the screen into capture at 0,0, so capture must already be
		    // at least that size. The cursor is drawn only when requested and inside the
		    // rectangle; video frames ask for it, snapshots do not. Exceptions are logged and
		    // swallowed, which can leave capture unchanged.
		    try
		    {
                Graphics g = Graphics.FromImage(capture);
                g.CopyFromScreen(SelectedRect.Left, SelectedRect.Top, 0, 0, SelectedRect.Size, CopyPixelOperation.SourceCopy);

			    int x = 0, y = 0;
			    if (captureMouse && SelectedRect.Contains(Cursor.Position))
			    {	
				    Bitmap cursor = CaptureCursor(ref x, ref y);
				    if (cursor != null)
				    {
					    // Screen coordinates become bitmap coordinates: rect at left 100, top 50
					    // and cursor image at 150,80 give 50,30.
					    Point cpos = new Point(x - SelectedRect.Left, y - SelectedRect.Top);
					    g.DrawImage(cursor, cpos);
					    g.Flush();
					    cursor.Dispose();
				    }
			    }
                g.Dispose();
            }
		    catch(Exception ex)
		    {
                log.Error("SnapShot fails with error: " + ex.Message);
            }
        }
        
        // process snopshot (window)
		private void SnapShot(Rectangle SelectedRect, IntPtr hwnd)
		{
			// PrintWindow asks the window to render itself into the bitmap; when it returns 0 the
			// pixels are copied from the screen instead, which includes anything overlapping the
			// window.
			Graphics g = Graphics.FromImage(capture);
			IntPtr hdcDest = g.GetHdc();
			int result = Win32API.PrintWindow(hwnd, hdcDest, 0);
			g.ReleaseHdc();
			
			if (result == 0) 
			{
				g.CopyFromScreen(SelectedRect.Left, SelectedRect.Top, 0, 0, SelectedRect.Size);
			}

			g.Dispose();
		}

        // handler for timer 1 (for window)
		private void timer_Tick(object sender, EventArgs e)
		{
			// Ticks are ignored until the click delay has elapsed; Escape is also not checked
			// before then.
			if (ScreenGrabberCtrl.ScreenGrabber.click_delay == 0)
				return; // no click yet

			// The hook is installed once per selection, on the first armed tick.
			if (mouseInterceptor.MouseProc == null)
			{
				mouseInterceptor.MouseProc = new InterceptMouse.LowLevelMouseProc(HookCallback);
				mouseInterceptor.Init();
			}

			IntPtr hWnd = Win32API.WindowFromPoint(Cursor.Position);

			if (hWnd != hWndCurrent)
			{
				// Hides the outline of the previous window before DrawFrame shows it around the
				// new one.
				if (hWndCurrent != IntPtr.Zero)
				{
					this._osd.Hide();
				}

				hWndCurrent = hWnd;
				DrawFrame(hWnd);
			}

			// wasIntercepted is set by HookCallback when it swallows a left click; this tick
			// finishes the selection with the window currently under the cursor.
			if (wasIntercepted)
			{
				mouseInterceptor.DeInit();
				timer.Enabled = false;
				wasIntercepted = false;
				
				this._osd.Hide();

				// window info
				Win32API.WINDOWINFO wndInfo = new Win32API.WINDOWINFO();
				Win32API.GetWindowInfo(hWnd, ref wndInfo);
				// and rect of this window
				System.Drawing.Rectangle rect = new System.Drawing.Rectangle(wndInfo.rcWindow.left, 
					wndInfo.rcWindow.top, 
					wndInfo.rcWindow.Width, 
					wndInfo.rcWindow.Height);

				// check if window has border
				if((wndInfo.dwStyle & 0x00040000) == 0)
				{
					// When that style bit is clear the rectangle grows by the border size on each
					// side: window (10,20) 100x50 with borders 3 becomes (7,17) 106x56.
					rect = new System.Drawing.Rectangle(wndInfo.rcWindow.left - (int)wndInfo.cxWindowBorders, 
						wndInfo.rcWindow.top - (int)wndInfo.cyWindowBorders, 
						wndInfo.rcWindow.Width + (int)wndInfo.cxWindowBorders * 2, 
						wndInfo.rcWindow.Height + (int)wndInfo.cyWindowBorders * 2);
				}

				this._handle = hWnd;
				this._handleRectangle = rect;

				// With _isStart the capture happens now; otherwise only _Initialized is set and
				// Launch later captures _handle and _handleRectangle.
				if(_isStart == true)
				{
					if(_mediaType == CaptureMediaType.SnapShot)
					{
						SnapShotWnd(rect);
						SetCurrentTypesToNone();
					}
					if(_mediaType == CaptureMediaType.Video)
					{
						startRec(rect);
					}
				}
				else
				{
					this._Initialized = true;
				}
				this.OnInitialized(_handleRectangle, false);
			}

			// check if key ESCAPE pressed
			short keyState = User32.GetKeyState(27);
			// The high bit of GetKeyState means the key is down; Escape removes the hook, stops
			// polling and reports a cancel with the last stored rectangle.
			if(Convert.ToBoolean(keyState & 0x8000)) 
			{
				mouseInterceptor.DeInit();
                this.timer.Enabled = false;
				this.wasIntercepted = false;
				this._Initialized = false;
				this._osd.Hide();
				this.OnInitialized(_handleRectangle, true);
				SetCurrentTypesToNone();
			}
		}

        // snapshot
		private void SnapShotWnd(Rectangle captureRect, IntPtr hWnd)
		{
			// Renders the window through PrintWindow; the overload below copies screen pixels
			// instead and is used when the window is chosen with isStart true.
			if(!captureRect.IsEmpty && captWindow == false)
			{
				capture = new Bitmap(captureRect.Width, 
					captureRect.Height,  
					PixelFormat.Format24bppRgb);
				SnapShot(captureRect, hWnd);
				MediaReadyArgs args = new MediaReadyArgs(capture, "ready");
				OnMediaReady(args);

				if(_filename != null)
				{
					SaveSnapshot();
				}
			}
		}

		// snapshot
		private void SnapShotWnd(Rectangle captureRect)
		{
			if(!captureRect.IsEmpty && captWindow == false)
			{
				capture = new Bitmap(captureRect.Width, 
					captureRect.Height,  
					PixelFormat.Format24bppRgb);
				SnapShot(captureRect, false);
				MediaReadyArgs args = new MediaReadyArgs(capture, "ready");
				OnMediaReady(args);

				if(_filename != null)
				{
					SaveSnapshot();
				}
			}
		}

        // draw recttangle around windows
		private void DrawFrame(IntPtr hWnd)
		{
			// Applies the same border growth as timer_Tick, so the outline matches the area that
			// will be captured.
			if (hWnd == IntPtr.Zero)
				return;

			// window info
			Win32API.WINDOWINFO wndInfo = new Win32API.WINDOWINFO(); 
			Win32API.GetWindowInfo(hWnd, ref wndInfo);
			// and rect of this window
			System.Drawing.Rectangle rect = new System.Drawing.Rectangle(wndInfo.rcWindow.left, 
				wndInfo.rcWindow.top, 
				wndInfo.rcWindow.Width, 
				wndInfo.rcWindow.Height);

			// check if window has border
			if((wndInfo.dwStyle & 0x00040000) == 0)
			{
				rect = new System.Drawing.Rectangle(wndInfo.rcWindow.left - (int)wndInfo.cxWindowBorders, 
					wndInfo.rcWindow.top - (int)wndInfo.cyWindowBorders, 
					wndInfo.rcWindow.Width + (int)wndInfo.cxWindowBorders * 2, 
					wndInfo.rcWindow.Height + (int)wndInfo.cyWindowBorders * 2);
			}

			this._osd.Show(rect.Left, rect.Top, rect.Width, rect.Height);
		}

        // draw rectangle around object accessibility area
		private void DrawRect(System.Drawing.Rectangle rect)
		{
			this._osd.Show(rect.Left, rect.Top, rect.Width, rect.Height);
		}

        // close window with rectangle
		private void HideRect()
		{
			this._osd.Hide();
		}

		// click delay timer
		private void click_delay_timer_Tick(object sender, EventArgs e)
		{
			// One-shot: the counter becomes 1 and the timer stops, which arms the selection
			// timers.
			ScreenGrabberCtrl.ScreenGrabber.click_delay++;
            this.click_delay_timer.Stop();
        }
        
        // delay before snapshot
		public int DelayBeforeCapture
		{
			get
			{	
				// One value serves both as the arming delay of a selection and as the sleep before
				// fullscreen and region snapshots; Windows Forms rejects an interval below 1 with
				// ArgumentOutOfRangeException.
				return click_delay_timer.Interval;
			}
			set
			{	
                click_delay_timer.Interval = value;
			}
		}

		// FPS for video capture
		public int FramesPerSecond
		{
			get
			{	
				return _selectedFPS;
			}
			set
			{	
				_selectedFPS = value;
			}
		}


        /// <summary>
        /// Last outlined accessibility rectangle; it becomes _handleRectangle when the click is
        /// intercepted.
        /// </summary>
        private Rectangle rectaccCurrent = new Rectangle();
        // accessibility object grabber timer handler
		private void timer_grabobj_Tick(object sender, EventArgs e)
		{
			// Same arming and hook logic as timer_Tick, but tracks the accessibility object under
			// the mouse instead of the window.
			if (ScreenGrabberCtrl.ScreenGrabber.click_delay == 0)
				return; // no click yet

			if (mouseInterceptor.MouseProc == null)
			{
				mouseInterceptor.MouseProc = new InterceptMouse.LowLevelMouseProc(HookCallback);
				mouseInterceptor.Init();
			}

			// get window area under the mouse, or for win32 process area of accessibility object
			Win32API.POINT pt = new Win32API.POINT();
			pt.x = Cursor.Position.X;
			pt.y = Cursor.Position.Y;
			try 
			{
				object id;
				Accessibility.IAccessible ia;
				// A zero result is taken as success, and only then is the object's location read;
				// otherwise rectacc stays empty and no outline is drawn.
				IntPtr result = Win32API.AccessibleObjectFromPoint(pt, out ia, out id);
				
				Rectangle rectacc = new Rectangle();
				if (result == IntPtr.Zero)
				{
					int top, left, width, height;
					ia.accLocation(out top, out left, out width, out height, id);
					rectacc= new Rectangle(top, left, width, height);
				}

				// The outline is redrawn only when the rectangle changes, not on every 50 ms tick.
				if (rectacc != rectaccCurrent)
				{
					if(!this.rectaccCurrent.IsEmpty)
					{
						this._osd.Hide();
					}

					if (result == IntPtr.Zero && !rectacc.IsEmpty)
					{
						DrawRect(rectacc);
					}

					rectaccCurrent = rectacc;
				}
				this._handle = result;

			} 
			catch (COMException ex) 
			{
				// A COM failure is logged and polling continues on the next tick.
				log.Error(ex.TargetSite + "fails with error: " + ex.Message + "on " + ex.Source);
			}

			if (wasIntercepted)
			{
				mouseInterceptor.DeInit();
				timer_grabobj.Enabled = false;
				wasIntercepted = false;
				log.Trace("timer_grabobj_Tick: wasIntercepted==" + wasIntercepted.ToString());
				this._osd.Hide();

				// The selection is the last rectangle outlined, not one read again at click time.
				this._handleRectangle = rectaccCurrent;
				if(_isStart == true)
				{
					if(_mediaType == CaptureMediaType.SnapShot)
					{
						SnapShotWnd(_handleRectangle, _handle);
						SetCurrentTypesToNone();
					}
					if(_mediaType == CaptureMediaType.Video)
					{
						startRec(_handleRectangle);
					}
				}
				else
				{
					this._Initialized = true;
				}
				this.OnInitialized(_handleRectangle, false);
			}

			// check if key ESCAPE pressed
			short keyState = User32.GetKeyState(27);
			// Same Escape handling as timer_Tick.
			if(Convert.ToBoolean(keyState & 0x8000)) 
			{
				mouseInterceptor.DeInit();
				this.timer_grabobj.Enabled = false;
				this.wasIntercepted = false;
				this._Initialized = false;
				this._osd.Hide();
				this.OnInitialized(_handleRectangle, true);
				SetCurrentTypesToNone();
			}
		}

        // save image to file
		public void SaveSnapshot()
		{	
			// The format comes from the text after the last dot, case-insensitively: "shot.Png"
			// gives "PNG" and is saved as PNG. Any extension other than jpg, jpeg, bmp or png
			// saves nothing.
			if(capture != null && this._filename != null)
			{	
				//determine type of image to save
				string s = "";
				
				if(_filename.LastIndexOf('.') < _filename.Length)
				{	
					s = _filename.Substring(_filename.LastIndexOf('.') + 1);
				}
				else
				{	
					return; 
				}

				if(s.ToUpper() == "JPG")
				{	
					capture.Save(_filename, ImageFormat.Jpeg);
				}
				else if(s.ToUpper() == "JPEG")
				{	
					capture.Save(_filename, ImageFormat.Jpeg);
				}
				else if(s.ToUpper() == "BMP")
				{	
					capture.Save(_filename, ImageFormat.Bmp);
				}
				else if(s.ToUpper() == "PNG")
				{	
					capture.Save(_filename, ImageFormat.Png);
				}
			}
		}

        // convert word info to string code
		int CV_FOURCC( char c1, char c2, char c3, char c4 )
		{
			// Packs the low byte of each char into one int, first char lowest: 'a','b','c','d'
			// give 0x64636261.
			return (c1 & 255) + ((c2 & 255) << 8) + ((c3 & 255) << 16) + ((c4 & 255) << 24);
		}
		
        // prepare and execute video capture stream
		private void startRec(Rectangle captureRect)
		{
            // Insets the rectangle one pixel at the top left and makes it one pixel narrower and
            // shorter: (0,0,101,51) becomes (1,1,100,50).
            video_captureRect = new Rectangle(captureRect.Left + 1, 
											  captureRect.Top + 1, 
											  captureRect.Width - 1, 
											  captureRect.Height - 1);

			// Together with the next check this rounds the width down to a multiple of 4: 103
			// becomes 102 and then 100; 99 becomes 98 and then 96.
			if (video_captureRect.Width % 2 != 0)
			{
				video_captureRect.Width -= 1;
			}

			if (video_captureRect.Width % 4 != 0)
			{
				video_captureRect.Width -= 2;
			}

			// Height is only made even: 51 becomes 50.
			if (video_captureRect.Height % 2 != 0)
			{
				video_captureRect.Height -= 1;
			}

			capture = new Bitmap(video_captureRect.Width, 
				video_captureRect.Height,  
				PixelFormat.Format24bppRgb);

			// calculate avi initial settings
			int FrameCount = 3;
			// Times three full-size screen copies to estimate how fast frames can be grabbed for
			// this area.
			Stopwatch stopWatch = new Stopwatch();
			stopWatch.Start();
			for (int i=0; i < FrameCount; i++)
			{
				Bitmap bmp = new Bitmap(video_captureRect.Width, 
					video_captureRect.Height,  
					PixelFormat.Format24bppRgb);
				Graphics graphicsScreenshot = Graphics.FromImage(bmp);
				graphicsScreenshot.CopyFromScreen(video_captureRect.Left, 
					video_captureRect.Top,
					0, 0, 
					new Size(bmp.Width, bmp.Height), 
					CopyPixelOperation.SourceCopy);
				graphicsScreenshot.Dispose();
				bmp.Dispose();
			}
			stopWatch.Stop();
			// avoid division by zero
			int frameAvgTimeInMiliseconds = (int)(stopWatch.ElapsedMilliseconds / FrameCount) + 1;

			// Example: three copies taking 45 ms average 15 ms, plus 1 gives 16, so _selectedFPS
			// becomes 1000/16 = 62.
			_selectedFPS = 1000 / frameAvgTimeInMiliseconds;

            v = new AviFile.AviManager(_filename, false);
			AviFile.Avi.AVICOMPRESSOPTIONS opts = new AviFile.Avi.AVICOMPRESSOPTIONS();
			// use user selected codec
			opts.fccType = (uint)_CodecFOURCCType;
			opts.fccHandler = (uint)_CodecFOURCC;

			if((_CodecFOURCC == 0) && (_CodecFOURCCType == 0))
			{
				// we should try to use first Cinepak codec, if it exist
				// only use first codec, from available...
				try
				{
					vs = v.AddVideoStream(true, _selectedFPS, capture);
				}
				catch
				{
				}
			}
			else
				vs = v.AddVideoStream(opts, _selectedFPS, capture);
		
			// Timers start only when a stream exists; otherwise an error box is shown and
			// videoCaptureStarted stays false, so Pause and Stop do nothing.
			if(this.vs != null)
			{
				// com timer for measure FPS
				this.timestart = Environment.TickCount;
				this.framecount = 0;
				// enter timer for writing to stream
				this.FPS_Timer.Enabled = true;

				// timer for flashing border of avi object
				this.flash_border_timer.Enabled = true;
				this.videoCaptureStarted = true;
			}
			else
				MessageBox.Show("Can't save video", "Error");
		}

        // flashing of border
		private void flash_border_timer_Tick(object sender, EventArgs e)
		{
			if(!this.borderVisible)
			{
				// The outline is placed _osd.Weight pixels outside the capture area, so the border
				// does not appear in the recorded frames.
				this._osd.Show(this.video_captureRect.X -  _osd.Weight, 
								this.video_captureRect.Y - _osd.Weight,
								this.video_captureRect.Width + _osd.Weight * 2, 
								this.video_captureRect.Height + _osd.Weight * 2);
				this.borderVisible = true;
			}
			else
			{
				this._osd.Close();
				this.borderVisible = false;
			}
		}
        
        // Timer that grabs frames for the video stream
		private void FPS_Timer_Tick(object sender, EventArgs e)
		{
			// get bitmap of screenshot
			SnapShot(video_captureRect, true);

			// Count frame per second
			double scale = (Convert.ToDouble(Environment.TickCount - time_pausecount) - Convert.ToDouble(timestart)) / 1000.0;
			// Active seconds so far, paused time excluded; 30 frames in 2 s give a rate of 15,
			// below 20, so a frame is written. On a tick with no elapsed time 0/0 is NaN, the
			// comparison is false and no frame is written.
			double current_rate = Convert.ToDouble(framecount) / scale;

			// write a frame only while the rate is below the selected FPS
			if(current_rate < _selectedFPS)
			{
				// Every tick grabs the screen, but a frame reaches the stream only while the rate
				// is below the target.
				vs.AddFrame(capture);
				framecount++;
			}
		}
		#endregion

        #region RegionSelectionWnd
		/// <summary>
		/// Full-screen, topmost overlay that freezes the screen on its first paint, lets the user
		/// drag a rectangle with a magnifier, and reports the result by writing the parent's fields
		/// and events directly.
		/// </summary>
		private class RegionSelectionWnd : Form
		{
			#region Fields
			private ScreenGrabber parent;
			/// <summary>
			/// Frozen screenshot taken on the first background paint; the magnifier reads from it
			/// rather than the live screen.
			/// </summary>
			private Bitmap bmp;
			private bool down = false;
			private Rectangle rc = new Rectangle();
			private Point downPos;
			private Point mousePos;
			/// <summary>
			/// Where the button was released; DrawZoom uses it as the end point once dragging
			/// stops.
			/// </summary>
			private Point upPos;
			/// <summary>
			/// Recomputed only in DrawZoom, so MouseUp sees the rectangle from the last paint.
			/// </summary>
			private Rectangle selectedRect;
			private int Zoom = 4;
			private Point zLoc = new Point(0, 0);
			/// <summary>
			/// Magnifier area on screen; with Zoom 4 it shows a 50x50 source square.
			/// </summary>
			private Size zSize = new Size(200, 200);
			/// <summary>
			/// Height of the blue text panel under the magnifier.
			/// </summary>
			private int infoPanelHeight = 40;
			#endregion

			#region Ctor
			public RegionSelectionWnd(ScreenGrabber prnt)
			{
				this.SuspendLayout();
				this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.ClientSize = new System.Drawing.Size(284, 262);
				this.DoubleBuffered = true;
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
				this.Name = "Form1";
				this.ShowInTaskbar = false;
				this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
				this.Text = "Form1";
				this.TopMost = true;
				// Maximizing lets the overlay cover the primary screen; the Bounds line below does
				// the same where no window manager maximizes it.
				this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
				this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Tst_MouseDown);
				this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.Tst_MouseMove);
				this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Tst_MouseUp);
				this.Paint += new System.Windows.Forms.PaintEventHandler(this.Tst_Paint);
				this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Tst_KeyDown);
				this.ResumeLayout(false);
				this.Bounds = Screen.PrimaryScreen.Bounds; // where no window manager maximizes it (X11)

				parent = prnt;
			}
			#endregion

			#region Event Handlers
			/// <summary>
			/// Escape closes the overlay and reports a cancel with whatever rectangle was last
			/// computed.
			/// </summary>
			private void Tst_KeyDown(object sender, KeyEventArgs e)
			{
				if(e.KeyCode == System.Windows.Forms.Keys.Escape)
				{
					this.Dispose();
					parent._handleRectangle = this.selectedRect;
					parent._handle = IntPtr.Zero;
					parent._Initialized = false;
					parent.OnInitialized(this.selectedRect, true);
				}
			}

			private void Tst_MouseUp(object sender, MouseEventArgs e)
			{
				// A rectangle with no area, such as one never computed because no drag happened,
				// is treated as a cancel in the else branch.
				if (this.selectedRect.Height > 0 && this.selectedRect.Width > 0)
				{
					down = false;
					// The overlay is closed before anything is captured.
					this.Dispose();

					upPos = e.Location;

					if(parent._isStart == true)
					{
						if(parent._mediaType == CaptureMediaType.SnapShot)
						{
							parent.DrawRect(this.selectedRect);
							// Shows the chosen area for DelayBeforeCapture ms, hides it, then
							// grabs the screen.
							System.Threading.Thread.Sleep(parent.DelayBeforeCapture);
							parent.HideRect();

							parent.capture = new Bitmap(this.selectedRect.Width, 
								this.selectedRect.Height,  
								PixelFormat.Format24bppRgb);
							parent.SnapShot(this.selectedRect, false);
							parent._Initialized = true;
							parent.OnInitialized(this.selectedRect, false);
							MediaReadyArgs args = new MediaReadyArgs(parent.capture, "ready");
                            parent.OnMediaReady(args);
							parent.SaveSnapshot();
						}

						if(parent._mediaType == CaptureMediaType.Video)
						{
							this.Dispose();
							parent._handleRectangle = this.selectedRect;
							// Needs more than 2 pixels per side because startRec shrinks and
							// rounds the rectangle.
							if (parent._handleRectangle.Height > 2 && parent._handleRectangle.Width > 2)
							{
								parent.startRec(parent._handleRectangle);
								parent.OnInitialized(parent._handleRectangle, false);
								// Returning here skips SetCurrentTypesToNone, so the types stay
								// set while recording; StopCapture resets them.
								return;
							}
							else
								parent.OnInitialized(parent._handleRectangle, true);
						}
					}
					else
					{
						// Deferred mode: only the rectangle is stored and _Initialized set,
						// leaving the capture to Launch.
						parent._handleRectangle = this.selectedRect;
						parent._handle = IntPtr.Zero;
						parent._Initialized = true;
						parent.OnInitialized(this.selectedRect, false);
					}
				}
				else
				{
					parent._handleRectangle = this.selectedRect;
					parent._handle = IntPtr.Zero;
					parent._Initialized = false;
					parent.OnInitialized(this.selectedRect, true);
				}
				parent.SetCurrentTypesToNone();
			}

			/// <summary>
			/// Draws a magnifier of the frozen screenshot around the cursor with a crosshair, plus
			/// an info panel with cursor coordinates and selection size; it also recomputes
			/// selectedRect.
			/// </summary>
			private void DrawZoom(Graphics gr)
			{
				int width = zSize.Width / Zoom;
				int height = zSize.Height / Zoom;
				Size sourceZoomRect = new Size(width, height);
				Bitmap capt = new Bitmap(width, height, PixelFormat.Format24bppRgb);
				Graphics g = Graphics.FromImage(capt);
				// Source square is centred on the cursor: cursor at 400,300 gives (375,275) 50x50,
				// stretched to 202x202 with nearest-neighbour so pixels stay sharp.
				g.DrawImage(bmp, new Rectangle(new Point(0, 0), sourceZoomRect), 
					new Rectangle(
						new Point(Cursor.Position.X - zSize.Width/2/Zoom, Cursor.Position.Y - zSize.Height/2/Zoom),
						sourceZoomRect), 
					GraphicsUnit.Pixel);

				Pen pen = new Pen(Color.Black);
				Point a = new Point(capt.Width/2, 0);
				Point b = new Point(capt.Width/2, capt.Height);
				g.DrawLine(pen, a, b);
				a.X = 0;
				a.Y = capt.Height/2;
				b.X = capt.Width;
				b.Y = capt.Height/2;
				g.DrawLine(pen, a, b);

				g.Dispose();

				Rectangle src = new Rectangle(0, 0, capt.Width, capt.Height);
				Rectangle dst = new Rectangle(zLoc, new Size(zSize.Width + 2, zSize.Height + 2));
				gr.SmoothingMode = SmoothingMode.None;
				gr.InterpolationMode = InterpolationMode.NearestNeighbor; 
				gr.DrawImage(capt, dst, src, GraphicsUnit.Pixel);

				gr.FillRectangle(Brushes.Blue, new Rectangle(zLoc.X, zLoc.Y + zSize.Height, zSize.Width, infoPanelHeight)); 

				// While dragging, the end point follows the cursor; afterwards it stays at the
				// release point.
				mousePos = (down == true) ? Cursor.Position : upPos;
				// Inclusive rectangle between both points: down at 10,20 and cursor at 5,30 give
				// (5,20) with size 6x11.
				selectedRect = new Rectangle(Math.Min(downPos.X,mousePos.X), Math.Min(downPos.Y,mousePos.Y), 
					Math.Abs(downPos.X-mousePos.X) + 1, Math.Abs(downPos.Y-mousePos.Y) + 1);

				string text = "X: " + Cursor.Position.X + " Y: " + Cursor.Position.Y + "   " + selectedRect.Width + "x" + selectedRect.Height;
				gr.DrawString(text, new Font("Arial", 10), new SolidBrush(Color.White), new PointF(zLoc.X + 10, zLoc.Y + zSize.Height + 10));

				capt.Dispose();
			}
			/// <summary>
			/// The magnifier is painted on every pass; the red rectangle, drawn one pixel outside
			/// selectedRect, and its size label only while the button is down.
			/// </summary>
			private void Tst_Paint(object sender, PaintEventArgs e)
			{
				DrawZoom(e.Graphics);

				if (down != true)
					return; // nothing to do

				e.Graphics.DrawRectangle(new Pen(Color.FromArgb(255,0,0)), 
										 new Rectangle(new Point(selectedRect.Location.X - 1,selectedRect.Location.Y - 1), 
										 new Size(selectedRect.Width + 1,selectedRect.Height + 1))); 

				string text = "" + selectedRect.Width + "x" + selectedRect.Height;
				e.Graphics.DrawString(text, new Font("Arial", 10), new SolidBrush(Color.Black), new PointF(mousePos.X + 10, mousePos.Y + 10));
			}

			/// <summary>
			/// Invalidates only what changed: an area covering both the previous and new drag
			/// extent plus a 10 pixel margin, the size label and the magnifier panel.
			/// </summary>
			private void Tst_MouseMove(object sender, MouseEventArgs e)
			{
				Size rectSize = new Size(
					Math.Max(Math.Abs(e.X-downPos.X), Math.Abs(mousePos.X - downPos.X)) + 10, 
					Math.Max(Math.Abs(e.Y-downPos.Y), Math.Abs(mousePos.Y - downPos.Y)) + 10);
				Point rectLoc = new Point();
				if (mousePos.X >= downPos.X) // new call to rectangle to normalize its size to be used with graphics.DrawRect
					rectLoc.X = (downPos.X - 1);
				if (mousePos.X < downPos.X) // new call to rectangle to normalize its size to be used with graphics.DrawRect
					rectLoc.X = Math.Min(mousePos.X, e.X) - 5;
				if (mousePos.Y >= downPos.Y) // new call to rectangle to normalize its size to be used with graphics.DrawRect
					rectLoc.Y = (downPos.Y - 1);
				if (mousePos.Y < downPos.Y) // new call to rectangle to normalize its size to be used with graphics.DrawRect
					rectLoc.Y = Math.Min(mousePos.Y, e.Y) - 5;

				Region invalidRegion = new Region(new Rectangle(rectLoc, rectSize));
				
				Rectangle rect = new Rectangle(new Point(0, 0), 
					new Size(zSize.Width, zSize.Height + 40));
				// When the cursor enters the magnifier at the top left, the magnifier moves to the
				// bottom right corner, and back again when the cursor reaches it there.
				if (rect.Contains(Cursor.Position))
				{
					zLoc = new Point(this.Width - zSize.Width, this.Height - zSize.Height - infoPanelHeight);
					invalidRegion.Union(rect);
				}
				else
				{
					rect = new Rectangle(new Point(this.Width - zSize.Width, this.Height - zSize.Height - infoPanelHeight), 
						new Size(zSize.Width, zSize.Height + infoPanelHeight));
					if (rect.Contains(Cursor.Position))
					{
						zLoc = new Point(0, 0);
						invalidRegion.Union(rect);
					}
				}

				if (down == true)
					rc = new Rectangle(rc.Left, rc.Top, e.X-rc.Left, e.Y-rc.Top);

				string text = "" + selectedRect.Width + "x" + selectedRect.Height;
				// The label is measured so its invalid rectangle matches what Tst_Paint draws at
				// mousePos plus 10.
				SizeF textSz = CreateGraphics().MeasureString(text, new Font("Arial", 10));

				Rectangle textRect = new Rectangle(new Point(mousePos.X + 10, mousePos.Y + 10), 
					new Size((int)textSz.Width, (int)textSz.Height));
				invalidRegion.Union(textRect);

				invalidRegion.Union(new Rectangle(this.zLoc, new Size(zSize.Width, zSize.Height + infoPanelHeight))); // update info

				this.Invalidate(invalidRegion);
			}

			private void Tst_MouseDown(object sender, MouseEventArgs e)
			{
				// Only the left button starts a drag; other buttons leave down unchanged.
				if (e.Button == MouseButtons.Left) // start rectangle on left-click only
				{
					down = true;
					downPos = new Point(e.X, e.Y);
				}
			}
			
			protected override void OnPaintBackground(PaintEventArgs e)
			{
				// The first background paint copies the whole screen into bmp; later paints redraw
				// that still image, so the selection works on a frozen picture.
				if(this.bmp == null)
				{
					this.bmp = new Bitmap(
						this.Width,
						this.Height,
						PixelFormat.Format24bppRgb);
					Graphics g = Graphics.FromImage(bmp);
					g.CopyFromScreen(0, 0, 0, 0, new Size(this.Width, this.Height));
					g.Dispose();

					e.Graphics.DrawImageUnscaled(bmp, 0, 0);
				}

				e.Graphics.DrawImageUnscaled(bmp, 0, 0);
			}
			#endregion
		}
		#endregion
		
	}	
}
