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
using Xunit;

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
		/// <summary>What went wrong inside a Dialog action.</summary>
		public static readonly List<string> Failures = new List<string>();
		/// <summary>Runs once on the next modal dialog that opens, then clears itself.</summary>
		public static Action<Form> Dialog;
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
				Form[] open = Application.OpenForms.Cast<Form>().ToArray();
				foreach (Form box in open.Where(f => f.GetType().Name == "MessageBoxForm"))
				{
					FieldInfo text = box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
					Messages.Add(text != null ? (string)text.GetValue(box) : box.Text);
					box.Close();
				}
				Form top = open.LastOrDefault(f => f.Modal && f.Visible && f.GetType().Name != "MessageBoxForm");
				Action<Form> dialog = Dialog;
				if (top == null || dialog == null)
					return;
				Dialog = null;
				// Run after this tick, so that a message box the dialog opens is answered too.
				top.BeginInvoke((Action)delegate
				{
					try
					{
						dialog(top);
					}
					catch (Exception e)
					{
						// A failed check must not leave the dialog waiting.
						Failures.Add(e.Message);
						top.Close();
					}
				});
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

		/// <summary>Opens the main window with the connection chosen: 127.0.0.1:port for Ethernet,
		/// portName for the serial port.</summary>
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
			Messages.Clear();
			Click(main, "liveButton");
			Assert.True(MainForm.pmLf[index] != null, "no Live window: " + string.Join(" | ", Messages) + string.Join(" | ", Find<ListBox>(main, "deviceListBox").Items.Cast<object>()));
			return MainForm.pmLf[index];
		}

		/// <summary>The open Live window's reading, once it shows one that is not blank.</summary>
		public static string Reading(LiveForm live, string label = "ValueLabel")
		{
			Label value = Find<Label>(live, label);
			Assert.True(Pump(() => value.Text != "" && value.Text != "....."), "no reading in " + label);
			return value.Text;
		}

		/// <summary>Runs the Record window's Setup and OKs it with the given file and format.</summary>
		public static RecordSetupForm SetupRecord(RecordForm record, string file, bool trackIt = false, Action<RecordSetupForm> more = null)
		{
			RecordSetupForm setup = null;
			Dialog = f =>
			{
				setup = (RecordSetupForm)f;
				(trackIt ? setup.trackitFormatbtn : setup.cvsformatbtn).Checked = true;
				setup.recordfiletextBox.Text = file;
				if (more != null)
					more(setup);
				Click(setup, "okbtn");
			};
			Click(record, "recordsetupbtn");
			Assert.NotNull(setup);
			return setup;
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

namespace PmRemote.Tests
{
	/// <summary>
	/// An instrument stand-in on a free port and the main window joined to it in one connection
	/// mode: USB through libSiUSBXp.so, serial through a socat pty, or Ethernet. Dispose closes
	/// every window and stops them.
	/// </summary>
	sealed class Bench : IDisposable
	{
		public readonly ScriptedInstrument Device;
		public readonly MainForm Main;
		private readonly Process socat;

		public Bench(int connection, string model, string serial = "SN1001", double? center = null)
		{
			int port = Ui.FreePort();
			Device = new ScriptedInstrument(port, model, serial, center);
			Device.Start();
			string pty = null;
			if (connection == MainForm.USBExpressMode)
				Environment.SetEnvironmentVariable("SIUSBXP_DEVICES", "127.0.0.1:" + port);
			if (connection == MainForm.NormalSerialMode)
			{
				pty = "/tmp/pm-test-" + port;
				socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + pty + " tcp:127.0.0.1:" + port) { UseShellExecute = false });
				Assert.True(Ui.Pump(() => System.IO.File.Exists(pty)), "socat made no pty");
			}
			Main = Ui.MainWindow(connection, port, pty);
		}

		public LiveForm Live()
		{
			return Ui.OpenLive(Main);
		}

		public RecordForm Record()
		{
			Ui.Find<ListBox>(Main, "deviceListBox").SelectedIndex = 0;
			Ui.Click(Main, "recordButton");
			return MainForm.pmRecordF[0];
		}

		public void Dispose()
		{
			Ui.Close(MainForm.pmLf[0], MainForm.pmRecordF[0], MainForm.pmCf[0], Main);
			Ui.Pump(() => MainForm.m_TCPClient == null, 2000);
			if (MainForm.SSport.IsOpen)
				MainForm.SSport.Close();
			Device.Stop();
			if (socat != null)
			{
				socat.Kill();
				socat.WaitForExit();
			}
		}
	}
}

namespace PmRemote.Tests
{
	/// <summary>The instrument stand-in, whose next reading replies a test can set.</summary>
	sealed class ScriptedInstrument : Instrument.Instrument
	{
		/// <summary>Answers to the next reading commands, in turn, in place of the instrument's own.</summary>
		public readonly System.Collections.Concurrent.ConcurrentQueue<string[]> Readings = new System.Collections.Concurrent.ConcurrentQueue<string[]>();

		public ScriptedInstrument(int port, string model, string serial, double? center) : base(port, model, serial, center)
		{
		}

		public override string[] Answer(string command)
		{
			string[] answer;
			if (command.StartsWith("@D0") && Readings.TryDequeue(out answer))
				return answer;
			return base.Answer(command);
		}
	}
}
