/*
 * Draws a white-to-moccasin gradient ellipse with a black outline onto the caller's Graphics,
 * inset ten pixels from each edge of the form's client area.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace TordaZa
{
	/// <summary>
	/// Summary description for Background.
	/// </summary>
	public class Background
	{
		private MainForm myForm;
		public Background(MainForm form) {
			myForm = form;

		}
		public void draw(Graphics g) {
					Rectangle r = myForm.ClientRectangle;
					// Each side is inset by 10 pixels, so a client area 400 pixels wide gives an
					// ellipse 380 pixels wide.
					using (Brush brush = new LinearGradientBrush(r, Color.White, Color.Moccasin, 45F))
					g.FillEllipse(brush, 
						r.Left + 10, r.Top+ 10, r.Width - 20, r.Height - 20);

				  g.DrawEllipse(Pens.Black, r.Left + 10, r.Top+ 10, r.Width - 20, r.Height - 20);
		}
	}
}
