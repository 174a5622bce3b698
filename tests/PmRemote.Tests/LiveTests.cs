using System;
using System.Windows.Forms;
using Xunit;

namespace PmRemote.Tests
{
	public class LiveTests
	{
		[Fact]
		public void EthernetWithNothingListeningSaysItCannotConnect()
		{
			MainForm main = Ui.MainWindow(MainForm.EthernetMode, Ui.FreePort());
			LiveForm live = Ui.OpenLive(main);
			Assert.True(Ui.Pump(() => Ui.Messages.Count > 0));
			Assert.Equal("Can not connect to device 127.0.0.1", Ui.Messages[0]);
			Ui.Close(live, main);
			Assert.Null(MainForm.pmLf[0]);
		}

		/// <summary>Each connection mode: the Live window connects, takes the serial number as its
		/// title and shows a reading that changes.</summary>
		[Theory]
		[InlineData(MainForm.USBExpressMode)]
		[InlineData(MainForm.NormalSerialMode)]
		[InlineData(MainForm.EthernetMode)]
		public void LiveConnectsAndShowsAChangingReading(int connection)
		{
			using (Bench bench = new Bench(connection, "ACT1", "E1001"))
			{
				LiveForm live = bench.Live();
				Assert.Equal("E1001", live.Text);
				string first = Ui.Reading(live);
				Label value = Ui.Find<Label>(live, "ValueLabel");
				Assert.True(Ui.Pump(() => value.Text != first && value.Text != ""), "the reading stays " + first);
			}
		}
	}
}
