// Stand-in for a measuring instrument (tachometer, flow meter or temperature/humidity probe),
// which is not to be had here. It listens on a TCP port of 127.0.0.1 and answers the command
// protocol that PmRemote's windows parse: each command line is echoed, then answered. What it
// answers is computed: a reading that follows a slow sine wave, the max and min since they were
// cleared, two alarm outputs that latch from setpoints of its own, and a running total.
//   mono Instrument.exe <port> <ACT1|ACT3|F2A1X|F2A3X|THPROBE> <serial number> [centre value]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Instrument
{
	public class Instrument
	{
		public readonly string Model;
		public readonly string SerialNumber;
		public readonly int Port;
		public double Center;
		public double Amplitude;
		public double PeriodSeconds = 60.0;

		public double Max, Min, Total, MaxHumidity, MinHumidity;
		/// <summary>The alarm outputs: 1 latches at or above its setpoint, 2 at or below its own.</summary>
		public bool Alarm1, Alarm2;
		public double Alarm1Setpoint, Alarm2Setpoint;
		/// <summary>Every command line received, in order.</summary>
		public readonly List<string> Received = new List<string>();

		private readonly object sync = new object();
		private readonly DateTime start = DateTime.Now;
		private DateTime lastSample;
		private TcpListener listener;
		private Timer sampler;
		private readonly List<TcpClient> clients = new List<TcpClient>();

		public Instrument(int port, string model, string serialNumber, double? center = null)
		{
			Port = port;
			Model = model.ToUpperInvariant();
			SerialNumber = serialNumber;
			switch (Model)
			{
				case "ACT1":
				case "ACT3": Center = 1500.0; Amplitude = 500.0; break;
				case "F2A1X":
				case "F2A3X": Center = 50.0; Amplitude = 20.0; break;
				case "THPROBE": Center = 22.0; Amplitude = 3.0; break;
				default: throw new ArgumentException("unknown model " + model);
			}
			if (center.HasValue)
				Center = center.Value;
			Alarm1Setpoint = Center + Amplitude / 2;
			Alarm2Setpoint = Center - Amplitude / 2;
			lastSample = start;
			ClearMaxMin(true, true);
		}

		public bool IsProbe { get { return Model == "THPROBE"; } }
		public bool IsTotalizing { get { return Model == "F2A3X"; } }

		public string ProductString
		{
			get
			{
				switch (Model)
				{
					case "ACT1": return "ACT-1A";
					case "ACT3": return "ACT-3X";
					case "THPROBE": return "TH PROBE";
					default: return Model;
				}
			}
		}

		/// <summary>The reading at a moment: a sine wave around Center.</summary>
		public double Reading(DateTime at)
		{
			double t = (at - start).TotalSeconds;
			return Math.Round(Center + Amplitude * Math.Sin(2 * Math.PI * t / PeriodSeconds), 1);
		}

		public double Humidity(DateTime at)
		{
			double t = (at - start).TotalSeconds;
			return Math.Round(45.0 + 10.0 * Math.Cos(2 * Math.PI * t / PeriodSeconds), 1);
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			sampler = new Timer(delegate { Sample(); }, null, 0, 100);
			new Thread(AcceptClients) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			sampler.Dispose();
			listener.Stop();
			lock (sync)
			{
				foreach (TcpClient client in clients)
					client.Close();
				clients.Clear();
			}
		}

		/// <summary>Takes the reading into the max, min, total and alarm outputs.</summary>
		private void Sample()
		{
			lock (sync)
			{
				DateTime now = DateTime.Now;
				double value = Reading(now);
				Max = Math.Max(Max, value);
				Min = Math.Min(Min, value);
				MaxHumidity = Math.Max(MaxHumidity, Humidity(now));
				MinHumidity = Math.Min(MinHumidity, Humidity(now));
				Total += value * (now - lastSample).TotalMinutes;
				lastSample = now;
				if (value >= Alarm1Setpoint)
					Alarm1 = true;
				if (value <= Alarm2Setpoint)
					Alarm2 = true;
			}
		}

		private void ClearMaxMin(bool max, bool min)
		{
			DateTime now = DateTime.Now;
			if (max)
			{
				Max = Reading(now);
				MaxHumidity = Humidity(now);
			}
			if (min)
			{
				Min = Reading(now);
				MinHumidity = Humidity(now);
			}
		}

		private void AcceptClients()
		{
			try
			{
				while (true)
				{
					TcpClient client = listener.AcceptTcpClient();
					lock (sync)
						clients.Add(client);
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}
			catch (SocketException) { }
			catch (ObjectDisposedException) { }
		}

		/// <summary>Reads command lines (ending in "\r\n") and sends back the echo and the answer.</summary>
		private void Serve(TcpClient client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				StringBuilder line = new StringBuilder();
				int b;
				while ((b = stream.ReadByte()) != -1)
				{
					if (b == '\r')
						continue;
					if (b != '\n')
					{
						line.Append((char)b);
						continue;
					}
					string command = line.ToString().Trim();
					line.Clear();
					if (command == "")
						continue;
					StringBuilder reply = new StringBuilder(command + "\r\n");
					foreach (string answer in Answer(command))
						reply.Append(answer + "\r\n");
					byte[] bytes = Encoding.ASCII.GetBytes(reply.ToString());
					stream.Write(bytes, 0, bytes.Length);
				}
			}
			catch (IOException) { }
			catch (ObjectDisposedException) { }
			finally
			{
				client.Close();
				lock (sync)
					clients.Remove(client);
			}
		}

		/// <summary>The answer lines to one command.</summary>
		public virtual string[] Answer(string command)
		{
			lock (sync)
			{
				Received.Add(command);
				string[] words = command.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				DateTime now = DateTime.Now;
				switch (words[0].ToUpperInvariant())
				{
					case "@BD":
						return new[] { "OK" };
					case "@SERNO":
						return new[] { SerialNumber };
					case "@PI":
						return new[] { ProductString, "OK" };
					case "@D0":
						return new[] { "OK", Values(Reading(now), Humidity(now)) };
					case "@MX":
						return new[] { "OK", Values(Max, MaxHumidity) };
					case "@MN":
						return new[] { "OK", Values(Min, MinHumidity) };
					case "@RE":
						int what;
						if (words.Length < 2 || !int.TryParse(words[1], out what))
							return new[] { "ERR" };
						if (what == 15)
							Alarm1 = Alarm2 = false;
						else if (what == 16)
							Total = 0;
						else if (what == 32)
							ClearMaxMin(true, false);
						else if (what == 64)
							ClearMaxMin(false, true);
						else
							return new[] { "ERR" };
						return new[] { "OK" };
					case "@PSN":
						return new[] { "Probe S/N: " + SerialNumber };
					case "@CT":
						return new[] { IsTotalizing ? "TOTAL" : "RATE" };
					default:
						return new[] { "ERR" };
				}
			}
		}

		private string Values(double value, double humidity)
		{
			CultureInfo c = CultureInfo.InvariantCulture;
			if (IsProbe)
				return value.ToString("F1", c) + ", " + humidity.ToString("F1", c);
			return value.ToString("F1", c) + "," + (Alarm1 ? "A" : "I") + "," + (Alarm2 ? "A" : "I");
		}

		public static int Main(string[] args)
		{
			if (args.Length < 3)
			{
				Console.Error.WriteLine("usage: Instrument.exe <port> <ACT1|ACT3|F2A1X|F2A3X|THPROBE> <serial number> [centre value]");
				return 2;
			}
			double? center = null;
			if (args.Length > 3)
				center = double.Parse(args[3], CultureInfo.InvariantCulture);
			Instrument instrument = new Instrument(int.Parse(args[0]), args[1], args[2], center);
			instrument.Start();
			Console.WriteLine(instrument.ProductString + " " + instrument.SerialNumber + " on 127.0.0.1:" + instrument.Port);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}
	}
}
