using System;
using System.Windows.Forms;
using GridCtrl;

namespace GridExample
{
	/// <summary>
	/// Example of GridCtrl: a window with a grid of four columns and five rows, the first row a
	/// header, the second column selected and the last one resized past the window, so that the
	/// horizontal scroll bar appears.
	/// </summary>
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Form form = new Form();
			form.Text = "GridCtrl example";
			form.ClientSize = new System.Drawing.Size(320, 160);
			Grid grid = new Grid();
			grid.Dock = DockStyle.Fill;
			form.Controls.Add(grid);

			for (int i = 0; i < 4; i++)
				grid.AddColumn(60);
			for (int i = 0; i < 5; i++)
				grid.AddRow(20);
			grid.Rows[0].Header = true;
			grid.Columns[1].Selected = true;
			grid.Columns[3].Size = 300;

			Application.Run(form);
		}
	}
}
