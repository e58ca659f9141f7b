using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace TordaZa
{
	/// <summary>
	/// Summary description for MainForm.
	/// </summary>
	public class MainForm:Form
	{
		private RotatingText myRotatingText; 
		private Background myBackground;
		private System.Windows.Forms.Timer myTimer;
		
		public MainForm()
		{
			Thread.CurrentThread.Name = "My Startup Thread";
			InitializeComponent();
			
            // The helpers are created before the timer starts, so the first tick and the first
            // paint never see a null field.
            myRotatingText = new RotatingText(this);
            myBackground = new Background(this);
            myTimer.Start(); 
            this.SetStyle(ControlStyles.UserPaint, true);
            // With UserPaint, this stops WM_ERASEBKGND from clearing the window, so the paint
            // handler must cover the whole client area itself.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            
            BackColor = System.Drawing.Color.LightSteelBlue;
            this.Size = new Size(500, 500);
        
        }
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{		
			// The timer is stopped after the base dispose runs, so a tick that is already queued
			// can still reach the tick handler.
			base.Dispose(disposing);
			myTimer.Stop();
		}
		
		static void threadEntry()
		{
			Thread.CurrentThread.Name="MainHelper";
			// The loop has no exit condition; the thread ends only when Main aborts it.
			while(true)
			{
				DateTime.Now.Ticks.ToString();
				AppDomain.CurrentDomain.BaseDirectory.ToString();
				Thread.Sleep(500);
			}
		}


		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Forms designer support.
		/// Do not change the method contents inside the source code editor. The Forms designer might
		/// not be able to load this method if it was changed manually.
		/// </summary>
		private void InitializeComponent()
		{
			this.myTimer = new System.Windows.Forms.Timer();
			this.SuspendLayout();
            myTimer.Tick+=new EventHandler(tick);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(389, 322);
			this.Name = "MainForm";
			this.Text = "Demo";
			this.Paint += new System.Windows.Forms.PaintEventHandler(paint);
			this.Resize +=new EventHandler(resize);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			try
			{
				// The helper is a background thread, so it cannot keep the process alive after
				// Main returns, even when Application.Run throws.
				Thread t = new Thread(new ThreadStart(threadEntry));
				t.IsBackground = true;
				t.Start();
			
				Application.Run(new MainForm());
				// This line runs only if Application.Run returns normally. If Run throws, the
				// catch shows the message, and the loop thread ends with the process.
				t.Abort();
			}
			catch(Exception e)
			{
			   MessageBox.Show(e.Message);	
			}
		}

		private void paint(object sender, PaintEventArgs e)
		{
			Graphics g = e.Graphics;
			System.Drawing.Drawing2D.LinearGradientBrush gr = new System.Drawing.Drawing2D.LinearGradientBrush(
				ClientRectangle, BackColor, Color.MidnightBlue, System.Drawing.Drawing2D.LinearGradientMode.BackwardDiagonal);

			// The gradient fills the whole client rectangle first, so nothing from the previous
			// frame shows through.
			g.FillRectangle(gr, ClientRectangle);
			gr.Dispose();
			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			myBackground.draw(g);
			myRotatingText.draw(g); 
		}
		private void resize(object sender, EventArgs e)
		{
			Invalidate();	

		}
		private void tick(object sender, EventArgs e)
		{
			myRotatingText.transform(DateTime.Now);
			Invalidate();
		}
	}
}
