using System.IO;
using System.Windows.Forms;
using Xunit;

namespace PmRemote.Tests
{
	public class RecordTests
	{
		[Theory]
		[InlineData(MainForm.USBExpressMode)]
		[InlineData(MainForm.NormalSerialMode)]
		[InlineData(MainForm.EthernetMode)]
		public void RecordWritesACsvLineEachSecond(int connection)
		{
			string file = Path.Combine(Path.GetTempPath(), "pm-record-" + connection + ".csv");
			File.Delete(file);
			using (Bench bench = new Bench(connection, "F2A3X", "F3001"))
			{
				RecordForm record = bench.Record();
				Ui.SetupRecord(record, file);
				CheckBox toggle = Ui.Find<CheckBox>(record, "toggleRecordCheckbox");
				toggle.Checked = true;
				Ui.Wait(3600);
				toggle.Checked = false;
			}
			string[] lines = File.ReadAllLines(file);
			Assert.Equal("Date Time,Value,Serial no.", lines[0]);
			Assert.EndsWith(",F3001", lines[1]);
			Assert.InRange(lines.Length, 3, 5);
		}
	}
}
