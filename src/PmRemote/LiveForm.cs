/*
 * Polls one connected measuring device about once a second and shows its latest reading in large
 * digits. It shows either a single value with two alarm lamps or two channels (temperature and
 * humidity) whose alarms are worked out here. On Load it opens the link for
 * MainForm.ConnectionMODE (USB, serial port or TCP), reads the serial number and instrument name,
 * and picks the layout. Reply text reaches the hidden EventBox1, whose TextChanged handler appends
 * it to Ib, while SendCommand and the wait helpers poll Ib and pump messages. InDisplay marks a
 * running tick, so the reset buttons and closing wait for it before sending their own commands.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Ports;
using System.Net.Sockets;
using System.Threading;

namespace PmRemote
{
	/// <summary>
	/// Summary description for LiveForm.
	/// </summary>
	public class LiveForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Set once the window is closing. After that a tick skips polling and leaves the timer
		/// off.
		/// </summary>
		private bool ClosingForm;
		/// <summary>
		/// Reply text collected since the last command was sent. It is cleared before each command,
		/// grows through EventBox1_TextChanged with carriage returns removed, and is read by every
		/// parser in this form.
		/// </summary>
		string Ib = "";
		/// <summary>
		/// Static, so every LiveForm shares this one-byte send buffer through xc_putc.
		/// </summary>
		private static byte[] OUTBuffer = new byte[1];
		
		/// <summary>
		/// True from the start of DisplayTimer_Tick until it returns. The button handlers and
		/// FormClosing loop on it before they touch the device.
		/// </summary>
		private bool InDisplay;
		public	int		DemoCounter;

		/// <summary>
		/// Handle from MainForm.SI_Open; zero means no USB handle is held.
		/// </summary>
		private uint m_USBHandle;
		public System.Drawing.Text.PrivateFontCollection m_pfc;
		/// <summary>
		/// The unmanaged copy of the embedded font, which m_pfc uses until it is disposed.
		/// </summary>
		private IntPtr m_pFontMemory = IntPtr.Zero;
		/// <summary>
		/// Alarm flags taken from the ",A"/",I" pair at the end of each single-channel reply; they
		/// colour AlarmPanel1 and AlarmPanel2.
		/// </summary>
		private bool ST1Active;
		private bool ST2Active;
		string RealTimeCmd = "@D0 1\r\n";
		/// <summary>
		/// Last text put in ValueLabel. The reset buttons redraw it when a tick is cut short.
		/// </summary>
		public string DisplayValue="";
		/// <summary>
		/// Serial number text. It also names the .ini file that holds units, title and colours.
		/// </summary>
		public string SerialNumberLabel="";
		private bool m_InDegC = true; // indicates if to show data Deg C or F
		public string DisplayValue2="";


		/// <summary>
		/// Alarm settings for the two-channel probe display. MainForm.IsAlarm checks them each
		/// tick, and they are edited through setupbtn_Click.
		/// </summary>
		public PmData.S_ALARM m_Chan1AlarmSetup;
		public PmData.S_ALARM m_Chan2AlarmSetup;
		/// <summary>
		/// Last alarm result per channel, passed back to IsAlarm on the next tick together with
		/// setpoint and resetpoint.
		/// </summary>
		public bool m_Chan1InAlarm;
		public bool m_Chan2InAlarm;

	
		
		private System.Windows.Forms.Label ValueLabel;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel3;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.Button LiveButton;
		private System.Windows.Forms.Button ClearButton;
		private System.Windows.Forms.Button MinButton;
		private System.Windows.Forms.Button MaxButton;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.ContextMenuStrip LiveMenu;
		private System.Windows.Forms.ToolStripMenuItem configurationToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem backgroundColorToolStripMenuItem;
		private System.Windows.Forms.ToolStripMenuItem displayColorToolStripMenuItem;
		private System.Windows.Forms.ColorDialog colorDialog1;
		public System.Windows.Forms.Label EngUnits;
		private System.Windows.Forms.Timer DisplayTimer;
		private System.Windows.Forms.TextBox EventBox1;
		private System.Windows.Forms.Label LiveLabel;
		private System.Windows.Forms.ToolStripMenuItem saveColorsToolStripMenuItem;
		private System.Windows.Forms.Panel ActivityLed;
		public System.Windows.Forms.Panel AlarmPanel1;
		public System.Windows.Forms.Label label1;
		public System.Windows.Forms.Panel AlarmPanel2;
		public System.Windows.Forms.Label label2;
		public System.Windows.Forms.Panel twochandisplaypanel;
		public System.Windows.Forms.Label ch1valuelabel;
		public System.Windows.Forms.Label ch2valuelabel;
		private System.Windows.Forms.Label humiditylabel;
		private System.Windows.Forms.Label temperaturelabel;
		public System.Windows.Forms.Button setupbtn;
		public System.Windows.Forms.Label chan1unitlabel;
		public System.Windows.Forms.Panel chan1Almpanel;
		public System.Windows.Forms.Panel chan2Almpanel;
		private System.Windows.Forms.Button resetbtn;
		private System.Windows.Forms.Button totalizeResetBtn;

		/// <summary>
		/// The alarm setups start with ALARM_NONE and zero set and reset points, so no probe alarm
		/// shows until the setup dialog changes them.
		/// </summary>
		public LiveForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Created empty here, because Load adds the embedded font to it and Dispose always
			// disposes it.
			m_pfc = new System.Drawing.Text.PrivateFontCollection();

			m_InDegC = true;
			m_Chan1AlarmSetup = new PmData.S_ALARM();
			m_Chan1AlarmSetup.alarmType = PmData.ALARM_NONE;
			m_Chan1AlarmSetup.setpoint =0.0;
			m_Chan1AlarmSetup.resetpoint =0.0;

			m_Chan2AlarmSetup = new PmData.S_ALARM();
			m_Chan2AlarmSetup.alarmType = PmData.ALARM_NONE;
			m_Chan2AlarmSetup.setpoint=0.0;
			m_Chan2AlarmSetup.resetpoint=0.0;
			

		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Container-owned components, such as the context menu and the timer, go first.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
			if( disposing )
			{
				// The font collection is done with the font's memory only once it is disposed.
				m_pfc.Dispose();
				// FreeCoTaskMem with IntPtr.Zero does nothing, so this is harmless when the font
				// never loaded. Zeroing the field means a later Dispose call frees nothing twice.
				System.Runtime.InteropServices.Marshal.FreeCoTaskMem(m_pFontMemory);
				m_pFontMemory = IntPtr.Zero;
			}
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LiveForm));
			this.ValueLabel = new System.Windows.Forms.Label();
			this.LiveMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.configurationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.backgroundColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.displayColorToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.saveColorsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel3 = new System.Windows.Forms.Panel();
			this.totalizeResetBtn = new System.Windows.Forms.Button();
			this.resetbtn = new System.Windows.Forms.Button();
			this.ActivityLed = new System.Windows.Forms.Panel();
			this.LiveLabel = new System.Windows.Forms.Label();
			this.AlarmPanel2 = new System.Windows.Forms.Panel();
			this.label2 = new System.Windows.Forms.Label();
			this.AlarmPanel1 = new System.Windows.Forms.Panel();
			this.label1 = new System.Windows.Forms.Label();
			this.EngUnits = new System.Windows.Forms.Label();
			this.panel2 = new System.Windows.Forms.Panel();
			this.ClearButton = new System.Windows.Forms.Button();
			this.MinButton = new System.Windows.Forms.Button();
			this.MaxButton = new System.Windows.Forms.Button();
			this.LiveButton = new System.Windows.Forms.Button();
			this.EventBox1 = new System.Windows.Forms.TextBox();
			this.twochandisplaypanel = new System.Windows.Forms.Panel();
			this.chan2Almpanel = new System.Windows.Forms.Panel();
			this.chan1Almpanel = new System.Windows.Forms.Panel();
			this.chan1unitlabel = new System.Windows.Forms.Label();
			this.setupbtn = new System.Windows.Forms.Button();
			this.humiditylabel = new System.Windows.Forms.Label();
			this.temperaturelabel = new System.Windows.Forms.Label();
			this.ch2valuelabel = new System.Windows.Forms.Label();
			this.ch1valuelabel = new System.Windows.Forms.Label();
			this.colorDialog1 = new System.Windows.Forms.ColorDialog();
			this.DisplayTimer = new System.Windows.Forms.Timer(this.components);
			this.LiveMenu.SuspendLayout();
			this.panel1.SuspendLayout();
			this.panel3.SuspendLayout();
			this.panel2.SuspendLayout();
			this.twochandisplaypanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// ValueLabel
			// 
			this.ValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ValueLabel.BackColor = System.Drawing.Color.Black;
			this.ValueLabel.ContextMenuStrip = this.LiveMenu;
			this.ValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 72F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ValueLabel.ForeColor = System.Drawing.Color.Red;
			this.ValueLabel.Location = new System.Drawing.Point(70, 9);
			this.ValueLabel.Name = "ValueLabel";
			this.ValueLabel.Size = new System.Drawing.Size(352, 108);
			this.ValueLabel.TabIndex = 0;
			this.ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// LiveMenu
			// 
			this.LiveMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.configurationToolStripMenuItem,
				this.backgroundColorToolStripMenuItem,
				this.displayColorToolStripMenuItem,
				this.saveColorsToolStripMenuItem});
			this.LiveMenu.Name = "LiveMenu";
			this.LiveMenu.Size = new System.Drawing.Size(171, 92);
			// 
			// configurationToolStripMenuItem
			// 
			this.configurationToolStripMenuItem.Name = "configurationToolStripMenuItem";
			this.configurationToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
			this.configurationToolStripMenuItem.Text = "Configuration";
			this.configurationToolStripMenuItem.Click += new System.EventHandler(this.configurationToolStripMenuItem_Click);
			// 
			// backgroundColorToolStripMenuItem
			// 
			this.backgroundColorToolStripMenuItem.Name = "backgroundColorToolStripMenuItem";
			this.backgroundColorToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
			this.backgroundColorToolStripMenuItem.Text = "Background Color";
			this.backgroundColorToolStripMenuItem.Click += new System.EventHandler(this.backgroundColorToolStripMenuItem_Click);
			// 
			// displayColorToolStripMenuItem
			// 
			this.displayColorToolStripMenuItem.Name = "displayColorToolStripMenuItem";
			this.displayColorToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
			this.displayColorToolStripMenuItem.Text = "Display Color";
			this.displayColorToolStripMenuItem.Click += new System.EventHandler(this.displayColorToolStripMenuItem_Click);
			// 
			// saveColorsToolStripMenuItem
			// 
			this.saveColorsToolStripMenuItem.Name = "saveColorsToolStripMenuItem";
			this.saveColorsToolStripMenuItem.Size = new System.Drawing.Size(170, 22);
			this.saveColorsToolStripMenuItem.Text = "Save Colors";
			this.saveColorsToolStripMenuItem.Click += new System.EventHandler(this.saveColorsToolStripMenuItem_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.BackColor = System.Drawing.Color.RoyalBlue;
			this.panel1.Controls.Add(this.panel3);
			this.panel1.Controls.Add(this.panel2);
			this.panel1.Controls.Add(this.ValueLabel);
			this.panel1.Controls.Add(this.EventBox1);
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(431, 161);
			this.panel1.TabIndex = 2;
			// 
			// panel3
			// 
			this.panel3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel3.BackColor = System.Drawing.Color.Silver;
			this.panel3.Controls.Add(this.totalizeResetBtn);
			this.panel3.Controls.Add(this.resetbtn);
			this.panel3.Controls.Add(this.ActivityLed);
			this.panel3.Controls.Add(this.LiveLabel);
			this.panel3.Controls.Add(this.AlarmPanel2);
			this.panel3.Controls.Add(this.label2);
			this.panel3.Controls.Add(this.AlarmPanel1);
			this.panel3.Controls.Add(this.label1);
			this.panel3.Controls.Add(this.EngUnits);
			this.panel3.Location = new System.Drawing.Point(3, 108);
			this.panel3.Name = "panel3";
			this.panel3.Size = new System.Drawing.Size(420, 48);
			this.panel3.TabIndex = 2;
			// 
			// totalizeResetBtn
			// 
			this.totalizeResetBtn.BackColor = System.Drawing.Color.Silver;
			this.totalizeResetBtn.Location = new System.Drawing.Point(0, 24);
			this.totalizeResetBtn.Name = "totalizeResetBtn";
			this.totalizeResetBtn.Size = new System.Drawing.Size(72, 23);
			this.totalizeResetBtn.TabIndex = 8;
			this.totalizeResetBtn.Text = "Total Reset";
			this.totalizeResetBtn.UseVisualStyleBackColor = false;
			this.totalizeResetBtn.Click += new System.EventHandler(this.totalizeResetBtn_Click);
			// 
			// resetbtn
			// 
			this.resetbtn.BackColor = System.Drawing.Color.Silver;
			this.resetbtn.Location = new System.Drawing.Point(0, 2);
			this.resetbtn.Name = "resetbtn";
			this.resetbtn.Size = new System.Drawing.Size(72, 23);
			this.resetbtn.TabIndex = 7;
			this.resetbtn.Text = "Alarm Reset";
			this.resetbtn.UseVisualStyleBackColor = false;
			this.resetbtn.Click += new System.EventHandler(this.resetbtn_Click);
			// 
			// ActivityLed
			// 
			this.ActivityLed.BackColor = System.Drawing.Color.SpringGreen;
			this.ActivityLed.Location = new System.Drawing.Point(224, 10);
			this.ActivityLed.Name = "ActivityLed";
			this.ActivityLed.Size = new System.Drawing.Size(14, 14);
			this.ActivityLed.TabIndex = 6;
			// 
			// LiveLabel
			// 
			this.LiveLabel.AutoSize = true;
			this.LiveLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.LiveLabel.Location = new System.Drawing.Point(239, 3);
			this.LiveLabel.Name = "LiveLabel";
			this.LiveLabel.Size = new System.Drawing.Size(44, 24);
			this.LiveLabel.TabIndex = 5;
			this.LiveLabel.Text = "Live";
			// 
			// AlarmPanel2
			// 
			this.AlarmPanel2.BackColor = System.Drawing.Color.SpringGreen;
			this.AlarmPanel2.Location = new System.Drawing.Point(194, 10);
			this.AlarmPanel2.Name = "AlarmPanel2";
			this.AlarmPanel2.Size = new System.Drawing.Size(14, 14);
			this.AlarmPanel2.TabIndex = 4;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label2.Location = new System.Drawing.Point(177, 8);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(17, 18);
			this.label2.TabIndex = 3;
			this.label2.Text = "2";
			// 
			// AlarmPanel1
			// 
			this.AlarmPanel1.BackColor = System.Drawing.Color.SpringGreen;
			this.AlarmPanel1.Location = new System.Drawing.Point(159, 10);
			this.AlarmPanel1.Name = "AlarmPanel1";
			this.AlarmPanel1.Size = new System.Drawing.Size(14, 14);
			this.AlarmPanel1.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(79, 8);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(79, 18);
			this.label1.TabIndex = 1;
			this.label1.Text = "Alarms: 1";
			// 
			// EngUnits
			// 
			this.EngUnits.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.EngUnits.Font = new System.Drawing.Font("MS Reference Sans Serif", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.EngUnits.Location = new System.Drawing.Point(319, 3);
			this.EngUnits.Name = "EngUnits";
			this.EngUnits.Size = new System.Drawing.Size(96, 24);
			this.EngUnits.TabIndex = 0;
			this.EngUnits.Text = "RPM";
			this.EngUnits.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.Gray;
			this.panel2.Controls.Add(this.ClearButton);
			this.panel2.Controls.Add(this.MinButton);
			this.panel2.Controls.Add(this.MaxButton);
			this.panel2.Controls.Add(this.LiveButton);
			this.panel2.Location = new System.Drawing.Point(4, 4);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(60, 102);
			this.panel2.TabIndex = 1;
			// 
			// ClearButton
			// 
			this.ClearButton.BackColor = System.Drawing.Color.Silver;
			this.ClearButton.Location = new System.Drawing.Point(6, 78);
			this.ClearButton.Name = "ClearButton";
			this.ClearButton.Size = new System.Drawing.Size(50, 23);
			this.ClearButton.TabIndex = 3;
			this.ClearButton.Text = "Clear";
			this.ClearButton.UseVisualStyleBackColor = false;
			this.ClearButton.Click += new System.EventHandler(this.ClearButton_Click);
			// 
			// MinButton
			// 
			this.MinButton.BackColor = System.Drawing.Color.Silver;
			this.MinButton.ForeColor = System.Drawing.Color.Black;
			this.MinButton.Location = new System.Drawing.Point(6, 54);
			this.MinButton.Name = "MinButton";
			this.MinButton.Size = new System.Drawing.Size(50, 23);
			this.MinButton.TabIndex = 2;
			this.MinButton.Text = "Min.";
			this.MinButton.UseVisualStyleBackColor = false;
			this.MinButton.Click += new System.EventHandler(this.MinButton_Click);
			// 
			// MaxButton
			// 
			this.MaxButton.BackColor = System.Drawing.Color.Silver;
			this.MaxButton.ForeColor = System.Drawing.Color.Black;
			this.MaxButton.Location = new System.Drawing.Point(6, 30);
			this.MaxButton.Name = "MaxButton";
			this.MaxButton.Size = new System.Drawing.Size(50, 23);
			this.MaxButton.TabIndex = 1;
			this.MaxButton.Text = "Max.";
			this.MaxButton.UseVisualStyleBackColor = false;
			this.MaxButton.Click += new System.EventHandler(this.MaxButton_Click);
			// 
			// LiveButton
			// 
			this.LiveButton.BackColor = System.Drawing.Color.Silver;
			this.LiveButton.Location = new System.Drawing.Point(6, 6);
			this.LiveButton.Name = "LiveButton";
			this.LiveButton.Size = new System.Drawing.Size(50, 23);
			this.LiveButton.TabIndex = 0;
			this.LiveButton.Text = "Live";
			this.LiveButton.UseVisualStyleBackColor = false;
			this.LiveButton.Click += new System.EventHandler(this.LiveButton_Click);
			// 
			// EventBox1
			// 
			this.EventBox1.Location = new System.Drawing.Point(-8, 144);
			this.EventBox1.Name = "EventBox1";
			this.EventBox1.Size = new System.Drawing.Size(100, 20);
			this.EventBox1.TabIndex = 3;
			this.EventBox1.Visible = false;
			this.EventBox1.TextChanged += new System.EventHandler(this.EventBox1_TextChanged);
			// 
			// twochandisplaypanel
			// 
			this.twochandisplaypanel.BackColor = System.Drawing.Color.RoyalBlue;
			this.twochandisplaypanel.Controls.Add(this.chan2Almpanel);
			this.twochandisplaypanel.Controls.Add(this.chan1Almpanel);
			this.twochandisplaypanel.Controls.Add(this.chan1unitlabel);
			this.twochandisplaypanel.Controls.Add(this.setupbtn);
			this.twochandisplaypanel.Controls.Add(this.humiditylabel);
			this.twochandisplaypanel.Controls.Add(this.temperaturelabel);
			this.twochandisplaypanel.Controls.Add(this.ch2valuelabel);
			this.twochandisplaypanel.Controls.Add(this.ch1valuelabel);
			this.twochandisplaypanel.Location = new System.Drawing.Point(0, 0);
			this.twochandisplaypanel.Name = "twochandisplaypanel";
			this.twochandisplaypanel.Size = new System.Drawing.Size(431, 145);
			this.twochandisplaypanel.TabIndex = 3;
			// 
			// chan2Almpanel
			// 
			this.chan2Almpanel.BackColor = System.Drawing.Color.Green;
			this.chan2Almpanel.Location = new System.Drawing.Point(403, 7);
			this.chan2Almpanel.Name = "chan2Almpanel";
			this.chan2Almpanel.Size = new System.Drawing.Size(14, 14);
			this.chan2Almpanel.TabIndex = 9;
			// 
			// chan1Almpanel
			// 
			this.chan1Almpanel.BackColor = System.Drawing.Color.Green;
			this.chan1Almpanel.Location = new System.Drawing.Point(183, 7);
			this.chan1Almpanel.Name = "chan1Almpanel";
			this.chan1Almpanel.Size = new System.Drawing.Size(14, 14);
			this.chan1Almpanel.TabIndex = 8;
			// 
			// chan1unitlabel
			// 
			this.chan1unitlabel.AutoSize = true;
			this.chan1unitlabel.Location = new System.Drawing.Point(82, 8);
			this.chan1unitlabel.Name = "chan1unitlabel";
			this.chan1unitlabel.Size = new System.Drawing.Size(18, 13);
			this.chan1unitlabel.TabIndex = 7;
			this.chan1unitlabel.Text = "°C";
			// 
			// setupbtn
			// 
			this.setupbtn.Location = new System.Drawing.Point(334, 119);
			this.setupbtn.Name = "setupbtn";
			this.setupbtn.Size = new System.Drawing.Size(75, 23);
			this.setupbtn.TabIndex = 6;
			this.setupbtn.Text = "Setup";
			this.setupbtn.UseVisualStyleBackColor = true;
			this.setupbtn.Click += new System.EventHandler(this.setupbtn_Click);
			// 
			// humiditylabel
			// 
			this.humiditylabel.AutoSize = true;
			this.humiditylabel.Location = new System.Drawing.Point(220, 8);
			this.humiditylabel.Name = "humiditylabel";
			this.humiditylabel.Size = new System.Drawing.Size(77, 13);
			this.humiditylabel.TabIndex = 5;
			this.humiditylabel.Text = "Humidity: %RH";
			// 
			// temperaturelabel
			// 
			this.temperaturelabel.AutoSize = true;
			this.temperaturelabel.Location = new System.Drawing.Point(12, 8);
			this.temperaturelabel.Name = "temperaturelabel";
			this.temperaturelabel.Size = new System.Drawing.Size(70, 13);
			this.temperaturelabel.TabIndex = 4;
			this.temperaturelabel.Text = "Temperature:";
			// 
			// ch2valuelabel
			// 
			this.ch2valuelabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ch2valuelabel.BackColor = System.Drawing.Color.Black;
			this.ch2valuelabel.ContextMenuStrip = this.LiveMenu;
			this.ch2valuelabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ch2valuelabel.ForeColor = System.Drawing.Color.Red;
			this.ch2valuelabel.Location = new System.Drawing.Point(217, 22);
			this.ch2valuelabel.Name = "ch2valuelabel";
			this.ch2valuelabel.Size = new System.Drawing.Size(200, 96);
			this.ch2valuelabel.TabIndex = 2;
			this.ch2valuelabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// ch1valuelabel
			// 
			this.ch1valuelabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.ch1valuelabel.BackColor = System.Drawing.Color.Black;
			this.ch1valuelabel.ContextMenuStrip = this.LiveMenu;
			this.ch1valuelabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 50F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.ch1valuelabel.ForeColor = System.Drawing.Color.Red;
			this.ch1valuelabel.Location = new System.Drawing.Point(2, 22);
			this.ch1valuelabel.Name = "ch1valuelabel";
			this.ch1valuelabel.Size = new System.Drawing.Size(200, 96);
			this.ch1valuelabel.TabIndex = 1;
			this.ch1valuelabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// colorDialog1
			// 
			this.colorDialog1.AllowFullOpen = false;
			// 
			// DisplayTimer
			// 
			this.DisplayTimer.Interval = 1000;
			this.DisplayTimer.Tick += new System.EventHandler(this.DisplayTimer_Tick);
			// 
			// LiveForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
			this.ClientSize = new System.Drawing.Size(429, 161);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.twochandisplaypanel);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Name = "LiveForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Blower Speed";
			this.Load += new System.EventHandler(this.LiveForm_Load);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Live_FormClosed);
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LiveForm_FormClosing);
			this.Resize += new System.EventHandler(this.LiveForm_Resize);
			this.LiveMenu.ResumeLayout(false);
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.panel3.ResumeLayout(false);
			this.panel3.PerformLayout();
			this.panel2.ResumeLayout(false);
			this.twochandisplaypanel.ResumeLayout(false);
			this.twochandisplaypanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		// ======================================= Button Clicks ==============================
		private void LiveButton_Click(object sender, EventArgs e)
		{
			// Clearing the label keeps the previous mode's value from lingering until the next
			// tick fills it.
			RealTimeCmd = "@D0 1\r\n";
			ValueLabel.Text = "";
			LiveLabel.Text = "Live";
		}

		private void MaxButton_Click(object sender, EventArgs e)
		{
			// Max mode polls with "@MX" instead of the live command.
			RealTimeCmd = "@MX\r\n";
			ValueLabel.Text = "";
			LiveLabel.Text = "Max";
				             
		}

		private void MinButton_Click(object sender, EventArgs e)
		{
			// Min mode polls with "@MN".
			RealTimeCmd = "@MN\r\n";
			ValueLabel.Text = "";
			LiveLabel.Text = "Min";
		}

		/// <summary>
		/// Runs on the UI thread and can be reached through the message pumping inside a tick's
		/// SendCommand. That tick cannot finish while this loop sleeps, so after 25 × 100 ms = 2.5
		/// s the loop clears InDisplay itself and redraws the last value.
		/// </summary>
		private void ClearButton_Click(object sender, EventArgs e)
		{
			int Tm = 25;

			
			// Disabled so a second click cannot start another reset while this one is waiting or
			// sending.
			ClearButton.Enabled = false;
			while(true)
			{
				if(InDisplay == false) break;
				Tm -= 1;
				System.Threading.Thread.Sleep(100);
				if(Tm == 0)
				{
					InDisplay = false;
					// resize the font
					if(DisplayValue.Length>6)  // five spaces for a 5 number display
					{
						
						// Shrinks the font by 0.5 pt at a time until the stored value fits.
						// Shorter values return to the 71.9999 pt size that SetCustomFont uses.
						while (ValueLabel.Width < TextRenderer.MeasureText(DisplayValue, ValueLabel.Font).Width)
						{
							ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, (ValueLabel.Font.Size - 0.5f), ValueLabel.Font.Style);
						}
					}
					else
					{
						if(ValueLabel.Font.Size!=71.9999f)
						   ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 71.9999f, ValueLabel.Font.Style);
					}
				    //		"Display.Value" is updated at DisplayTimer_Tick routine near the end
					ValueLabel.Text = DisplayValue;
				}
			}
			// The timer stays off while the reset commands go out, so no poll lands between them.
			DisplayTimer.Enabled = false;
			// send the commands to reset the alarms
			if(MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE==MainForm.EthernetMode)
			{
				// turn off alarms 
				SendCommand( "@RE 32\r\n", 6);
				// On USB and Ethernet no "OK" is checked. The 100 ms pause only separates the two
				// commands.
				System.Threading.Thread.Sleep(100);
				// turn off alarms
				SendCommand( "@RE 64\r\n", 8); 
				System.Threading.Thread.Sleep(100);
			}
			else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
			{
				
				// turn off alarms
				MainForm.SendCommand("@RE 32\r\n", 6);
				// On the serial port the next command waits until the reply holds "OK".
				MainForm.WaitRepliedMsgDone("OK");

				// turn off alarms
				MainForm.SendCommand("@RE 64\r\n", 8); // "@Res. 64 turns off the alarms
				MainForm.WaitRepliedMsgDone("OK");
			}
			// Both are turned back on on every path, whether or not the device answered.
			ClearButton.Enabled = true;
			DisplayTimer.Enabled = true;
		}
		//======================================================================
		private void resetbtn_Click(object sender, EventArgs e)
		{
			// Uses the same wait-for-tick pattern as ClearButton_Click, then sends the single "@RE
			// 15" alarm reset.
			int Tm = 25;


			resetbtn.Enabled = false;
			while(true)
			{
				if(InDisplay == false) break;
				Tm -= 1;
				System.Threading.Thread.Sleep(100);
				if(Tm == 0)
				{
					InDisplay = false;
					// resize the font
					if(DisplayValue.Length>6)  // five spaces for a 5 number display
					{
						
						while (ValueLabel.Width < TextRenderer.MeasureText(DisplayValue, ValueLabel.Font).Width)
						{
							ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, (ValueLabel.Font.Size - 0.5f), ValueLabel.Font.Style);
						}
					}
					else
					{
						if(ValueLabel.Font.Size!=71.9999f)
							ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 71.9999f, ValueLabel.Font.Style);
					}
					//		"Display.Value" is updated at DisplayTimer_Tick routine near the end
					ValueLabel.Text = DisplayValue;
				}
			}
			DisplayTimer.Enabled = false;
			// send the commands to reset the alarms
			if(MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE==MainForm.EthernetMode)
			{
				// The reply must reach 6 characters for SendCommand to report success, but the
				// result is not checked here.
				SendCommand("@RE 15\r\n", 6);
				System.Threading.Thread.Sleep(100);
			}
			else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
			{
				MainForm.SendCommand("@RE 15\r\n", 6);
				MainForm.WaitRepliedMsgDone("OK");
			}
			resetbtn.Enabled = true;
			DisplayTimer.Enabled = true;
		}
		//**************************************************
	
		private void totalizeResetBtn_Click(object sender, EventArgs e)
		{
			// Uses the same wait-for-tick pattern as ClearButton_Click, then sends "@RE 16" to
			// reset the total.
			int Tm = 25;


			totalizeResetBtn.Enabled = false;
			while(true)
			{
				if(InDisplay == false) break;
				Tm -= 1;
				System.Threading.Thread.Sleep(100);
				if(Tm == 0)
				{
					InDisplay = false;
					// resize the font
					if(DisplayValue.Length>6)  // five spaces for a 5 number display
					{
						
						while (ValueLabel.Width < TextRenderer.MeasureText(DisplayValue, ValueLabel.Font).Width)
						{
							ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, (ValueLabel.Font.Size - 0.5f), ValueLabel.Font.Style);
						}
					}
					else
					{
						if(ValueLabel.Font.Size!=71.9999f)
							ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 71.9999f, ValueLabel.Font.Style);
					}
					//		"Display.Value" is updated at DisplayTimer_Tick routine near the end
					ValueLabel.Text = DisplayValue;
				}
			}
			DisplayTimer.Enabled = false;
			// send the command to reset the total
			if(MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE==MainForm.EthernetMode)
			{
				SendCommand("@RE 16\r\n", 6); //RE resets the total
				System.Threading.Thread.Sleep(100);
			}
			else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
			{
				MainForm.SendCommand("@RE 16\r\n", 6); // "@RE resets the total
				MainForm.WaitRepliedMsgDone("OK");
			}
			totalizeResetBtn.Enabled = true;
			DisplayTimer.Enabled = true;
		}
		//**************************************************




		private void configurationToolStripMenuItem_Click(object sender, EventArgs e)
		{
			// Tag holds this window's slot number. The configuration window opens only when that
			// slot in MainForm.pmCf is empty; the device link is released first so the new window
			// can use it.
			int Ix = Int32.Parse(this.Tag.ToString());
			if (MainForm.pmCf[Ix] == null)
			{
				if(MainForm.ConnectionMODE == MainForm.USBExpressMode)
				{

					// The receiver stops before the USB handle is closed.
					RemoteReceiveData.DataReceive_Stop();
					MainForm.SI_Close(m_USBHandle);
				}
				else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
				{
					// The serial handler is removed before the shared port closes; errors on
					// closing are ignored.
					MainForm.SSport.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
					try{
						if(MainForm.SSport.IsOpen)
						{
							MainForm.SSport.Close();
						}
					}
					catch{}
				}
				// A 300 ms pause after releasing the port, before the configuration window is
				// made.
				System.Threading.Thread.Sleep(300);
				m_USBHandle = 0;
				MainForm.pmCf[Ix] = new ConfigForm();
				MainForm.pmCf[Ix].Tag = Ix;
				MainForm.pmCf[Ix].EngUnits.Text = EngUnits.Text;
				MainForm.pmCf[Ix].WindowHeaderBox.Text = this.Text;

				// Closing runs LiveForm_FormClosing, which empties this window's MainForm.pmLf
				// slot, before the new window is shown.
				this.Close();
				MainForm.pmCf[Ix].Show();

		
			}
		}

		private void backgroundColorToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// The dialog starts on the current colour. A change is kept only on OK and is saved
			// only through Save Colors.
			colorDialog1.Color = ValueLabel.BackColor;
			if(colorDialog1.ShowDialog() == DialogResult.OK)
			{
				ValueLabel.BackColor = colorDialog1.Color;
			}
		}

		private void displayColorToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			colorDialog1.Color = ValueLabel.ForeColor;
			if(colorDialog1.ShowDialog() == DialogResult.OK)
			{
				ValueLabel.ForeColor = colorDialog1.Color;
			}
		}
		private void Live_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			
			// The timer stops and ClosingForm is set before Dispose, so no tick starts on a
			// disposed form.
			DisplayTimer.Enabled = false;
			ClosingForm = true;

			Dispose();
			
		}

		private void LiveForm_Load(object sender, System.EventArgs e)
		{
			int k;
			int j;
			int Ix;

			// Load the LCD font.
			try
			{
				// A null stream means the font resource is absent. The designer fonts then stay in
				// place.
				Stream FontStream = this.GetType().Assembly.GetManifestResourceStream("PmRemote.LCD2B___.TTF");
				if (FontStream != null)
				{
					int Tsize = (int)FontStream.Length;
					// AddMemoryFont takes an unmanaged pointer, so the bytes are copied into
					// CoTaskMem. The block is kept in m_pFontMemory and freed only in Dispose.
					IntPtr pFontStream = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(Tsize);

					byte[] FontInBytes = new byte[Tsize];
					FontStream.Read(FontInBytes, 0, Tsize);
					// move to unmanaged memory
					System.Runtime.InteropServices.Marshal.Copy(FontInBytes, 0, pFontStream, Tsize);
					// pass font to private font collection
					m_pfc.AddMemoryFont(pFontStream, Tsize);
					// the unmanaged memory is freed when the form is disposed
					m_pFontMemory = pFontStream;
					// set up the "Custom" font 
					SetCustomFont();
				}
			}
			catch{}
			// open the device connection . assign the porper connection type
			bool ConnectionOK = false;
			int Status = 0;
			string St;
			bool RetVal;
			String ch;
			
			// Tag must be integer text. It indexes MainForm.USB_PlugInDevices, pmLf and pmCf.
			k = Int32.Parse(this.Tag.ToString());
			
			if(MainForm.ConnectionMODE == MainForm.USBExpressMode)
			{
				MainForm.S_Device USBDevice= new MainForm.S_Device();

				// Status 0 means the device opened. Status 255 ends Load with a message.
				Status = MainForm.SI_Open(k, out m_USBHandle);
				if(Status == 0)
				{
					


					// The entry is written back with RemoveAt and Insert at the same index, so the
					// list holds the device with its new handle.
					USBDevice = (MainForm.S_Device) MainForm.USB_PlugInDevices[k];
					USBDevice.Handle = m_USBHandle;
					MainForm.USB_PlugInDevices.RemoveAt(k);
					MainForm.USB_PlugInDevices.Insert(k, USBDevice);
					// COM Port open


					Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
					MainForm.SI_FlushBuffers(m_USBHandle, 1, 1);

					// The receiver is started before any command, because SendCommand relies on
					// replies arriving through EventBox1.
					RemoteReceiveData.RemoteReceiveInit(k, m_USBHandle, EventBox1);
					// j runs from 0 to 5, trying 115200, 57600, 38400, 19200, 9600 and 4800 in
					// turn. For a device at 9600, the first four rates get no "OK" and j = 4 finds
					// it.
					for(j=0; j <6; j++)
					{
						switch(j)
						{
							case 0:
								MainForm.BaudRate = 115200;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
								break;
							case 1:
								MainForm.BaudRate = 57600;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
								break;
							case 2:
								MainForm.BaudRate = 38400;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
								break;
							case 3:
								MainForm.BaudRate = 19200;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
								break;
							case 4:
								MainForm.BaudRate = 9600;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
								break;
							case 5:
								MainForm.BaudRate = 4800;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
								break;
							case 6:
								MainForm.BaudRate = 2400;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
								break;
						}

						// A reply holding "OK" means the host rate matches. The device is then
						// told "@BD 1", the host moves to 115200, and "@BD" is checked again. A
						// reply without "OK" ends Load; no reply tries the next rate.
						RetVal = SendCommand( "@BD\r\n", 6);
						if(RetVal == true)
						{
							if(Ib.Contains("OK"))
							{
								SendCommand( "@BD 1\r\n", 6); //115200
								MainForm.BaudRate = 115200;
								Status = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
							
								RetVal = SendCommand( "@BD\r\n", 6);
								if(RetVal == true)
								{
									if(Ib.Contains("OK"))
									{
										ConnectionOK = true;
										break; // for loop
									}
									else
									{
										MessageBox.Show("Could not Connect to Device");
										return;
									}
								}
								
							}
						}
					}
					// No rate answered, so the handle is released and the window closes.
					if(ConnectionOK == false)
					{
						MessageBox.Show("Could not Connect to Device");
						if(m_USBHandle != 0)
						{
							RemoteReceiveData.DataReceive_Stop();
							MainForm.SI_Close(m_USBHandle);
							m_USBHandle = 0;
							this.Close();
						}
						return;								
					}
					// The reply to "@D2" is not checked.
					SendCommand( "@D2\r\n", 8);
					RetVal = SendCommand( "@SERNO\r\n", 8);
					if(RetVal == true)
					{
						// The first six characters of the formatted reply are dropped and newlines
						// stripped; what remains is taken as the serial number.
						Ib = MainForm.FormatReplyStWith(Ib, "SR3");
						ch = Ib.Substring(6).Trim();
						if(ch.Contains("\n"))
						{
							ch = ch.Replace("\n","").Trim();
						}
						SerialNumberLabel = ch;
					
					}
					DisplayTimer.Enabled = true;  // initiate 
				}
				else if(Status == 255) // device not found
				{
					MessageBox.Show("Device not found or InUse by another Process");
					return;
				}
						

			}
			else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
			{
				
				// Removing before adding keeps exactly one subscription if Load runs again on the
				// shared port.
				MainForm.SSport.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
				MainForm.SSport.DataReceived += new SerialDataReceivedEventHandler(serialPort_DataReceived);
				try
				{
					// The port opens only if closed, and open errors are swallowed. The "@BD"
					// check below then reports the failure.
					if(MainForm.SSport.IsOpen == false)
					{
						MainForm.SSport.Open();
					}
				}
				catch{}


			// try connecting to the device
				Ib = "";
				// On serial, MainForm sends the command, and EventString is copied into EventBox1
				// so the reply also reaches Ib.
				if(MainForm.SendCommand("@BD\r\n", 6) == true)
				{
					if(MainForm.WaitRepliedMsgDone("OK"))
					{
						ConnectionOK = true;
						EventBox1.Text = MainForm.EventString;
					}
				}
				if(ConnectionOK == false)
				{
					MessageBox.Show("Device not found or InUse by another Process");
					MainForm.SSport.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);   
					this.Close();							
					return;
				}
				Ib = "";
				// This wait looks for the echoed "@SERNO\r" rather than "OK".
				if(MainForm.SendCommand( "@SERNO\r\n", 8) == true)
				{
					MainForm.WaitRepliedMsgDone("@SERNO\r");
					EventBox1.Text = MainForm.EventString;
					Ib = MainForm.FormatReplyStWith(Ib, "SR3");
					ch = Ib.Substring(6).Trim();
					if(ch.Contains("\n"))
					{
						ch = ch.Replace("\n","").Trim();
					}
					SerialNumberLabel = ch;
				}
			}
			else if(MainForm.ConnectionMODE == MainForm.EthernetMode)
			{
				try
				{
					// The TcpClient lives in MainForm. It is created on first use and connects
					// only when not already connected.
					if(MainForm.m_TCPClient==null)
						MainForm.m_TCPClient = new TcpClient();

					if(!MainForm.m_TCPClient.Connected)
					{
						MainForm.m_TCPClient.Connect(MainForm.m_TCPIPAddress, MainForm.m_TCPPort);
						MainForm.m_TCPStream = MainForm.m_TCPClient.GetStream();
					}
				}
				catch
				{
					MessageBox.Show("Can not connect to device "+MainForm.m_TCPIPAddress);
					return;
				}
				if(!MainForm.m_TCPClient.Connected)
				{
					MessageBox.Show("Can not connect to device "+MainForm.m_TCPIPAddress);
					return;
				}
				// get the device serial number
				
				RemoteReceiveData.RemoteEthernetReceiveInit(EventBox1);
				// Waits up to about 4 s for "@SERNO" to show in Ib before the serial number is cut
				// from it.
				if(SendCommand( "@SERNO\r\n", 8) == true)
				{
					EthernetWaitRepliedMsgDone("@SERNO");
					Ib = MainForm.FormatReplyStWith(Ib, "SR3");
					ch = Ib.Substring(6).Trim();
					if(ch.Contains("\n"))
					{
						ch = ch.Replace("\n","").Trim();
					}
					SerialNumberLabel = ch;
				}
			}
	
			// get the instrument name and set the format for displaying the data
			bool RecSt;
			RecSt = false;
			// The "@PI" reply names the instrument and sets MainForm.DeviceType and DeviceName.
			if(MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE==MainForm.EthernetMode)
			{
				RecSt = SendCommand( "@PI\r\n",8);
				System.Threading.Thread.Sleep(20);
			}
			else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
			{
				Ib = "";
				RecSt = MainForm.SendCommand("@PI\r\n", 8);
				System.Threading.Thread.Sleep(100);
				MainForm.WaitRepliedMsgDone("OK");
				EventBox1.Text = MainForm.EventString;
			}
			
			if(RecSt == true)
			{
				St = Ib;
				try
				{
					// Takes six characters from "ACT". For "ACT-3 …" the slice is "ACT-3 ", the
					// character after '-' is '3', and the device becomes IMPELLERTYPE. A shorter
					// tail throws, is caught, and St stays the whole reply.
					if (Ib.Contains("ACT"))
					{
						St = Ib.Substring(Ib.IndexOf("ACT"), 6);
					}
				}
				catch { };

				// Replies that match none of these names leave DeviceType and DeviceName as they
				// were.
				if(St != "")
				{
					if(St.Contains("-"))
					{
						Ix = St.IndexOf('-');
						if(Ix != -1)
						{
							if(St[Ix+1] == '1')
							{
								MainForm.IsACT3 = false;
								MainForm.DeviceType = MainForm.THERMALTYPE;
								MainForm.DeviceName = MainForm.ACT1STRING;
							}
							if(St[Ix+1] == '3')
							{
								MainForm.IsACT3 = true;
								MainForm.DeviceType = MainForm.IMPELLERTYPE;
								MainForm.DeviceName = MainForm.ACT3STRING;
							}

						}
					}
					else if(Ib.Contains(MainForm.F2A1XSTRING))
					{
						MainForm.DeviceType = MainForm.FLOTYPEWITHALM1;
						MainForm.DeviceName = MainForm.F2A1XSTRING;

					}
					else if(Ib.Contains(MainForm.F2A3XSTRING))
					{
						MainForm.DeviceType = MainForm.FLOTYPEWITHALM2;
						MainForm.DeviceName = MainForm.F2A3XSTRING;
					}
					else if (Ib.Contains(MainForm.THPROBESTRING))
					{
						MainForm.DeviceType = MainForm.THPROBETYPE;
						MainForm.DeviceName = MainForm.THPROBESTRING;
					}
				}
			}
			// If the device is a TH probe then get the serial number of the probe
			if(MainForm.DeviceName == MainForm.THPROBESTRING)
			{
				
				// For the probe, the text after the first ':' replaces the serial number. With no
				// ':' IndexOf gives -1, so the whole reply is kept.
				if(MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE==MainForm.EthernetMode)
				{
					RecSt = SendCommand(MainForm.THPROBESERIALNOCMD + "\r\n", 8);
					System.Threading.Thread.Sleep(100);
				}
				else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
				{
					Ib = "";
					RecSt = MainForm.SendCommand(MainForm.THPROBESERIALNOCMD + "\r\n", 8);
					// requires 30ms turn around time before the response is received
					System.Threading.Thread.Sleep(100);
					EventBox1.Text = MainForm.EventString;
				}
				St = Ib.Substring(Ib.IndexOf(':') + 1).Trim();
				if(St.Contains("\n"))
				{
					St = St.Replace("\n","").Trim();
				}
				// if string contains "\n" replace it with spaces ""
				SerialNumberLabel = St;
			}


			////////////////////////////////////////

			string fileName = "";
			// The file sits in the working directory. Its four lines are read in the order
			// saveColorsToolStripMenuItem_Click writes them; a bad line stops reading and keeps
			// the rest as they were.
			if(File.Exists(SerialNumberLabel+".ini"))
			{
				StreamReader file = new StreamReader(SerialNumberLabel+".ini");
				try
				{
					fileName = file.ReadLine();
					EngUnits.Text = fileName;
					fileName = file.ReadLine();
					this.Text = fileName;
					// get the colors
					fileName = file.ReadLine();
					ValueLabel.BackColor = Color.FromArgb(Int32.Parse(fileName));
					fileName = file.ReadLine();
					ValueLabel.ForeColor = Color.FromArgb(Int32.Parse(fileName));
				}
				catch{};
				file.Close();
			}
			else
			{
			    // With no saved file, the title shows the serial number.
			    this.Text = SerialNumberLabel;
			}
			// show or hide the window numbers
			panel1.Visible = false;
			// Both layouts start hidden and exactly one is shown below.
			twochandisplaypanel.Visible = false;
			totalizeResetBtn.Visible = false;
			// find out the type of the device chan types 
			bool hasTotalizer = false;
			// Asks non-probe devices for their channel type. A reply holding "TOTAL" later shows
			// the Total Reset button.
			if(MainForm.DeviceType!=MainForm.THPROBETYPE)
			{
				if(MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE==MainForm.EthernetMode)
				{
					RecSt = SendCommand(MainForm.CHANATYPECMD + "\r\n", 8);
					System.Threading.Thread.Sleep(20);
				}
				else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
				{
					Ib = "";
					RecSt = MainForm.SendCommand(MainForm.CHANATYPECMD + "\r\n", 8);
					System.Threading.Thread.Sleep(20);
					EventBox1.Text = MainForm.EventString;
				}
				if(Ib.Contains("TOTAL"))
				{
					hasTotalizer = true;
				}
			}
			
			// Impeller devices use both alarm lamps; FLOTYPEWITHALM2 uses only the first; the
			// probe uses the two-channel panel; any other type gets a single value with no lamps.
			if(MainForm.DeviceType == MainForm.IMPELLERTYPE)
			{
				panel1.Visible = true;
				label1.Visible = true;
				AlarmPanel1.Visible = true;
				label2.Visible = true;
				AlarmPanel2.Visible = true;
				// show totalizing rest button if totalizer
				if(hasTotalizer)
				{
					totalizeResetBtn.Visible = true;
				}
				else
				{
					totalizeResetBtn.Visible = false;
				}
			}
			else if(MainForm.DeviceType == MainForm.FLOTYPEWITHALM2)
			{
				panel1.Visible = true;
				label1.Visible = true;
				AlarmPanel1.Visible = true;
				label2.Visible = false;
				AlarmPanel2.Visible = false;
				// show totalizing rest button if totalizer
				if(hasTotalizer)
				{
					totalizeResetBtn.Visible = true;
				}
				else
				{
					totalizeResetBtn.Visible = false;
				}
			}
			else if(MainForm.DeviceType == MainForm.THPROBETYPE)
			{
				twochandisplaypanel.Visible = true;
				EngUnits.Text = "";
			}
			else
			{
				panel1.Visible = true;
				label1.Visible = false;
				AlarmPanel1.Visible = false;
				label2.Visible = false;
				AlarmPanel2.Visible = false;
			}
			DisplayTimer.Enabled = true;  // initiate 
			
		}

		private void LiveForm_Resize(object sender, System.EventArgs e)
		{
			// Caps the window height at 170 px; width is not limited.
			if(this.Height>170)
				this.Height = 170;
		}
		// ***************************************************************
		private bool xc_puts( string St)
		{
			// Sends the command one character at a time and stops at the first failure. Each char
			// is cast to byte, so only its low 8 bits go out.
			for(int Ps = 0; Ps < St.Length ; ++Ps)
			{
				if(false == xc_putc((byte)St[Ps]))
				{
					return false ;
				}
			}
			return true;
		}
		private bool xc_putc(byte Ch)
		{
            try
            {
                int Ps ;
                int BytesWritten = 0;
                OUTBuffer[0] = Ch;
                if (MainForm.ConnectionMODE == MainForm.USBExpressMode)
                {
                    // The USB path fails when fewer than one byte is reported written.
                    MainForm.SI_Write(m_USBHandle, OUTBuffer, 1, out BytesWritten, 0);
                    if (BytesWritten != 1)
                    {
                        return false;
                    }
                }
                else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
                {
                    try
                    {
                        // Exceptions from the serial and Ethernet writes are caught here, so only
                        // the USB path can report a byte that did not go out.
                        MainForm.SSport.Write(OUTBuffer, 0, 1);
                    }
                    catch { };
                    System.Threading.Thread.Sleep(1);
                }
                else if (MainForm.ConnectionMODE == MainForm.EthernetMode)
                {
                    try
                    {
                        MainForm.m_TCPStream.WriteByte(Ch);
                    }
                    catch { };
                }
                // pace the characters
                for (Ps = 0; Ps < 4000; ++Ps) ;
                return true;
            }
            catch (Exception er)
            { 
                // if there is an error during write then COM port is dead
				if(MainForm.ConnectionMODE == MainForm.USBExpressMode && m_USBHandle != 0)
				{
					MainForm.SI_Close(m_USBHandle);
				}
                // An exception shows its message and returns false, which makes SendCommand fail
                // as well.
                MessageBox.Show(er.Message);
                return false;
            }
		}
		/////////////////////////// send command buffer & wait to receive response //////////////////

		private bool SendCommand(string Cmd, int MinLen)
		{
			// Polls every 10 ms while pumping messages so replies can arrive. Each poll where Ib
			// grew resets the 25-poll countdown; a quiet poll ends the wait once MinLen is
			// reached, or after 25 quiet polls. With MinLen 6, 10 characters then silence returns
			// true; 4 characters returns false.
			int Tm;
			int EqTm;
			Tm = 25;
			EqTm = 25;
			// Cleared before writing, so text from earlier commands is never counted toward
			// MinLen.
			Ib="";

			
			// put the characters to the USB buffer. 
			if( false == xc_puts( Cmd))
			{
				return false;
			}
			int OldLen = Ib.Length;
			while(true)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(10);
				if(Ib.Length != OldLen)
				{
					// it is not equal.. detected a response.. wait for a while
					OldLen = Ib.Length;
					Tm = EqTm;
				}
				else 
				{
					if(Ib.Length >= MinLen)
					{
						// got response required char 
						break;
					}	
					--Tm;
					if(0 >= Tm)
					{
						// timeout.
						break;
					}
				}


			} // while-true
			
			if(Ib.Length < MinLen)
			{
				return false;
			}
			return true;
		}
		//****** SendCommand for Ethernet connection
		public bool EthernetWaitRepliedMsgDone(string repliedMsg)
		{
			// Does not clear Ib, so text already there counts at once. It checks every 100 ms; on
			// the 41st miss i is 41 and false is returned, so any find before that returns true.
			int i=0;
			bool repliedMsgFound=false;
			while(!Ib.Contains(repliedMsg))
			{
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
				i = i + 1;
				if(i>40)  // 4 seconds passed
				{
					repliedMsgFound = false;
					break;
				}
			}
			if(i<=40)
				repliedMsgFound = true;

			return repliedMsgFound;
		}

		public bool EthernetWaitRealTimeRepliedMsgDone()
		{
			// Waits up to the same 4 s for any of the four alarm flag pairs. The tick ignores the
			// result and uses it only to delay parsing.
			int i=0;
			bool repliedMsgFound=false;
			while(!((Ib.Contains("I,I") ||(Ib.Contains("I,A") ||(Ib.Contains("A,I") || Ib.Contains("A,A"))))))
			{
				System.Threading.Thread.Sleep(100);
				Application.DoEvents();
				i = i + 1;
				if(i>40)  // 4 seconds passed
				{
					repliedMsgFound = false;
					break;
				}
			}
			if(i<=40)
				repliedMsgFound = true;

			return repliedMsgFound;
		}

		private void DisplayTimer_Tick(object sender, EventArgs e)
		{
			string St;
			int i;
			double Val = 0.0;
			string St1 = "";
			double Val1 = 0.0;
			bool RetVal=false;
			// Set before the closing check, so waiters see the tick as running even when it only
			// shows dots.
			InDisplay = true;
			if(ClosingForm == false)
			{
				// The timer is off during the tick because SendCommand pumps messages, and a Tick
				// raised then would run this handler again inside itself.
				DisplayTimer.Enabled = false;
			
				RetVal = false;

				if(MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
				{
					Ib = "";
					RetVal = SendCommand( RealTimeCmd, RealTimeCmd.Length +7);
					EthernetWaitRealTimeRepliedMsgDone();
					

				}
				else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
				{

					Ib = "";
					EventBox1.Text = "";
					RetVal = MainForm.SendCommand(RealTimeCmd,RealTimeCmd.Length + 8);
					MainForm.WaitRepliedMsgDone("");
					// Copying EventString into EventBox1 feeds the serial reply into Ib through
					// TextChanged.
					EventBox1.Text = MainForm.EventString;
				}
				if(RetVal == true)
				{
					if(MainForm.DeviceType == MainForm.THPROBETYPE)
					{
						// Deciding for AIOT devices which data has alarms
						St = Ib.Trim();
						// The text after 'K' holds both channels. For "23.5, 41.2", channel 1 is
						// "23.5", taken before the comma, and channel 2 is "41.2", taken after the
						// first space.
						if(St.Contains("K"))
						{
							i=St.IndexOf('K');
							St = St.Substring(i + 1).Trim();
							// Channel 1:
							St1 = "";
							Val = 0.0;
							try
							{
								St1 = St.Substring(0, St.IndexOf(",")).Trim();
								Val = Double.Parse(St1);
							}
							catch{};

							// In Fahrenheit mode Val itself is converted, so the channel 1 alarm
							// below compares the Fahrenheit value with the setpoints.
							if(m_InDegC == true)
							{
								ch1valuelabel.Text = St1;
								chan1unitlabel.Text = "°C";
							}
							else
							{
								Val = MainForm.CelsiusToFarenheit(Val);
								ch1valuelabel.Text = Val.ToString("F1");
								chan1unitlabel.Text="°F";
							}
							// Channel 2:
							try
							{
								St1 = St.Substring(St.IndexOf(" ") + 1).Trim();
								Val1 = Double.Parse(St1);
							}
							catch{};
							// Channel 2 is shown exactly as received. If it does not parse, Val1
							// stays 0.0 for the alarm check.
							ch2valuelabel.Text = St1;


							DisplayValue = ch1valuelabel.Text;
							DisplayValue2 = ch2valuelabel.Text;
						}
					}
					else
					{
						// Toggled on each single-value reading, so the lamp blinks while replies
						// keep coming.
						if(ActivityLed.Visible)
						{
							ActivityLed.Visible = false;
						}
						else
						{
							ActivityLed.Visible = true;
						}
						// The first four characters are dropped, then everything up to the first
						// 'K'.
						St = Ib.Substring(4).Trim();
						if(St.Contains("K"))
						{
							i=St.IndexOf('K');
							St = St.Substring(i + 1).Trim();
						}

						// The flag pair sets both alarm flags and is removed. For "123.4,A,I",
						// ST1Active is true, ST2Active is false, and St becomes "123.4".
						if (St.Contains(",I,I"))
						{
							ST1Active = false;
							ST2Active = false;
							St = St.Replace(",I,I", "").Trim();
						}
						else if (St.Contains(",I,A"))
						{
							ST1Active = false;
							ST2Active = true;
							St = St.Replace(",I,A", "").Trim();

						}
						else if (St.Contains(",A,I"))
						{
							ST1Active = true;
							ST2Active = false;
							St = St.Replace(",A,I", "").Trim();
						}
						else if (St.Contains(",A,A"))
						{
							ST1Active = true;
							ST2Active = true;
							St = St.Replace(",A,A", "").Trim();
						}
						// Bug fix: decided do remove SelftTest message
						if(St.Contains(","))
						{
							// Only the text before the first remaining comma is kept.
							i=St.IndexOf(',');
							St = St.Substring(0,i);
						}

						if(St.Contains("\r"))
						{
							St = St.Replace("\r","").Trim();
						}
						if(St.Contains("\n"))
						{
							St = St.Replace("\n","").Trim();
						}
						// Status replies leave the display as it was. The timer restarts and
						// InDisplay clears before the early return.
						if(St.Contains("SS1") || St.Contains("SS2") || St.Contains("SR1") || St.Contains("SR2") || St.Contains("SR3"))
						{
							// status messages are not displayed
							DisplayTimer.Enabled = true;
							InDisplay = false;
							return;
						}
						else
						{
							// Every '-' becomes '=' and all spaces are removed, so "- 12.5" is
							// shown as "=12.5".
							if(St.StartsWith("-"))
							{
								St = St.Replace("-","=");
											
								char[] separators=new char[]{' '};
								string result;
								string[] words;
								result="";
								words=St.Split(separators);
								St="";

								for(int j = 0; j<words.Length; j++)
								{
									result += words[j];
								}
								St = result;
							}


							// Trying make sure that all char are visible
							// the below may trigger exceptiop for reasons unknown!!
							// Not to evaluate it until we can reproduce the error
							try
							{

								// Values over six characters get a fitted font: it grows in 0.5 pt
								// steps while more than 10 px are spare, or drops 0.5 pt once if
								// too wide, then shrinks until it fits. Shorter values go back to
								// 71.9999 pt only when smaller.
								if (St.Length > 6)
								{
									i = (ValueLabel.Width - TextRenderer.MeasureText(St, ValueLabel.Font).Width);
									if (i >= 0)
									{
										// this means we need to increase in chunks, testing shows 0.5 leaves a gap
										while (i > 10)
										{
											ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, ValueLabel.Font.Size + 0.5f, ValueLabel.Font.Style);
											i = (ValueLabel.Width - TextRenderer.MeasureText(St, ValueLabel.Font).Width);
										}
									}
									else
									{
										ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, ValueLabel.Font.Size - 0.5f, ValueLabel.Font.Style);
									}

									while (ValueLabel.Width < TextRenderer.MeasureText(St, ValueLabel.Font).Width)
									{
										ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, (ValueLabel.Font.Size - 0.5f), ValueLabel.Font.Style);
									}
								}
								else
								{
									if (ValueLabel.Font.Size < 71.9999f)
										ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 71.9999f, ValueLabel.Font.Style);

								}
							}
							catch
							{
							}
							// Shown even when the font fitting threw.
							ValueLabel.Text = St;
							DisplayValue = St;
						}
					}
						
				}
				else
				{
					// No full reply in time: polling goes on, and the dots show the missed reading.
					DisplayTimer.Enabled = true;
					// Probe labels keep their last values on a missed reply.
					if(MainForm.DeviceType != MainForm.THPROBETYPE)
					{
						ValueLabel.Text = ".....";
						DisplayValue = ".....";
					}
					InDisplay = false;
					return;
				}

				//If required check for alarms and display status
				if (MainForm.DeviceType == MainForm.THPROBETYPE)
				{
					// only Acitve 1 alarms are valid for the probe
					if(MainForm.IsAlarm(Val, m_Chan1InAlarm, m_Chan1AlarmSetup.alarmType, m_Chan1AlarmSetup.setpoint, m_Chan1AlarmSetup.resetpoint))
					{
						chan1Almpanel.BackColor = Color.Red;
						m_Chan1InAlarm = true;
					}
					else
					{
						chan1Almpanel.BackColor = Color.Green;
						m_Chan1InAlarm = false;
					}



					if(MainForm.IsAlarm(Val1,m_Chan2InAlarm, m_Chan2AlarmSetup.alarmType, m_Chan2AlarmSetup.setpoint, m_Chan2AlarmSetup.resetpoint))
					{
						chan2Almpanel.BackColor = Color.Red;
						m_Chan2InAlarm = true;
					}
					else
					{
						chan2Almpanel.BackColor = Color.Green;
						m_Chan2InAlarm = false;
					}

				}
				else
				{
					// These flags keep their last values when a reply held no flag pair.
					if(ST1Active == true)
					{
						AlarmPanel1.BackColor = Color.Red;
					}
					else
					{
						AlarmPanel1.BackColor = Color.SpringGreen;
					}
					if(ST2Active == true)
					{
						AlarmPanel2.BackColor = Color.Red;
					}
					else
					{
						AlarmPanel2.BackColor = Color.SpringGreen;
					}
				}
				// Reached only after a parsed reading, so the next poll is armed.
				DisplayTimer.Enabled = true;
			}
			// RetVal is false here only when ClosingForm skipped polling, so a closing window
			// shows dots.
			if( RetVal == false && MainForm.DeviceType != MainForm.THPROBETYPE)
			{
				St=".....";
				ValueLabel.Text = St;
				DisplayValue = St;
			}
			InDisplay = false;

		}

		/// <summary>
		/// The whole current text of EventBox1, minus carriage returns, is appended to Ib on each
		/// change.
		/// </summary>
		private void EventBox1_TextChanged(object sender, System.EventArgs e)
		{
			//Receive Data from device
			int i;
			string St="";

			for(i=0; i<EventBox1.Text.Length; i++)
			{
				if(EventBox1.Text[i] != '\r')
				{
					if(EventBox1.Text[i] == '\n')
					{
						St +="\n";
					}
					else
					{
						char ch;
						ch = EventBox1.Text[i];
						St += ch.ToString();
					}
				}
			}

			Ib +=St;

		}
		
		/// <summary>
		/// Waits up to 300 × 10 ms = 3 s for a running tick. Messages are pumped here so the tick's
		/// own wait can advance. The USB handle, the Ethernet receiver and this window's serial
		/// handler are released here; the serial port stays open.
		/// </summary>
		private void LiveForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
		{
	
			// close the USB Port
			DisplayTimer.Enabled = false;
			int k;
			// The slot number frees this window's entry in MainForm.pmLf below.
			k = Int32.Parse(this.Tag.ToString());
			int Tm=0;

			while(InDisplay == true)
			{
				System.Threading.Thread.Sleep(10);
				Application.DoEvents();
				Tm += 1;
				if(Tm > 300)
				{
					break;
				}
			}

			// Set after the wait, so a tick that resumes during the pumping still finishes
			// normally.
			ClosingForm = true;
			DisplayTimer.Enabled = false;
			if(MainForm.ConnectionMODE == MainForm.USBExpressMode)
			{
				RemoteReceiveData.DataReceive_Stop();
				MainForm.SI_Close(m_USBHandle);
			}
			else if(MainForm.ConnectionMODE == MainForm.NormalSerialMode)
			{
				MainForm.SSport.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
			}
			else if(MainForm.ConnectionMODE == MainForm.EthernetMode)
			{
				RemoteReceiveData.EthernetDataReceive_Stop();
			}

			m_USBHandle = 0;
			// An empty slot lets MainForm open a new live window for this device.
			MainForm.pmLf[k] = null;
			MainForm.WriteSetups();
		}

		private void saveColorsToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			
			// Writes units, title, background ARGB and foreground ARGB, the order Load reads them.
			// The file is named after the serial number in the working directory.
			StreamWriter Config1 = new StreamWriter(SerialNumberLabel + ".ini");
			try
			{
				// Write settings to file.
				Config1.WriteLine(EngUnits.Text);   
				Config1.WriteLine(this.Text);   
				Config1.WriteLine(ValueLabel.BackColor.ToArgb().ToString());   
				Config1.WriteLine(ValueLabel.ForeColor.ToArgb().ToString());   

				Config1.Close();
			}
			catch{}
		}

		private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
		{

		}

		/// <summary>
		/// Uses the first family in m_pfc that has a regular, bold or italic style, checked in that
		/// order. ValueLabel gets 71.9999 pt, the size the display code restores, and both channel
		/// labels get 50 pt.
		/// </summary>
		private void SetCustomFont()
		{
			// Attempt to set the display font with the specified font.
			foreach (System.Drawing.FontFamily fontFamily in m_pfc.Families)
			{
				if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Regular))
				{
					// Create a NEW font.
					System.Drawing.Font newFont = new System.Drawing.Font(fontFamily, 71.9999f, System.Drawing.FontStyle.Regular);
					// Set the new font to the appropriate control.
					ValueLabel.Font = newFont;
					// Both channel labels share this one Font object.
					Font labelfont = new Font(fontFamily, 50.0f, FontStyle.Regular);
					ch1valuelabel.Font = labelfont;
					ch2valuelabel.Font = labelfont;
					break;
				}
				else if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Bold))
				{
					// Create a NEW font.
					System.Drawing.Font newFont = new System.Drawing.Font(fontFamily, 71.9999f, System.Drawing.FontStyle.Bold);
					// Set the new font to the appropriate control.
					ValueLabel.Font = newFont;
					Font labelfont = new Font(fontFamily, 50.0f, FontStyle.Bold);
					ch1valuelabel.Font = labelfont;
					ch2valuelabel.Font = labelfont;
					break;
				}
				else if (fontFamily.IsStyleAvailable(System.Drawing.FontStyle.Italic))
				{
					// Create a NEW font.
					System.Drawing.Font newFont = new System.Drawing.Font(fontFamily, 71.9999f, System.Drawing.FontStyle.Italic);
					// Set the new font to the appropriate control.
					ValueLabel.Font = newFont;
					Font labelfont = new Font(fontFamily, 50.0f, FontStyle.Italic);
					ch1valuelabel.Font = labelfont;
					ch2valuelabel.Font  = labelfont;
					break;
				}
			}
		}
		
		private void setupbtn_Click(object sender, EventArgs e)
		{
			
			try
			{
				// The dialog is filled with the current unit and alarm settings. They are copied
				// back only on OK.
				ChannelDisplaySetupForm t_DisplaySetup = new ChannelDisplaySetupForm();
				//get c1 and c2 current alarm settings from main form
				t_DisplaySetup.m_InDegC = m_InDegC;
				t_DisplaySetup.m_DisplayChan1AlarmSetup = m_Chan1AlarmSetup;
				t_DisplaySetup.m_DisplayChan2AlarmSetup = m_Chan2AlarmSetup;
				
				if(t_DisplaySetup.ShowDialog() == DialogResult.OK)
				{
					m_InDegC = t_DisplaySetup.m_InDegC;
					m_Chan1AlarmSetup = t_DisplaySetup.m_DisplayChan1AlarmSetup;
					m_Chan2AlarmSetup = t_DisplaySetup.m_DisplayChan2AlarmSetup;
					// The unit label changes at once; the values convert on the next tick.
					if(m_InDegC == true)
					{
						chan1unitlabel.Text="°C";
					}
					else
					{
						chan1unitlabel.Text="°F";
					}
				}
				t_DisplaySetup.Dispose();
				t_DisplaySetup = null;
			}
			catch{};
	
		}


	}
}
