using System;
using System.Collections;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PmRemote
{
	/// <summary>
	/// The main window. It picks the connection (USB, serial port or Ethernet), lists the
	/// instruments and opens a Live and a Record window for the chosen one. Its static members are
	/// shared by every window: the connection, the detected device and the instrument helpers.
	/// </summary>
	public class MainForm : System.Windows.Forms.Form
	{
		// ======================================= Connection ==============================
		public const int USBExpressMode = 0;
		public const int NormalSerialMode = 1;
		public const int EthernetMode = 2;
		public static int ConnectionMODE = USBExpressMode;

		public static int BaudRate = 115200;
		public static SerialPort SSport = new SerialPort();
		/// <summary>
		/// The serial reply gathered by SendCommand and WaitRepliedMsgDone.
		/// </summary>
		public static string EventString = "";

		public static ASCIIEncoding encoding = new ASCIIEncoding();
		public static TcpClient m_TCPClient;
		public static NetworkStream m_TCPStream;
		public static string m_TCPIPAddress = "127.0.0.1";
		public static int m_TCPPort = 10001;

		public static bool m_AppendFile;
		public static string m_RecordPath = "";

		/// <summary>
		/// One window slot per instrument index; a window clears its slot when it closes.
		/// </summary>
		public const int MAXDEVICES = 16;
		public static LiveForm[] pmLf = new LiveForm[MAXDEVICES];
		public static RecordForm[] pmRecordF = new RecordForm[MAXDEVICES];
		public static ConfigForm[] pmCf = new ConfigForm[MAXDEVICES];

		// ======================================= Devices ==============================
		public enum DEVICE_TYPES
		{
			USB_ACT1 = 0,
			USB_ACT3 = 1,
			USB_F2A1X = 2,
			USB_F2A3X = 3,
			USB_TrackIt = 4
		};

		// LiveForm and RecordForm name the same instruments differently.
		public const int ACT1TYPE = (int)DEVICE_TYPES.USB_ACT1;
		public const int THERMALTYPE = ACT1TYPE;
		public const int ACT3TYPE = (int)DEVICE_TYPES.USB_ACT3;
		public const int IMPELLERTYPE = ACT3TYPE;
		public const int F2A1XTYPE = (int)DEVICE_TYPES.USB_F2A1X;
		public const int FLOTYPEWITHALM1 = F2A1XTYPE;
		public const int F2A3XTYPE = (int)DEVICE_TYPES.USB_F2A3X;
		public const int FLOTYPEWITHALM2 = F2A3XTYPE;
		public const int THPROBETYPE = (int)DEVICE_TYPES.USB_TrackIt;

		// Product strings as the instruments answer "@PI". The forms pick ACT-1 or ACT-3 by the
		// character after '-', and test for '-' before the other three.
		public const string ACT1STRING = "ACT-1A";
		public const string ACT3STRING = "ACT-3X";
		public const string F2A1XSTRING = "F2A1X";
		public const string F2A3XSTRING = "F2A3X";
		public const string THPROBESTRING = "TH PROBE";

		public const string THPROBESERIALNOCMD = "@PSN";
		public const string CHANATYPECMD = "@CT A";

		public static int DeviceType = -1;
		public static string DeviceName = "";
		public static bool IsACT3;

		public struct S_Device
		{
			public uint Handle;
			public string ProductString;
		}
		public static ArrayList USB_PlugInDevices = new ArrayList();

		// ======================================= TrackIt file ==============================
		/// <summary>
		/// Header of a TrackIt .dat file; RecordForm fills the timestamp (41-44) and rate (49-50).
		/// </summary>
		public const int TRACKITCONFIGLENGTH = 64;
		public static byte[] TRACKITCONFIG = new byte[TRACKITCONFIGLENGTH];
		public static byte[] m_SampleArray = new byte[8];

		// ======================================= USBXpress driver ==============================
		public const int SI_SUCCESS = 0x00;
		public const uint SI_RETURN_DESCRIPTION = 0x01;

		[DllImport("SiUSBXp.dll")]
		public static extern int SI_GetNumDevices(out uint NumDevices);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_GetProductString(uint DeviceNum, StringBuilder DeviceString, uint Flags);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_Open(int Device, out uint Handle);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_Close(uint Handle);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_Read(uint Handle, byte[] Buffer, int BytesToRead, out int BytesReturned, int Overlapped);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_Write(uint Handle, byte[] Buffer, int BytesToWrite, out int BytesWritten, int Overlapped);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_CheckRXQueue(uint Handle, out int NumBytesInQueue, out int QueueStatus);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_SetBaudRate(uint Handle, int BaudRate);
		[DllImport("SiUSBXp.dll")]
		public static extern int SI_FlushBuffers(uint Handle, byte FlushTransmit, byte FlushReceive);

		/// <summary>
		/// The settings file, read at start and written by WriteSetups.
		/// </summary>
		public static string SetupFileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PmRemote.cfg");

		private System.ComponentModel.IContainer components = null;
		private BoxDraw connectionBox;
		private System.Windows.Forms.RadioButton usbRadioButton;
		private System.Windows.Forms.RadioButton serialRadioButton;
		private System.Windows.Forms.RadioButton ethernetRadioButton;
		private System.Windows.Forms.Label portNameLabel;
		public System.Windows.Forms.ComboBox portNameComboBox;
		private System.Windows.Forms.Label ipAddressLabel;
		public System.Windows.Forms.TextBox ipAddressTextBox;
		private System.Windows.Forms.Label tcpPortLabel;
		public System.Windows.Forms.TextBox tcpPortTextBox;
		public System.Windows.Forms.ListBox deviceListBox;
		private System.Windows.Forms.Button findButton;
		public System.Windows.Forms.Button liveButton;
		public System.Windows.Forms.Button recordButton;

		public MainForm()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.connectionBox = new BoxDraw();
			this.usbRadioButton = new System.Windows.Forms.RadioButton();
			this.serialRadioButton = new System.Windows.Forms.RadioButton();
			this.ethernetRadioButton = new System.Windows.Forms.RadioButton();
			this.portNameLabel = new System.Windows.Forms.Label();
			this.portNameComboBox = new System.Windows.Forms.ComboBox();
			this.ipAddressLabel = new System.Windows.Forms.Label();
			this.ipAddressTextBox = new System.Windows.Forms.TextBox();
			this.tcpPortLabel = new System.Windows.Forms.Label();
			this.tcpPortTextBox = new System.Windows.Forms.TextBox();
			this.deviceListBox = new System.Windows.Forms.ListBox();
			this.findButton = new System.Windows.Forms.Button();
			this.liveButton = new System.Windows.Forms.Button();
			this.recordButton = new System.Windows.Forms.Button();
			this.connectionBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// connectionBox
			// 
			this.connectionBox.Controls.Add(this.usbRadioButton);
			this.connectionBox.Controls.Add(this.serialRadioButton);
			this.connectionBox.Controls.Add(this.ethernetRadioButton);
			this.connectionBox.Controls.Add(this.portNameLabel);
			this.connectionBox.Controls.Add(this.portNameComboBox);
			this.connectionBox.Controls.Add(this.ipAddressLabel);
			this.connectionBox.Controls.Add(this.ipAddressTextBox);
			this.connectionBox.Controls.Add(this.tcpPortLabel);
			this.connectionBox.Controls.Add(this.tcpPortTextBox);
			this.connectionBox.ForeColor = System.Drawing.Color.Gray;
			this.connectionBox.Location = new System.Drawing.Point(8, 8);
			this.connectionBox.Name = "connectionBox";
			this.connectionBox.Size = new System.Drawing.Size(300, 112);
			this.connectionBox.TabIndex = 0;
			// 
			// usbRadioButton
			// 
			this.usbRadioButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.usbRadioButton.Location = new System.Drawing.Point(8, 8);
			this.usbRadioButton.Name = "usbRadioButton";
			this.usbRadioButton.Size = new System.Drawing.Size(90, 24);
			this.usbRadioButton.TabIndex = 0;
			this.usbRadioButton.Text = "USB";
			this.usbRadioButton.CheckedChanged += new System.EventHandler(this.connectionRadioButton_CheckedChanged);
			// 
			// serialRadioButton
			// 
			this.serialRadioButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.serialRadioButton.Location = new System.Drawing.Point(8, 40);
			this.serialRadioButton.Name = "serialRadioButton";
			this.serialRadioButton.Size = new System.Drawing.Size(90, 24);
			this.serialRadioButton.TabIndex = 1;
			this.serialRadioButton.Text = "Serial Port";
			this.serialRadioButton.CheckedChanged += new System.EventHandler(this.connectionRadioButton_CheckedChanged);
			// 
			// ethernetRadioButton
			// 
			this.ethernetRadioButton.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ethernetRadioButton.Location = new System.Drawing.Point(8, 72);
			this.ethernetRadioButton.Name = "ethernetRadioButton";
			this.ethernetRadioButton.Size = new System.Drawing.Size(90, 24);
			this.ethernetRadioButton.TabIndex = 2;
			this.ethernetRadioButton.Text = "Ethernet";
			this.ethernetRadioButton.CheckedChanged += new System.EventHandler(this.connectionRadioButton_CheckedChanged);
			// 
			// portNameLabel
			// 
			this.portNameLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.portNameLabel.Location = new System.Drawing.Point(100, 44);
			this.portNameLabel.Name = "portNameLabel";
			this.portNameLabel.Size = new System.Drawing.Size(36, 16);
			this.portNameLabel.Text = "Port:";
			// 
			// portNameComboBox
			// 
			this.portNameComboBox.Location = new System.Drawing.Point(140, 40);
			this.portNameComboBox.Name = "portNameComboBox";
			this.portNameComboBox.Size = new System.Drawing.Size(150, 21);
			this.portNameComboBox.TabIndex = 3;
			// 
			// ipAddressLabel
			// 
			this.ipAddressLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.ipAddressLabel.Location = new System.Drawing.Point(100, 76);
			this.ipAddressLabel.Name = "ipAddressLabel";
			this.ipAddressLabel.Size = new System.Drawing.Size(20, 16);
			this.ipAddressLabel.Text = "IP:";
			// 
			// ipAddressTextBox
			// 
			this.ipAddressTextBox.Location = new System.Drawing.Point(120, 72);
			this.ipAddressTextBox.Name = "ipAddressTextBox";
			this.ipAddressTextBox.Size = new System.Drawing.Size(100, 20);
			this.ipAddressTextBox.TabIndex = 4;
			// 
			// tcpPortLabel
			// 
			this.tcpPortLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			this.tcpPortLabel.Location = new System.Drawing.Point(224, 76);
			this.tcpPortLabel.Name = "tcpPortLabel";
			this.tcpPortLabel.Size = new System.Drawing.Size(12, 16);
			this.tcpPortLabel.Text = ":";
			// 
			// tcpPortTextBox
			// 
			this.tcpPortTextBox.Location = new System.Drawing.Point(238, 72);
			this.tcpPortTextBox.Name = "tcpPortTextBox";
			this.tcpPortTextBox.Size = new System.Drawing.Size(52, 20);
			this.tcpPortTextBox.TabIndex = 5;
			// 
			// deviceListBox
			// 
			this.deviceListBox.Location = new System.Drawing.Point(8, 128);
			this.deviceListBox.Name = "deviceListBox";
			this.deviceListBox.Size = new System.Drawing.Size(300, 82);
			this.deviceListBox.TabIndex = 1;
			// 
			// findButton
			// 
			this.findButton.Location = new System.Drawing.Point(8, 218);
			this.findButton.Name = "findButton";
			this.findButton.Size = new System.Drawing.Size(90, 23);
			this.findButton.TabIndex = 2;
			this.findButton.Text = "Find Devices";
			this.findButton.Click += new System.EventHandler(this.findButton_Click);
			// 
			// liveButton
			// 
			this.liveButton.Location = new System.Drawing.Point(140, 218);
			this.liveButton.Name = "liveButton";
			this.liveButton.Size = new System.Drawing.Size(80, 23);
			this.liveButton.TabIndex = 3;
			this.liveButton.Text = "Live";
			this.liveButton.Click += new System.EventHandler(this.liveButton_Click);
			// 
			// recordButton
			// 
			this.recordButton.Location = new System.Drawing.Point(228, 218);
			this.recordButton.Name = "recordButton";
			this.recordButton.Size = new System.Drawing.Size(80, 23);
			this.recordButton.TabIndex = 4;
			this.recordButton.Text = "Record";
			this.recordButton.Click += new System.EventHandler(this.recordButton_Click);
			// 
			// MainForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(316, 250);
			this.Controls.Add(this.connectionBox);
			this.Controls.Add(this.deviceListBox);
			this.Controls.Add(this.findButton);
			this.Controls.Add(this.liveButton);
			this.Controls.Add(this.recordButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.Name = "MainForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "PmRemote";
			this.Load += new System.EventHandler(this.MainForm_Load);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
			this.connectionBox.ResumeLayout(false);
			this.connectionBox.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		private void MainForm_Load(object sender, System.EventArgs e)
		{
			ReadSetups();
			portNameComboBox.Items.AddRange(SerialPort.GetPortNames());
			portNameComboBox.Text = SSport.PortName;
			ipAddressTextBox.Text = m_TCPIPAddress;
			tcpPortTextBox.Text = m_TCPPort.ToString();
			// Checking the button lists the instruments of that connection.
			if(ConnectionMODE == NormalSerialMode)
				serialRadioButton.Checked = true;
			else if(ConnectionMODE == EthernetMode)
				ethernetRadioButton.Checked = true;
			else
				usbRadioButton.Checked = true;
		}

		private void MainForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
			// The windows' own closing stops their receive threads, so the program can end.
			for(int i = 0; i < MAXDEVICES; i++)
			{
				if(pmLf[i] != null)
					pmLf[i].Close();
				if(pmRecordF[i] != null)
					pmRecordF[i].Close();
				if(pmCf[i] != null)
					pmCf[i].Close();
			}
			ApplyConnection();
			WriteSetups();
			try
			{
				if(SSport.IsOpen)
					SSport.Close();
			}
			catch{}
		}

		private void connectionRadioButton_CheckedChanged(object sender, System.EventArgs e)
		{
			if(!((RadioButton)sender).Checked)
				return;
			if(usbRadioButton.Checked)
				ConnectionMODE = USBExpressMode;
			else if(serialRadioButton.Checked)
				ConnectionMODE = NormalSerialMode;
			else
				ConnectionMODE = EthernetMode;
			ListDevices();
		}

		private void findButton_Click(object sender, System.EventArgs e)
		{
			ListDevices();
		}

		/// <summary>
		/// USB lists every instrument the driver finds; serial and Ethernet have one, index 0.
		/// </summary>
		private void ListDevices()
		{
			ApplyConnection();
			deviceListBox.Items.Clear();
			if(ConnectionMODE == USBExpressMode)
			{
				USB_PlugInDevices.Clear();
				try
				{
					uint NumDevices;
					if(SI_GetNumDevices(out NumDevices) == SI_SUCCESS)
					{
						for(uint i = 0; i < NumDevices && i < MAXDEVICES; i++)
						{
							StringBuilder Product = new StringBuilder(256);
							S_Device Device = new S_Device();
							if(SI_GetProductString(i, Product, SI_RETURN_DESCRIPTION) == SI_SUCCESS)
								Device.ProductString = Product.ToString();
							else
								Device.ProductString = "USB device " + i;
							USB_PlugInDevices.Add(Device);
							deviceListBox.Items.Add(Device.ProductString);
						}
					}
				}
				catch(DllNotFoundException)
				{
					deviceListBox.Items.Add("USB driver (SiUSBXp.dll) not found");
					return;
				}
			}
			else if(ConnectionMODE == NormalSerialMode)
			{
				deviceListBox.Items.Add("Serial port " + SSport.PortName);
			}
			else
			{
				deviceListBox.Items.Add("Ethernet " + m_TCPIPAddress + ":" + m_TCPPort);
			}
			if(deviceListBox.Items.Count > 0)
				deviceListBox.SelectedIndex = 0;
		}

		/// <summary>
		/// Takes the port name, address and port from the controls into the shared connection.
		/// </summary>
		private void ApplyConnection()
		{
			string PortName = portNameComboBox.Text.Trim();
			if(PortName != "" && PortName != SSport.PortName)
			{
				try
				{
					if(SSport.IsOpen)
						SSport.Close();
					SSport.PortName = PortName;
				}
				catch{}
			}
			if(!SSport.IsOpen)
				SSport.BaudRate = BaudRate;
			m_TCPIPAddress = ipAddressTextBox.Text.Trim();
			int Port;
			if(Int32.TryParse(tcpPortTextBox.Text.Trim(), out Port))
				m_TCPPort = Port;
		}

		/// <summary>
		/// The chosen instrument's index, or -1 when the list holds no instrument to open.
		/// </summary>
		private int SelectedDevice()
		{
			ApplyConnection();
			if(ConnectionMODE == USBExpressMode && deviceListBox.SelectedIndex >= USB_PlugInDevices.Count)
				return -1;
			return deviceListBox.SelectedIndex;
		}

		private void liveButton_Click(object sender, System.EventArgs e)
		{
			int Ix = SelectedDevice();
			if(Ix < 0)
				return;
			if(pmLf[Ix] == null)
			{
				pmLf[Ix] = new LiveForm();
				pmLf[Ix].Tag = Ix;
				pmLf[Ix].Show();
			}
			else
			{
				pmLf[Ix].Activate();
			}
		}

		private void recordButton_Click(object sender, System.EventArgs e)
		{
			int Ix = SelectedDevice();
			if(Ix < 0)
				return;
			if(pmRecordF[Ix] == null)
			{
				pmRecordF[Ix] = new RecordForm();
				pmRecordF[Ix].Tag = Ix;
				pmRecordF[Ix].Show();
			}
			else
			{
				pmRecordF[Ix].Activate();
			}
		}

		// ======================================= Settings ==============================
		/// <summary>
		/// One value a line: connection mode, serial port name, IP address, TCP port, baud rate,
		/// record path, append flag.
		/// </summary>
		public static void WriteSetups()
		{
			try
			{
				using(StreamWriter Setup = new StreamWriter(SetupFileName))
				{
					Setup.WriteLine(ConnectionMODE);
					Setup.WriteLine(SSport.PortName);
					Setup.WriteLine(m_TCPIPAddress);
					Setup.WriteLine(m_TCPPort);
					Setup.WriteLine(BaudRate);
					Setup.WriteLine(m_RecordPath);
					Setup.WriteLine(m_AppendFile);
				}
			}
			catch{}
		}

		/// <summary>
		/// Reads what WriteSetups wrote; a missing file or line keeps the defaults.
		/// </summary>
		private static void ReadSetups()
		{
			if(!File.Exists(SetupFileName))
				return;
			try
			{
				using(StreamReader Setup = new StreamReader(SetupFileName))
				{
					ConnectionMODE = Int32.Parse(Setup.ReadLine());
					SSport.PortName = Setup.ReadLine();
					m_TCPIPAddress = Setup.ReadLine();
					m_TCPPort = Int32.Parse(Setup.ReadLine());
					BaudRate = Int32.Parse(Setup.ReadLine());
					m_RecordPath = Setup.ReadLine();
					m_AppendFile = Boolean.Parse(Setup.ReadLine());
				}
			}
			catch{}
		}

		// ======================================= Serial line ==============================
		/// <summary>
		/// Writes Cmd to the serial port and gathers the reply into EventString. It waits while
		/// characters keep coming, and ends once EventString holds at least MinLen characters and a
		/// pass brings nothing new, or after 25 quiet passes of 10 ms. True if MinLen was reached.
		/// The port is read here, as Mono never raises DataReceived.
		/// </summary>
		public static bool SendCommand(string Cmd, int MinLen)
		{
			int Tm = 25;
			EventString = "";
			try
			{
				SSport.Write(Cmd);
			}
			catch
			{
				return false;
			}
			int OldLen = 0;
			while(true)
			{
				System.Threading.Thread.Sleep(10);
				ReadSerialPort();
				if(EventString.Length != OldLen)
				{
					OldLen = EventString.Length;
					Tm = 25;
				}
				else
				{
					if(EventString.Length >= MinLen)
						break;
					if(--Tm <= 0)
						break;
				}
			}
			return EventString.Length >= MinLen;
		}

		/// <summary>
		/// Waits up to 40 x 100 ms for Msg to appear in EventString, reading the port meanwhile.
		/// </summary>
		public static bool WaitRepliedMsgDone(string Msg)
		{
			for(int i = 0; i < 40 && !EventString.Contains(Msg); i++)
			{
				System.Threading.Thread.Sleep(100);
				ReadSerialPort();
			}
			return EventString.Contains(Msg);
		}

		private static void ReadSerialPort()
		{
			try
			{
				if(SSport.IsOpen && SSport.BytesToRead > 0)
					EventString += SSport.ReadExisting();
			}
			catch{}
		}

		// ======================================= Helpers ==============================
		private delegate void SetTextCallback(Control control, string text);

		/// <summary>
		/// Sets the control's Text on the thread that owns it.
		/// </summary>
		public static void SetText(Control control, string text)
		{
			if(control.InvokeRequired)
				control.Invoke(new SetTextCallback(SetText), new object[] { control, text });
			else
				control.Text = text;
		}

		/// <summary>
		/// The reply without the status lines that carry Tag (such as "SR3").
		/// </summary>
		public static string FormatReplyStWith(string Reply, string Tag)
		{
			string St = "";
			foreach(string Line in Reply.Split('\n'))
			{
				if(Line.Contains(Tag))
					continue;
				if(St != "")
					St += "\n";
				St += Line;
			}
			return St;
		}

		public static double CelsiusToFarenheit(double Celsius)
		{
			return Celsius * 9.0 / 5.0 + 32.0;
		}

		public static double FarenheitToCelsius(double Farenheit)
		{
			return (Farenheit - 32.0) * 5.0 / 9.0;
		}

		/// <summary>
		/// AlarmType 0 is off, 1 low, 2 high. A low alarm sets at or below the setpoint and clears
		/// at or above the reset point; a high alarm sets at or above the setpoint and clears at
		/// or below the reset point. In between, the alarm keeps its state.
		/// </summary>
		public static bool IsAlarm(double Value, bool InAlarm, short AlarmType, double Setpoint, double Resetpoint)
		{
			if(AlarmType == 1)
			{
				if(InAlarm)
					return Value < Resetpoint;
				return Value <= Setpoint;
			}
			if(AlarmType == 2)
			{
				if(InAlarm)
					return Value > Resetpoint;
				return Value >= Setpoint;
			}
			return false;
		}

		/// <summary>
		/// The two bytes of a 16-bit two's-complement number, high byte first; the value is
		/// taken x 10 when Tenths is true.
		/// </summary>
		public static byte[] decToHex(double Value, bool Tenths)
		{
			if(Tenths)
				Value = Value * 10.0;
			short Number = (short)Math.Round(Value);
			return new byte[] { (byte)(Number >> 8), (byte)(Number & 0xFF) };
		}
	}
}
