namespace PmRemote
{
    partial class RecordSetupForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RecordSetupForm));
            this.recordratecomboBox = new System.Windows.Forms.ComboBox();
            this.recordingratelabel = new System.Windows.Forms.Label();
            this.recordModegroupBox = new System.Windows.Forms.GroupBox();
            this.trackitFormatbtn = new System.Windows.Forms.RadioButton();
            this.cvsformatbtn = new System.Windows.Forms.RadioButton();
            this.recordfilelabel = new System.Windows.Forms.Label();
            this.recordfiletextBox = new System.Windows.Forms.TextBox();
            this.filebrowsebtn = new System.Windows.Forms.Button();
            this.channelgroupBox = new System.Windows.Forms.GroupBox();
            this.chan2groupBox = new System.Windows.Forms.GroupBox();
            this.chan2taglabel = new System.Windows.Forms.Label();
            this.chan2tagtextBox = new System.Windows.Forms.TextBox();
            this.chan1groupBox = new System.Windows.Forms.GroupBox();
            this.degFbtn = new System.Windows.Forms.RadioButton();
            this.degCbtn = new System.Windows.Forms.RadioButton();
            this.chan1taglabel = new System.Windows.Forms.Label();
            this.chan1tagtextBox = new System.Windows.Forms.TextBox();
            this.okbtn = new System.Windows.Forms.Button();
            this.fileappendcheckBox = new System.Windows.Forms.CheckBox();
            this.recordModegroupBox.SuspendLayout();
            this.channelgroupBox.SuspendLayout();
            this.chan2groupBox.SuspendLayout();
            this.chan1groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // recordratecomboBox
            // 
            this.recordratecomboBox.FormattingEnabled = true;
            this.recordratecomboBox.Items.AddRange(new object[] {
            "1 Sec.",
            "2 Sec.",
            "5 Sec.",
            "10 Sec.",
            "20 Sec.",
            "30 Sec.",
            "1 Min.",
            "2 Min."});
            this.recordratecomboBox.Location = new System.Drawing.Point(117, 17);
            this.recordratecomboBox.Name = "recordratecomboBox";
            this.recordratecomboBox.Size = new System.Drawing.Size(86, 21);
            this.recordratecomboBox.TabIndex = 9;
            this.recordratecomboBox.SelectedIndexChanged += new System.EventHandler(this.recordratecomboBox_SelectedIndexChanged);
            // 
            // recordingratelabel
            // 
            this.recordingratelabel.AutoSize = true;
            this.recordingratelabel.Location = new System.Drawing.Point(12, 20);
            this.recordingratelabel.Name = "recordingratelabel";
            this.recordingratelabel.Size = new System.Drawing.Size(85, 13);
            this.recordingratelabel.TabIndex = 8;
            this.recordingratelabel.Text = "Recording Rate:";
            // 
            // recordModegroupBox
            // 
            this.recordModegroupBox.Controls.Add(this.trackitFormatbtn);
            this.recordModegroupBox.Controls.Add(this.cvsformatbtn);
            this.recordModegroupBox.Location = new System.Drawing.Point(12, 44);
            this.recordModegroupBox.Name = "recordModegroupBox";
            this.recordModegroupBox.Size = new System.Drawing.Size(200, 51);
            this.recordModegroupBox.TabIndex = 10;
            this.recordModegroupBox.TabStop = false;
            this.recordModegroupBox.Text = "Record Mode";
            // 
            // trackitFormatbtn
            // 
            this.trackitFormatbtn.AutoSize = true;
            this.trackitFormatbtn.Location = new System.Drawing.Point(102, 19);
            this.trackitFormatbtn.Name = "trackitFormatbtn";
            this.trackitFormatbtn.Size = new System.Drawing.Size(94, 17);
            this.trackitFormatbtn.TabIndex = 12;
            this.trackitFormatbtn.TabStop = true;
            this.trackitFormatbtn.Text = "TrackIt Format";
            this.trackitFormatbtn.UseVisualStyleBackColor = true;
            this.trackitFormatbtn.CheckedChanged += new System.EventHandler(this.cvsformatbtn_CheckedChanged);
            // 
            // cvsformatbtn
            // 
            this.cvsformatbtn.AutoSize = true;
            this.cvsformatbtn.Location = new System.Drawing.Point(6, 19);
            this.cvsformatbtn.Name = "cvsformatbtn";
            this.cvsformatbtn.Size = new System.Drawing.Size(81, 17);
            this.cvsformatbtn.TabIndex = 11;
            this.cvsformatbtn.TabStop = true;
            this.cvsformatbtn.Text = "CSV Format";
            this.cvsformatbtn.UseVisualStyleBackColor = true;
            this.cvsformatbtn.CheckedChanged += new System.EventHandler(this.cvsformatbtn_CheckedChanged);
            // 
            // recordfilelabel
            // 
            this.recordfilelabel.AutoSize = true;
            this.recordfilelabel.Location = new System.Drawing.Point(15, 125);
            this.recordfilelabel.Name = "recordfilelabel";
            this.recordfilelabel.Size = new System.Drawing.Size(26, 13);
            this.recordfilelabel.TabIndex = 11;
            this.recordfilelabel.Text = "File:";
            // 
            // recordfiletextBox
            // 
            this.recordfiletextBox.Location = new System.Drawing.Point(47, 122);
            this.recordfiletextBox.Name = "recordfiletextBox";
            this.recordfiletextBox.Size = new System.Drawing.Size(202, 20);
            this.recordfiletextBox.TabIndex = 12;
            // 
            // filebrowsebtn
            // 
            this.filebrowsebtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.filebrowsebtn.Location = new System.Drawing.Point(249, 122);
            this.filebrowsebtn.Name = "filebrowsebtn";
            this.filebrowsebtn.Size = new System.Drawing.Size(28, 20);
            this.filebrowsebtn.TabIndex = 13;
            this.filebrowsebtn.Text = "...";
            this.filebrowsebtn.UseVisualStyleBackColor = true;
            this.filebrowsebtn.Click += new System.EventHandler(this.filebrowsebtn_Click);
            // 
            // channelgroupBox
            // 
            this.channelgroupBox.Controls.Add(this.chan2groupBox);
            this.channelgroupBox.Controls.Add(this.chan1groupBox);
            this.channelgroupBox.Location = new System.Drawing.Point(12, 157);
            this.channelgroupBox.Name = "channelgroupBox";
            this.channelgroupBox.Size = new System.Drawing.Size(282, 95);
            this.channelgroupBox.TabIndex = 14;
            this.channelgroupBox.TabStop = false;
            // 
            // chan2groupBox
            // 
            this.chan2groupBox.Controls.Add(this.chan2taglabel);
            this.chan2groupBox.Controls.Add(this.chan2tagtextBox);
            this.chan2groupBox.Location = new System.Drawing.Point(144, 12);
            this.chan2groupBox.Name = "chan2groupBox";
            this.chan2groupBox.Size = new System.Drawing.Size(132, 67);
            this.chan2groupBox.TabIndex = 1;
            this.chan2groupBox.TabStop = false;
            this.chan2groupBox.Text = "Chan 2";
            // 
            // chan2taglabel
            // 
            this.chan2taglabel.AutoSize = true;
            this.chan2taglabel.Location = new System.Drawing.Point(6, 13);
            this.chan2taglabel.Name = "chan2taglabel";
            this.chan2taglabel.Size = new System.Drawing.Size(29, 13);
            this.chan2taglabel.TabIndex = 15;
            this.chan2taglabel.Text = "Tag:";
            // 
            // chan2tagtextBox
            // 
            this.chan2tagtextBox.Location = new System.Drawing.Point(6, 29);
            this.chan2tagtextBox.Name = "chan2tagtextBox";
            this.chan2tagtextBox.Size = new System.Drawing.Size(120, 20);
            this.chan2tagtextBox.TabIndex = 13;
            this.chan2tagtextBox.Text = "Humidity";
            // 
            // chan1groupBox
            // 
            this.chan1groupBox.Controls.Add(this.degFbtn);
            this.chan1groupBox.Controls.Add(this.degCbtn);
            this.chan1groupBox.Controls.Add(this.chan1taglabel);
            this.chan1groupBox.Controls.Add(this.chan1tagtextBox);
            this.chan1groupBox.Location = new System.Drawing.Point(6, 12);
            this.chan1groupBox.Name = "chan1groupBox";
            this.chan1groupBox.Size = new System.Drawing.Size(132, 73);
            this.chan1groupBox.TabIndex = 0;
            this.chan1groupBox.TabStop = false;
            this.chan1groupBox.Text = "Chan 1";
            // 
            // degFbtn
            // 
            this.degFbtn.AutoSize = true;
            this.degFbtn.Location = new System.Drawing.Point(77, 50);
            this.degFbtn.Name = "degFbtn";
            this.degFbtn.Size = new System.Drawing.Size(35, 17);
            this.degFbtn.TabIndex = 17;
            this.degFbtn.Text = "°F";
            this.degFbtn.UseVisualStyleBackColor = true;
            // 
            // degCbtn
            // 
            this.degCbtn.AutoSize = true;
            this.degCbtn.Checked = true;
            this.degCbtn.Location = new System.Drawing.Point(9, 50);
            this.degCbtn.Name = "degCbtn";
            this.degCbtn.Size = new System.Drawing.Size(36, 17);
            this.degCbtn.TabIndex = 16;
            this.degCbtn.TabStop = true;
            this.degCbtn.Text = "°C";
            this.degCbtn.UseVisualStyleBackColor = true;
            this.degCbtn.CheckedChanged += new System.EventHandler(this.degCbtn_CheckedChanged);
            // 
            // chan1taglabel
            // 
            this.chan1taglabel.AutoSize = true;
            this.chan1taglabel.Location = new System.Drawing.Point(6, 13);
            this.chan1taglabel.Name = "chan1taglabel";
            this.chan1taglabel.Size = new System.Drawing.Size(29, 13);
            this.chan1taglabel.TabIndex = 14;
            this.chan1taglabel.Text = "Tag:";
            // 
            // chan1tagtextBox
            // 
            this.chan1tagtextBox.Location = new System.Drawing.Point(6, 29);
            this.chan1tagtextBox.Name = "chan1tagtextBox";
            this.chan1tagtextBox.Size = new System.Drawing.Size(120, 20);
            this.chan1tagtextBox.TabIndex = 13;
            this.chan1tagtextBox.Text = "Temerature";
            // 
            // okbtn
            // 
            this.okbtn.Location = new System.Drawing.Point(105, 258);
            this.okbtn.Name = "okbtn";
            this.okbtn.Size = new System.Drawing.Size(75, 23);
            this.okbtn.TabIndex = 16;
            this.okbtn.Text = "OK";
            this.okbtn.UseVisualStyleBackColor = true;
            this.okbtn.Click += new System.EventHandler(this.okbtn_Click);
            // 
            // fileappendcheckBox
            // 
            this.fileappendcheckBox.AutoSize = true;
            this.fileappendcheckBox.Location = new System.Drawing.Point(95, 101);
            this.fileappendcheckBox.Name = "fileappendcheckBox";
            this.fileappendcheckBox.Size = new System.Drawing.Size(82, 17);
            this.fileappendcheckBox.TabIndex = 17;
            this.fileappendcheckBox.Text = "Append File";
            this.fileappendcheckBox.UseVisualStyleBackColor = true;
            // 
            // RecordSetupForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(301, 289);
            this.Controls.Add(this.fileappendcheckBox);
            this.Controls.Add(this.okbtn);
            this.Controls.Add(this.channelgroupBox);
            this.Controls.Add(this.filebrowsebtn);
            this.Controls.Add(this.recordfiletextBox);
            this.Controls.Add(this.recordfilelabel);
            this.Controls.Add(this.recordModegroupBox);
            this.Controls.Add(this.recordratecomboBox);
            this.Controls.Add(this.recordingratelabel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "RecordSetupForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Record Setup";
            this.Load += new System.EventHandler(this.RecordSetupForm_Load);
            this.recordModegroupBox.ResumeLayout(false);
            this.recordModegroupBox.PerformLayout();
            this.channelgroupBox.ResumeLayout(false);
            this.chan2groupBox.ResumeLayout(false);
            this.chan2groupBox.PerformLayout();
            this.chan1groupBox.ResumeLayout(false);
            this.chan1groupBox.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public System.Windows.Forms.ComboBox recordratecomboBox;
        public System.Windows.Forms.Label recordingratelabel;
        public System.Windows.Forms.GroupBox recordModegroupBox;
        public System.Windows.Forms.RadioButton trackitFormatbtn;
        public System.Windows.Forms.RadioButton cvsformatbtn;
        public System.Windows.Forms.Label recordfilelabel;
        public System.Windows.Forms.TextBox recordfiletextBox;
        private System.Windows.Forms.Button filebrowsebtn;
        public System.Windows.Forms.GroupBox channelgroupBox;
        public System.Windows.Forms.GroupBox chan2groupBox;
        public System.Windows.Forms.Label chan2taglabel;
        public System.Windows.Forms.TextBox chan2tagtextBox;
        public System.Windows.Forms.GroupBox chan1groupBox;
        public System.Windows.Forms.Label chan1taglabel;
        public System.Windows.Forms.TextBox chan1tagtextBox;
        public System.Windows.Forms.RadioButton degCbtn;
        public System.Windows.Forms.RadioButton degFbtn;
        private System.Windows.Forms.Button okbtn;
        public System.Windows.Forms.CheckBox fileappendcheckBox;
    }
}
