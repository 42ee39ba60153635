/*
 * Drives Form1 end to end as a user would, but through reflection. Private fields give the grid,
 * menu items and value boxes, and Control's protected On* methods raise mouse, key and
 * double-click events without real input. xUnit builds a new instance per test, so each test
 * writes the palette beside the running host, opens a fresh form, and removes both afterwards.
 * Tests run one at a time because they share that one file, the screen and the cursor.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LorreLix;
using LorreLix.controls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LorreLix.Tests
{
    /// <summary>
    /// The program's jobs through Form1 as Program creates it, on the palette file that Form1
    /// reads: next to the running executable, here the test host.
    /// </summary>
    public class FormJobTests : IDisposable
    {
        /// <summary>
        /// Each line holds a tab-separated name, three diffuse and three ambient values, and a
        /// description. The short line and the line with x are dropped on load, leaving three rows.
        /// </summary>
        private const string PALETTE =
            "Red\t0.844\t0\t0\t0.49\t0\t0\tlips\n" +
            "Green\t0\t0.844\t0\t0\t0.49\t0\tleaves\n" +
            "short\t1\t2\n" +
            "Bad\tx\t0\t0\t0\t0\t0\tskipped\n" +
            "Blue\t0\t0\t0.844\t0\t0\t0.49\teyes\n";

        private readonly string path;
        private readonly Form1 form;
        private readonly string title;
        private readonly UCColorList list;
        private readonly DataGridView grid;

        public FormJobTests()
        {
            // The host's path with .dat in place of its extension is the same file that Form1_Load
            // builds from its directory and name.
            path = Path.ChangeExtension(Environment.GetCommandLineArgs()[0], ".dat");
            File.WriteAllText(path, PALETTE);
            form = new Form1();
            // The palette is read on Load, so the file must exist before Show. DoEvents lets Load
            // finish before the unmodified title is stored.
            form.Show();
            Application.DoEvents();
            title = form.Text;
            list = form.Controls.OfType<UCColorList>().Single();
            grid = Field<DataGridView>(list, "dgColorList");
        }

        public void Dispose()
        {
            form.Dispose();
            File.Delete(path);
        }

        private static T Field<T>(object o, string name)
        {
            // GetField gives null for a wrong name, so a renamed field shows up here as a
            // NullReferenceException.
            return (T)o.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(o);
        }

        private static void Call(Control c, string method, EventArgs e)
        {
            // Invoking the protected handler raises the control's event directly, as real input
            // would.
            typeof(Control).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { e });
        }

        private void Menu(string item)
        {
            Field<ToolStripMenuItem>(list, item).PerformClick();
        }

        private void Key(Keys keys)
        {
            Call(grid, "OnKeyDown", new KeyEventArgs(keys));
        }

        private string[] Names()
        {
            // Column 1 holds the name; rows made from the current colour have none and read null.
            return grid.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[1].Value).ToArray();
        }

        private Color Swatch(int row)
        {
            // InheritedStyle gives the colour as painted, whichever style level set it.
            return grid[0, row].InheritedStyle.BackColor;
        }

        private string[] Values()
        {
            return new[] { "tbDiffuseR", "tbDiffuseG", "tbDiffuseB", "tbAmbientR", "tbAmbientG", "tbAmbientB" }
                .Select(n => Field<TextBox>(form, n).Text).ToArray();
        }

        [Fact]
        public void StartShowsThePaletteAndWhite()
        {
            Assert.Equal(new[] { "Red", "Green", "Blue" }, Names());
            // 0.844 is a little under 255 × 0.51 / 154 ≈ 0.8445, so the colour read back is 254,
            // not 255.
            Assert.Equal(Color.FromArgb(254, 0, 0).ToArgb(), Swatch(0).ToArgb());
            Assert.Equal(Color.FromArgb(0, 254, 0).ToArgb(), Swatch(1).ToArgb());
            Assert.Equal(Color.FromArgb(0, 0, 254).ToArgb(), Swatch(2).ToArgb());
            // These are white's values, showing that nothing became current at start.
            Assert.Equal(new[] { "0.844", "0.844", "0.844", "0.490", "0.490", "0.490" }, Values());
        }

        [Fact]
        public void DragFromTheEyedropperPicksTheScreenColour()
        {
            using (Form area = new Form())
            {
                area.FormBorderStyle = FormBorderStyle.None;
                area.StartPosition = FormStartPosition.Manual;
                area.Bounds = new Rectangle(600, 300, 120, 120);
                area.BackColor = Color.FromArgb(255, 128, 0);
                area.Show();
                // About 400 ms of message pumping lets the new window be painted before the pick.
                for (int i = 0; i < 20; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
                // This is the centre of the 120-pixel square placed at (600, 300).
                Cursor.Position = new Point(660, 360);

                Control cap = Field<Label>(form.Controls.OfType<UCColorPicker>().Single(), "lbCap");
                MouseEventArgs me = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
                // Down, move and up on the label over the eyedropper make one complete drag.
                Call(cap, "OnMouseDown", me);
                Call(cap, "OnMouseMove", me);
                Call(cap, "OnMouseUp", me);
            }
            // The green channel of 128 gives 128 × 0.51 / 154 ≈ 0.424 diffuse and 128 × 0.49 / 255
            // ≈ 0.246 ambient.
            Assert.Equal(new[] { "0.844", "0.424", "0.000", "0.490", "0.246", "0.000" }, Values());
            Assert.Equal(Color.FromArgb(255, 128, 0).ToArgb(), Field<Label>(form, "lbColor").BackColor.ToArgb());
        }

        [Fact]
        public void AddInsertAndReplacePutTheCurrentColour()
        {
            int white = Color.White.ToArgb();
            // Trace: add appends white as row 3, insert at row 1 pushes Green to row 2, and
            // replace on row 0 whitens Red but keeps its name.
            Field<Button>(form, "btAdd").PerformClick();
            grid.CurrentCell = grid[1, 1];
            Menu("cmInsert");
            grid.CurrentCell = grid[1, 0];
            Menu("cmReplace");

            Assert.Equal(new[] { "Red", null, "Green", "Blue", null }, Names());
            Assert.Equal(new[] { white, white, white }, new[] { 0, 1, 4 }.Select(r => Swatch(r).ToArgb()));
            Assert.Equal(Color.FromArgb(0, 254, 0).ToArgb(), Swatch(2).ToArgb());
            ListLoader ll = Field<ListLoader>(list, "ll");
            // Each row got its own clone of the current colour.
            Assert.NotSame(ll[1], ll[4]);
            Assert.NotEqual(title, form.Text);

            // With the list's colour request unhooked, replace has nothing to put in, and the row
            // count stays at 5.
            list.GetType().GetField("demandColorHandler", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(list, null);
            Menu("cmReplace");
            Assert.Equal(5, ll.count);
        }

        [Fact]
        public void EditedNameAndDescriptionGoIntoThePalette()
        {
            grid.CurrentCell = grid[2, 1];
            grid.BeginEdit(true);
            grid.EditingControl.Text = "shiny";
            // Column 2 is the description, which ends up as the item's comment.
            grid.EndEdit();

            Assert.Equal("shiny", Field<ListLoader>(list, "ll")[1].comment);
            Assert.NotEqual(title, form.Text);
        }

        [Fact]
        public void DoubleClickMakesTheRowColourCurrent()
        {
            grid.CurrentCell = grid[1, 2];
            Call(grid, "OnDoubleClick", EventArgs.Empty);

            Assert.Equal(new[] { "0.000", "0.000", "0.844", "0.000", "0.000", "0.490" }, Values());
            // Making a row current is not a change, so the title gets no mark.
            Assert.Equal(title, form.Text);
        }

        [Fact]
        public void MovingDownTwiceCarriesTheSameColour()
        {
            grid.CurrentCell = grid[1, 0];
            Menu("cmDown");
            // The selection follows the row, so the second move carries Red again, from row 1 to
            // row 2.
            Menu("cmDown");

            Assert.Equal(new[] { "Green", "Blue", "Red" }, Names());
            Assert.Equal(2, grid.CurrentRow.Index);
            Assert.Equal(Color.FromArgb(254, 0, 0).ToArgb(), Swatch(2).ToArgb());
            Assert.Equal("Red", Field<ListLoader>(list, "ll")[2].name);
        }

        [Fact]
        public void DeleteRemovesTheRowAndMarksTheChange()
        {
            grid.CurrentCell = grid[1, 1];
            // Delete on row 1 removes Green from both the grid and the list behind it.
            Key(Keys.Delete);

            Assert.Equal(new[] { "Red", "Blue" }, Names());
            Assert.Equal(2, Field<ListLoader>(list, "ll").count);
            Assert.NotEqual(title, form.Text);
        }

        [Fact]
        public void SaveRewritesThePaletteAndClearsTheMark()
        {
            Field<Button>(form, "btAdd").PerformClick();
            // Ctrl+S writes the three valid rows and the new unnamed one; the dropped lines are
            // gone, and numbers keep their short form, such as 0.49.
            Key(Keys.Control | Keys.S);

            string[] lines = File.ReadAllLines(path);
            Assert.Equal(4, lines.Length);
            Assert.Equal("Blue\t0\t0\t0.844\t0\t0\t0.49\teyes", lines[2]);
            // The added row has an empty name, so its line starts with the tab.
            Assert.StartsWith("\t0.844", lines[3]);
            Assert.Equal(title, form.Text);
        }

        [Fact]
        public void ResizeGrowsTheGridAndKeepsTheEdges()
        {
            Control add = Field<Button>(form, "btAdd");
            Control guide = Field<Label>(form, "lbGuide");
            Rectangle l = list.Bounds, a = add.Bounds, g = guide.Bounds;
            // The window grows 100 wider and 60 taller, and each control's change should match.
            form.Size = new Size(form.Width + 100, form.Height + 60);
            Application.DoEvents();

            Assert.Equal(new Size(l.Width + 100, l.Height + 60), list.Size);
            Assert.Equal(a.Left + 100, add.Left);
            Assert.Equal(g.Top + 60, guide.Top);
        }
    }
}
