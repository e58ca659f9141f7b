using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace TordaZa
{
	/// <summary>
	/// Summary description for RotatingText.
	/// </summary>
	public class RotatingText
	{
		private double myAngle;
		private MainForm myForm;

		public RotatingText(MainForm mainForm)
		{
			myForm = mainForm;
		}

		// this is called by myTimer.Tick with the current time.
		public void transform(DateTime d){
			// example transformation: angle slowly increases, and moves in a pulse
			double moveRate = Math.Abs(Math.Sin(d.Millisecond) * 5);
		  // The angle only grows and is never wrapped. GDI+ treats it modulo 360.
		  myAngle = myAngle +  moveRate;
		}

		// this is called from MainForm.paint. we draw the latest update
		public virtual void draw(Graphics g)
		{
			// All 100 passes draw the same text at the same angle, so the pixels end up in the
			// same place.
			using (Font font = new Font("serif",32, FontStyle.Bold))
			for(int i = 0; i < 100; i ++)
			  drawText(g, "Hello world", myAngle, font, Color.Green);
		}


		/// <summary>
		/// Draws the text centered to the form.
		/// </summary>
		private void drawText(Graphics graphics, String text, double rotationAngle,
		  Font font, Color color) {
		  graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
		  graphics.SmoothingMode = SmoothingMode.AntiAlias;
		  Brush b = new SolidBrush(color);
		  float textWidth, textHeight;
		  textWidth = graphics.MeasureString(text, font).Width;
		  textHeight = graphics.MeasureString(text, font).Height;
		  // The angle is converted from degrees to radians, for example 90 becomes π/2.
		  double theta = rotationAngle / 180 * Math.PI;
		  // This offset places the rotated text's box at the centre of the client area. At theta =
		  // 0 it is ((W − w)/2, (H − h)/2).
		  graphics.TranslateTransform(
			(myForm.ClientRectangle.Width + (float)(textHeight * Math.Sin(theta)) -
			 (float)(textWidth * Math.Cos(theta))) / 2,
			(myForm.ClientRectangle.Height - (float)(textHeight * Math.Cos(theta)) -
			 (float)(textWidth * Math.Sin(theta))) / 2);
		  graphics.RotateTransform((float)rotationAngle);
		  graphics.DrawString(text, font, b, 0, 0);
		  b.Dispose();
		  // Each call resets the transform, so rotations do not pile up across the loop.
		  graphics.ResetTransform();
		}  
	}
}
