/*
 * Checks MainForm's static helpers: alarm state, byte conversion and reply formatting. It also
 * checks that the connection and record settings chosen in one window come back in the next one
 * through the setup file.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PmRemote.Tests
{
	public class MainFormTests
	{
		[Fact]
		public void SettingsChosenInOneRunAreThereInTheNext()
		{
			// SetupFileName is static, so it points at a temporary file for this test and is
			// restored in finally, with the file deleted before and after.
			string saved = MainForm.SetupFileName;
			MainForm.SetupFileName = Path.Combine(Path.GetTempPath(), "pm-settings.cfg");
			File.Delete(MainForm.SetupFileName);
			try
			{
				MainForm main = Ui.MainWindow(MainForm.NormalSerialMode, 4567, "/tmp/pm-port");
				MainForm.m_RecordPath = "/tmp/records";
				Ui.Find<RadioButton>(main, "ethernetRadioButton").Checked = true;
				Ui.Close(main);
				// The statics are changed after the first window closes, so the checks below pass
				// only if the new window reads them back from the file.
				MainForm.ConnectionMODE = MainForm.USBExpressMode;
				MainForm.m_RecordPath = "";

				main = new MainForm();
				main.Show();
				Assert.True(Ui.Find<RadioButton>(main, "ethernetRadioButton").Checked);
				Assert.Equal(MainForm.EthernetMode, MainForm.ConnectionMODE);
				Assert.Equal("/tmp/pm-port", Ui.Find<ComboBox>(main, "portNameComboBox").Text);
				Assert.Equal("127.0.0.1", Ui.Find<TextBox>(main, "ipAddressTextBox").Text);
				Assert.Equal("4567", Ui.Find<TextBox>(main, "tcpPortTextBox").Text);
				Assert.Equal("/tmp/records", MainForm.m_RecordPath);
				Ui.Close(main);
			}
			finally
			{
				File.Delete(MainForm.SetupFileName);
				MainForm.SetupFileName = saved;
			}
		}

		[Theory]
		[InlineData(1, false, 10.0, true)]   // low: sets at the setpoint
		[InlineData(1, false, 12.0, false)]  // low: between, not yet set
		[InlineData(1, true, 12.0, true)]    // low: between, stays set
		[InlineData(1, true, 15.0, false)]   // low: clears at the reset point
		[InlineData(2, false, 15.0, true)]   // high: sets at the setpoint
		[InlineData(2, false, 12.0, false)]  // high: between, not yet set
		[InlineData(2, true, 12.0, true)]    // high: between, stays set
		[InlineData(2, true, 10.0, false)]   // high: clears at the reset point
		[InlineData(0, true, -99.0, false)]  // off
		public void IsAlarmKeepsItsStateBetweenSetAndResetPoints(short type, bool inAlarm, double value, bool expected)
		{
			// The setpoint and reset point bracket the band from 10 to 15, so 12.0 lies between
			// them and the alarm keeps whatever state it had.
			double setpoint = type == 1 ? 10.0 : 15.0;
			double resetpoint = type == 1 ? 15.0 : 10.0;
			Assert.Equal(expected, MainForm.IsAlarm(value, inAlarm, type, setpoint, resetpoint));
		}

		[Fact]
		public void DecToHexGivesTwosComplementHighByteFirst()
		{
			// The results are 16-bit two's complement, high byte first. With true the value is
			// taken in tenths: 22.7 gives 227 = 0x00E3 and -10.0 gives -100 = 0xFF9C. With false,
			// 60.0 stays 60 = 0x003C.
			Assert.Equal(new byte[] { 0x00, 0xE3 }, MainForm.decToHex(22.7, true));
			Assert.Equal(new byte[] { 0xFF, 0x9C }, MainForm.decToHex(-10.0, true));
			Assert.Equal(new byte[] { 0x00, 0x3C }, MainForm.decToHex(60.0, false));
		}

		[Fact]
		public void FormatReplyDropsTheStatusLinesWithTheTag()
		{
			// Lines starting with the tag "SR3" are dropped, and what is left starts with the
			// echoed "@SERNO". Substring(6) skips those six characters to reach the serial number.
			string reply = MainForm.FormatReplyStWith("SR3 LOW BATTERY\n@SERNO\nSR3\nAB123\n", "SR3");
			Assert.Equal("AB123", reply.Substring(6).Trim());
		}
	}
}
