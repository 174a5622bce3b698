/*
 * Checks the Grid control on a shown form: scroll bars appear only while the columns or rows
 * overflow, selecting invalidates only the chosen strip, and painting shades header rows and
 * highlights a selected column. ShownGrid gives every test a 3 by 3 grid of 150 by 60 pixels,
 * which fits the 200 by 100 client area with no scroll bars.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GridCtrl;
using Xunit;

namespace GridCtrl.Tests
{
	public class GridTests
	{
		private static Grid ShownGrid(Form form)
		{
			form.ClientSize = new Size(200, 100);
			Grid grid = new Grid { Dock = DockStyle.Fill };
			form.Controls.Add(grid);
			form.Show();
			for (int i = 0; i < 3; i++)
				grid.AddColumn(50);
			for (int i = 0; i < 3; i++)
				grid.AddRow(20);
			return grid;
		}

		[Fact]
		public void ScrollBarsShowOnlyWhileTheGridDoesNotFit()
		{
			using (Form form = new Form())
			{
				Grid grid = ShownGrid(form);
				HScrollBar h = grid.Controls.OfType<HScrollBarEx>().Single();
				VScrollBar v = grid.Controls.OfType<VScrollBarEx>().Single();
				Assert.False(h.Visible);
				Assert.False(v.Visible);

				// The widths become 50 + 50 + 300 = 400, more than the 200-pixel client width, so
				// the horizontal bar shows and its Maximum is one below that total.
				grid.Columns[2].Size = 300;
				Assert.True(h.Visible);
				Assert.Equal(50 + 50 + 300 - 1, h.Maximum);
				Assert.False(v.Visible);

				grid.Columns[2].Visible = false;
				// The width check is made after an explicit AdjustScrollbars call, with the
				// visible width back to 100.
				grid.AdjustScrollbars();
				Assert.False(h.Visible);

				grid.Rows[0].Size = 200;
				Assert.True(v.Visible);
				// Row heights become 200 + 20 + 20 = 240, more than the 100-pixel client height,
				// so the vertical bar shows with Maximum 239.
				Assert.Equal(200 + 20 + 20 - 1, v.Maximum);
			}
		}

		[Fact]
		public void SelectingRepaintsOnlyThatStrip()
		{
			using (Form form = new Form())
			{
				Grid grid = ShownGrid(form);
				Column column = grid.Columns[1];
				Row row = grid.Rows[2];
				Assert.Equal(GridObject.ObjectType.Column, column.GetObjectType());
				Assert.Equal(GridObject.ObjectType.Row, row.GetObjectType());
				List<Rectangle> repainted = new List<Rectangle>();
				grid.Invalidated += (s, e) => repainted.Add(e.InvalidRect);

				column.Selected = true;
				row.Selected = true;
				// Column 1 starts at x 50, after column 0, and row 2 starts at y 40, after two
				// 20-pixel rows. Each strip spans the whole client area the other way, and the two
				// appear in the order they were selected.
				Assert.Equal(new[] { new Rectangle(50, 0, 50, grid.ClientSize.Height), new Rectangle(0, 40, grid.ClientSize.Width, 20) }, repainted);
			}
		}

		[Fact]
		public void PaintShadesHeadersAndHighlightsTheSelection()
		{
			using (Form form = new Form())
			{
				Grid grid = ShownGrid(form);
				grid.Rows[0].Header = true;
				grid.Columns[1].Selected = true;
				grid.Columns[0].Visible = false;
				using (Bitmap bitmap = new Bitmap(grid.Width, grid.Height))
				{
					grid.DrawToBitmap(bitmap, new Rectangle(0, 0, grid.Width, grid.Height));
					// Column 0 is hidden, so column 1 (selected) comes first and column 2 second.
					Assert.Equal(SystemColors.Highlight.ToArgb(), bitmap.GetPixel(25, 30).ToArgb());
					Assert.Equal(SystemColors.Control.ToArgb(), bitmap.GetPixel(75, 10).ToArgb());
					Assert.Equal(SystemColors.Window.ToArgb(), bitmap.GetPixel(75, 30).ToArgb());
				}
			}
		}
	}
}
