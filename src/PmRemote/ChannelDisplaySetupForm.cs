/*
 * A dialog for editing alarm settings of two channels and choosing Celsius or Fahrenheit. The Load
 * handler copies m_InDegC and the two S_ALARM fields into the controls. The OK handler validates
 * the text with IsAllValueValid, writes the values back into the same fields and closes with
 * DialogResult.OK. Cancel writes nothing back to the alarm fields.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace PmRemote
{
	/// <summary>
	/// Summary description for ChannelDisplaySetupForm.
	/// </summary>
	public class ChannelDisplaySetupForm : System.Windows.Forms.Form
	{
		private System.ComponentModel.IContainer components;

		private System.Windows.Forms.GroupBox chan1groupBox;
		private System.Windows.Forms.Panel degChoicepanel;
		private System.Windows.Forms.Panel chan1Alarmpanel;
		public System.Windows.Forms.TextBox chan1AlmResettextBox;
		private System.Windows.Forms.Label label1;
		public System.Windows.Forms.TextBox chan1AlmSetpttextBox;
		private System.Windows.Forms.Label chan1alarmSetPTlabel;
		private System.Windows.Forms.Label chan1alarmlabel;
		public System.Windows.Forms.RadioButton chan1AlmLowBtn;
		public System.Windows.Forms.RadioButton chan1AlmOffbtn;
		public System.Windows.Forms.RadioButton chan1AlmHighbtn;
		private System.Windows.Forms.GroupBox chan2groupBox;
		private System.Windows.Forms.Panel chan2Alarmpanel;
		public System.Windows.Forms.RadioButton chan2AlmOffbtn;
		public System.Windows.Forms.RadioButton chan2Almhighbtn;
		public System.Windows.Forms.RadioButton chan2AlmLowbtn;
		public System.Windows.Forms.TextBox chan2AlmResettextBox;
		private System.Windows.Forms.Label chan2AlmResetlabel;
		public System.Windows.Forms.TextBox chan2AlmSetpttextBox;
		private System.Windows.Forms.Label chan2AlmSetptlabel;
		private System.Windows.Forms.Label chan2Almlabel;
		public System.Windows.Forms.Button okbtn;
		public System.Windows.Forms.Button cancelbtn;
		public System.Windows.Forms.RadioButton degCbtn;
		public System.Windows.Forms.RadioButton degFbtn;
		/// <summary>
		/// True when Celsius is chosen; its value before loading decides which unit button starts
		/// checked, and degCbtn's change handler keeps it in step afterwards.
		/// </summary>
		public bool m_InDegC;
		/// <summary>
		/// The alarmType field is ALARM_NONE, 1 for low or 2 for high, as okbtn_Click writes it.
		/// </summary>
		public PmData.S_ALARM m_DisplayChan1AlarmSetup;
		public PmData.S_ALARM m_DisplayChan2AlarmSetup;

		public ChannelDisplaySetupForm()
		{
			InitializeComponent();
			// Matches the designer default, where degCbtn is checked; both channels start with
			// alarm off and zero points.
			m_InDegC = this.degCbtn.Checked;
			m_DisplayChan1AlarmSetup = new PmData.S_ALARM();
			m_DisplayChan1AlarmSetup.alarmType = PmData.ALARM_NONE;
			m_DisplayChan1AlarmSetup.setpoint = 0;
			m_DisplayChan1AlarmSetup.resetpoint = 0;
			m_DisplayChan2AlarmSetup = new PmData.S_ALARM();
			m_DisplayChan2AlarmSetup.alarmType = PmData.ALARM_NONE;
			m_DisplayChan2AlarmSetup.setpoint = 0;
			m_DisplayChan2AlarmSetup.resetpoint = 0;
		}

		private void ChannelDisplaySetupForm_Load(object sender, System.EventArgs e)
		{
			// Units are set before the boxes are filled, so any conversion this triggers in
			// degCbtn_CheckedChanged is overwritten by the next lines and stored values appear
			// unconverted.
			degCbtn.Checked = m_InDegC;
			degFbtn.Checked = !m_InDegC;

			this.chan1AlmSetpttextBox.Text = m_DisplayChan1AlarmSetup.setpoint.ToString("F1");
			this.chan1AlmResettextBox.Text = m_DisplayChan1AlarmSetup.resetpoint.ToString("F1");
			// Any alarmType other than ALARM_NONE or 1 selects High, so a stored 2 checks
			// chan1AlmHighbtn.
			if (m_DisplayChan1AlarmSetup.alarmType == PmData.ALARM_NONE)
				chan1AlmOffbtn.Checked = true;
			else if (m_DisplayChan1AlarmSetup.alarmType == 1) 
				chan1AlmLowBtn.Checked = true;
			else 
				chan1AlmHighbtn.Checked = true;

			this.chan2AlmSetpttextBox.Text = m_DisplayChan2AlarmSetup.setpoint.ToString("F1");
			this.chan2AlmResettextBox.Text = m_DisplayChan2AlarmSetup.resetpoint.ToString("F1");
			if (m_DisplayChan2AlarmSetup.alarmType == PmData.ALARM_NONE)
				chan2AlmOffbtn.Checked = true;
			else if (m_DisplayChan2AlarmSetup.alarmType == 1) 
				chan2AlmLowbtn.Checked = true;
			else 
				chan2Almhighbtn.Checked = true;
		}

		private void degCbtn_CheckedChanged(object sender, System.EventArgs e)
		{
			// Rewrites channel 1's set and reset boxes in the new unit; if either box fails to
			// parse, the catch swallows it and both boxes stay unchanged.
			m_InDegC = this.degCbtn.Checked;
			try
			{
				double sp = double.Parse(chan1AlmSetpttextBox.Text.Trim());
				double rs = double.Parse(chan1AlmResettextBox.Text.Trim());
				double newsp = 0.0, newrs = 0.0;
				// Checked now means the user just switched to Celsius, so the current text is read
				// as Fahrenheit; unchecked means the reverse.
				if (degCbtn.Checked)
				{
					newsp = MainForm.FarenheitToCelsius(sp); 
					newrs = MainForm.FarenheitToCelsius(rs);
				}
				else
				{
					newsp = MainForm.CelsiusToFarenheit(sp); 
					newrs = MainForm.CelsiusToFarenheit(rs);

				}
				chan1AlmSetpttextBox.Text = newsp.ToString("F1");
				chan1AlmResettextBox.Text = newrs.ToString("F1");
			}
			catch
			{ }
		}

		private void chan1AlmSetpttextBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			try
			{
				if (e.KeyChar == '.')
				{
					// A second point is refused: "12.5" splits into two parts and blocks it, while
					// "12" gives one part and allows it.
					string[] tmp = ((TextBox)sender).Text.Trim().Split(new char[]{'.'});
					if (tmp.Length >= 2)
					{
						e.Handled = true;
					}
					return;
				}
				if (e.KeyChar == '-')
				{
					// A minus is accepted only while the trimmed text has at most one character,
					// for example "5" but not "12".
					if (((TextBox)sender).Text.Trim().Length > 1)
					{
						e.Handled = true;
					}
					return;
				}
				// Backspace stays allowed so text can be deleted.
				if (!Char.IsNumber(e.KeyChar) && e.KeyChar != (char)Keys.Back)
				{
					e.Handled = true;
				}
			}
			catch
			{ }
		}

		private void okbtn_Click(object sender, System.EventArgs e)
		{
			// On invalid input the dialog stays open and the fields stay unchanged.
			if (!IsAllValueValid())
				return;

			//chan1
			this.m_DisplayChan1AlarmSetup.setpoint = double.Parse(chan1AlmSetpttextBox.Text.Trim());
			// This Parse cannot fail, because IsAllValueValid just parsed the same trimmed text.
			this.m_DisplayChan1AlarmSetup.resetpoint = double.Parse(chan1AlmResettextBox.Text.Trim());
			if (chan1AlmOffbtn.Checked)
				this.m_DisplayChan1AlarmSetup.alarmType = PmData.ALARM_NONE;
			else if (chan1AlmLowBtn.Checked)
				this.m_DisplayChan1AlarmSetup.alarmType = 1;
			else 
				this.m_DisplayChan1AlarmSetup.alarmType = 2;

			//chan2
			this.m_DisplayChan2AlarmSetup.setpoint = double.Parse(chan2AlmSetpttextBox.Text.Trim());
			this.m_DisplayChan2AlarmSetup.resetpoint = double.Parse(chan2AlmResettextBox.Text.Trim());
			if (chan2AlmOffbtn.Checked)
				this.m_DisplayChan2AlarmSetup.alarmType = PmData.ALARM_NONE;
			else if (chan2AlmLowbtn.Checked)
				this.m_DisplayChan2AlarmSetup.alarmType = 1;
			else 
				this.m_DisplayChan2AlarmSetup.alarmType = 2;

			DialogResult = DialogResult.OK;
			this.Close();
		}

		private void cancelbtn_Click(object sender, System.EventArgs e)
		{
			// Both alarm fields keep their earlier values, but m_InDegC already reflects any unit
			// switch made while the dialog was open.
			DialogResult = DialogResult.Cancel;
			this.Close();
		}

		/// <summary>
		/// Parses all four boxes, then checks point order for each channel whose alarm is on: Low
		/// needs reset &gt;= setpoint, and High needs reset &lt;= setpoint. For example, Low with
		/// setpoint 10 and reset 8 shows a message and returns false. A parse failure, even in a
		/// channel whose alarm is Off, returns false with no message.
		/// </summary>
		private bool IsAllValueValid()
		{
			bool Ret = true;
			try
			{
				double sp,rst;
				sp = double.Parse(chan1AlmSetpttextBox.Text.Trim());
				rst = double.Parse(chan1AlmResettextBox.Text.Trim());
				if (this.chan1AlmOffbtn.Checked)
					Ret = true;
				else if (chan1AlmLowBtn.Checked)
				{
					if (rst < sp)
					{
						MessageBox.Show("The reset point of channel 1 must be larger than or equal to the set point.");
						Ret = false;
					}
				}
				else 
				{
					if (rst > sp)
					{
						MessageBox.Show("The reset point of channel 1 must be smaller than or equal to the set point.");
						Ret = false;
					}
				}
				// Channel 2 is checked only if channel 1 passed, so at most one message appears
				// per call.
				if (!Ret)
					return false;

				sp = double.Parse(chan2AlmSetpttextBox.Text.Trim());
				rst = double.Parse(chan2AlmResettextBox.Text.Trim());
				if (this.chan2AlmOffbtn.Checked)
					Ret = true;
				else if (chan2AlmLowbtn.Checked)
				{
					if (rst < sp)
					{
						MessageBox.Show("The reset point of channel 2 must be larger than or equal to the set point.");
						Ret = false;
					}
				}
				else 
				{
					if (rst > sp)
					{
						MessageBox.Show("The reset point of channel 2 must be smaller than or equal to the set point.");
						Ret = false;
					}
				}

			}
			catch
			{
				Ret = false;
			}
			return Ret;
		}
		#region Windows Form Designer generated code
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChannelDisplaySetupForm));
			this.chan1groupBox = new System.Windows.Forms.GroupBox();
			this.chan1Alarmpanel = new System.Windows.Forms.Panel();
			this.chan1AlmOffbtn = new System.Windows.Forms.RadioButton();
			this.chan1AlmHighbtn = new System.Windows.Forms.RadioButton();
			this.chan1AlmLowBtn = new System.Windows.Forms.RadioButton();
			this.chan1AlmResettextBox = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chan1AlmSetpttextBox = new System.Windows.Forms.TextBox();
			this.chan1alarmSetPTlabel = new System.Windows.Forms.Label();
			this.chan1alarmlabel = new System.Windows.Forms.Label();
			this.degChoicepanel = new System.Windows.Forms.Panel();
			this.degFbtn = new System.Windows.Forms.RadioButton();
			this.degCbtn = new System.Windows.Forms.RadioButton();
			this.chan2groupBox = new System.Windows.Forms.GroupBox();
			this.chan2Alarmpanel = new System.Windows.Forms.Panel();
			this.chan2AlmOffbtn = new System.Windows.Forms.RadioButton();
			this.chan2Almhighbtn = new System.Windows.Forms.RadioButton();
			this.chan2AlmLowbtn = new System.Windows.Forms.RadioButton();
			this.chan2AlmResettextBox = new System.Windows.Forms.TextBox();
			this.chan2AlmResetlabel = new System.Windows.Forms.Label();
			this.chan2AlmSetpttextBox = new System.Windows.Forms.TextBox();
			this.chan2AlmSetptlabel = new System.Windows.Forms.Label();
			this.chan2Almlabel = new System.Windows.Forms.Label();
			this.okbtn = new System.Windows.Forms.Button();
			this.cancelbtn = new System.Windows.Forms.Button();
			this.chan1groupBox.SuspendLayout();
			this.chan1Alarmpanel.SuspendLayout();
			this.degChoicepanel.SuspendLayout();
			this.chan2groupBox.SuspendLayout();
			this.chan2Alarmpanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// chan1groupBox
			// 
			this.chan1groupBox.Controls.Add(this.chan1Alarmpanel);
			this.chan1groupBox.Controls.Add(this.degChoicepanel);
			this.chan1groupBox.Location = new System.Drawing.Point(3, 12);
			this.chan1groupBox.Name = "chan1groupBox";
			this.chan1groupBox.Size = new System.Drawing.Size(265, 113);
			this.chan1groupBox.TabIndex = 0;
			this.chan1groupBox.TabStop = false;
			this.chan1groupBox.Text = "Chan 1";
			// 
			// chan1Alarmpanel
			// 
			this.chan1Alarmpanel.BackColor = System.Drawing.Color.Khaki;
			this.chan1Alarmpanel.Controls.Add(this.chan1AlmOffbtn);
			this.chan1Alarmpanel.Controls.Add(this.chan1AlmHighbtn);
			this.chan1Alarmpanel.Controls.Add(this.chan1AlmLowBtn);
			this.chan1Alarmpanel.Controls.Add(this.chan1AlmResettextBox);
			this.chan1Alarmpanel.Controls.Add(this.label1);
			this.chan1Alarmpanel.Controls.Add(this.chan1AlmSetpttextBox);
			this.chan1Alarmpanel.Controls.Add(this.chan1alarmSetPTlabel);
			this.chan1Alarmpanel.Controls.Add(this.chan1alarmlabel);
			this.chan1Alarmpanel.Location = new System.Drawing.Point(9, 44);
			this.chan1Alarmpanel.Name = "chan1Alarmpanel";
			this.chan1Alarmpanel.Size = new System.Drawing.Size(250, 63);
			this.chan1Alarmpanel.TabIndex = 1;
			// 
			// chan1AlmOffbtn
			// 
			this.chan1AlmOffbtn.AutoSize = true;
			this.chan1AlmOffbtn.Checked = true;
			this.chan1AlmOffbtn.Location = new System.Drawing.Point(183, 3);
			this.chan1AlmOffbtn.Name = "chan1AlmOffbtn";
			this.chan1AlmOffbtn.Size = new System.Drawing.Size(39, 17);
			this.chan1AlmOffbtn.TabIndex = 7;
			this.chan1AlmOffbtn.TabStop = true;
			this.chan1AlmOffbtn.Text = "Off";
			this.chan1AlmOffbtn.UseVisualStyleBackColor = true;
			// 
			// chan1AlmHighbtn
			// 
			this.chan1AlmHighbtn.AutoSize = true;
			this.chan1AlmHighbtn.Location = new System.Drawing.Point(183, 44);
			this.chan1AlmHighbtn.Name = "chan1AlmHighbtn";
			this.chan1AlmHighbtn.Size = new System.Drawing.Size(47, 17);
			this.chan1AlmHighbtn.TabIndex = 6;
			this.chan1AlmHighbtn.TabStop = true;
			this.chan1AlmHighbtn.Text = "High";
			this.chan1AlmHighbtn.UseVisualStyleBackColor = true;
			// 
			// chan1AlmLowBtn
			// 
			this.chan1AlmLowBtn.AutoSize = true;
			this.chan1AlmLowBtn.Location = new System.Drawing.Point(183, 23);
			this.chan1AlmLowBtn.Name = "chan1AlmLowBtn";
			this.chan1AlmLowBtn.Size = new System.Drawing.Size(45, 17);
			this.chan1AlmLowBtn.TabIndex = 5;
			this.chan1AlmLowBtn.TabStop = true;
			this.chan1AlmLowBtn.Text = "Low";
			this.chan1AlmLowBtn.UseVisualStyleBackColor = true;
			// 
			// chan1AlmResettextBox
			// 
			this.chan1AlmResettextBox.Location = new System.Drawing.Point(59, 40);
			this.chan1AlmResettextBox.Name = "chan1AlmResettextBox";
			this.chan1AlmResettextBox.Size = new System.Drawing.Size(106, 20);
			this.chan1AlmResettextBox.TabIndex = 4;
			this.chan1AlmResettextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chan1AlmSetpttextBox_KeyPress);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(4, 47);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Reset:";
			// 
			// chan1AlmSetpttextBox
			// 
			this.chan1AlmSetpttextBox.Location = new System.Drawing.Point(59, 19);
			this.chan1AlmSetpttextBox.Name = "chan1AlmSetpttextBox";
			this.chan1AlmSetpttextBox.Size = new System.Drawing.Size(106, 20);
			this.chan1AlmSetpttextBox.TabIndex = 2;
			this.chan1AlmSetpttextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chan1AlmSetpttextBox_KeyPress);
			// 
			// chan1alarmSetPTlabel
			// 
			this.chan1alarmSetPTlabel.AutoSize = true;
			this.chan1alarmSetPTlabel.Location = new System.Drawing.Point(4, 26);
			this.chan1alarmSetPTlabel.Name = "chan1alarmSetPTlabel";
			this.chan1alarmSetPTlabel.Size = new System.Drawing.Size(49, 13);
			this.chan1alarmSetPTlabel.TabIndex = 1;
			this.chan1alarmSetPTlabel.Text = "Setpoint:";
			// 
			// chan1alarmlabel
			// 
			this.chan1alarmlabel.AutoSize = true;
			this.chan1alarmlabel.Location = new System.Drawing.Point(105, 4);
			this.chan1alarmlabel.Name = "chan1alarmlabel";
			this.chan1alarmlabel.Size = new System.Drawing.Size(33, 13);
			this.chan1alarmlabel.TabIndex = 0;
			this.chan1alarmlabel.Text = "Alarm";
			// 
			// degChoicepanel
			// 
			this.degChoicepanel.Controls.Add(this.degFbtn);
			this.degChoicepanel.Controls.Add(this.degCbtn);
			this.degChoicepanel.Location = new System.Drawing.Point(9, 18);
			this.degChoicepanel.Name = "degChoicepanel";
			this.degChoicepanel.Size = new System.Drawing.Size(115, 22);
			this.degChoicepanel.TabIndex = 0;
			// 
			// degFbtn
			// 
			this.degFbtn.AutoSize = true;
			this.degFbtn.Location = new System.Drawing.Point(59, 3);
			this.degFbtn.Name = "degFbtn";
			this.degFbtn.Size = new System.Drawing.Size(35, 17);
			this.degFbtn.TabIndex = 2;
			this.degFbtn.Text = "°F";
			this.degFbtn.UseVisualStyleBackColor = true;
			// 
			// degCbtn
			// 
			this.degCbtn.AutoSize = true;
			this.degCbtn.Checked = true;
			this.degCbtn.Location = new System.Drawing.Point(3, 3);
			this.degCbtn.Name = "degCbtn";
			this.degCbtn.Size = new System.Drawing.Size(36, 17);
			this.degCbtn.TabIndex = 1;
			this.degCbtn.TabStop = true;
			this.degCbtn.Text = "°C";
			this.degCbtn.UseVisualStyleBackColor = true;
			this.degCbtn.CheckedChanged += new System.EventHandler(this.degCbtn_CheckedChanged);
			// 
			// chan2groupBox
			// 
			this.chan2groupBox.Controls.Add(this.chan2Alarmpanel);
			this.chan2groupBox.Location = new System.Drawing.Point(3, 131);
			this.chan2groupBox.Name = "chan2groupBox";
			this.chan2groupBox.Size = new System.Drawing.Size(265, 90);
			this.chan2groupBox.TabIndex = 1;
			this.chan2groupBox.TabStop = false;
			this.chan2groupBox.Text = "Chan 2";
			// 
			// chan2Alarmpanel
			// 
			this.chan2Alarmpanel.BackColor = System.Drawing.Color.Khaki;
			this.chan2Alarmpanel.Controls.Add(this.chan2AlmOffbtn);
			this.chan2Alarmpanel.Controls.Add(this.chan2Almhighbtn);
			this.chan2Alarmpanel.Controls.Add(this.chan2AlmLowbtn);
			this.chan2Alarmpanel.Controls.Add(this.chan2AlmResettextBox);
			this.chan2Alarmpanel.Controls.Add(this.chan2AlmResetlabel);
			this.chan2Alarmpanel.Controls.Add(this.chan2AlmSetpttextBox);
			this.chan2Alarmpanel.Controls.Add(this.chan2AlmSetptlabel);
			this.chan2Alarmpanel.Controls.Add(this.chan2Almlabel);
			this.chan2Alarmpanel.Location = new System.Drawing.Point(9, 19);
			this.chan2Alarmpanel.Name = "chan2Alarmpanel";
			this.chan2Alarmpanel.Size = new System.Drawing.Size(250, 63);
			this.chan2Alarmpanel.TabIndex = 1;
			// 
			// chan2AlmOffbtn
			// 
			this.chan2AlmOffbtn.AutoSize = true;
			this.chan2AlmOffbtn.Checked = true;
			this.chan2AlmOffbtn.Location = new System.Drawing.Point(183, 3);
			this.chan2AlmOffbtn.Name = "chan2AlmOffbtn";
			this.chan2AlmOffbtn.Size = new System.Drawing.Size(39, 17);
			this.chan2AlmOffbtn.TabIndex = 7;
			this.chan2AlmOffbtn.TabStop = true;
			this.chan2AlmOffbtn.Text = "Off";
			this.chan2AlmOffbtn.UseVisualStyleBackColor = true;
			// 
			// chan2Almhighbtn
			// 
			this.chan2Almhighbtn.AutoSize = true;
			this.chan2Almhighbtn.Location = new System.Drawing.Point(183, 44);
			this.chan2Almhighbtn.Name = "chan2Almhighbtn";
			this.chan2Almhighbtn.Size = new System.Drawing.Size(47, 17);
			this.chan2Almhighbtn.TabIndex = 6;
			this.chan2Almhighbtn.TabStop = true;
			this.chan2Almhighbtn.Text = "High";
			this.chan2Almhighbtn.UseVisualStyleBackColor = true;
			// 
			// chan2AlmLowbtn
			// 
			this.chan2AlmLowbtn.AutoSize = true;
			this.chan2AlmLowbtn.Location = new System.Drawing.Point(183, 23);
			this.chan2AlmLowbtn.Name = "chan2AlmLowbtn";
			this.chan2AlmLowbtn.Size = new System.Drawing.Size(45, 17);
			this.chan2AlmLowbtn.TabIndex = 5;
			this.chan2AlmLowbtn.TabStop = true;
			this.chan2AlmLowbtn.Text = "Low";
			this.chan2AlmLowbtn.UseVisualStyleBackColor = true;
			// 
			// chan2AlmResettextBox
			// 
			this.chan2AlmResettextBox.Location = new System.Drawing.Point(59, 40);
			this.chan2AlmResettextBox.Name = "chan2AlmResettextBox";
			this.chan2AlmResettextBox.Size = new System.Drawing.Size(106, 20);
			this.chan2AlmResettextBox.TabIndex = 4;
			this.chan2AlmResettextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chan1AlmSetpttextBox_KeyPress);
			// 
			// chan2AlmResetlabel
			// 
			this.chan2AlmResetlabel.AutoSize = true;
			this.chan2AlmResetlabel.Location = new System.Drawing.Point(4, 47);
			this.chan2AlmResetlabel.Name = "chan2AlmResetlabel";
			this.chan2AlmResetlabel.Size = new System.Drawing.Size(38, 13);
			this.chan2AlmResetlabel.TabIndex = 3;
			this.chan2AlmResetlabel.Text = "Reset:";
			// 
			// chan2AlmSetpttextBox
			// 
			this.chan2AlmSetpttextBox.Location = new System.Drawing.Point(59, 19);
			this.chan2AlmSetpttextBox.Name = "chan2AlmSetpttextBox";
			this.chan2AlmSetpttextBox.Size = new System.Drawing.Size(106, 20);
			this.chan2AlmSetpttextBox.TabIndex = 2;
			this.chan2AlmSetpttextBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.chan1AlmSetpttextBox_KeyPress);
			// 
			// chan2AlmSetptlabel
			// 
			this.chan2AlmSetptlabel.AutoSize = true;
			this.chan2AlmSetptlabel.Location = new System.Drawing.Point(4, 26);
			this.chan2AlmSetptlabel.Name = "chan2AlmSetptlabel";
			this.chan2AlmSetptlabel.Size = new System.Drawing.Size(49, 13);
			this.chan2AlmSetptlabel.TabIndex = 1;
			this.chan2AlmSetptlabel.Text = "Setpoint:";
			// 
			// chan2Almlabel
			// 
			this.chan2Almlabel.AutoSize = true;
			this.chan2Almlabel.Location = new System.Drawing.Point(105, 4);
			this.chan2Almlabel.Name = "chan2Almlabel";
			this.chan2Almlabel.Size = new System.Drawing.Size(33, 13);
			this.chan2Almlabel.TabIndex = 0;
			this.chan2Almlabel.Text = "Alarm";
			// 
			// okbtn
			// 
			this.okbtn.Location = new System.Drawing.Point(12, 236);
			this.okbtn.Name = "okbtn";
			this.okbtn.Size = new System.Drawing.Size(75, 23);
			this.okbtn.TabIndex = 2;
			this.okbtn.Text = "OK";
			this.okbtn.UseVisualStyleBackColor = true;
			this.okbtn.Click += new System.EventHandler(this.okbtn_Click);
			// 
			// cancelbtn
			// 
			this.cancelbtn.Location = new System.Drawing.Point(147, 236);
			this.cancelbtn.Name = "cancelbtn";
			this.cancelbtn.Size = new System.Drawing.Size(75, 23);
			this.cancelbtn.TabIndex = 3;
			this.cancelbtn.Text = "Cancel";
			this.cancelbtn.UseVisualStyleBackColor = true;
			this.cancelbtn.Click += new System.EventHandler(this.cancelbtn_Click);
			// 
			// ChannelDisplaySetupForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(273, 262);
			this.Controls.Add(this.cancelbtn);
			this.Controls.Add(this.okbtn);
			this.Controls.Add(this.chan2groupBox);
			this.Controls.Add(this.chan1groupBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ChannelDisplaySetupForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Channel Setup";
			this.Load += new System.EventHandler(this.ChannelDisplaySetupForm_Load);
			this.chan1groupBox.ResumeLayout(false);
			this.chan1Alarmpanel.ResumeLayout(false);
			this.chan1Alarmpanel.PerformLayout();
			this.degChoicepanel.ResumeLayout(false);
			this.degChoicepanel.PerformLayout();
			this.chan2groupBox.ResumeLayout(false);
			this.chan2Alarmpanel.ResumeLayout(false);
			this.chan2Alarmpanel.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		
	}
}
