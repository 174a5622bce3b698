using System;
using System.Windows.Forms;

namespace PmRemote
{
	/// <summary>
	/// Configuration window that LiveForm opens in its place, with the units and the title of
	/// that window. Closing it frees MainForm.pmCf[Tag].
	/// </summary>
	public class ConfigForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label EngUnitsLabel;
		public System.Windows.Forms.TextBox EngUnits;
		private System.Windows.Forms.Label WindowHeaderLabel;
		public System.Windows.Forms.TextBox WindowHeaderBox;

		public ConfigForm()
		{
			InitializeComponent();
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.EngUnitsLabel = new System.Windows.Forms.Label();
			this.EngUnits = new System.Windows.Forms.TextBox();
			this.WindowHeaderLabel = new System.Windows.Forms.Label();
			this.WindowHeaderBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// EngUnitsLabel
			// 
			this.EngUnitsLabel.Location = new System.Drawing.Point(12, 15);
			this.EngUnitsLabel.Name = "EngUnitsLabel";
			this.EngUnitsLabel.Size = new System.Drawing.Size(90, 16);
			this.EngUnitsLabel.Text = "Units:";
			// 
			// EngUnits
			// 
			this.EngUnits.Location = new System.Drawing.Point(104, 12);
			this.EngUnits.Name = "EngUnits";
			this.EngUnits.Size = new System.Drawing.Size(160, 20);
			this.EngUnits.TabIndex = 0;
			// 
			// WindowHeaderLabel
			// 
			this.WindowHeaderLabel.Location = new System.Drawing.Point(12, 43);
			this.WindowHeaderLabel.Name = "WindowHeaderLabel";
			this.WindowHeaderLabel.Size = new System.Drawing.Size(90, 16);
			this.WindowHeaderLabel.Text = "Window Header:";
			// 
			// WindowHeaderBox
			// 
			this.WindowHeaderBox.Location = new System.Drawing.Point(104, 40);
			this.WindowHeaderBox.Name = "WindowHeaderBox";
			this.WindowHeaderBox.Size = new System.Drawing.Size(160, 20);
			this.WindowHeaderBox.TabIndex = 1;
			// 
			// ConfigForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(276, 74);
			this.Controls.Add(this.EngUnitsLabel);
			this.Controls.Add(this.EngUnits);
			this.Controls.Add(this.WindowHeaderLabel);
			this.Controls.Add(this.WindowHeaderBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.Name = "ConfigForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Configuration";
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ConfigForm_FormClosed);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		private void ConfigForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			// Tag holds this window's slot index as text, and parsing throws if it is unset.
			// Emptying the slot lets a Live window open a configuration again.
			MainForm.pmCf[Int32.Parse(this.Tag.ToString())] = null;
		}
	}
}
