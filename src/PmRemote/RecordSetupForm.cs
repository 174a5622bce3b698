/*
 * Shows a dialog that collects recording settings and exposes them through public fields, which
 * the caller reads after an OK result. Load fills the file and append boxes from MainForm and uses
 * MainForm.DeviceType to choose CSV or TrackIt, which fills the rate list. The shared format
 * handler refills the list on every mode change and swaps the file extension. Each rate selection
 * recomputes the millisecond rates. OK copies the tag and file text into the fields and closes
 * with DialogResult.OK, while the unit and format fields update as soon as their controls change.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace PmRemote
{
    public partial class RecordSetupForm : Form
    {
        /// <summary>
        /// m_RecordFormat stores these values as ints: 0 for CSV and 1 for TrackIt.
        /// </summary>
        public enum RECORD_FORMAT
        {
            CVS = 0,
            TRACK_IT = 1
        };

        /// <summary>
        /// Interval in milliseconds for the chosen rate label; m_RecordAsTrackItRate always
        /// receives the same value.
        /// </summary>
        public int m_RecordRate;
        public int m_RecordAsTrackItRate;
        public int m_RecordFormat;
        public string m_RecordFileName;
        public string m_Chan1Tag;
        public string m_Chan2Tag;
        /// <summary>
        /// The rate combo box is refilled from these two arrays, one per format, so each entry must
        /// keep the "number space unit" shape the rate parser expects.
        /// </summary>
        public string[] m_CSVSampleRateArray;
        public string[] m_Track_It_SampleRateArray;
        public bool m_InDegC = true;

        public RecordSetupForm()
        {
            InitializeComponent();
            m_RecordFileName = "";
            m_Chan1Tag = "";
            m_Chan2Tag = "";
            m_CSVSampleRateArray = new string[] { "1 Sec.", "2 Sec.", "5 Sec.", "10 Sec.", "20 Sec.", "30 Sec.", "1 Min.", "2 Min." };
            m_Track_It_SampleRateArray = new string[] { "2 Sec.", "4 Sec.", "6 Sec.", "10 Sec.", "20 Sec.", "30 Sec.", "1 Min.", "2 Min." };
        }

        /// <summary>
        /// Parses the label text up to the first space as the count, then multiplies by 1000 for
        /// seconds or by 60000 for anything else, e.g. "30 Sec." gives 30000 and "2 Min." gives
        /// 120000. Any failure, such as having no selected item, is swallowed and leaves both rates
        /// unchanged.
        /// </summary>
        private void recordratecomboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // get interval in millisec and set this.m_RecordRate
                string SelText;
                int TheNumber;
                SelText = (string)recordratecomboBox.SelectedItem;
                TheNumber = int.Parse(SelText.Substring(0,SelText.IndexOf(" ")).Trim());
                if (SelText.Contains("Sec"))
                {
                    m_RecordRate = TheNumber * 1000;
                    m_RecordAsTrackItRate = TheNumber * 1000;
                }
                else
                {
                    m_RecordRate = TheNumber * 60 * 1000;
                    m_RecordAsTrackItRate = TheNumber * 60 * 1000;
                }
            }
            catch
            {}
        }

        /// <summary>
        /// Both format radio buttons are wired to this handler, so one click can run it twice: once
        /// for the button losing its check and once for the one gaining it. Each run reads
        /// cvsformatbtn.Checked, so the final state matches whichever button ends up checked.
        /// </summary>
        private void cvsformatbtn_CheckedChanged(object sender, EventArgs e)
        {
            recordratecomboBox.Items.Clear();
            if (cvsformatbtn.Checked)
            {
                m_RecordFormat = (int)RECORD_FORMAT.CVS;
                for (int i = 0; i < m_CSVSampleRateArray.Length; i ++)
                {
                    recordratecomboBox.Items.Add(m_CSVSampleRateArray[i]);
                }
                fileappendcheckBox.Enabled = true;
            }
            else
            {
                m_RecordFormat = (int)RECORD_FORMAT.TRACK_IT;
                for (int i = 0; i < m_Track_It_SampleRateArray.Length; i ++)
                {
                    recordratecomboBox.Items.Add(m_Track_It_SampleRateArray[i]);
                }
                // TrackIt turns appending off and clears the box, so an append choice made in CSV
                // mode does not carry over.
                fileappendcheckBox.Enabled = false;
                fileappendcheckBox.Checked = false;
            }
            // Selecting the first entry raises SelectedIndexChanged, which resets the millisecond
            // rates to the first label of the new list.
            recordratecomboBox.SelectedIndex = 0;

            string FileName = recordfiletextBox.Text;

            // The swap uses the text after the last dot: "run.csv" becomes "run.dat" when TrackIt
            // is chosen and turns back into "run.csv" for CSV. Names with no dot, or with any
            // other extension, are left as typed.
            if (FileName.Length <= 0) return;
            string[] Names = FileName.Split('.');
            if (FileName.LastIndexOf('.') == -1) return;
            if (Names.Length == 0) return;
            string Extension = Names[Names.Length - 1].ToLower();

            if (Extension == "csv")
            {
                if (m_RecordFormat == (int)RECORD_FORMAT.CVS) return;
                FileName = FileName.Substring(0, FileName.LastIndexOf('.') + 1) + "dat";
            }
            else if (Extension == "dat")
            {
                if (m_RecordFormat == (int)RECORD_FORMAT.TRACK_IT) return;
                FileName = FileName.Substring(0, FileName.LastIndexOf('.') + 1) + "csv";
            }
            recordfiletextBox.Text = FileName;
        }

        /// <summary>
        /// Setting either format button's Checked here raises the format handler, which fills the
        /// list. The list is then cleared, refilled again here and left with index 0 selected.
        /// Devices other than USB TrackIt are locked to CSV, with the mode and channel groups
        /// disabled and the tags blanked.
        /// </summary>
        private void RecordSetupForm_Load(object sender, EventArgs e)
        {
            recordfiletextBox.Text = m_RecordFileName;
            fileappendcheckBox.Checked = MainForm.m_AppendFile;

            if (MainForm.DeviceType != (int)MainForm.DEVICE_TYPES.USB_TrackIt)
            {
                // set cvs
                cvsformatbtn.Checked = true;
                recordModegroupBox.Enabled = false;
                channelgroupBox.Enabled = false;
                chan1tagtextBox.Text = "";
                chan2tagtextBox.Text = "";
                recordratecomboBox.Items.Clear();
                for (int i = 0; i < m_CSVSampleRateArray.Length; i++)
                {
                    recordratecomboBox.Items.Add(m_CSVSampleRateArray[i]);
                }
            }
            else
            {
                // set track-it
                trackitFormatbtn.Checked = true;
                recordModegroupBox.Enabled = true;
                chan1tagtextBox.Text = "TEMPERATURE";
                chan2tagtextBox.Text = "HUMIDITY";
                recordratecomboBox.Items.Clear();
                for (int i = 0; i < m_Track_It_SampleRateArray.Length; i++)
                {
                    recordratecomboBox.Items.Add(m_Track_It_SampleRateArray[i]);
                }
            }
            recordratecomboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Builds a save dialog filtered to .csv or .dat by the current format and opened in
        /// MainForm.m_RecordPath. When appending, the overwrite prompt is off because an existing
        /// file is expected. On OK the chosen name goes into both the box and the field, and its
        /// folder becomes the new shared record path.
        /// </summary>
        private void filebrowsebtn_Click(object sender, EventArgs e)
        {
            SaveFileDialog SaveFileDialog1 = new SaveFileDialog();
            try
            {
                SaveFileDialog1.Title = "Save As";
                if (cvsformatbtn.Checked)
                    SaveFileDialog1.Filter = "Comma Separated Values (*.csv)|*.csv";
                else
                    SaveFileDialog1.Filter = "Data File (*.dat)|*.dat";
                SaveFileDialog1.InitialDirectory = MainForm.m_RecordPath;   // previous path
                if (fileappendcheckBox.Checked)
                    SaveFileDialog1.OverwritePrompt = false;
                else
                    SaveFileDialog1.OverwritePrompt = true;
                if (SaveFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    recordfiletextBox.Text = SaveFileDialog1.FileName;
                    m_RecordFileName = SaveFileDialog1.FileName;
                    MainForm.m_RecordPath = Path.GetDirectoryName(SaveFileDialog1.FileName);
                }
            }
            catch
            {}
            // Disposal sits after the try block, so it runs both on the normal path and after a
            // swallowed exception.
            SaveFileDialog1.Dispose();
            SaveFileDialog1 = null;
        }

        /// <summary>
        /// Only °C is wired to this handler, but checking °F unchecks °C in the same group and
        /// raises it, so m_InDegC is true exactly when Celsius is chosen.
        /// </summary>
        private void degCbtn_CheckedChanged(object sender, EventArgs e)
        {
            m_InDegC = degCbtn.Checked;
        }

        /// <summary>
        /// The file name is taken from the text box here, so a typed path replaces one picked
        /// earlier with the browse button.
        /// </summary>
        private void okbtn_Click(object sender, EventArgs e)
        {
            m_Chan1Tag = chan1tagtextBox.Text;
            m_Chan2Tag = chan2tagtextBox.Text;
            m_RecordFileName = recordfiletextBox.Text;

            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
