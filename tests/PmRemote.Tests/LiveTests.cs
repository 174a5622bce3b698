/*
 * Drives the Live window against a device in each connection mode. It covers connecting and
 * titling, polling and how polling recovers from empty or odd replies, and the alarm lamps shown
 * per model. It also checks the Max, Min and reset buttons with the commands they send, the TH
 * probe's two channels and alarm setup, colors and units saved per serial number, and the
 * hand-over to the configuration window. MainForm.pmLf[0] and MainForm.pmCf[0] hold the open Live
 * and configuration windows, and several tests check that each slot is cleared when its window
 * closes.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PmRemote.Tests
{
	public class LiveTests
	{
		[Fact]
		public void EthernetWithNothingListeningSaysItCannotConnect()
		{
			// A free port is used so that nothing listens, and the first message must be the
			// connect failure naming the address.
			MainForm main = Ui.MainWindow(MainForm.EthernetMode, Ui.FreePort());
			LiveForm live = Ui.OpenLive(main);
			Assert.True(Ui.Pump(() => Ui.Messages.Count > 0));
			Assert.Equal("Can not connect to device 127.0.0.1", Ui.Messages[0]);
			Ui.Close(live, main);
			// The Live slot must be cleared on close even though no connection ever came up.
			Assert.Null(MainForm.pmLf[0]);
		}

		/// <summary>Each connection mode: the Live window connects, takes the serial number as its
		/// title and shows a reading that changes, with the activity light blinking.</summary>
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
				Panel activity = Ui.Find<Panel>(live, "ActivityLed");
				// The light's present state is kept, so a change can be detected whichever state
				// it starts in.
				bool blink = activity.Visible;
				// The wait succeeds only once a later poll shows a different, non-empty value.
				Assert.True(Ui.Pump(() => value.Text != first && value.Text != ""), "the reading stays " + first);
				Assert.True(Ui.Pump(() => activity.Visible != blink), "the activity light does not blink");
				// A poll that gets no reply shows the dots, and polling goes on.
				bench.Device.Readings.Enqueue(new string[0]);
				Assert.True(Ui.Pump(() => value.Text == "....."), "no dots for a poll without a reply");
				Assert.True(Ui.Pump(() => value.Text != "....." && value.Text != ""), "polling stopped after a poll without a reply");
				// A second click while the window is open opens no second one.
				Ui.Click(bench.Main, "liveButton");
				// The slot still holds the first window, so the click neither replaced it nor
				// opened another.
				Assert.Same(live, MainForm.pmLf[0]);
				// Closing the main window closes the Live window too, ending its receive thread.
				Ui.Close(bench.Main);
				Assert.Null(MainForm.pmLf[0]);
			}
		}

		[Theory]
		[InlineData("ACT3", true, true, false)]
		[InlineData("F2A3X", true, false, true)]
		[InlineData("F2A1X", false, false, false)]
		[InlineData("ACT1", false, false, false)]
		public void OneChannelModelsShowTheirAlarmLampsAndTotalReset(string model, bool lamp1, bool lamp2, bool totalReset)
		{
			using (Bench bench = new Bench(MainForm.EthernetMode, model))
			{
				// Setpoints beyond any reading keep the device from latching an alarm by itself,
				// so the flags hold only what the test sets: alarm 1 off, alarm 2 on.
				bench.Device.Alarm1Setpoint = double.MaxValue;
				bench.Device.Alarm2Setpoint = double.MinValue;
				bench.Device.Alarm1 = false;
				bench.Device.Alarm2 = true;
				LiveForm live = bench.Live();
				// Lamp 2 must turn red whether or not the model shows it, so the ACT1 and F2A1X
				// rows check the colour of a hidden panel.
				Assert.True(Ui.Pump(() => live.AlarmPanel2.BackColor == Color.Red), "alarm 2 is not red");
				Assert.Equal(Color.SpringGreen, live.AlarmPanel1.BackColor);
				Assert.Equal(lamp1, live.AlarmPanel1.Visible);
				Assert.Equal(lamp2, live.AlarmPanel2.Visible);
				Assert.Equal(totalReset, Ui.Find<Button>(live, "totalizeResetBtn").Visible);
				// Alarm 1 is raised after the window opened, so the lamps must be refreshed by
				// later polls as well as the first one.
				bench.Device.Alarm1 = true;
				Assert.True(Ui.Pump(() => live.AlarmPanel1.BackColor == Color.Red), "alarm 1 is not red");
			}
		}

		[Fact]
		public void NegativeReadingIsShownWithEquals()
		{
			// With the centre at -500 the readings are negative, and the label must show "="
			// followed by a number from 1 to 1000.
			using (Bench bench = new Bench(MainForm.EthernetMode, "ACT1", "N1", -500))
			{
				string reading = Ui.Reading(bench.Live());
				Assert.StartsWith("=", reading);
				Assert.InRange(double.Parse(reading.Substring(1)), 1.0, 1000.0);
			}
		}

		[Fact]
		public void MaxMinAndLiveButtonsSwitchTheReading()
		{
			using (Bench bench = new Bench(MainForm.EthernetMode, "ACT3"))
			{
				// These values are set beyond the ACT3 readings, so the Max and Min buttons must
				// show them exactly, with one decimal.
				bench.Device.Max = 9999.0;
				bench.Device.Min = 12.5;
				LiveForm live = bench.Live();
				Label value = Ui.Find<Label>(live, "ValueLabel");
				Label mode = Ui.Find<Label>(live, "LiveLabel");
				Ui.Reading(live);
				Ui.Click(live, "MaxButton");
				Assert.True(Ui.Pump(() => value.Text == "9999.0"), "max shows " + value.Text);
				Assert.Equal("Max", mode.Text);
				Ui.Click(live, "MinButton");
				Assert.True(Ui.Pump(() => value.Text == "12.5"), "min shows " + value.Text);
				Assert.Equal("Min", mode.Text);
				Ui.Click(live, "LiveButton");
				Assert.True(Ui.Pump(() => value.Text != "" && value.Text != "12.5"));
				Assert.Equal("Live", mode.Text);
			}
		}

		[Fact]
		public void ClearAlarmResetAndTotalResetClearTheInstrument()
		{
			using (Bench bench = new Bench(MainForm.EthernetMode, "F2A3X"))
			{
				// As in the lamp test, setpoints beyond any reading keep the device's alarm flags
				// as set here, so alarm 1 stays on until the reset button clears it.
				bench.Device.Alarm1Setpoint = double.MaxValue;
				bench.Device.Alarm2Setpoint = double.MinValue;
				bench.Device.Max = 9999.0;
				bench.Device.Alarm1 = true;
				LiveForm live = bench.Live();
				Ui.Reading(live);
				// Clear resets both max and min (the "@RE 32" and "@RE 64" checked below), which
				// brings the device's Max below 9999.0.
				Ui.Click(live, "ClearButton");
				Assert.True(bench.Device.Max < 9999.0);
				Ui.Click(live, "resetbtn");
				Assert.False(bench.Device.Alarm1);
				// The total is awaited above zero first, so the reset below has something to
				// clear.
				Assert.True(Ui.Pump(() => bench.Device.Total > 0));
				Button totalReset = Ui.Find<Button>(live, "totalizeResetBtn");
				// The button's screen rectangle is mapped back into window coordinates, so the
				// whole button must lie inside the client area.
				Assert.True(live.ClientRectangle.Contains(live.RectangleToClient(totalReset.RectangleToScreen(totalReset.ClientRectangle))), "Total Reset lies outside the window");
				Ui.Click(live, "totalizeResetBtn");
				// The check is below 1.0 rather than exactly 0, since sampling can add to the
				// total between the reset and this line.
				Assert.True(bench.Device.Total < 1.0);
				string[] resets = bench.Device.Received.Where(c => c.StartsWith("@RE")).ToArray();
				// Clear, Reset and Total Reset must send exactly these reset commands, in this
				// order, and no others.
				Assert.Equal(new[] { "@RE 32", "@RE 64", "@RE 15", "@RE 16" }, resets);
			}
		}

		/// <summary>The TH probe: both channels, the Setup dialog converting the setpoints to F,
		/// and the channel lamps from the alarm setup.</summary>
		[Fact]
		public void ThProbeShowsBothChannelsAndAlarmsFromSetup()
		{
			using (Bench bench = new Bench(MainForm.NormalSerialMode, "THPROBE", "P77"))
			{
				LiveForm live = bench.Live();
				Assert.Equal("P77", live.Text);
				Assert.True(live.twochandisplaypanel.Visible);
				// Channel 1 is the temperature in °C and channel 2 the humidity, each checked
				// against a range that covers the readings' swing.
				Assert.InRange(double.Parse(Ui.Reading(live, "ch1valuelabel")), 18.0, 26.0);
				Assert.InRange(double.Parse(Ui.Reading(live, "ch2valuelabel")), 30.0, 60.0);
				// Mono draws no line taller than its label: the readings' font must fit.
				Assert.InRange(live.ch1valuelabel.Font.Height, 1, live.ch1valuelabel.Height);
				Assert.Equal(Color.Green, live.chan1Almpanel.BackColor);

				ChannelDisplaySetupForm setup = null;
				Ui.Dialog = f =>
				{
					setup = (ChannelDisplaySetupForm)f;
					setup.chan1AlmHighbtn.Checked = true;
					setup.chan1AlmSetpttextBox.Text = "0.0";
					setup.chan1AlmResettextBox.Text = "-10.0";
					setup.degFbtn.Checked = true;
					// Choosing °F converts the typed values in place: 0.0 × 9/5 + 32 = 32.0 and
					// -10.0 × 9/5 + 32 = 14.0.
					Assert.Equal("32.0", setup.chan1AlmSetpttextBox.Text);
					Assert.Equal("14.0", setup.chan1AlmResettextBox.Text);
					setup.okbtn.PerformClick();
				};
				live.setupbtn.PerformClick();
				Assert.NotNull(setup);
				Assert.Equal("°F", live.chan1unitlabel.Text);
				// A high alarm at 32 °F, with channel 1 readings above it, must turn the channel 1
				// lamp red.
				Assert.True(Ui.Pump(() => live.chan1Almpanel.BackColor == Color.Red), "channel 1 lamp is not red");
				// The range 64 to 79 is the 18 to 26 °C range in °F, which is 64.4 to 78.8.
				Assert.InRange(double.Parse(live.ch1valuelabel.Text), 64.0, 79.0);
				Assert.Equal(Color.Green, live.chan2Almpanel.BackColor);

				// A low alarm below the reading turns the lamp back green.
				Ui.Dialog = f =>
				{
					setup = (ChannelDisplaySetupForm)f;
					setup.chan1AlmLowBtn.Checked = true;
					setup.chan1AlmSetpttextBox.Text = "0.0";
					setup.chan1AlmResettextBox.Text = "10.0";
					setup.okbtn.PerformClick();
				};
				live.setupbtn.PerformClick();
				Assert.True(Ui.Pump(() => live.chan1Almpanel.BackColor == Color.Green), "channel 1 lamp stays red");

				// A second channel that is no number shows as it came, and polling goes on.
				bench.Device.Readings.Enqueue(new[] { "OK", "21.0, --.-" });
				Assert.True(Ui.Pump(() => live.ch2valuelabel.Text == "--.-"), "channel 2 shows " + live.ch2valuelabel.Text);
				Assert.True(Ui.Pump(() => live.ch2valuelabel.Text != "--.-"), "polling stopped after channel 2 was no number");
			}
		}

		[Fact]
		public void SetupRefusesAResetPointOnTheWrongSide()
		{
			using (ChannelDisplaySetupForm setup = new ChannelDisplaySetupForm())
			{
				Ui.EnsureBoxCloser();
				Ui.Messages.Clear();
				Ui.Dialog = f =>
				{
					// A high alarm whose reset point of 60 lies above its setpoint of 50 is
					// refused, and the dialog stays open.
					setup.chan2Almhighbtn.Checked = true;
					setup.chan2AlmSetpttextBox.Text = "50";
					setup.chan2AlmResettextBox.Text = "60";
					setup.okbtn.PerformClick();
					Assert.True(setup.Visible);
					// As a low alarm the same pair is accepted, because the reset point may lie
					// above the setpoint, so the second OK closes the dialog with OK.
					setup.chan2AlmLowbtn.Checked = true;
					setup.okbtn.PerformClick();
				};
				Assert.Equal(DialogResult.OK, setup.ShowDialog());
				Assert.Equal(new[] { "The reset point of channel 2 must be smaller than or equal to the set point." }, Ui.Messages);
				// alarmType 1 is the low alarm, matching the type numbers in the IsAlarm test, and
				// the reset point is kept as typed.
				Assert.Equal(1, setup.m_DisplayChan2AlarmSetup.alarmType);
				Assert.Equal(60.0, setup.m_DisplayChan2AlarmSetup.resetpoint);
			}
		}

		[Fact]
		public void SavedColorsAndUnitsComeBackInTheNextLiveWindow()
		{
			using (Bench bench = new Bench(MainForm.EthernetMode, "ACT1", "C42"))
			{
				// The file is deleted first, so the second window can only get the colors and
				// units from what this run saves.
				File.Delete("C42.ini");
				LiveForm live = bench.Live();
				Label value = Ui.Find<Label>(live, "ValueLabel");
				// The color dialog is a private field, read by reflection so that each dialog hook
				// can set the color it returns.
				ColorDialog colors = (ColorDialog)typeof(LiveForm).GetField("colorDialog1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(live);
				Ui.Dialog = f => { colors.Color = Color.Blue; f.DialogResult = DialogResult.OK; };
				value.ContextMenuStrip.Items["backgroundColorToolStripMenuItem"].PerformClick();
				Ui.Dialog = f => { colors.Color = Color.Yellow; f.DialogResult = DialogResult.OK; };
				value.ContextMenuStrip.Items["displayColorToolStripMenuItem"].PerformClick();
				Assert.Equal(Color.Blue.ToArgb(), value.BackColor.ToArgb());
				Assert.Equal(Color.Yellow.ToArgb(), value.ForeColor.ToArgb());
				live.EngUnits.Text = "m/s";
				value.ContextMenuStrip.Items["saveColorsToolStripMenuItem"].PerformClick();
				Assert.True(File.Exists("C42.ini"));
				Ui.Close(live);

				// A new Live window for the same serial number must load the units and both colors
				// back from the file.
				live = bench.Live();
				value = Ui.Find<Label>(live, "ValueLabel");
				Assert.Equal("m/s", live.EngUnits.Text);
				Assert.Equal("C42", live.Text);
				Assert.Equal(Color.Blue.ToArgb(), value.BackColor.ToArgb());
				Assert.Equal(Color.Yellow.ToArgb(), value.ForeColor.ToArgb());
				File.Delete("C42.ini");
			}
		}

		[Fact]
		public void ConfigurationReplacesTheLiveWindowUntilItIsClosed()
		{
			using (Bench bench = new Bench(MainForm.EthernetMode, "ACT3", "K9"))
			{
				LiveForm live = bench.Live();
				Label value = Ui.Find<Label>(live, "ValueLabel");
				// Choosing Configuration replaces the Live window with a configuration window
				// filled with the device's units and its serial number as the header.
				value.ContextMenuStrip.Items["configurationToolStripMenuItem"].PerformClick();
				Ui.Wait(200);
				Assert.Null(MainForm.pmLf[0]);
				ConfigForm config = MainForm.pmCf[0];
				Assert.NotNull(config);
				Assert.Equal("RPM", config.EngUnits.Text);
				Assert.Equal("K9", config.WindowHeaderBox.Text);

				// A new Live window cannot open a second configuration while one is open.
				live = bench.Live();
				// While a configuration window is open, the item does nothing and both slots keep
				// their windows.
				Ui.Find<Label>(live, "ValueLabel").ContextMenuStrip.Items["configurationToolStripMenuItem"].PerformClick();
				Assert.Same(live, MainForm.pmLf[0]);
				Assert.Same(config, MainForm.pmCf[0]);

				Ui.Close(config);
				Assert.Null(MainForm.pmCf[0]);
				// Once the configuration window is closed, the item works again.
				Ui.Find<Label>(live, "ValueLabel").ContextMenuStrip.Items["configurationToolStripMenuItem"].PerformClick();
				Ui.Wait(200);
				Assert.NotNull(MainForm.pmCf[0]);
				Assert.Null(MainForm.pmLf[0]);
			}
		}
	}
}
