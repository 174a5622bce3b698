using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PmRemote;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace PmRemote.Tests
{
	/// <summary>
	/// Drives the program's windows on the test thread: pumps messages, finds controls by name,
	/// and answers the message boxes that a run would wait on, keeping their text.
	/// </summary>
	static class Ui
	{
		public static readonly List<string> Messages = new List<string>();
		private static System.Windows.Forms.Timer boxCloser;

		public static bool Pump(Func<bool> until, int timeoutMs = 8000)
		{
			EnsureBoxCloser();
			Stopwatch watch = Stopwatch.StartNew();
			while (!until())
			{
				if (watch.ElapsedMilliseconds > timeoutMs)
					return false;
				Application.DoEvents();
				Thread.Sleep(10);
			}
			return true;
		}

		public static void Wait(int ms)
		{
			Pump(() => false, ms);
		}

		/// <summary>Closes every open message box (Mono's MessageBoxForm) and keeps its text.</summary>
		public static void EnsureBoxCloser()
		{
			if (boxCloser != null)
				return;
			boxCloser = new System.Windows.Forms.Timer { Interval = 50 };
			boxCloser.Tick += delegate
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
				{
					if (f.GetType().Name != "MessageBoxForm")
						continue;
					FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					Messages.Add(text != null ? (string)text.GetValue(f) : f.Text);
					f.Close();
				}
			};
			boxCloser.Start();
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true).Single();
		}

		public static void Click(Control parent, string name)
		{
			Find<Button>(parent, name).PerformClick();
		}

		public static int FreePort()
		{
			TcpListener l = new TcpListener(IPAddress.Loopback, 0);
			l.Start();
			int port = ((IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			return port;
		}

		/// <summary>Opens the main window with Ethernet chosen, pointed at 127.0.0.1:port.</summary>
		public static MainForm MainWindow(int connection, int port = 0, string portName = null)
		{
			EnsureBoxCloser();
			MainForm main = new MainForm();
			main.Show();
			Find<TextBox>(main, "ipAddressTextBox").Text = "127.0.0.1";
			Find<TextBox>(main, "tcpPortTextBox").Text = port.ToString();
			if (portName != null)
				Find<ComboBox>(main, "portNameComboBox").Text = portName;
			string radio = connection == MainForm.USBExpressMode ? "usbRadioButton"
				: connection == MainForm.NormalSerialMode ? "serialRadioButton" : "ethernetRadioButton";
			Find<RadioButton>(main, radio).Checked = false;
			Find<RadioButton>(main, radio).Checked = true;
			return main;
		}

		/// <summary>Clicks the main window's Live button and returns the window it opened.</summary>
		public static LiveForm OpenLive(MainForm main, int index = 0)
		{
			Find<ListBox>(main, "deviceListBox").SelectedIndex = index;
			Click(main, "liveButton");
			return MainForm.pmLf[index];
		}

		public static void Close(params Form[] forms)
		{
			foreach (Form f in forms)
			{
				if (f != null && !f.IsDisposed)
					f.Close();
			}
			Wait(100);
		}
	}
}
