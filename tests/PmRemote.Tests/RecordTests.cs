/*
 * Records from a device through RecordForm and checks the files it writes. CSV recording writes
 * about a line a second with the serial number, writes the rest when recording stops, and appends
 * without a new header. The TH probe's two channels are recorded in °F, and the Track-It format is
 * a binary file. One test walks the record setup dialog through its formats, rates, options and
 * the save dialog that picks the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PmRemote.Tests
{
	public class RecordTests
	{
		/// <summary>
		/// Any file left from an earlier run is deleted, so the line and byte counts start from
		/// nothing.
		/// </summary>
		private static string TempFile(string name)
		{
			string file = Path.Combine(Path.GetTempPath(), name);
			File.Delete(file);
			return file;
		}

		/// <summary>
		/// Records for about ms milliseconds by checking and then clearing the record box.
		/// </summary>
		private static void RecordFor(RecordForm record, int ms)
		{
			CheckBox toggle = Ui.Find<CheckBox>(record, "toggleRecordCheckbox");
			toggle.Checked = true;
			Ui.Wait(ms);
			toggle.Checked = false;
		}

		[Theory]
		[InlineData(MainForm.USBExpressMode)]
		[InlineData(MainForm.NormalSerialMode)]
		[InlineData(MainForm.EthernetMode)]
		public void RecordWritesACsvLineEachSecond(int connection)
		{
			string file = TempFile("pm-record-" + connection + ".csv");
			using (Bench bench = new Bench(connection, "F2A3X", "F3001"))
			{
				RecordForm record = bench.Record();
				Ui.SetupRecord(record, file);
				CheckBox toggle = Ui.Find<CheckBox>(record, "toggleRecordCheckbox");
				toggle.Checked = true;
				// About 3.6 seconds at one line a second.
				Ui.Wait(3600);
				// The reading shows in the window, in a font that fits its label.
				Assert.InRange(double.Parse(record.ValueLabel.Text), 30.0, 70.0);
				Assert.True(record.ValueLabel.Font.Height <= record.ValueLabel.Height);
				toggle.Checked = false;
			}
			string[] lines = File.ReadAllLines(file);
			Assert.Equal("Date Time,Value,Serial no.", lines[0]);
			// The serial number ends the first data line; the append test shows it is written
			// there only.
			Assert.EndsWith(",F3001", lines[1]);
			// The header plus two to four data lines allows for the timing of the first and last
			// samples.
			Assert.InRange(lines.Length, 3, 5);
		}

		[Fact]
		public void RecordSetupOffersEachFormatsRatesAndPicksTheFile()
		{
			string picked = TempFile("pm-picked.csv");
			using (Bench bench = new Bench(MainForm.NormalSerialMode, "THPROBE", "P5"))
			{
				RecordForm record = bench.Record();
				Ui.Dialog = f =>
				{
					RecordSetupForm setup = (RecordSetupForm)f;
					Assert.True(setup.trackitFormatbtn.Checked);
					// Track-It is the default format, with its own rate list, a 2000 ms rate and
					// appending disabled.
					Assert.Equal(setup.m_Track_It_SampleRateArray, setup.recordratecomboBox.Items.Cast<string>());
					Assert.Equal(2000, setup.m_RecordAsTrackItRate);
					Assert.False(setup.fileappendcheckBox.Enabled);

					setup.recordfiletextBox.Text = "/tmp/run.dat";
					setup.cvsformatbtn.Checked = true;
					// Switching to CSV changes the file's extension and the rate list, and "2
					// Min." becomes 120000 ms.
					Assert.Equal("/tmp/run.csv", setup.recordfiletextBox.Text);
					Assert.Equal(setup.m_CSVSampleRateArray, setup.recordratecomboBox.Items.Cast<string>());
					setup.recordratecomboBox.SelectedItem = "2 Min.";
					Assert.Equal(120000, setup.m_RecordRate);
					setup.fileappendcheckBox.Checked = true;
					setup.chan1tagtextBox.Text = "OVEN";
					setup.degFbtn.Checked = true;

					// The "..." button: Mono's save dialog, given the file's name.
					Ui.Dialog = d =>
					{
						// The save dialog's file name box is its only editable plain ComboBox, so
						// the picked path is typed there before Save is clicked.
						d.Controls.OfType<ComboBox>().Single(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList).Text = picked;
						d.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
					};
					Ui.Click(setup, "filebrowsebtn");
					Assert.Equal(picked, setup.recordfiletextBox.Text);
					Ui.Click(setup, "okbtn");
				};
				Ui.Click(record, "recordsetupbtn");
				Assert.Empty(Ui.Failures);
				Assert.Equal("OVEN", record.chan1taglabel.Text);
				Assert.Equal("°F", record.chan1unitlabel.Text);
				// OK hands the tag, unit, file name, append flag and rate to RecordForm, and the
				// file's folder, without a trailing slash, becomes MainForm.m_RecordPath.
				Assert.Equal(picked, record.m_RecordFileName);
				Assert.Equal(Path.GetTempPath().TrimEnd('/'), MainForm.m_RecordPath);
				Assert.True(MainForm.m_AppendFile);
				Assert.Equal(120000, record.RecordingTimer.Interval);
			}
		}

		/// <summary>The lines still waiting are written when recording stops; appending adds lines
		/// without a new header or serial number.</summary>
		[Fact]
		public void CsvRecordingWritesTheRestOnStopAndAppends()
		{
			string file = TempFile("pm-append.csv");
			using (Bench bench = new Bench(MainForm.EthernetMode, "ACT1", "A1"))
			{
				RecordForm record = bench.Record();
				Ui.SetupRecord(record, file);
				// 2.8 seconds gives the header and two or three lines.
				RecordFor(record, 2800);
				int first = File.ReadAllLines(file).Length;
				Assert.InRange(first, 3, 4);

				Ui.SetupRecord(record, file, more: s => s.fileappendcheckBox.Checked = true);
				RecordFor(record, 2800);
				string[] lines = File.ReadAllLines(file);
				// Appending adds two or three more lines, while the header and the serial number
				// each still appear only once.
				Assert.InRange(lines.Length, first + 2, first + 3);
				Assert.Equal(1, lines.Count(l => l.StartsWith("Date Time")));
				Assert.Equal(1, lines.Count(l => l.EndsWith(",A1")));
			}
		}

		[Fact]
		public void ThProbeCsvRecordsBothChannelsWithChannelOneInF()
		{
			string file = TempFile("pm-th.csv");
			using (Bench bench = new Bench(MainForm.NormalSerialMode, "THPROBE", "P6"))
			{
				RecordForm record = bench.Record();
				Ui.SetupRecord(record, file, more: s => s.degFbtn.Checked = true);
				RecordFor(record, 2800);
			}
			string[] lines = File.ReadAllLines(file);
			Assert.Equal("Date Time, Temperature, Humidity, Serial no.", lines[0]);
			string[] first = lines[1].Split(',');
			Assert.Equal("P6", first[3]);
			// Temperature in °F lies between 64 and 79, and humidity between 30 and 60.
			Assert.InRange(double.Parse(first[1]), 64.0, 79.0);
			Assert.InRange(double.Parse(first[2]), 30.0, 60.0);
		}

		[Fact]
		public void ThProbeTrackItFileHasHeaderSamplesAndTrailer()
		{
			string file = TempFile("pm-th.dat");
			// Seconds since 1970 by the local clock, compared below with the time stored in the
			// header.
			long now = (long)(DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds;
			using (Bench bench = new Bench(MainForm.NormalSerialMode, "THPROBE", "P7"))
			{
				RecordForm record = bench.Record();
				Ui.SetupRecord(record, file, trackIt: true);
				// 4.7 seconds at the default 2000 ms Track-It rate gives two samples.
				RecordFor(record, 4700);
			}
			byte[] data = File.ReadAllBytes(file);
			int header = MainForm.TRACKITCONFIGLENGTH;
			// The file holds the configuration header, an 8-byte block, two 4-byte samples and a
			// 2-byte trailer.
			Assert.Equal(header + 8 + 2 * 4 + 2, data.Length);
			Assert.InRange(BitConverter.ToUInt32(data, 41), now - 5, now + 5);
			Assert.Equal(new byte[] { 1, 0 }, new[] { data[49], data[50] });
			Assert.Equal(new byte[] { 255, 255, 150, 165, 0, 0, 0, 1 }, data.Skip(header).Take(8));
			for (int sample = header + 8; sample < data.Length - 2; sample += 4)
			{
				// Each sample holds two big-endian 16-bit values in tenths: temperature from 18.0
				// to 26.0 and humidity from 30.0 to 60.0.
				Assert.InRange(data[sample] * 256 + data[sample + 1], 180, 260);
				Assert.InRange(data[sample + 2] * 256 + data[sample + 3], 300, 600);
			}
			Assert.Equal(new byte[] { 170, 170 }, data.Skip(data.Length - 2));
		}
	}
}
