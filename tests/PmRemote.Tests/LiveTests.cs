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
			Ui.Messages.Clear();
			LiveForm live = Ui.OpenLive(main);
			Assert.True(Ui.Pump(() => Ui.Messages.Count > 0));
			Assert.Equal("Can not connect to device 127.0.0.1", Ui.Messages[0]);
			Ui.Close(live, main);
			Assert.Null(MainForm.pmLf[0]);
		}

		[Fact]
		public void EthernetLiveShowsTheSerialNumberAndAChangingReading()
		{
			int port = Ui.FreePort();
			Instrument.Instrument instrument = new Instrument.Instrument(port, "ACT1", "E1001");
			instrument.Start();
			try
			{
				MainForm main = Ui.MainWindow(MainForm.EthernetMode, port);
				LiveForm live = Ui.OpenLive(main);
				Label value = Ui.Find<Label>(live, "ValueLabel");
				Assert.Equal("E1001", live.Text);
				Assert.True(Ui.Pump(() => value.Text != "" && value.Text != "....."));
				string first = value.Text;
				Assert.True(Ui.Pump(() => value.Text != first && value.Text != ""));
				Ui.Close(live, main);
			}
			finally
			{
				instrument.Stop();
			}
		}
	}
}
