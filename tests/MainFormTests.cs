using System;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace TordaZa.Tests
{
	/// <summary>
	/// One test for each thing the program does, in one class so that they run one after another.
	/// Mono names a thread only once and MainForm names the thread that makes it, so each form is
	/// made on a thread of its own.
	/// </summary>
	public class MainFormTests
	{
		static void OnOwnThread(Action<MainForm> job)
		{
			Exception error = null;
			Thread thread = new Thread(() => {
				// Mono starts a timer only on a thread with a message queue, as the program's own
				// thread has by the time MainForm starts its timer; DoEvents makes this thread's.
				Application.DoEvents();
				MainForm form = new MainForm();
				try { job(form); }
				catch (Exception e) { error = e; }
				finally { form.Dispose(); }
			});
			thread.SetApartmentState(ApartmentState.STA);
			thread.Start();
			thread.Join();
			if (error != null)
				ExceptionDispatchInfo.Capture(error).Throw();
		}

		static object Field(MainForm form, string name)
		{
			return typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
		}

		// Mono gives a thread's name to the system thread, which lists it in /proc.
		static bool HelperRuns()
		{
			foreach (string task in Directory.GetDirectories("/proc/self/task"))
			{
				try
				{
					if (File.ReadAllText(task + "/comm").Trim() == "MainHelper")
						return true;
				}
				catch (IOException) { } // that thread ended while the list was read
			}
			return false;
		}

		static Bitmap Draw(MainForm form)
		{
			Bitmap bitmap = new Bitmap(form.ClientSize.Width, form.ClientSize.Height);
			form.DrawToBitmap(bitmap, new Rectangle(Point.Empty, bitmap.Size));
			return bitmap;
		}

		static bool Same(Bitmap a, Bitmap b)
		{
			for (int y = 0; y < a.Height; y++)
				for (int x = 0; x < a.Width; x++)
					if (a.GetPixel(x, y) != b.GetPixel(x, y))
						return false;
			return true;
		}

		// The ellipse's black outline lies 10 px in from every edge, and the green text's box is centred.
		static Rectangle AssertScene(Bitmap b)
		{
			int w = b.Width, h = b.Height;
			foreach (Point p in new[] { new Point(10, h / 2), new Point(w - 10, h / 2), new Point(w / 2, 10), new Point(w / 2, h - 10) })
				Assert.True(b.GetPixel(p.X, p.Y).GetBrightness() < 0.1, "outline at " + p);
			int left = w, right = -1, top = h, bottom = -1;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++)
				{
					Color c = b.GetPixel(x, y);
					if (c.G > c.R + 40 && c.G > c.B + 40)
					{
						left = Math.Min(left, x); right = Math.Max(right, x);
						top = Math.Min(top, y); bottom = Math.Max(bottom, y);
					}
				}
			Assert.InRange(left + right - w, -4, 4);
			Assert.InRange(top + bottom - h, -4, 4);
			return Rectangle.FromLTRB(left, top, right, bottom);
		}

		[Fact]
		public void StartShowsTheScene()
		{
			OnOwnThread(form => {
				form.ClientSize = new Size(400, 300);
				Bitmap b = Draw(form);
				Color light = b.GetPixel(397, 2), dark = b.GetPixel(2, 297), fill = b.GetPixel(200, 75);
				Assert.True(light.B > light.R + 20 && dark.B > dark.R + 40, "blue in the corners: " + light + dark);
				Assert.True(light.GetBrightness() > dark.GetBrightness() + 0.3, "a gradient from light to dark blue");
				Assert.True(fill.R > 240 && fill.B < fill.R, "light ellipse fill: " + fill);
				Rectangle text = AssertScene(b);
				Assert.True(text.Width > 3 * text.Height, "the text lies level before any tick");
			});
		}

		[Fact]
		public void TicksTurnTheText()
		{
			OnOwnThread(form => {
				form.ClientSize = new Size(400, 400);
				RotatingText text = (RotatingText)Field(form, "myRotatingText");
				// |sin(11)| * 5 is 5 degrees: 18 such ticks turn the text upright.
				for (int i = 0; i < 18; i++)
					text.transform(new DateTime(2026, 1, 1, 0, 0, 0, 11));
				Bitmap turned = Draw(form);
				Rectangle box = AssertScene(turned);
				Assert.True(box.Height > 3 * box.Width, "upright text: " + box);

				text.transform(new DateTime(2026, 1, 1, 0, 0, 0, 0));
				Assert.True(Same(turned, Draw(form)), "a tick at Millisecond 0 does not turn the text");

				// The form's own timer ticks while its messages are handled.
				form.Show();
				Application.DoEvents();
				turned = Draw(form);
				for (int i = 0; i < 20; i++) { Application.DoEvents(); Thread.Sleep(50); }
				Assert.False(Same(turned, Draw(form)), "the timer turns the text");
			});
		}

		[Fact]
		public void TheSceneFollowsAResize()
		{
			OnOwnThread(form => {
				form.ClientSize = new Size(400, 300);
				form.ClientSize = new Size(480, 360);
				AssertScene(Draw(form));
			});
		}

		[Fact]
		public void ClosingTheWindowEndsTheProgram()
		{
			Thread main = new Thread(() => typeof(MainForm).GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null));
			main.IsBackground = true;
			main.SetApartmentState(ApartmentState.STA);
			main.Start();
			MainForm form = null;
			for (int i = 0; i < 100 && (form == null || !form.Visible); i++)
			{
				Thread.Sleep(100);
				form = Application.OpenForms.Count > 0 ? (MainForm)Application.OpenForms[0] : null;
			}
			Assert.True(form != null && form.Visible, "Main shows its window");
			Assert.True(HelperRuns(), "Main starts its helper thread");
			form.BeginInvoke(new Action(form.Close));
			Assert.True(main.Join(10000), "Main returns once its window closes");
			for (int i = 0; i < 50 && HelperRuns(); i++)
				Thread.Sleep(100);
			Assert.False(HelperRuns(), "the helper thread ends with Main");
			Assert.True(form.IsDisposed);
			Assert.False(((System.Windows.Forms.Timer)Field(form, "myTimer")).Enabled);
		}
	}
}
