/*
 * Runs one device-reading window. On load it opens a USB, serial or TCP link chosen by
 * MainForm.ConnectionMODE, settles the baud rate, reads the serial number and picks a one- or
 * two-channel layout from the device's reply. While the Record toggle is on, a MicroTimer handler
 * sends RealTimeCmd, parses the reply gathered in Ib and shows the value; it appends timestamped
 * CSV lines to m_RecordS and writes them to m_RecordingFS when a count reaches 20. A WinForms
 * timer, a high-resolution timer and a BackgroundWorker repeat the same send, parse and buffer
 * steps, and in TrackIt format a separate timer writes binary samples after a header built in
 * MainForm.TRACKITCONFIG. Replies reach Ib only through EventBox1's TextChanged handler, so each
 * send clears Ib first and reads it after a wait. Setup must run before recording, since an empty
 * file name blocks the toggle, and closing the form stops the timers, the receive side and both
 * files.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using System.Net.Sockets;

using System.IO;
using System.IO.Ports;
using System.Drawing.Text;
using System.Threading;

using HighResolutionTimer;
using MicroLibrary;


namespace PmRemote
{
    /// <summary>
    /// The form's Tag must hold an integer: load and close both parse it as the index into
    /// MainForm.USB_PlugInDevices and MainForm.pmRecordF.
    /// </summary>
    public class RecordForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Hidden text box used as the reply channel: each change to its text is appended, minus
        /// carriage returns, to Ib by EventBox1_TextChanged, and the box is handed to
        /// RemoteReceiveData on USB and Ethernet links.
        /// </summary>
        private System.Windows.Forms.TextBox EventBox1;
        public System.Windows.Forms.Label ValueLabel;
        private System.Windows.Forms.Panel onechannelpanel;
        private System.Windows.Forms.Panel twochannelpanel;
        public System.Windows.Forms.Label ch2valuelabel;
        public System.Windows.Forms.Label ch1valuelabel;
        private System.Windows.Forms.Timer recordAsTrackIttimer;
        public System.Windows.Forms.Label chan1taglabel;
        public System.Windows.Forms.Label chan2unitlabel;
        public System.Windows.Forms.Label chan1unitlabel;
        public System.Windows.Forms.Label chan2taglabel;
        public System.Windows.Forms.Button recordsetupbtn;
        private System.Windows.Forms.Panel emptypanel;
        private System.Windows.Forms.CheckBox toggleRecordCheckbox;
        public System.Windows.Forms.Timer RecordingTimer;
        public System.Windows.Forms.Timer ShowRecordingLabeltimer;
        public System.Windows.Forms.Button recordIndicationbtn;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Handle from MainForm.SI_Open; the code treats 0 as no open handle and tests for it
        /// before SI_Close, both at load failure and on close.
        /// </summary>
        private uint m_USBHandle;
        /// <summary>
        /// CSV output for the non-TrackIt format, opened by the Record toggle and closed and set to
        /// null by the toggle's stop path and by FormClosing; each batch writer checks it for null
        /// first.
        /// </summary>
        public FileStream m_RecordingFS;
        /// <summary>
        /// Holds the embedded display font loaded in RecordForm_Load; SetCustomFont takes a family
        /// from it.
        /// </summary>
        public PrivateFontCollection m_pfc;
        /// <summary>
        /// The unmanaged copy of the embedded font, which m_pfc uses until it is disposed.
        /// </summary>
        private IntPtr m_FontData = IntPtr.Zero;
        /// <summary>
        /// Pending CSV text and its line count. Every recording handler appends here and writes the
        /// text out when RecordIndex reaches 20; being a struct field, it is changed in place
        /// through this field.
        /// </summary>
        public Recording_S m_RecordS;
        /// <summary>
        /// Held while m_RecordS is changed or written to m_RecordingFS, so that the microTimer's
        /// thread and the Record toggle's stop path never do so at once.
        /// </summary>
        private readonly object m_RecordLock = new object();

        public struct Recording_S
        {
            /// <summary>
            /// Lines buffered in RecordString, plus one extra count for the serial number on the
            /// first line after a header; reset to 0 after each write.
            /// </summary>
            public int RecordIndex;
            public string RecordString;
            /// <summary>
            /// True until the first line after a header gets ",&lt;serial&gt;" appended; the toggle
            /// sets it true when it writes a header and false when appending to a file that already
            /// exists.
            /// </summary>
            public Boolean NeedToWriteSerial;
        }

        /// <summary>
        /// Output path chosen in setup; while it is empty the Record toggle only shows a message
        /// and starts nothing.
        /// </summary>
        public string m_RecordFileName;

        /// <summary>
        /// Reports each reading to RecordBackgroundWorker_ProgressChanged as a record_S and
        /// supports cancellation, which FormClosing requests.
        /// </summary>
        public BackgroundWorker recordBackgroundWorker;
        /// <summary>
        /// Seconds between readings for OnTimedEvent and the worker. Setup sets it to the chosen
        /// milliseconds divided by 1000 in integer division, so 2500 gives 2 and 500 gives 0, which
        /// means no wait at all.
        /// </summary>
        public int RecordRate;
        /// <summary>
        /// Measures each wait in RecordBackgroundWorker_DoWork; the measured time also advances
        /// that worker's timestamps.
        /// </summary>
        public Stopwatch recordSW;

        /// <summary>
        /// Snapshot handed from the worker to ProgressChanged. It is boxed when passed as user
        /// state, so the window's side reads a copy that later worker writes to recordStrToSave do
        /// not change.
        /// </summary>
        public struct record_S
        {
            public DateTime dt;
            public String savedSt;

            public String oneChannelDevice_Value;

            public String twoChannelDevice_Channel1Value;
            public string twoChannelDevice_Channel2Value;
        };

        /// <summary>
        /// Reading request sent on every tick. It is 7 characters long, so the USB and Ethernet
        /// sends, which pass Length + 7, wait for at least 14 characters of reply.
        /// </summary>
        private string RealTimeCmd = "@D0 1\r\n";
        /// <summary>
        /// Reply text gathered by EventBox1_TextChanged. Each send clears it, so right after a send
        /// it holds only what arrived since.
        /// </summary>
        private string Ib = "";
        /// <summary>
        /// ASCII gives one byte per char, so each Write below can pass the string's Length as the
        /// byte count.
        /// </summary>
        public ASCIIEncoding encoding = new ASCIIEncoding();

        public string SerialNumberLabel = "";
        /// <summary>
        /// When false, the two-channel handlers convert channel 1 to Fahrenheit with one decimal
        /// for the label and CSV; the TrackIt sample still encodes the parsed value.
        /// </summary>
        private bool m_InDegC = true;
        /// <summary>
        /// Epoch for the TrackIt header time: the toggle stores whole seconds elapsed since this
        /// moment.
        /// </summary>
        private DateTime DTTime = new DateTime(1970, 1, 1, 0, 0, 0, 0);

        private HighResolutionTimer.HighResolutionTimer recordHighResolutionTimer;

        /// <summary>
        /// Sets up the recording state and wires the worker, high-resolution timer and MicroTimer
        /// handlers; nothing is started here, since load opens the link and the toggle starts the
        /// MicroTimer.
        /// </summary>
        public RecordForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            m_USBHandle = 0;

            this.m_pfc = new PrivateFontCollection();

            this.m_RecordS = new Recording_S();
            this.m_RecordS.RecordIndex = 0;
            // A fresh buffer asks for the serial number on its first line.
            this.m_RecordS.NeedToWriteSerial = true;
            this.m_RecordS.RecordString = "";

            this.m_InDegC = true;

            m_Chan1Tag = "";
            m_Chan2Tag = "";

            this.m_RecordFileName = "";

            this.recordBackgroundWorker = new BackgroundWorker();
            this.recordBackgroundWorker.DoWork += new DoWorkEventHandler(this.RecordBackgroundWorker_DoWork);
            this.recordBackgroundWorker.ProgressChanged += new ProgressChangedEventHandler(this.RecordBackgroundWorker_ProgressChanged);
            this.recordBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.RecordBackgroundWorker_RunWorkerCompleted);
            recordBackgroundWorker.WorkerSupportsCancellation = true;
            recordBackgroundWorker.WorkerReportsProgress = true;
            // Default of one second until recordsetupbtn_Click replaces it.
            this.RecordRate = 1000;
            this.recordSW = new Stopwatch();

            this.recordStrToSave = new record_S();
            this.recordStrToSave.dt = DateTime.Now;
            this.recordStrToSave.oneChannelDevice_Value = "";
            this.recordStrToSave.twoChannelDevice_Channel1Value = "";
            this.recordStrToSave.twoChannelDevice_Channel2Value = "";

            //High resolution timer implementation
            this.recordHighResolutionTimer = new HighResolutionTimer.HighResolutionTimer();
            // Setup later gives this timer the same value it gives RecordingTimer.Interval.
            this.recordHighResolutionTimer.Interval = 1000;
            this.recordHighResolutionTimer.Elapsed += new EventHandler<HighResolutionTimerElapsedEventArgs>(this.RecordHighResolutionTimer_Elapsed);
            
            // The only timer the Record toggle starts for CSV recording; its handler OnTimedEvent
            // sets the reading pace itself.
            this.microTimer = new MicroTimer();
            this.microTimer.MicroTimerElapsed += new
            MicroTimer.MicroTimerElapsedEventHandler(OnTimedEvent);
            // Makes OnTimedEvent build its schedule on its first call; the toggle sets it again
            // before each start.
            this.firstSample = true;

            // Replaced by each decToHex result in the TrackIt tick, so this first array serves
            // only until then.
            this.m_BytesVal = new byte[2];

            m_RecordingAsTrackIt = false;
        }


        
        private MicroTimer microTimer;
        private bool firstSample;
        /// <summary>
        /// Schedule for OnTimedEvent: recordInterval is RecordRate seconds and nextRecordTick the
        /// time of the next reading, advanced by one interval after each wait.
        /// </summary>
        private TimeSpan recordInterval;
        private DateTime nextRecordTick;
        private DateTime recordStartTime;


        /// <summary>
        /// Written and closed only in RecordBackgroundWorker_RunWorkerCompleted, so whoever starts
        /// the worker must open it first.
        /// </summary>
        public StreamWriter logFile;

        /// <summary>
        /// Reused on every worker pass; only the copy boxed into ReportProgress leaves the worker.
        /// </summary>
        public record_S recordStrToSave;

        /// <summary>
        /// Tag texts from setup, shown on the two-channel labels.
        /// </summary>
        public string m_Chan1Tag;
        public string m_Chan2Tag;

        /// <summary>
        /// Binary TrackIt output, opened and given its header by the Record toggle when
        /// m_RecordingAsTrackIt is set.
        /// </summary>
        public FileStream m_RecordingAsTrackItFS;

        /// <summary>
        /// Bytes written to the TrackIt file so far: the header length, then 8 for the first block,
        /// 4 per sample and 2 at the end; reset to 0 on close.
        /// </summary>
        public Int64 m_SampleFileWritePoint;

        private byte[] m_BytesVal;
        /// <summary>
        /// One-byte send buffer; because it is static, every RecordForm instance shares it.
        /// </summary>
        private static byte[] OUTBuffer = new byte[1];

        /// <summary>
        /// Chosen in setup: true selects the TrackIt timer and binary file, false the CSV path.
        /// </summary>
        public Boolean m_RecordingAsTrackIt; 

        /// <summary>
        /// Runs on the MicroTimer's thread, so labels are reached through MainForm.SetText or
        /// Invoke and m_RecordS is touched only under m_RecordLock. Each call blocks until its
        /// scheduled time, takes one reading, shows it and buffers one CSV line; a failed send, a
        /// status reply or a null file stops the timer.
        /// </summary>
        private void OnTimedEvent(object sender, MicroTimerEventArgs timerEventArgs)
        {
            try
            {
                int n, m;
                string val_str = "";
                string val_str_ch2 = "";

                // The schedule starts from the first call: with RecordRate 5 the first reading
                // comes 5 s after it and later ones every 5 s after that.
                if (firstSample)
                {
                    recordInterval = new TimeSpan(0, 0, RecordRate);
                    nextRecordTick = DateTime.Now + recordInterval;

                    recordStartTime = DateTime.Now;

                    firstSample = false;
                }

                // Sleeps in 1 ms steps until the scheduled time. Because nextRecordTick advances
                // by whole intervals rather than from the current time, a slow reading does not
                // shift later ones; after an overrun, calls skip the wait until the schedule is
                // ahead of the clock again.
                while (DateTime.Now < nextRecordTick)
                {
                    System.Threading.Thread.Sleep(1);
                }

                nextRecordTick += recordInterval;
                
                Boolean ret = false;
                
                // USB and Ethernet use this form's SendCommand, which waits for at least 14 reply
                // characters in Ib; the serial branch uses MainForm's sender instead.
                if (MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
                {
                    ret = this.SendCommand(RealTimeCmd, RealTimeCmd.Length + 7);
                }
                else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
                {
                    // Clearing EventBox1 before assigning MainForm.EventString makes that
                    // assignment a real change even when the reply equals the last one, so
                    // TextChanged fires and copies it into the just-emptied Ib.
                    Ib = "";
                    MainForm.SetText(EventBox1, "");

                    ret = MainForm.SendCommand(RealTimeCmd, RealTimeCmd.Length);
                    MainForm.WaitRepliedMsgDone("OK");
                    MainForm.SetText(EventBox1, MainForm.EventString);
                }
                
                // When ret is false (send failed or reply too short) recording stops; lines
                // already buffered stay in m_RecordS for the toggle's stop path to write.
                if (ret)
                {
                    string DevString;

                    // Two-channel reply: the text after the first 'K' holds channel 1 up to the
                    // first comma and channel 2 after the first space. E.g. a remainder "23.4,
                    // 45.6" gives "23.4" and "45.6", recorded as "23.4, 45.6". A reply with no 'K'
                    // is recorded as the whole trimmed reply and the labels are left alone.
                    if (MainForm.DeviceType == MainForm.THPROBETYPE)
                    {
                        DevString = Ib.Trim();
                        if (DevString.Contains("K"))
                        {
                            n = DevString.IndexOf('K');
                            DevString = DevString.Substring(n + 1).Trim();

                            m = DevString.IndexOf(",");
                            // A remainder without a comma cannot be split: whatever is buffered is
                            // written out and this reading is dropped.
                            if (m == -1)
                            {
                                lock (m_RecordLock)
                                if (m_RecordS.RecordIndex > 0)
                                {
                                    byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                                    // Uncertainty in how this got null'ed out, though it does on occasion...
                                    if (m_RecordingFS == null)
                                    {
                                        microTimer.Stop();
                                        return;
                                    }
                                    else
                                    {
                                        m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);
                                    }

                                    strBytes = null;

                                    m_RecordS.RecordString = "";
                                    m_RecordS.RecordIndex = 0;
                                }
                                return;
                            }
                            else
                            {
                                val_str = DevString.Substring(0, m).Trim();
                                if (!this.m_InDegC)
                                {
                                    // Double.Parse reads with the current culture; text that does
                                    // not parse throws into the catch below, which writes out the
                                    // buffer.
                                    val_str = MainForm.CelsiusToFarenheit(Double.Parse(val_str)).ToString("F1");
                                }
                            }

                            m = DevString.IndexOf(" ");
                            // Likewise for a missing space: flush the buffer and drop the reading.
                            if (m == -1)
                            {
                                lock (m_RecordLock)
                                if (m_RecordS.RecordIndex > 0)
                                {
                                    byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                                    // Uncertainty in how this got null'ed out, though it does on occasion...
                                    if (m_RecordingFS == null)
                                    {
                                        microTimer.Stop();
                                        return;
                                    }
                                    else
                                    {
                                        m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);
                                    }

                                    strBytes = null;

                                    m_RecordS.RecordString = "";
                                    m_RecordS.RecordIndex = 0;
                                }
                                return;
                            }
                            else
                            {
                                val_str_ch2 = DevString.Substring(m + 1).Trim();
                            }

                            DevString = val_str + ", " + val_str_ch2;

                            MainForm.SetText(ch1valuelabel, val_str);
                            MainForm.SetText(ch2valuelabel, val_str_ch2);
                        }
                    }
                    else
                    {
                        // One-channel reply: skip its first 4 characters, keep what follows the
                        // first 'K', cut at the first comma and strip line ends. A reply shorter
                        // than 4 characters throws into the catch below.
                        DevString = Ib.Substring(4).Trim();
                        if (DevString.Contains("K"))
                        {
                            n = DevString.IndexOf('K');
                            DevString = DevString.Substring(n + 1).Trim();
                        }
                        if (DevString.Contains(","))
                        {
                            m = DevString.IndexOf(',');
                            DevString = DevString.Substring(0, m);
                        }
                        if (DevString.Contains("\r"))
                        {
                            DevString = DevString.Replace("\r", "").Trim();
                        }
                        if (DevString.Contains("\n"))
                        {
                            DevString = DevString.Replace("\n", "").Trim();
                        }
                        // A reply holding one of these status codes ends recording here; the timer
                        // stops and the reading is not recorded.
                        if (DevString.Contains("SS1") || DevString.Contains("SS2")
                            || DevString.Contains("SR1") || DevString.Contains("SR2") || DevString.Contains("SR3"))
                        {
                            microTimer.Stop();
                            return;
                        }
                        // A reading starting with '-' has every '-' turned into '=' and its spaces
                        // removed; e.g. "- 1.5" becomes "=1.5".
                        if (DevString.StartsWith("-"))
                        {
                            DevString = DevString.Replace("-", "=");
                            String[] vals = DevString.Split(' ');
                            DevString = "";
                            for (int i = 0; i < vals.Length; i++)
                            {
                                DevString = DevString + vals[i];
                            }
                        }

                        // Longer readings shrink the font in 0.5 pt steps until the measured text
                        // fits the label width. The label is the window's, so this runs on the
                        // window's thread.
                        this.Invoke((MethodInvoker)delegate
                        {
                            if (DevString.Length > 6)
                            {
                                while (ValueLabel.Width < TextRenderer.MeasureText(DevString, ValueLabel.Font).Width)
                                {
                                    ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, ValueLabel.Font.Size - 0.5f, ValueLabel.Font.Style);
                                }
                            }
                            else
                            {
                                // Short readings get the 26 pt size back, undoing any earlier
                                // shrink.
                                if (ValueLabel.Font.Size != 26.0f)
                                    ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 26.0f, ValueLabel.Font.Style);
                            }
                        });

                        MainForm.SetText(ValueLabel, DevString);

                    }

                    

                    // Each reading adds one line "MM/dd/yyyy HH:mm:ss,value", with ",serial" on
                    // the first line after a header. That serial line counts twice, so after a
                    // header the first batch holds 19 lines and later batches 20.
                    lock (m_RecordLock)
                    {
                        m_RecordS.RecordString += System.DateTime.Now.ToString("MM/dd/yyyy HH:mm:ss") + "," + DevString;
                        if (m_RecordS.NeedToWriteSerial)
                        {
                            m_RecordS.RecordString += "," + this.SerialNumberLabel;
                            m_RecordS.NeedToWriteSerial = false;
                            m_RecordS.RecordIndex++;
                        }

                        m_RecordS.RecordString = m_RecordS.RecordString + "\n";

                        m_RecordS.RecordIndex++;
                        // At 20 the text is written and the buffer reset. The count only steps by
                        // 2 on a buffer's first line, from 0, so it cannot jump past 20.
                        if (m_RecordS.RecordIndex == 20)
                        {
                            Byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                            // Uncertainty in how this got null'ed out, though it does on occasion...
                            if (m_RecordingFS == null)
                            {
                                microTimer.Stop();
                                return;
                            }
                            else
                            {
                                m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);
                            }

                            strBytes = null;

                            m_RecordS.RecordString = "";
                            m_RecordS.RecordIndex = 0;
                        }
                    }

                    return;
                }
                else
                {
                    // A failed send stops the timer; lines already buffered are left for the stop
                    // path.
                    microTimer.Stop();
                    return;
                }
            }

            catch (Exception)
            {
                // A parse or write failure writes out what is buffered and drops this reading; the
                // timer keeps running unless the file is null.
                lock (m_RecordLock)
                if (m_RecordS.RecordIndex > 0)
                {
                    Byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                    // Uncertainty in how this got null'ed out, though it does on occasion...
                    if (m_RecordingFS == null)
                    {
                        microTimer.Stop();
                        return;
                    }
                    else
                    {
                        m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);
                    }

                    strBytes = null;

                    m_RecordS.RecordString = "";
                    m_RecordS.RecordIndex = 0;
                }
                return;
            }
        }

        /// <summary>
        /// Same send, parse and buffer steps as OnTimedEvent, but with no schedule of its own and
        /// no lock, and with EventBox1 set directly; timestamps carry seven fractional-second
        /// digits. A status reply stops and starts the timer again rather than ending recording.
        /// </summary>
        private void RecordHighResolutionTimer_Elapsed(object sender, HighResolutionTimerElapsedEventArgs e)
        {
            int n, m;
            string DevString;
            String val_str = "";
            String val_str_ch2 = "";

            DateTime dt = DateTime.Now;

            Boolean ret = false;
            if (MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
            {
                ret = this.SendCommand(RealTimeCmd, RealTimeCmd.Length + 7);
            }
            else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
            {
                Ib = "";
                EventBox1.Text = "";

                ret = MainForm.SendCommand(RealTimeCmd, RealTimeCmd.Length);
                MainForm.WaitRepliedMsgDone("OK");
                EventBox1.Text = MainForm.EventString;
            }

            if (ret)
            {
                if (MainForm.DeviceType == MainForm.THPROBETYPE)
                {
                    // Here a remainder without a comma makes Substring(0, -1) throw, and one
                    // without a space gives channel 2 the whole remainder, since IndexOf returns
                    // -1 in both cases.
                    DevString = Ib.Trim();
                    if (DevString.Contains("K"))
                    {
                        n = DevString.IndexOf('K');
                        DevString = DevString.Substring(n + 1).Trim();

                        val_str = DevString.Substring(0, DevString.IndexOf(",")).Trim();
                        if (!this.m_InDegC)
                        {
                            val_str = MainForm.CelsiusToFarenheit(Double.Parse(val_str)).ToString("F1");
                        }

                        val_str_ch2 = DevString.Substring(DevString.IndexOf(" ") + 1).Trim();

                        DevString = val_str + ", " + val_str_ch2;

                        MainForm.SetText(ch1valuelabel, val_str);
                        MainForm.SetText(ch2valuelabel, val_str_ch2);
                    }
                }
                else
                {
                    DevString = Ib.Substring(4).Trim(); 
                    if (DevString.Contains("K"))
                    {
                        n = DevString.IndexOf('K');
                        DevString = DevString.Substring(n + 1).Trim();
                    }
                    if (DevString.Contains(","))
                    {
                        m = DevString.IndexOf(',');
                        DevString = DevString.Substring(0, m);
                    }
                    if (DevString.Contains("\r"))
                    {
                        DevString = DevString.Replace("\r", "").Trim();
                    }
                    if (DevString.Contains("\n"))
                    {
                        DevString = DevString.Replace("\n", "").Trim();
                    }
                    if (DevString.Contains("SS1") || DevString.Contains("SS2")
                        || DevString.Contains("SR1") || DevString.Contains("SR2") || DevString.Contains("SR3"))
                    {
                        // The reading is dropped, and stopping then starting the timer keeps it
                        // running for the next one.
                        recordHighResolutionTimer.Stop(true);
                        recordHighResolutionTimer.Start();
                        return;
                    }
                    if (DevString.StartsWith("-"))
                    {
                        DevString = DevString.Replace("-", "=");
                        String[] vals = DevString.Split(' ');
                        DevString = "";
                        for (int i = 0; i < vals.Length; i++)
                        {
                            DevString = DevString + vals[i];
                        }
                    }

                    if (DevString.Length > 6)
                    {
                        while (ValueLabel.Width < TextRenderer.MeasureText(DevString, ValueLabel.Font).Width)
                        {
                            ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, ValueLabel.Font.Size - 0.5f, ValueLabel.Font.Style);
                        }
                    }
                    else
                    {
                        if (ValueLabel.Font.Size != 26.0f)
                            ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 26.0f, ValueLabel.Font.Style);
                    }

                    MainForm.SetText(ValueLabel, DevString);
                }

                // The timestamp is taken on entry, before the send, so it marks the request rather
                // than the reply.
                m_RecordS.RecordString += dt.ToString("MM/dd/yyyy HH:mm:ss fffffff") + "," + DevString;
                if (m_RecordS.NeedToWriteSerial)
                {
                    m_RecordS.RecordString += "," + this.SerialNumberLabel;
                    m_RecordS.NeedToWriteSerial = false;
                    m_RecordS.RecordIndex++;
                }
                m_RecordS.RecordString = m_RecordS.RecordString + "\n";
                m_RecordS.RecordIndex++;
                if (m_RecordS.RecordIndex == 20)
                {
                    Byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                    // Uncertainty in how this got null'ed out, though it does on occasion...
                    if (m_RecordingFS == null)
                    {
                        recordHighResolutionTimer.Stop(true);
                        return;
                    }
                    else
                    {
                        m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);
                    }

                    strBytes = null;

                    m_RecordS.RecordString = "";
                    m_RecordS.RecordIndex = 0;
                }

                return;
            }
            else
            {
                recordHighResolutionTimer.Stop(true);
                return;
            }
        }

        /// <summary>
        /// Record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RecordBackgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            {
                // Loops until cancelled: spin-waits RecordRate seconds on recordSW, takes a
                // reading and reports it, leaving the display and the file to ProgressChanged.
                // Cancellation is checked once per pass, so a stop takes effect only after the
                // current wait and reading.
                try
                
                {
                    int n, m;
                    string DevString;
                    String val_str = "";
                    String val_str_ch2 = "";

                    Boolean ret = false;
                    DateTime dt = DateTime.Now;
                    while (true)
                    {
                        if (recordBackgroundWorker.CancellationPending)
                        {
                            e.Cancel = true;
                            return;
                        }

                        // Polls the stopwatch without sleeping until RecordRate seconds have
                        // passed; with RecordRate 0 the loop ends at once.
                        recordSW.Restart();
                        double time_span = (double)recordSW.ElapsedTicks / Stopwatch.Frequency;
                        while (time_span < RecordRate)
                        {
                            time_span = (double)recordSW.ElapsedTicks / Stopwatch.Frequency;
                        }
                        recordSW.Stop();

                        // Timestamps start at the worker's start time and advance by each measured
                        // interval; e.g. a 1.0002 s wait adds 1.0002 s.
                        dt = dt.Add(recordSW.Elapsed);

                        // Both link kinds fill Ib the same way as in the timer handlers; ret
                        // decides whether this pass reports anything.
                        if (MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
                        {
                            ret = this.SendCommand(RealTimeCmd, RealTimeCmd.Length + 7);
                        }
                        else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
                        {
                            Ib = "";
                            MainForm.SetText(EventBox1, "");

                            ret = MainForm.SendCommand(RealTimeCmd, RealTimeCmd.Length);
                            MainForm.WaitRepliedMsgDone("OK");
                            MainForm.SetText(EventBox1, MainForm.EventString);
                        }
                        if (ret)
                        {
                            if (MainForm.DeviceType == MainForm.THPROBETYPE)
                            {
                                DevString = Ib.Trim();
                                if (DevString.Contains("K"))
                                {
                                    n = DevString.IndexOf('K');
                                    DevString = DevString.Substring(n + 1).Trim();

                                    val_str = DevString.Substring(0, DevString.IndexOf(",")).Trim();
                                    if (!this.m_InDegC)
                                    {
                                        val_str = MainForm.CelsiusToFarenheit(Double.Parse(val_str)).ToString("F1");
                                    }

                                    val_str_ch2 = DevString.Substring(DevString.IndexOf(" ") + 1).Trim();

                                    DevString = val_str + ", " + val_str_ch2;

                                    // Two-channel values for ProgressChanged. A reply without 'K'
                                    // leaves the previous values in these fields while savedSt
                                    // gets the whole reply.
                                    this.recordStrToSave.twoChannelDevice_Channel1Value = val_str;
                                    this.recordStrToSave.twoChannelDevice_Channel2Value = val_str_ch2;
                                }
                            }
                            else
                            {
                                DevString = Ib.Substring(4).Trim(); 
                                if (DevString.Contains("K"))
                                {
                                    n = DevString.IndexOf('K');
                                    DevString = DevString.Substring(n + 1).Trim();
                                }
                                if (DevString.Contains(","))
                                {
                                    m = DevString.IndexOf(',');
                                    DevString = DevString.Substring(0, m);
                                }
                                if (DevString.Contains("\r"))
                                {
                                    DevString = DevString.Replace("\r", "").Trim();
                                }
                                if (DevString.Contains("\n"))
                                {
                                    DevString = DevString.Replace("\n", "").Trim();
                                }
                                if (DevString.StartsWith("-"))
                                {
                                    DevString = DevString.Replace("-", "=");
                                    String[] vals = DevString.Split(' ');
                                    DevString = "";
                                    for (int i = 0; i < vals.Length; i++)
                                    {
                                        DevString = DevString + vals[i];
                                    }
                                }

                                if (DevString.Length > 6)
                                {
                                    while (ValueLabel.Width < TextRenderer.MeasureText(DevString, ValueLabel.Font).Width)
                                    {
                                        ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, ValueLabel.Font.Size - 0.5f, ValueLabel.Font.Style);
                                    }
                                }
                                else
                                {
                                    if (ValueLabel.Font.Size != 26.0f)
                                        ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 26.0f, ValueLabel.Font.Style);
                                }

                                // One-channel value for the label, identical to savedSt.
                                this.recordStrToSave.oneChannelDevice_Value = DevString;
                            }

                            this.recordStrToSave.dt = dt;
                            this.recordStrToSave.savedSt = DevString;

                            // The progress percent is always 0; only the user state carries data.
                            recordBackgroundWorker.ReportProgress(0, this.recordStrToSave);
                        }
                    }
                }
                finally
                {
                    // On the way out, sleeps e.Argument milliseconds when the worker was started
                    // with an argument, which must then be an int or the cast throws.
                    if (e != null && e.Argument != null)
                    {
                        System.Threading.Thread.Sleep((int)e.Argument);
                    }
                }
            }
        }


        /// <summary>
        /// Shows the reported reading and buffers its CSV line like the timer handlers. When the
        /// file is null the batch is discarded and nothing stops; any failure shows a message box
        /// with the stack trace.
        /// </summary>
        private void RecordBackgroundWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                record_S p = (record_S)e.UserState;
                if (MainForm.DeviceType == MainForm.THPROBETYPE)
                {
                    MainForm.SetText(ch1valuelabel, p.twoChannelDevice_Channel1Value);
                    MainForm.SetText(ch2valuelabel, p.twoChannelDevice_Channel2Value);
                }
                else
                {
                    MainForm.SetText(ValueLabel, p.oneChannelDevice_Value);
                }

                {
                    //record to the file............
                    m_RecordS.RecordString += p.dt.ToString("MM/dd/yyyy HH:mm:ss fffffff") + "," + p.savedSt;
                    if (m_RecordS.NeedToWriteSerial)
                    {
                        m_RecordS.RecordString += "," + this.SerialNumberLabel;
                        m_RecordS.NeedToWriteSerial = false;
                        m_RecordS.RecordIndex++;
                    }
                    m_RecordS.RecordString = m_RecordS.RecordString + "\n";
                    m_RecordS.RecordIndex++;
                    if (m_RecordS.RecordIndex == 20)
                    {
                        Byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                        // Uncertainty in how this got null'ed out, though it does on occasion...
                        if (m_RecordingFS != null)
                        {
                            m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);
                        }
                        strBytes = null;

                        m_RecordS.RecordString = "";
                        m_RecordS.RecordIndex = 0;
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("RecordBackgroundWorker_ProgressChanged : " + ex.Message + "\r\n" + ex.StackTrace);
            }
        }

        private void RecordBackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                // logFile must be open before the worker starts; it gets one status line here and
                // is then closed.
                // A cancelled run, the worker's normal end, has no Result to read.
                this.logFile.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss fffffff") + ": complete successfully. " + (e.Cancelled ? "cancelled" : e.Result));
            }
            else
            {
                this.logFile.WriteLine(DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss fffffff") + ": error happens. message: " + e.Error.Message);
            }

            // After Close the writer cannot be written again, so each run needs a fresh logFile.
            this.logFile.Close();
        }

        /// <summary>
        /// Prepares the window before any recording: loads the display font, opens the link for the
        /// current mode, reads the serial number, detects the device type to pick the panel and
        /// clears the value labels. Several failures show a message and return early; only some of
        /// them also close the form.
        /// </summary>
        private void RecordForm_Load(object sender, System.EventArgs e)
        {
            int i, index;
            Boolean flag = false;
            Int32 res = 0;
            String s;
            String val_str;
            Boolean retb;

            try
            {
                // load the display font from the embedded resources
                Stream strm = this.GetType().Assembly.GetManifestResourceStream(this.GetType(), "LCD2B___.TTF");
                // If the resource is missing or anything below throws, the empty catch leaves the
                // designer fonts in place.
                if (strm != null)
                {
                    int fsize = (int)strm.Length;

                    // Now, allocate space for this unmanaged thing.
                    IntPtr fdata = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(fsize);

                    // Read the file into a managed array.
                    byte[] fbuf = new byte[fsize];
                    strm.Read(fbuf, 0, fsize);

                    // Copy managed to unmanaged (to the private PFC).
                    System.Runtime.InteropServices.Marshal.Copy(fbuf, 0, fdata, fsize);
                    m_pfc.AddMemoryFont(fdata, fsize);

                    // Freed when the form is disposed, as the collection keeps using it.
                    m_FontData = fdata;

                    SetCustomFont();
                }
            }
            catch
            {
            }

            // Tag must hold the device's list index as an integer, or Parse throws.
            s = this.Tag.ToString();
            index = Int32.Parse(s);
            if (MainForm.ConnectionMODE == MainForm.USBExpressMode)
            {
                MainForm.S_Device sDevice = new MainForm.S_Device();

                // SI_Open returns 0 when the handle opened; 255 is handled below as device not
                // found or in use, and any other code skips straight to the device-type check.
                res = MainForm.SI_Open(index, out m_USBHandle);
                if (res == 0)
                {
                    // The list entry at index is replaced by a copy carrying the new handle.
                    sDevice = (MainForm.S_Device)MainForm.USB_PlugInDevices[index];
                    sDevice.Handle = m_USBHandle;
                    MainForm.USB_PlugInDevices.RemoveAt(index);
                    MainForm.USB_PlugInDevices.Insert(index, sDevice);
                    res = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);
                    MainForm.SI_FlushBuffers(m_USBHandle, 1, 1);

                    //Start one thread to process receive data and put it into "Rb.data" string.
                    RemoteReceiveData.RemoteReceiveInit(index, m_USBHandle, EventBox1);

                    // Tries each rate from 115200 down. At each it asks "@BD"; on "OK" it sends
                    // "@BD 1", moves the port to 115200 and asks again, and the first confirmed
                    // answer sets flag. E.g. a device at 19200 is found on the fourth pass.
                    for (i = 0; i < 6; ++i)
                    {
                        switch (i)
                        {
                            case 0: MainForm.BaudRate = 115200; MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate); break;
                            case 1: MainForm.BaudRate = 57600; MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate); break;
                            case 2: MainForm.BaudRate = 38400; MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate); break;
                            case 3: MainForm.BaudRate = 19200; MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate); break;
                            case 4: MainForm.BaudRate = 9600; MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate); break;
                            case 5: MainForm.BaudRate = 4800; MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate); break;
                            case 6: MainForm.BaudRate = 2400; MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate); break;
                        }

                        //set BD 1, focud set bd to 115200
                        if (this.SendCommand("@BD\r\n", 6) == true)
                        {
                            if (Ib.Contains("OK"))
                            {
                                this.SendCommand("@BD 1\r\n", 6);

                                MainForm.BaudRate = 115200;
                                res = MainForm.SI_SetBaudRate(m_USBHandle, MainForm.BaudRate);

                                if (this.SendCommand("@BD\r\n", 6) == true)
                                {
                                    if (Ib.Contains("OK"))
                                    {
                                        flag = true;
                                        break;
                                    }
                                    else
                                    {
                                        // The device answered at the old rate but not after the
                                        // switch, so the search stops at once.
                                        MessageBox.Show("Could not Connect to Device");
                                        return;
                                    }
                                }
                            }
                        }
                    }


                    // No rate answered: stop the receive side, close the handle and then the form.
                    if (flag == false)
                    {//timeout, could not communicate with device
                        MessageBox.Show("Could not Connect to Device");
                        if (m_USBHandle != 0)
                        {
                            RemoteReceiveData.DataReceive_Stop();
                            MainForm.SI_Close(m_USBHandle);
                            m_USBHandle = 0;
                            this.Close();
                        }
                        return;
                    }

                    
                    // Serial number: the reply is normalised by FormatReplyStWith, its first 6
                    // characters dropped and line feeds removed.
                    if (this.SendCommand("@SERNO\r\n", 8) == true)
                    {
                        Thread.Sleep(40);
                        Ib = MainForm.FormatReplyStWith(Ib, "SR3");
                        
                        val_str = Ib.Substring(6).Trim();
                        if (val_str.Contains("\n"))
                        {
                            val_str = val_str.Replace("\n", "").Trim();
                        }
                        this.SerialNumberLabel = val_str;
                    }

                }
                else if (res == 255)
                {//timeout, could not find device or the device is used by other process.
                    MessageBox.Show("Device not found or InUse by another Process");
                    return;
                }

            }
            else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
            {
                try
                {
                    // Open failures are swallowed; the "@BD" probe below decides whether the
                    // device is reachable.
                    if (!MainForm.SSport.IsOpen)
                    {
                        MainForm.SSport.Open();
                    }
                }
                catch
                {

                }

                Ib = "";

                // Serial mode probes once at the port's current rate, with no baud search.
                if (MainForm.SendCommand("@BD\r\n", 6))
                {
                    if (MainForm.WaitRepliedMsgDone("OK"))
                    {
                        flag = true;

                        EventBox1.Text = MainForm.EventString;
                    }
                }

                if (flag == false)
                {//timeout, could not communicate with device
                    MessageBox.Show("Device not found or InUse by another Process");
                    MainForm.SSport.DataReceived -= new SerialDataReceivedEventHandler(serialPort_DataReceived);
                    this.Close();
                    return;
                }

                // Get the serial number of the connected device

                Ib = "";

                if (MainForm.SendCommand("@SERNO\r\n", 8))
                {
                    MainForm.WaitRepliedMsgDone("@SERNO\r");
                    EventBox1.Text = MainForm.EventString;

                    Ib = MainForm.FormatReplyStWith(Ib, "SR3");

                    val_str = Ib.Substring(6).Trim();
                    if (val_str.Contains("\n"))
                    {
                        val_str = val_str.Replace("\n", "").Trim();
                    }
                    this.SerialNumberLabel = val_str;
                }
            }
            else if (MainForm.ConnectionMODE == MainForm.EthernetMode)
            {
                try
                {
                    // The TCP client and stream live on MainForm and are reused if already
                    // connected; only a new connection fetches a new stream.
                    if (MainForm.m_TCPClient == null)
                    {
                        MainForm.m_TCPClient = new TcpClient();
                    }

                    if (!MainForm.m_TCPClient.Connected)
                    {
                        MainForm.m_TCPClient.Connect(MainForm.m_TCPIPAddress, MainForm.m_TCPPort);
                        MainForm.m_TCPStream = MainForm.m_TCPClient.GetStream();
                    }
                }
                catch
                {
                    MessageBox.Show("Can not connect to device " + MainForm.m_TCPIPAddress);
                    return;
                }

                if (!MainForm.m_TCPClient.Connected)
                {
                    MessageBox.Show("Can not connect to device " + MainForm.m_TCPIPAddress);
                    return;
                }

                // Starts the Ethernet receive side with EventBox1 as the reply channel before the
                // first command.
                RemoteReceiveData.RemoteEthernetReceiveInit(EventBox1);

                // Get the serial number of the connected device

                if (this.SendCommand("@SERNO\r\n", 8) == true)
                {
                    this.EthernetWaitRepliedMsgDone("@SERNO");

                    Ib = MainForm.FormatReplyStWith(Ib, "SR3");

                    val_str = Ib.Substring(6).Trim();
                    if (val_str.Contains("\n"))
                    {
                        val_str = val_str.Replace("\n", "").Trim();
                    }
                    this.SerialNumberLabel = val_str;
                }
            }

            // Check device type.........................................................
            retb = false;
            // Device type from "@PI": USB and Ethernet wait for 8 characters, serial for 15 plus
            // the "OK" wait and a pass through EventBox1.
            if (MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
            {
                retb = this.SendCommand("@PI\r\n", 8);
                System.Threading.Thread.Sleep(20);
            }
            else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
            {
                Ib = "";
                retb = MainForm.SendCommand("@PI\r\n", 15);
                System.Threading.Thread.Sleep(100);

                MainForm.WaitRepliedMsgDone("OK");
                EventBox1.Text = MainForm.EventString;
            }
            if (retb == true)
            {
                // A '-' in the reply decides first: the character after the first '-' picks ACT1
                // on '1' or ACT3 on '3', and any other character keeps the old type but still
                // shows the one-channel panel. Without '-', the reply is matched against the
                // F2A1X, F2A3X and THPROBE names in that order; an empty or failed reply changes
                // nothing.
                s = Ib;
                if (s != "")
                {
                    if (s.Contains("-"))
                    {
                        index = s.IndexOf('-');
                        if (index != -1)
                        {
                            if (s[index + 1] == '1')
                            {
                                MainForm.IsACT3 = false;
                                MainForm.DeviceType = MainForm.ACT1TYPE;
                                MainForm.DeviceName = MainForm.ACT1STRING;
                            }
                            if (s[index + 1] == '3')
                            {
                                MainForm.IsACT3 = true;
                                MainForm.DeviceType = MainForm.ACT3TYPE;
                                MainForm.DeviceName = MainForm.ACT3STRING;
                            }

                            onechannelpanel.Visible = true;
                            twochannelpanel.Visible = false;
                        }
                    }
                    else if (s.Contains(MainForm.F2A1XSTRING))
                    {
                        MainForm.DeviceType = MainForm.F2A1XTYPE;
                        MainForm.DeviceName = MainForm.F2A1XSTRING;

                        onechannelpanel.Visible = true;
                        twochannelpanel.Visible = false;
                    }
                    else if (s.Contains(MainForm.F2A3XSTRING))
                    {
                        MainForm.DeviceType = MainForm.F2A3XTYPE;
                        MainForm.DeviceName = MainForm.F2A3XSTRING;

                        onechannelpanel.Visible = true;
                        twochannelpanel.Visible = false;
                    }
                    else if (s.Contains(MainForm.THPROBESTRING))
                    {
                        MainForm.DeviceType = MainForm.THPROBETYPE;
                        MainForm.DeviceName = MainForm.THPROBESTRING;

                        onechannelpanel.Visible = false;
                        twochannelpanel.Visible = true;
                    }
                }
            }

            // Two-channel devices replace the serial number read above with the text after the
            // first ':' of this reply; with no ':' IndexOf gives -1, so the whole trimmed reply is
            // used.
            if (MainForm.DeviceName == MainForm.THPROBESTRING)
            {
                if (MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
                {
                    retb = this.SendCommand(MainForm.THPROBESERIALNOCMD + "\r\n", 8);
                    System.Threading.Thread.Sleep(100);
                }
                else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
                {
                    Ib = "";
                    retb = MainForm.SendCommand(MainForm.THPROBESERIALNOCMD + "\r\n", 8);
                    System.Threading.Thread.Sleep(100);

                    EventBox1.Text = MainForm.EventString;
                }

                s = Ib.Substring(Ib.IndexOf(':') + 1).Trim();
                if (s.Contains("\n"))
                {
                    s = s.Replace("\n", "").Trim();
                }
                this.SerialNumberLabel = s;
            }

            // Only the WinForms timer's period is reset here; setup's values replace it later.
            RecordingTimer.Interval = 1000;
            ValueLabel.Text = "";
            ch1valuelabel.Text = "";
            ch2valuelabel.Text = "";
        }

        /// <summary>
        /// Stops every reading source before the link: cancels the worker, stops the MicroTimer
        /// (aborting it if it does not stop within 1000), disables the WinForms timers and stops
        /// receiving. It then closes both output files and clears this form's entry in
        /// MainForm.pmRecordF.
        /// </summary>
        private void Record_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (recordBackgroundWorker != null && recordBackgroundWorker.IsBusy)
            {
                recordBackgroundWorker.CancelAsync();
            }

            if (!microTimer.StopAndWait(1000))
            {
                microTimer.Abort();
            }
            
            RecordingTimer.Enabled = false;
            ShowRecordingLabeltimer.Enabled = false;

            recordAsTrackIttimer.Enabled = false;

            int index = Int32.Parse(this.Tag.ToString());
            if (MainForm.ConnectionMODE == MainForm.USBExpressMode)
            {
                // USB: the receive side is stopped before the handle passed to it at load is
                // closed.
                RemoteReceiveData.DataReceive_Stop();
                if (m_USBHandle != 0)
                    MainForm.SI_Close(m_USBHandle);
            }
            else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
            {

            }
            else if (MainForm.ConnectionMODE == MainForm.EthernetMode)
            {
                // Ethernet stops only its receive side; the shared TCP client on MainForm stays as
                // it is.
                RemoteReceiveData.EthernetDataReceive_Stop();
            }

            if (m_RecordingFS != null)
            {
                m_RecordingFS.Close();
                m_RecordingFS.Dispose();
                m_RecordingFS = null;
            }

            if (this.m_RecordingAsTrackItFS != null)
            {
                this.m_RecordingAsTrackItFS.Close();
                this.m_RecordingAsTrackItFS.Dispose();
                this.m_RecordingAsTrackItFS = null;
            }

            m_USBHandle = 0;
            MainForm.pmRecordF[index] = null;
        }

        /// <summary>
        /// Applies, at 26 pt, the first family in m_pfc that has Regular, Bold or Italic style,
        /// checked in that order for each family, to all three value labels, which then share one
        /// Font object. An empty collection leaves the fonts unchanged.
        /// </summary>
        private void SetCustomFont()
        {
            foreach (FontFamily fontFamily in m_pfc.Families)
            {
                if (fontFamily.IsStyleAvailable(FontStyle.Regular))
                {
                    Font font = new Font(fontFamily, 26.0f, FontStyle.Regular);

                    this.ValueLabel.Font = font;
                    this.ch1valuelabel.Font = font;
                    this.ch2valuelabel.Font = font;

                    return;
                }
                else if (fontFamily.IsStyleAvailable(FontStyle.Bold))
                {
                    Font font = new Font(fontFamily, 26.0f, FontStyle.Bold);

                    this.ValueLabel.Font = font;
                    this.ch1valuelabel.Font = font;
                    this.ch2valuelabel.Font = font;
                    return;
                }
                else if (fontFamily.IsStyleAvailable(FontStyle.Italic))
                {
                    Font font = new Font(fontFamily, 26.0f, FontStyle.Italic);

                    this.ValueLabel.Font = font;
                    this.ch1valuelabel.Font = font;
                    this.ch2valuelabel.Font = font;
                    return;
                }
            }
        }

        /// <summary>
        /// WinForms-timer version of the reading step: it runs on the window's thread, sets labels
        /// directly and buffers CSV lines with seven fractional-second digits. A status reply drops
        /// the reading and leaves the timer running; a failed send or a null file disables it.
        /// </summary>
        private void RecordingTimer_Tick(object sender, System.EventArgs e)
        {
            int n, m;
            string s;
            String val_str = "";
            String val_str_ch2 = "";

            DateTime dt = DateTime.Now;

            Boolean ret = false;
            if (MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
            {
                ret = this.SendCommand(RealTimeCmd, RealTimeCmd.Length + 7);
            }
            else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
            {
                Ib = "";
                EventBox1.Text = "";

                ret = MainForm.SendCommand(RealTimeCmd, RealTimeCmd.Length);
                MainForm.WaitRepliedMsgDone("OK");
                EventBox1.Text = MainForm.EventString;
            }

            if (ret)
            {
                // A reply without 'K' leaves s as the whole trimmed reply, which is still
                // recorded.
                if (MainForm.DeviceType == MainForm.THPROBETYPE)
                {
                    s = Ib.Trim();
                    if (s.Contains("K"))
                    {
                        n = s.IndexOf('K');
                        s = s.Substring(n + 1).Trim();

                        val_str = s.Substring(0, s.IndexOf(",")).Trim();
                        if (!this.m_InDegC)
                        {
                            val_str = MainForm.CelsiusToFarenheit(Double.Parse(val_str)).ToString("F1");
                        }

                        val_str_ch2 = s.Substring(s.IndexOf(" ") + 1).Trim();

                        s = val_str + ", " + val_str_ch2;

                        this.ch1valuelabel.Text = val_str;
                        this.ch2valuelabel.Text = val_str_ch2;
                    }
                }
                else
                {
                    s = Ib.Substring(4).Trim(); 
                    if (s.Contains("K"))
                    {
                        n = s.IndexOf('K');
                        s = s.Substring(n + 1).Trim();
                    }
                    if (s.Contains(","))
                    {
                        m = s.IndexOf(',');
                        s = s.Substring(0, m);
                    }
                    if (s.Contains("\r"))
                    {
                        s = s.Replace("\r", "").Trim();
                    }
                    if (s.Contains("\n"))
                    {
                        s = s.Replace("\n", "").Trim();
                    }
                    // Enabled is already true while ticking, so this only drops the reading and
                    // waits for the next tick.
                    if (s.Contains("SS1") || s.Contains("SS2") || s.Contains("SR1")
                        || s.Contains("SR2") || s.Contains("SR3"))
                    {
                        //redo process again
                        this.RecordingTimer.Enabled = true;
                        return;
                    }
                    if (s.StartsWith("-"))
                    {
                        s = s.Replace("-", "=");
                        String[] vals = s.Split(' ');
                        s = "";
                        for (int i1 = 0; i1 < vals.Length; i1++)
                        {
                            s = s + vals[i1];
                        }
                    }

                    if (s.Length > 6)
                    {
                        while (ValueLabel.Width < TextRenderer.MeasureText(s, ValueLabel.Font).Width)
                        {
                            ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, ValueLabel.Font.Size - 0.5f, ValueLabel.Font.Style);
                        }
                    }
                    else
                    {
                        if (ValueLabel.Font.Size != 26.0f)
                            ValueLabel.Font = new Font(ValueLabel.Font.FontFamily, 26.0f, ValueLabel.Font.Style);
                    }

                    this.ValueLabel.Text = s;

                    

                }

                
                {
                    //record to the file............
                    m_RecordS.RecordString += dt.ToString("MM/dd/yyyy HH:mm:ss fffffff") + "," + s;
                    if (m_RecordS.NeedToWriteSerial)
                    {
                        m_RecordS.RecordString += "," + this.SerialNumberLabel;
                        m_RecordS.NeedToWriteSerial = false;
                        m_RecordS.RecordIndex++;
                    }
                    m_RecordS.RecordString = m_RecordS.RecordString + "\n";
                    m_RecordS.RecordIndex++;
                    if (m_RecordS.RecordIndex == 20)
                    {
                        Byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                        // Uncertainty in how this got null'ed out, though it does on occasion...
                        if (m_RecordingFS == null)
                        {
                            RecordingTimer.Enabled = false;
                            return;
                        }
                        else
                        {
                            m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);
                        }
                        strBytes = null;

                        m_RecordS.RecordString = "";
                        m_RecordS.RecordIndex = 0;
                    }
                }

                return;
            }
            else
            {
                RecordingTimer.Enabled = false;
                return;
            }
        }

        /// <summary>
        /// Blinks the record indicator between red and black on each tick (1500 ms in the
        /// designer). The timer is off while DoEvents runs, so no tick can re-enter through the
        /// message pump, and it is turned back on afterwards.
        /// </summary>
        private void ShowRecordingLabeltimer_Tick(object sender, System.EventArgs e)
        {
            ShowRecordingLabeltimer.Enabled = false;

            if (recordIndicationbtn.BackColor == Color.Red)
            {
                recordIndicationbtn.BackColor = Color.Black;
            }
            else
            {
                recordIndicationbtn.BackColor = Color.Red;
            }

            Application.DoEvents();

            ShowRecordingLabeltimer.Enabled = true;
        }

        /// <summary>
        /// Applies the setup dialog on OK. Format 0 selects CSV: the WinForms and high-resolution
        /// timers get the rate in milliseconds, RecordRate the whole seconds, and append comes from
        /// the dialog's box. Any other format selects TrackIt with its own rate and never appends.
        /// File name, tags and units apply to both; exceptions are swallowed and the dialog is
        /// disposed either way.
        /// </summary>
        private void recordsetupbtn_Click(object sender, System.EventArgs e)
        {
            RecordSetupForm input_setups = new RecordSetupForm();
            try
            {
                if (input_setups.ShowDialog() == DialogResult.OK)
                {
                    if (input_setups.m_RecordFormat == 0)
                    {
                        m_RecordingAsTrackIt = false;
                        RecordingTimer.Interval = input_setups.m_RecordRate;

                        RecordRate = input_setups.m_RecordRate/1000;
                        recordHighResolutionTimer.Interval = input_setups.m_RecordRate;
                        MainForm.m_AppendFile = input_setups.fileappendcheckBox.Checked;
                    }
                    else
                    {
                        m_RecordingAsTrackIt = true;
                        recordAsTrackIttimer.Interval = input_setups.m_RecordAsTrackItRate;
                        MainForm.m_AppendFile = false;
                    }
                    this.m_RecordFileName = input_setups.m_RecordFileName;
                    this.m_Chan1Tag = input_setups.m_Chan1Tag;
                    this.m_Chan2Tag = input_setups.m_Chan2Tag;
                    this.m_InDegC = input_setups.m_InDegC;

                    if (MainForm.DeviceType == MainForm.THPROBETYPE)
                    {
                        chan1taglabel.Text = this.m_Chan1Tag;
                        chan2taglabel.Text = this.m_Chan2Tag;

                        // Only channel 1's unit changes; channel 2 keeps its designer unit.
                        if (this.m_InDegC)
                        {
                            this.chan1unitlabel.Text = "°C";
                        }
                        else
                        {
                            this.chan1unitlabel.Text = "°F";
                        }
                    }
                }
            }
            catch
            {
            }
            input_setups.Dispose();
            input_setups = null;
        }

        /// <summary>
        /// Starts or stops recording. With no file name it only shows a message and leaves the box
        /// as the user set it. Starting opens the output for the chosen format and starts its
        /// timer; stopping halts the timers, writes out buffered lines under the lock and closes
        /// both files.
        /// </summary>
        private void toggleRecordCheckbox_CheckedChanged(object sender, EventArgs e)
        {
            if (this.m_RecordFileName == "")
            {
                MessageBox.Show("Please choose a valid file location in Setup.");
                return;
            }

            if (toggleRecordCheckbox.Checked)
            {
                this.ValueLabel.Text = "";

                String recordTitle = "Date Time,Value,Serial no.\n";
                bool needWriteHeader = true;

                // needWriteHeader becomes false only in append mode with an existing file.
                if (MainForm.m_AppendFile)
                {
                    if (System.IO.File.Exists(this.m_RecordFileName))
                    {
                        // exist file, skip write header
                        needWriteHeader = false;
                    }
                }

                if (!this.m_RecordingAsTrackIt)
                {
                    if (MainForm.DeviceType == MainForm.THPROBETYPE)
                    {
                        recordTitle = "Date Time, Temperature, Humidity, Serial no.\n";
                    }

                    try
                    {
                        //Open the file first
                        if (MainForm.m_AppendFile == false)
                        {
                            // Create truncates any existing file, so a header is always written
                            // here.
                            this.m_RecordingFS = new System.IO.FileStream(this.m_RecordFileName,
                            System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);

                            //Write the title
                            {
                                Byte[] FileBytes = this.encoding.GetBytes(recordTitle);
                                this.m_RecordingFS.Write(FileBytes, 0, recordTitle.Length);
                            }

                            this.m_RecordS.NeedToWriteSerial = true;
                        }
                        else
                        {
                            // Append opens or creates the file and writes at its end; a header
                            // goes in only if the file did not exist before.
                            this.m_RecordingFS = new System.IO.FileStream(this.m_RecordFileName,
                            System.IO.FileMode.Append);

                            if (needWriteHeader)
                            {
                                //Write the title
                                {
                                    Byte[] FileBytes = this.encoding.GetBytes(recordTitle);
                                    this.m_RecordingFS.Write(FileBytes, 0, recordTitle.Length);
                                }

                                this.m_RecordS.NeedToWriteSerial = true;
                            }
                            else
                            {
                                this.m_RecordS.NeedToWriteSerial = false;
                            }
                        }

                        // The buffer and schedule are reset before the timer starts, so its first
                        // call builds a new schedule from RecordRate.
                        this.m_RecordS.RecordIndex = 0;
                        this.m_RecordS.RecordString = "";

                        this.firstSample = true;

                        // This interval sets how often OnTimedEvent is called; its own wait on
                        // nextRecordTick decides when readings are taken.
                        microTimer.Interval = 1000;
                        microTimer.IgnoreEventIfLateBy = this.microTimer.Interval / 2;
                        microTimer.Start();

                        // The indicator starts red and ShowRecordingLabeltimer blinks it; setup
                        // stays disabled until recording stops.
                        this.ShowRecordingLabeltimer.Enabled = true;
                        this.recordIndicationbtn.BackColor = Color.Red;
                        this.recordsetupbtn.Enabled = false;
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        this.recordsetupbtn.Enabled = true;
                    }
                }
                else
                {
                    Int64 Seconds_Now;

                    try
                    {
                        this.m_RecordingAsTrackItFS = new System.IO.FileStream(this.m_RecordFileName,
                            System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite, System.IO.FileShare.ReadWrite);
                        // FileShare - Open the file as ReadWrite

                        Seconds_Now = DateTime.Now.Ticks / TimeSpan.TicksPerSecond;
                        // Whole seconds from DTTime to now, cut to 32 bits and split by
                        // BitConverter in the machine's byte order (low byte first on
                        // little-endian hardware) into header bytes 41 to 44.
                        Int64 Seconds_1970 = this.DTTime.Ticks / TimeSpan.TicksPerSecond;
                        uint Seconds_From_1970 = (uint)(Seconds_Now - Seconds_1970);
                        byte[] seconds_bytes = BitConverter.GetBytes(Seconds_From_1970);

                        MainForm.TRACKITCONFIG[41] = seconds_bytes[0];
                        MainForm.TRACKITCONFIG[42] = seconds_bytes[1];
                        MainForm.TRACKITCONFIG[43] = seconds_bytes[2];
                        MainForm.TRACKITCONFIG[44] = seconds_bytes[3];

                        //InstRate
                        byte[] rateBytes = MainForm.decToHex((recordAsTrackIttimer.Interval / 1000.0) / 2.0, false);
                        // decToHex gets half the tick interval in seconds, e.g. 2000 ms gives 1.0,
                        // and its two bytes go into header bytes 49 and 50 in reverse order.
                        MainForm.TRACKITCONFIG[49] = rateBytes[1];
                        MainForm.TRACKITCONFIG[50] = rateBytes[0];

                        //Write the Track It Header...
                        this.m_RecordingAsTrackItFS.Write(MainForm.TRACKITCONFIG, 0, MainForm.TRACKITCONFIGLENGTH);
                        // The write point now equals the header length and grows with each later
                        // write.
                        this.m_SampleFileWritePoint = MainForm.TRACKITCONFIGLENGTH;
                        

                        // A fixed 8-byte block written right after the header, before any sample.
                        MainForm.m_SampleArray[0] = 255;
                        MainForm.m_SampleArray[1] = 255;
                        MainForm.m_SampleArray[2] = 150;
                        MainForm.m_SampleArray[3] = 165;
                        MainForm.m_SampleArray[4] = 0;
                        MainForm.m_SampleArray[5] = 0;
                        MainForm.m_SampleArray[6] = 0;
                        MainForm.m_SampleArray[7] = 1;
                        this.m_RecordingAsTrackItFS.Write(MainForm.m_SampleArray, 0, 8);

                        this.m_SampleFileWritePoint += 8;

                        recordAsTrackIttimer.Enabled = true;
                        this.ShowRecordingLabeltimer.Enabled = true;
                        this.recordIndicationbtn.BackColor = Color.Red;
                        this.recordsetupbtn.Enabled = false;
                        
                    }
                    catch
                    {
                        // A failure opening or writing the TrackIt file leaves recording off and
                        // setup usable, with no message.
                        this.recordsetupbtn.Enabled = true;
                    }
                }
            }
            else
            {
                // The MicroTimer is stopped before the lock is taken, and the lock makes the flush
                // below wait for any OnTimedEvent call that holds it.
                this.microTimer.Stop();
                this.ShowRecordingLabeltimer.Enabled = false;

                this.recordAsTrackIttimer.Enabled = false;
                
                this.recordIndicationbtn.BackColor = Color.Green;
                lock (m_RecordLock)
                if (this.m_RecordingFS != null)
                {
                    //if any data remains, save them first.
                    if (this.m_RecordS.RecordIndex < 20)
                    {
                        // Each batch resets the count at 20, so it is always below 20 here and
                        // whatever remains, even nothing, is written before the close.
                        Byte[] strBytes = this.encoding.GetBytes(m_RecordS.RecordString);
                        this.m_RecordingFS.Write(strBytes, 0, m_RecordS.RecordString.Length);

                        strBytes = null;

                        this.m_RecordS.RecordString = "";
                        this.m_RecordS.RecordIndex = 0;
                    }

                    this.m_RecordingFS.Close();
                    this.m_RecordingFS.Dispose();
                    this.m_RecordingFS = null;
                }

                this.ValueLabel.Text = "";

                this.recordsetupbtn.Enabled = true;

                if (this.m_RecordingAsTrackItFS != null)
                {
                    // TrackIt files end with a 2-byte closing block after the last sample.
                    MainForm.m_SampleArray[0] = 170;
                    MainForm.m_SampleArray[1] = 170;
                    this.m_RecordingAsTrackItFS.Write(MainForm.m_SampleArray, 0, 2);

                    this.m_SampleFileWritePoint += 2;

                    this.m_RecordingAsTrackItFS.Close();
                    this.m_RecordingAsTrackItFS.Dispose();
                    this.m_RecordingAsTrackItFS = null;
                    this.m_SampleFileWritePoint = 0;
                }
            }
        }

        /// <summary>
        /// Sends a string to the device one byte at a time.
        /// </summary>
        /// <param name="St"></param>
        /// <returns></returns>
        private bool xc_puts(String St)
        {
            // Stops at the first byte that fails and returns false; an empty string succeeds. Each
            // char is cast to a byte, keeping its low 8 bits.
            for (int i = 0; i < St.Length; i++)
            {
                if (xc_putc((Byte)St[i]) == false)
                    return false;
            }

            return true; /* otherwise, return success. */
        }

        /// <summary>
        /// Sends one byte to the device.
        /// </summary>
        /// <param name="Ch"></param>
        /// <returns></returns>
        private bool xc_putc(byte Ch)
        {
            // USB reports failure through BytesWritten, while serial and Ethernet write errors are
            // swallowed, so those modes return true unless something else throws. Serial adds a 1
            // ms sleep per byte, and every mode then spins 4000 empty loop passes.
            try
            {
                int i;
                int BytesWritten = 0;
                OUTBuffer[0] = Ch;
                if (MainForm.ConnectionMODE == MainForm.USBExpressMode)
                {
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
                        MainForm.SSport.Write(OUTBuffer, 0, 1);
                    }
                    catch
                    {

                    }
                    Thread.Sleep(1);
                }
                else if (MainForm.ConnectionMODE == MainForm.EthernetMode)
                {
                    try
                    {
                        MainForm.m_TCPStream.WriteByte(Ch);
                    }
                    catch
                    {

                    }
                }
                for (i = 0; i < 4000; i++) ;    /* add a delay here depending on baudrate & equipment! */
                return true; /* otherwise, return success */
            }
            catch (Exception ex)
            {
                // An exception outside the inner catches closes the USB handle and unchecks the
                // Record toggle, which runs its stop path (or its file-name message when no file
                // is set), then reports the error.
                if (MainForm.ConnectionMODE == MainForm.USBExpressMode)
                {
                    if (m_USBHandle != 0)
                    {
                        MainForm.SI_Close(m_USBHandle);
                    }
                }
                
                this.toggleRecordCheckbox.Checked = false;

                MessageBox.Show(ex.Message);

                return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="Cmd"></param>
        /// <param name="MinLen"></param>
        /// <returns></returns>
        private bool SendCommand(String Cmd, int MinLen)
        {
            // Sends Cmd and waits for the reply to settle. Every 10 ms, after pumping messages so
            // TextChanged can feed Ib, a growing Ib resets a budget of 25 idle polls; the loop
            // ends once Ib stops growing with at least MinLen characters, or after 25 idle polls.
            // It returns whether Ib reached MinLen; e.g. with RealTimeCmd's 14, a 10-character
            // reply that stops growing runs out the budget and returns false.
            int T;
            int OldLen;
            T = 25;
            this.Ib = "";
            if (xc_puts(Cmd) == false)
            {
                return false;
            }

            OldLen = Ib.Length;
            while (true)
            {
                // DoEvents lets EventBox1's TextChanged run on this thread; other window events,
                // timer ticks and button clicks included, can also run inside this wait.
                System.Windows.Forms.Application.DoEvents();
                Thread.Sleep(10);
                if (Ib.Length != OldLen)
                {
                    OldLen = Ib.Length;
                    T = 25;
                }
                else
                {
                    if (Ib.Length >= MinLen)
                        break;
                    if (--T <= 0)
                        break;      /* timeout here! */
                }
            }

            if (Ib.Length < MinLen)    /* should send this as a paramter! */
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="repliedMsg"></param>
        /// <returns></returns>
        public bool EthernetWaitRepliedMsgDone(string repliedMsg)
        {
            // Polls Ib every 100 ms, pumping messages, until it contains repliedMsg, and gives up
            // after the 41st poll, about 4.1 s, returning false. A match already present returns
            // true without waiting.
            int T = 0;
            Boolean done = false;
            while (!Ib.Contains(repliedMsg))
            {
                Thread.Sleep(100);
                Application.DoEvents();

                T++;
                if (T > 40)
                {
                    done = false;
                    break;
                }
            }
            if (T <= 40)
            {
                done = true;
            }

            return done;
        }

        private void EventBox1_TextChanged(object sender, System.EventArgs e)
        {
            // Appends the box's whole current text to Ib with carriage returns dropped and line
            // feeds kept, so CR LF endings become one '\n' and reply lengths are counted without
            // the CRs. Each change appends the full text again, not only the new part, so a sender
            // must clear both Ib and the box to see only the new reply.
            int i;
            string dStr = "";
            for (i = 0; i < EventBox1.Text.Length; ++i)
            {
                if (EventBox1.Text[i] == '\r')
                    continue;
                if (EventBox1.Text[i] == '\n')
                    dStr += "\n";
                else
                    dStr += EventBox1.Text[i];
            }

            Ib += dStr;
        }

        private void serialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
        }

        /// <summary>
        /// TrackIt sample step on the window's thread: sends RealTimeCmd and, for two-channel
        /// devices, encodes both channels with decToHex into the first 4 bytes of
        /// MainForm.m_SampleArray, then appends those 4 bytes to the TrackIt file. Channel 1 is
        /// encoded from the parsed reading before any Fahrenheit conversion, which changes only the
        /// label text.
        /// </summary>
        private void recordAsTrackIttimer_Tick(object sender, EventArgs e)
        {
            int n;
            string DevString;
            String val_str = "";
            String val_str_ch2 = "";
            Double d_val_ch1 = 0.0;

            Boolean ret = false;
            if (MainForm.ConnectionMODE == MainForm.USBExpressMode || MainForm.ConnectionMODE == MainForm.EthernetMode)
            {
                ret = this.SendCommand(RealTimeCmd, RealTimeCmd.Length + 7);
            }
            else if (MainForm.ConnectionMODE == MainForm.NormalSerialMode)
            {
                Ib = "";
                EventBox1.Text = "";

                ret = MainForm.SendCommand(RealTimeCmd, RealTimeCmd.Length);
                MainForm.WaitRepliedMsgDone("OK");
                EventBox1.Text = MainForm.EventString;
            }

            if (ret)
            {
                if (MainForm.DeviceType == MainForm.THPROBETYPE)
                {
                    DevString = Ib.Trim();
                    if (DevString.Contains("K"))
                    {
                        n = DevString.IndexOf('K');
                        DevString = DevString.Substring(n + 1).Trim();

                        val_str = DevString.Substring(0, DevString.IndexOf(",")).Trim();
                        d_val_ch1 = Double.Parse(val_str);
                        if (!this.m_InDegC)
                        {
                            d_val_ch1 = Double.Parse(val_str);
                            val_str = MainForm.CelsiusToFarenheit(d_val_ch1).ToString("F1");
                        }

                        // decToHex's first two bytes fill sample bytes 0 and 1 for channel 1;
                        // channel 2 fills bytes 2 and 3 the same way.
                        this.m_BytesVal = MainForm.decToHex(d_val_ch1,true);
                        MainForm.m_SampleArray[0] = this.m_BytesVal[0];
                        MainForm.m_SampleArray[1] = this.m_BytesVal[1];

                        val_str_ch2 = DevString.Substring(DevString.IndexOf(" ") + 1).Trim();
                        this.m_BytesVal = MainForm.decToHex(Double.Parse(val_str_ch2), true);
                        MainForm.m_SampleArray[2] = this.m_BytesVal[0];
                        MainForm.m_SampleArray[3] = this.m_BytesVal[1];

                        this.ch1valuelabel.Text = val_str;
                        this.ch2valuelabel.Text = val_str_ch2;
                    }
                }

                // FileStream gets set to a null reference once we lose connection
                if (this.m_RecordingAsTrackItFS != null)
                {
                    // Samples go straight to the stream on each tick, with no batching as in the
                    // CSV path.
                    this.m_RecordingAsTrackItFS.Write(MainForm.m_SampleArray, 0, 4);
                    this.m_SampleFileWritePoint += 4;
                }
            }

            // FileStream gets set to a null reference once we lose connection
            if (this.m_RecordingAsTrackItFS != null)
            {
                // The stop path can run during SendCommand's message pumping; it disables this
                // timer and nulls the file, so the check above keeps a stopped recording from
                // switching the timer back on.
                recordAsTrackIttimer.Enabled = true;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components owns the three WinForms timers, so disposing it releases them as well.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
            if (disposing)
            {
                // The font collection is done with the font's memory only once it is disposed.
                m_pfc.Dispose();
                // m_FontData is still zero if no font was loaded, and FreeCoTaskMem does nothing
                // with a zero pointer.
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(m_FontData);
                m_FontData = IntPtr.Zero;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordForm));
            this.RecordingTimer = new System.Windows.Forms.Timer(this.components);
            this.EventBox1 = new System.Windows.Forms.TextBox();
            this.ValueLabel = new System.Windows.Forms.Label();
            this.ShowRecordingLabeltimer = new System.Windows.Forms.Timer(this.components);
            this.onechannelpanel = new System.Windows.Forms.Panel();
            this.twochannelpanel = new System.Windows.Forms.Panel();
            this.chan2unitlabel = new System.Windows.Forms.Label();
            this.chan1unitlabel = new System.Windows.Forms.Label();
            this.chan2taglabel = new System.Windows.Forms.Label();
            this.chan1taglabel = new System.Windows.Forms.Label();
            this.ch2valuelabel = new System.Windows.Forms.Label();
            this.ch1valuelabel = new System.Windows.Forms.Label();
            this.recordAsTrackIttimer = new System.Windows.Forms.Timer(this.components);
            this.recordsetupbtn = new System.Windows.Forms.Button();
            this.emptypanel = new System.Windows.Forms.Panel();
            this.recordIndicationbtn = new System.Windows.Forms.Button();
            this.toggleRecordCheckbox = new System.Windows.Forms.CheckBox();
            this.onechannelpanel.SuspendLayout();
            this.twochannelpanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // RecordingTimer
            // 
            this.RecordingTimer.Interval = 1000;
            this.RecordingTimer.Tick += new System.EventHandler(this.RecordingTimer_Tick);
            // 
            // EventBox1
            // 
            this.EventBox1.Location = new System.Drawing.Point(27, 205);
            this.EventBox1.Name = "EventBox1";
            this.EventBox1.Size = new System.Drawing.Size(100, 20);
            this.EventBox1.TabIndex = 4;
            this.EventBox1.Visible = false;
            this.EventBox1.TextChanged += new System.EventHandler(this.EventBox1_TextChanged);
            // 
            // ValueLabel
            // 
            this.ValueLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ValueLabel.BackColor = System.Drawing.Color.Black;
            this.ValueLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 36F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ValueLabel.ForeColor = System.Drawing.Color.NavajoWhite;
            this.ValueLabel.Location = new System.Drawing.Point(5, 0);
            this.ValueLabel.Name = "ValueLabel";
            this.ValueLabel.Size = new System.Drawing.Size(252, 63);
            this.ValueLabel.TabIndex = 8;
            this.ValueLabel.Text = "12";
            this.ValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ShowRecordingLabeltimer
            // 
            this.ShowRecordingLabeltimer.Interval = 1500;
            this.ShowRecordingLabeltimer.Tick += new System.EventHandler(this.ShowRecordingLabeltimer_Tick);
            // 
            // onechannelpanel
            // 
            this.onechannelpanel.BackColor = System.Drawing.SystemColors.Control;
            this.onechannelpanel.Controls.Add(this.ValueLabel);
            this.onechannelpanel.Location = new System.Drawing.Point(12, 12);
            this.onechannelpanel.Name = "onechannelpanel";
            this.onechannelpanel.Size = new System.Drawing.Size(260, 91);
            this.onechannelpanel.TabIndex = 10;
            // 
            // twochannelpanel
            // 
            this.twochannelpanel.BackColor = System.Drawing.Color.Gainsboro;
            this.twochannelpanel.Controls.Add(this.chan2unitlabel);
            this.twochannelpanel.Controls.Add(this.chan1unitlabel);
            this.twochannelpanel.Controls.Add(this.chan2taglabel);
            this.twochannelpanel.Controls.Add(this.chan1taglabel);
            this.twochannelpanel.Controls.Add(this.ch2valuelabel);
            this.twochannelpanel.Controls.Add(this.ch1valuelabel);
            this.twochannelpanel.Location = new System.Drawing.Point(12, 12);
            this.twochannelpanel.Name = "twochannelpanel";
            this.twochannelpanel.Size = new System.Drawing.Size(263, 114);
            this.twochannelpanel.TabIndex = 11;
            // 
            // chan2unitlabel
            // 
            this.chan2unitlabel.AutoSize = true;
            this.chan2unitlabel.Location = new System.Drawing.Point(220, 94);
            this.chan2unitlabel.Name = "chan2unitlabel";
            this.chan2unitlabel.Size = new System.Drawing.Size(31, 13);
            this.chan2unitlabel.TabIndex = 14;
            this.chan2unitlabel.Text = "%RH";
            // 
            // chan1unitlabel
            // 
            this.chan1unitlabel.AutoSize = true;
            this.chan1unitlabel.Location = new System.Drawing.Point(90, 94);
            this.chan1unitlabel.Name = "chan1unitlabel";
            this.chan1unitlabel.Size = new System.Drawing.Size(18, 13);
            this.chan1unitlabel.TabIndex = 13;
            this.chan1unitlabel.Text = "°C";
            // 
            // chan2taglabel
            // 
            this.chan2taglabel.AutoSize = true;
            this.chan2taglabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chan2taglabel.Location = new System.Drawing.Point(154, 8);
            this.chan2taglabel.Name = "chan2taglabel";
            this.chan2taglabel.Size = new System.Drawing.Size(68, 13);
            this.chan2taglabel.TabIndex = 12;
            this.chan2taglabel.Text = "HUMIDITY";
            // 
            // chan1taglabel
            // 
            this.chan1taglabel.AutoSize = true;
            this.chan1taglabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chan1taglabel.Location = new System.Drawing.Point(12, 8);
            this.chan1taglabel.Name = "chan1taglabel";
            this.chan1taglabel.Size = new System.Drawing.Size(100, 13);
            this.chan1taglabel.TabIndex = 11;
            this.chan1taglabel.Text = "TEMPERATURE";
            // 
            // ch2valuelabel
            // 
            this.ch2valuelabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ch2valuelabel.BackColor = System.Drawing.Color.Black;
            this.ch2valuelabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ch2valuelabel.ForeColor = System.Drawing.Color.NavajoWhite;
            this.ch2valuelabel.Location = new System.Drawing.Point(137, 26);
            this.ch2valuelabel.Name = "ch2valuelabel";
            this.ch2valuelabel.Size = new System.Drawing.Size(120, 63);
            this.ch2valuelabel.TabIndex = 10;
            this.ch2valuelabel.Text = "99.9";
            this.ch2valuelabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ch1valuelabel
            // 
            this.ch1valuelabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ch1valuelabel.BackColor = System.Drawing.Color.Black;
            this.ch1valuelabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 26.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ch1valuelabel.ForeColor = System.Drawing.Color.NavajoWhite;
            this.ch1valuelabel.Location = new System.Drawing.Point(5, 26);
            this.ch1valuelabel.Name = "ch1valuelabel";
            this.ch1valuelabel.Size = new System.Drawing.Size(120, 63);
            this.ch1valuelabel.TabIndex = 9;
            this.ch1valuelabel.Text = "19.0";
            this.ch1valuelabel.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // recordAsTrackIttimer
            // 
            this.recordAsTrackIttimer.Interval = 1000;
            this.recordAsTrackIttimer.Tick += new System.EventHandler(this.recordAsTrackIttimer_Tick);
            // 
            // recordsetupbtn
            // 
            this.recordsetupbtn.Location = new System.Drawing.Point(176, 177);
            this.recordsetupbtn.Name = "recordsetupbtn";
            this.recordsetupbtn.Size = new System.Drawing.Size(58, 23);
            this.recordsetupbtn.TabIndex = 13;
            this.recordsetupbtn.Text = "Setup";
            this.recordsetupbtn.UseVisualStyleBackColor = true;
            this.recordsetupbtn.Click += new System.EventHandler(this.recordsetupbtn_Click);
            // 
            // emptypanel
            // 
            this.emptypanel.BackColor = System.Drawing.Color.Black;
            this.emptypanel.Location = new System.Drawing.Point(72, 187);
            this.emptypanel.Name = "emptypanel";
            this.emptypanel.Size = new System.Drawing.Size(20, 4);
            this.emptypanel.TabIndex = 15;
            // 
            // recordIndicationbtn
            // 
            this.recordIndicationbtn.BackColor = System.Drawing.Color.Green;
            this.recordIndicationbtn.Location = new System.Drawing.Point(98, 177);
            this.recordIndicationbtn.Name = "recordIndicationbtn";
            this.recordIndicationbtn.Size = new System.Drawing.Size(23, 23);
            this.recordIndicationbtn.TabIndex = 16;
            this.recordIndicationbtn.UseVisualStyleBackColor = false;
            // 
            // toggleRecordCheckbox
            // 
            this.toggleRecordCheckbox.Appearance = System.Windows.Forms.Appearance.Button;
            this.toggleRecordCheckbox.AutoSize = true;
            this.toggleRecordCheckbox.Location = new System.Drawing.Point(12, 176);
            this.toggleRecordCheckbox.Name = "toggleRecordCheckbox";
            this.toggleRecordCheckbox.Size = new System.Drawing.Size(52, 23);
            this.toggleRecordCheckbox.TabIndex = 17;
            this.toggleRecordCheckbox.Text = "Record";
            this.toggleRecordCheckbox.UseVisualStyleBackColor = true;
            this.toggleRecordCheckbox.CheckedChanged += new System.EventHandler(this.toggleRecordCheckbox_CheckedChanged);
            // 
            // RecordForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(284, 209);
            this.Controls.Add(this.toggleRecordCheckbox);
            this.Controls.Add(this.recordIndicationbtn);
            this.Controls.Add(this.emptypanel);
            this.Controls.Add(this.recordsetupbtn);
            this.Controls.Add(this.EventBox1);
            this.Controls.Add(this.twochannelpanel);
            this.Controls.Add(this.onechannelpanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Name = "RecordForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Record";
            this.Load += new System.EventHandler(this.RecordForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Record_FormClosing);
            this.onechannelpanel.ResumeLayout(false);
            this.twochannelpanel.ResumeLayout(false);
            this.twochannelpanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
