using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MelsaRia
{
	/// <summary>
	/// PictureBox with image zoom feature.
	/// </summary>
	public class ZoomPictureBox : PictureBox
	{
		/// <summary>
		/// Inner structure for applied scale.
		/// </summary>
		struct ZoomInfo
		{
			public int x; // └x-coordinate of scaled zoom area
			public int y; // └y-coordinate of scaled zoom area
			public int w; // └Width of scaled zoom area
			public int h; // └Height of scaled zoom area
			public float curScale; // └Scale ratio

			public ZoomInfo ( int _x, int _y, int _w, int _h, float _cs )
			{
				x = _x;
				y = _y;
				w = _w;
				h = _h;
				curScale = _cs;
			}
		}

		private Image objImage = null; // └Image to zoom
		private bool isDrag; // └Flag for selecting area
		private Rectangle rect; // └Rectangle to print
		private Point startPoint; // └Mouse pointer as start point
		private string strMessage = null; // └Message to print
		private Stack<ZoomInfo> oriStack; // └Container to store zoom information

		/// <summary>
		/// Constructor.
		/// </summary>
		public ZoomPictureBox ()
		{
			InitCtrl ();
		}

		/// <summary>
		/// Initializes control information.
		/// </summary>
		private void InitCtrl ()
		{
			// Create the Stack
			oriStack = new Stack<ZoomInfo>();

			// Initialize member variables 

			// └flag for selecting area
			isDrag = false;

			// Set mouse pointer cursor
			this.Cursor = Cursors.Cross;

			// Set event handlers
			this.MouseUp += new MouseEventHandler ( OnMouseUp );
			this.MouseMove += new MouseEventHandler ( OnMouseMove );
			this.MouseDown += new MouseEventHandler ( OnMouseDown );
		}

		/// <summary>
		/// Gets or sets the caption which shows when no image is presented.
		/// </summary>
		public string Message
		{
			get
			{
				return strMessage;
			}
			set
			{
				strMessage = value;
			}
		}

		/// <summary>
		/// Sets an image to the picture box.
		/// </summary>
		/// <param name="img">An image to be presented</param>
		public void SetImage ( Image img )
		{
			// Each new image starts a fresh zoom history; its first entry becomes the full image.
			oriStack.Clear();
			int w = 0;
			int h = 0;
			if ( objImage != null )
			{
				// The previous image is disposed here, so the control owns any image passed in.
				objImage.Dispose();
				objImage = null;
			}
			if ( img != null )
			{
				objImage = img;
				w = img.Width;
				h = img.Height;
			}
			SetImage ( this, 0, 0, w, h );
		}

		// 1) If no image exists : Draw dummy image.
		//
		// 2) Fit the form, and seems like the image ratio is not kept.
		//    So, keep it and shrink to fit a form.

        /// <summary>
        /// Sets an image to the picture box with the specified offset, width and height.
        /// </summary>
        /// <param name="pb">PictureBox to show</param>
        /// <param name="x">x-coordinate of the offset area</param>
        /// <param name="y">y-coordinate of the offset area</param>
        /// <param name="w">Width of scaled zoom area</param>
        /// <param name="h">Height of scaled zoom area</param>
        public void SetImage( PictureBox pb, int x, int y, int w, int h )
		{
			if ( objImage != null )
			{
				float ratioX, ratioY;
				ratioX = (float)pb.Width / (float)w;
				ratioY = (float)pb.Height / (float)h;
				// The smaller ratio keeps the aspect ratio. Example: control 400x300, area 800x400
				// gives min(0.5, 0.75) = 0.5 and a 400x200 bitmap.
				float ratio = Math.Min ( ratioX, ratioY );
				int zoomX = (int)(w * ratio + 0.5);
				int zoomY = (int)(h * ratio + 0.5);

				// If a side rounds to zero, nothing is drawn or pushed.
				if ( zoomX > 0 && zoomY > 0 )
				{
					Bitmap zoomBmp = new Bitmap ( zoomX, zoomY );
					Graphics g = Graphics.FromImage ( zoomBmp );
					g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBilinear;
					g.DrawImage ( objImage,
						new Rectangle ( 0, 0, zoomX, zoomY ),
						x, y, w, h, GraphicsUnit.Pixel );
					g.Dispose();
					ZoomInfo zi = new ZoomInfo ( x, y, w, h, ratio );
					// The push happens only after a successful draw, so the stack top matches
					// pb.Image.
					oriStack.Push ( zi );
					pb.Image = zoomBmp;
				}
			}
			else
			{
				Bitmap zoomBmp = new Bitmap ( pb.Width, pb.Height );
				Graphics g = Graphics.FromImage ( zoomBmp );
				Pen p = new Pen ( Color.Black, 2 );
				// Draw border.
				g.DrawRectangle ( p, 1, 1, pb.Width - 2, pb.Height - 2 );
				// Draw cross (diagonal lines).
				g.DrawLine ( p, 1, 1, pb.Width - 2, pb.Height - 2 );
				g.DrawLine ( p, 1, pb.Height - 2, pb.Width - 2, 1 );

				if ( strMessage != null )
				{
					Rectangle rcPic = new Rectangle ( 0, 0, pb.Width, pb.Height );
					rcPic.Inflate ( -20, -20 );
					Font font = new Font ( "Comic Sans MS", 10 );
					SizeF msg = g.MeasureString ( strMessage, font );
					g.TextRenderingHint = System.Drawing.Text.
						TextRenderingHint.AntiAliasGridFit;
					g.DrawString ( strMessage, font, Brushes.Red,
						rcPic.X + (rcPic.Width - msg.Width) / 2, 10 );
				}
				g.Dispose();
				pb.Image = zoomBmp;
			}
		}

		/// <summary>
		/// Handles mouse-down event to attribute the current ratio.
		/// </summary>
		private void OnMouseDown ( object sender, MouseEventArgs e )
		{
			if ( objImage != null )
			{
				if ( e.Button == MouseButtons.Left )
				{
					isDrag = true; // 드래그 시작
					startPoint = new Point ( e.X, e.Y );
					rect = new Rectangle ( new Point ( 0, 0 ), new Size ( 0, 0 ) );
				}
				else if ( e.Button == MouseButtons.Right && oriStack.Count > 0 )
				{
					// The top entry is the view on screen, so it is dropped first and the one
					// beneath is popped and shown again; SetImage pushes it back, keeping the top
					// equal to the displayed view. With one entry left, the full image is simply
					// redrawn.
					if ( oriStack.Count > 1 )
						oriStack.Pop();
					ZoomInfo zi = oriStack.Pop();
					SetImage ( (PictureBox)sender, zi.x, zi.y, zi.w, zi.h );
				}
			}
		}

		/// <summary>
		/// Handles mouse-move event to draw the rectangle tracking pointer position.
		/// </summary>
		private void OnMouseMove ( object sender, MouseEventArgs e )
		{
			if ( isDrag && (e.Button & MouseButtons.Left) != 0 ) // 드래그중에 마우스 버튼이 여전히 눌려 있으면
			{
				// The frame is drawn by inversion, so drawing the previous rectangle again erases
				// it before the new one is drawn.
				ControlPaint.DrawReversibleFrame ( rect, BackColor, FrameStyle.Dashed );

				Control ctrl = (Control)sender;
				// DrawReversibleFrame takes screen coordinates, while the mouse points are client
				// coordinates.
				Point pt = ctrl.PointToScreen ( new Point ( startPoint.X, startPoint.Y ) );
				Point endpt = new Point ( e.X, e.Y );
				Rectangle rcClient = ctrl.ClientRectangle;
				// The end point is clamped to the client area; width and height stay negative when
				// dragging up or left.
				endpt = new Point ( Math.Max ( endpt.X, rcClient.Left ),
					Math.Max ( endpt.Y, rcClient.Top ) );
				endpt = new Point ( Math.Min ( endpt.X, rcClient.Right ),
					Math.Min ( endpt.Y, rcClient.Bottom ) );
				int w = endpt.X - startPoint.X;
				int h = endpt.Y - startPoint.Y;

				rect = new Rectangle ( pt.X, pt.Y, w, h );
				ControlPaint.DrawReversibleFrame ( rect, BackColor, FrameStyle.Dashed );
			}
		}

		/// <summary>
		/// Handles mouse-up event to update current status by scale of selected area.
		/// </summary>
		private void OnMouseUp ( object sender, MouseEventArgs e )
		{
			if ( isDrag )
			{
				ControlPaint.DrawReversibleFrame ( rect, BackColor, FrameStyle.Dashed );

				// Left mouse button.
				// No in use: 'MouseButtons.Right'.
				PictureBox pb = (PictureBox)sender;
				// A drag only starts when an image is set, and SetImage has then pushed the
				// current view, so the stack is expected to hold an entry here.
				ZoomInfo zi = oriStack.Peek();
				Point startpt = new Point ( startPoint.X, startPoint.Y );
				Point endpt = new Point ( e.X, e.Y );
				// Start and end are ordered so a drag in any direction yields a top-left corner
				// and a non-negative size.
				startpt.X = Math.Min ( startpt.X, e.X );
				startpt.Y = Math.Min ( startpt.Y, e.Y );
				endpt.X = Math.Max ( endpt.X, startPoint.X );
				endpt.Y = Math.Max ( endpt.Y, startPoint.Y );
				// Converts control pixels to source pixels: subtract the margin of a centered
				// image, divide by the view's scale and add the view's offset. Example: control
				// width 400, shown image 200, curScale 0.5, zi.x 0, start X 110 gives (110 - 100)
				// / 0.5 = 20.
				int offsetX = (int)(((startpt.X
					- (pb.Size.Width - pb.Image.Width) / 2) / zi.curScale) + 0.5)
					+ zi.x;
				int offsetY = (int)(((startpt.Y
					- (pb.Size.Height - pb.Image.Height) / 2) / zi.curScale) + 0.5)
					+ zi.y;
				int w = (int)((endpt.X - startpt.X) / zi.curScale + 0.5);
				int h = (int)((endpt.Y - startpt.Y) / zi.curScale + 0.5);
				// A click without movement gives zero size and leaves the view unchanged.
				if ( w > 0 && h > 0 )
					SetImage ( pb, offsetX, offsetY, w, h );
				isDrag = false;
			}
		}
	}
}
