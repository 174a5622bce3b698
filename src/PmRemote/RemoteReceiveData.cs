/*
 * Runs background polling threads that read incoming data from a USB device handle or from
 * MainForm's TCP connection and show each chunk in a TextBox through MainForm.SetText. The Init
 * methods store the handle and target box in static fields before starting a thread, and the
 * thread copies them once at start. The thread fields hold only the most recently started thread
 * of each kind. DataReceive_Stop ends the USB loop by aborting its thread.
 * EthernetDataReceive_Stop ends the Ethernet loop by raising a flag, after which the thread closes
 * the stream and client itself.
 */
using System;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace PmRemote
{
    class RemoteReceiveData
    {
        private static Thread m_RemoteReceiveThread = null;
        private static UInt32 Gm_USBHandle;
        private static Int32 GUsbIndex;
        private static Object GMySender;


        private static Thread m_RemoteEthernetReceiveThread = null;
        private static bool m_TCPTerminate;

        /// <summary>
        /// The receive thread casts sender to a TextBox, so a TextBox must be passed.
        /// </summary>
        public static void RemoteReceiveInit(int Index, UInt32 Handle, Object sender)
        {
            GUsbIndex = Index;
            Gm_USBHandle = Handle;
            GMySender = sender;

            m_RemoteReceiveThread = new Thread(DataReceive_Start);
            m_RemoteReceiveThread.Start();
        } //end RemoteReceiveInit(UInt32 Handle)

        // ******************************************************************************
        private static void DataReceive_Start()
        {
            UInt32 USBHandle = 0;
            int i;
            int BytesRead = 0;
            int BufferSize = 2048;
            Byte[] MyBuffer = new Byte[BufferSize];

            // The handle and target are copied into locals once, so a later Init call does not
            // redirect a loop that is already running.
            USBHandle = Gm_USBHandle;
            TextBox MySender = (TextBox)GMySender;

            while (true)
            {
                // Abort raises ThreadAbortException inside this loop. The runtime raises it again
                // at the end of the catch below, and that is what actually ends the thread.
                try
                {
                    if (m_RemoteReceiveThread.ThreadState == ThreadState.Aborted)
                        break;

                    Int32 m_nRxQueue = 0;
                    Int32 m_nEventStatus = -1;
                    string MyReceiveString;
                    int Status;

                    Status = MainForm.SI_CheckRXQueue(USBHandle, out m_nRxQueue, out m_nEventStatus);
                    if (Status == 0)
                    {
                        BytesRead = 0;
                        // Data is read only when the queue check succeeds and reports event status
                        // 0x0002; otherwise the loop waits an extra 10 ms before the regular
                        // sleep.
                        if (m_nEventStatus == 0x0002)
                        {
                            // Reads are capped at the 2048-byte buffer: with 3000 bytes queued,
                            // 2048 are read now and the other 952 on a later pass.
                            if (m_nRxQueue >= BufferSize)
                                Status = MainForm.SI_Read(USBHandle, MyBuffer, BufferSize, out BytesRead, 0);
                            else
                                Status = MainForm.SI_Read(USBHandle, MyBuffer, m_nRxQueue, out BytesRead, 0);

                            if (Status == 0)
                            {
                                MyReceiveString = "";
                                // Each byte becomes the char with the same code, so values above
                                // 127 map to Latin-1 characters.
                                for (i = 0; i < BytesRead; i++)
                                {
                                    char theChar = (char)MyBuffer[i];
                                    MyReceiveString = MyReceiveString + theChar.ToString();
                                }
                                
                                // When the new text equals what is already shown, the box is
                                // blanked first so that a repeated identical message still changes
                                // its text.
                                if (MySender.Text == MyReceiveString)
                                    MainForm.SetText(MySender, "");
                                MainForm.SetText(MySender, MyReceiveString);
                            }
                        }
                        else
                        {
                            Thread.Sleep(10);
                        }
                    }
                    else
                    {
                        Thread.Sleep(10);
                    }
                    // Every pass sleeps 10 ms, and exceptions are swallowed so the loop keeps
                    // polling.
                    Thread.Sleep(10);
                }
                catch
                {
                    Thread.Sleep(10);
                }
            }
        } //end DataReceive_Start()

        //*******************************************
        public static void DataReceive_Stop()
        {
            // Does nothing if no USB receiver was ever started.
            if (m_RemoteReceiveThread != null)
                m_RemoteReceiveThread.Abort();
        } // end DataReceive_Stop()

        // ******************************************************************************
        // Ethernet
        public static void RemoteEthernetReceiveInit(Object sender)
        {
            // The flag is cleared before the thread starts, so a stop from an earlier session does
            // not end the new loop at once.
            m_TCPTerminate = false;
            GMySender = sender;
            m_RemoteEthernetReceiveThread = new Thread(EthernetDataReceive_Start);
            m_RemoteEthernetReceiveThread.Start();
        } //end RemoteEthernetReceiveInit(Object sender)

        // ******************************************************************************
        private static void EthernetDataReceive_Start()
        {
            int BytesRead;
            int BufferSize = 2048;
            Byte[] MyBuffer = new Byte[BufferSize];

            TextBox MySender = (TextBox)GMySender;

            while (true)
            {
                try
                {
                    // Shutdown happens on this thread: the stream and client are closed and
                    // MainForm.m_TCPClient is set to null here, and the stop method only sets the
                    // flag.
                    if (m_TCPTerminate)
                    {
                        MainForm.m_TCPStream.Flush();
                        MainForm.m_TCPStream.Close();
                        MainForm.m_TCPStream.Dispose();
                        MainForm.m_TCPClient.Close();
                        MainForm.m_TCPClient = null;

                        Application.DoEvents();

                        break;
                    }

                    int nRxQueue = 0;
                    string Str = "";

                    BytesRead = 0;
                    // Available is the number of bytes ready to read, so Read is called only when
                    // data is waiting, and it is capped at 2048 bytes.
                    nRxQueue = MainForm.m_TCPClient.Available;
                    if (nRxQueue > 0)
                    {
                        if (nRxQueue >= BufferSize)
                            BytesRead = MainForm.m_TCPStream.Read(MyBuffer, 0, BufferSize);
                        else
                            BytesRead = MainForm.m_TCPStream.Read(MyBuffer, 0, nRxQueue);

                        // The bytes are decoded with MainForm.encoding, not mapped byte by byte to
                        // chars as on the USB path.
                        Str = MainForm.encoding.GetString(MyBuffer, 0, BytesRead);
                        if (MySender.Text == Str)
                            MainForm.SetText(MySender, "");
                        MainForm.SetText(MySender, Str);
                    }

                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                catch
                {
                    Thread.Sleep(10);
                }
            }
        } //end EthernetDataReceive_Start()

        //*******************************************
        public static void EthernetDataReceive_Stop()
        {
            // Only sets the flag; the connection is closed by the receive thread on its next pass.
            m_TCPTerminate = true;
        } // end EthernetDataReceive_Stop()

    }
}
