// Stand-in for the Excel main window that hosts the add-in: ribbon tabs on top, the active sheet as an editable grid,
// sheet tabs at the bottom and visible custom task panes docked at the right.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Microsoft.Office.Tools.Ribbon;
using XL = Microsoft.Office.Interop.Excel;

namespace Microsoft.Office.Tools
{
    public class ExcelHost : Form
    {
        /// <summary>
        /// The grid grows only up to 2000 rows and 100 columns, far below Excel's 1,048,576 rows
        /// and 16,384 columns, so cells past these limits are neither shown nor editable here.
        /// </summary>
        const int GridRows = 200, GridCols = 30, MaxRows = 2000, MaxCols = 100;
        readonly XL.Application app;
        readonly CustomTaskPaneCollection panes;
        readonly List<RibbonBase> ribbons;
        readonly Dictionary<RibbonControl, ButtonBase> buttons = new Dictionary<RibbonControl, ButtonBase>();
        readonly FlowLayoutPanel sheetTabs = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 30, WrapContents = false, BackColor = Color.Gainsboro };
        readonly Panel paneArea = new Panel { Dock = DockStyle.Right, Visible = false };
        readonly Label cellBar = new Label { Dock = DockStyle.Top, Height = 22, BorderStyle = BorderStyle.FixedSingle, TextAlign = ContentAlignment.MiddleLeft };
        readonly Timer timer = new Timer { Interval = 300 };
        XL.Worksheet shownSheet;
        int shownVersion = -1;
        string tabSig;
        bool updating, selPending;

        readonly DataGridView Grid = new DataGridView();
        readonly TabControl RibbonTabs = new TabControl { Dock = DockStyle.Top, Height = 136 };

        public ExcelHost(XL.Application app, CustomTaskPaneCollection panes, IEnumerable<RibbonBase> ribbons)
        {
            this.app = app; this.panes = panes; this.ribbons = ribbons.ToList();
            if (FontFamily.Families.Any(f => f.Name == "WenQuanYi Zen Hei")) Font = new Font("WenQuanYi Zen Hei", 9f);
            Size = new Size(1200, 760);
            Text = "Excel (stand-in) - " + app.ActiveWorkbook.Name;
            Grid.Dock = DockStyle.Fill;
            Grid.AllowUserToAddRows = Grid.AllowUserToDeleteRows = Grid.AllowUserToResizeRows = false;
            Grid.SelectionMode = DataGridViewSelectionMode.CellSelect;
            Grid.RowHeadersWidth = 60;
            Grid.BackgroundColor = Color.White;
            Grid.CellValueChanged += OnCellEdited;
            Grid.SelectionChanged += OnGridSelection;
            Grid.CellDoubleClick += OnCellDoubleClick;
            SizeGrid(GridRows, GridCols);
            Controls.Add(Grid); Controls.Add(cellBar); Controls.Add(paneArea); Controls.Add(sheetTabs); Controls.Add(RibbonTabs);
            BuildRibbon();
            panes.Changed += (s, e) => UI(RefreshPanes);
            // Model changes reach the grid only through this 300 ms poll of the version and the
            // active sheet, and never while a cell is being edited, whereas Excel repaints as soon
            // as a cell changes.
            timer.Tick += (s, e) => { if ((app.Version != shownVersion || app.ActiveSheet != shownSheet) && !Grid.IsCurrentCellInEditMode) RefreshView(); };
        }

        void UI(Action a) { if (IsHandleCreated && InvokeRequired) BeginInvoke(a); else a(); }
        static void Try(Action a) { try { a(); } catch (Exception ex) { Console.Error.WriteLine("[ExcelHost] " + ex); } }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            foreach (var r in ribbons) r.RaiseLoad();
            RefreshPanes(); RefreshView(); timer.Start();
        }
        protected override void OnFormClosed(FormClosedEventArgs e) { timer.Stop(); base.OnFormClosed(e); }

        // ---- ribbon ----
        void BuildRibbon()
        {
            foreach (var tab in ribbons.SelectMany(r => r.Tabs))
            {
                var page = new TabPage(tab.Label ?? tab.Name);
                var flow = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false, AutoScroll = true };
                page.Controls.Add(flow);
                RibbonTabs.TabPages.Add(page);
                tab.Changed += (s, e) => UI(() => page.Text = tab.Label);
                foreach (var g in tab.Groups)
                {
                    var box = new GroupBox { Text = g.Label, Height = 98, Visible = g.Visible };
                    flow.Controls.Add(box);
                    foreach (var item in g.Items)
                    {
                        ButtonBase b = item is RibbonToggleButton ? new CheckBox { Appearance = Appearance.Button, AutoCheck = false, TextAlign = ContentAlignment.MiddleCenter } : (ButtonBase)new Button();
                        if (item is RibbonButton rb && rb.ShowImage && rb.Image != null)
                        {
                            bool large = rb.ControlSize == Core.RibbonControlSize.RibbonControlSizeLarge;
                            Try(() => b.Image = new Bitmap(rb.Image, large ? 32 : 16, large ? 32 : 16));
                            b.TextImageRelation = large ? TextImageRelation.ImageAboveText : TextImageRelation.ImageBeforeText;
                        }
                        b.Click += (s, e) => Try(() => (item as RibbonButton)?.PerformClick());
                        buttons[item] = b;
                        box.Controls.Add(b);
                        item.Changed += (s, e) => UI(() => { SyncButton(item); LayoutGroup(box, g); });
                        SyncButton(item);
                    }
                    g.Changed += (s, e) => UI(() => { box.Text = g.Label; box.Visible = g.Visible; });
                    LayoutGroup(box, g);
                }
            }
        }

        void SyncButton(RibbonControl item)
        {
            var b = buttons[item];
            b.Text = item.Label; b.Enabled = item.Enabled; b.Visible = item.Visible;
            if (item is RibbonToggleButton t && b is CheckBox cb) { cb.Checked = t.Checked; cb.BackColor = t.Checked ? Color.LightSteelBlue : SystemColors.Control; }
        }

        // Office-like: a large button takes a column; regular ones stack three to a column.
        void LayoutGroup(GroupBox box, RibbonGroup g)
        {
            const int top = 18, h = 72;
            int x = 6, y = top, colW = 0;
            foreach (var item in g.Items.Where(i => i.Visible))
            {
                var b = buttons[item];
                bool large = item is RibbonButton rb && rb.ControlSize == Core.RibbonControlSize.RibbonControlSizeLarge;
                int w = TextRenderer.MeasureText(item.Label ?? "", Font).Width + (b.Image != null && !large ? 30 : 14);
                int bh = large ? h : 24;
                if (large) w = Math.Max(w, 56);
                if (large || y + bh > top + h) { x += colW + (colW > 0 ? 4 : 0); y = top; colW = 0; }
                b.SetBounds(x, y, w, bh);
                y += bh; colW = Math.Max(colW, w);
                if (large) y = top + h + 1;
            }
            box.Width = Math.Max(x + colW + 6, TextRenderer.MeasureText(box.Text ?? "", Font).Width + 16);
        }

        // ---- task panes ----
        void RefreshPanes()
        {
            bool was = updating; updating = true;
            try { LayoutPanes(); } finally { updating = was; }
            if (shownSheet != null) SyncSelection(true);
        }

        void LayoutPanes()
        {
            paneArea.Controls.Clear();
            var visible = panes.Where(p => p.Visible).ToList();
            foreach (var p in visible)
            {
                var holder = new Panel { Dock = DockStyle.Right, Width = p.Width, BorderStyle = BorderStyle.FixedSingle };
                var header = new Panel { Dock = DockStyle.Top, Height = 26, BackColor = Color.WhiteSmoke };
                var close = new Button { Text = "×", Dock = DockStyle.Right, Width = 28, FlatStyle = FlatStyle.Flat };
                close.Click += (s, e) => p.Visible = false;
                header.Controls.Add(new Label { Text = p.Title, Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft, Font = new Font(Font, FontStyle.Bold) });
                header.Controls.Add(close);
                p.Control.Dock = DockStyle.Fill;
                holder.Controls.Add(p.Control); holder.Controls.Add(header);
                paneArea.Controls.Add(holder);
            }
            paneArea.Width = visible.Sum(p => p.Width);
            paneArea.Visible = visible.Count > 0;
        }

        // ---- grid, sheet tabs ----
        void SizeGrid(int rows, int cols)
        {
            if (Grid.ColumnCount < cols)
            {
                for (int c = Grid.ColumnCount; c < cols; c++)
                {
                    var col = new DataGridViewTextBoxColumn { HeaderText = XL.Worksheet.ColName(c + 1), Width = 80, SortMode = DataGridViewColumnSortMode.NotSortable };
                    Grid.Columns.Add(col);
                }
            }
            if (Grid.RowCount < rows)
            {
                int from = Grid.RowCount;
                Grid.RowCount = rows;
                for (int r = from; r < rows; r++) Grid.Rows[r].HeaderCell.Value = (r + 1).ToString();
            }
        }

        /// <summary>
        /// Values are shown in fixed formats (G15 numbers, ISO dates, TRUE/FALSE) that ignore any
        /// cell number format, which Excel applies when it displays a value.
        /// </summary>
        static string Show(object v) => v is double d ? d.ToString("G15", CultureInfo.InvariantCulture) : v is bool b ? (b ? "TRUE" : "FALSE")
            : v is DateTime t ? t.ToString(t.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss") : Convert.ToString(v, CultureInfo.InvariantCulture) ?? "";

        // Redraws title, sheet tabs, cells, fills and selection from the model (also called by the 300 ms timer).
        void RefreshView()
        {
            var ws = app.ActiveSheet;
            Text = "Excel (stand-in) - " + app.ActiveWorkbook.Name;
            RefreshTabs();
            updating = true;
            try
            {
                if (Grid.IsCurrentCellInEditMode) Grid.CancelEdit();
                shownSheet = ws; shownVersion = app.Version;
                var u = ws.UsedRange;
                bool restyled = false;
                SizeGrid(Math.Min(MaxRows, Math.Max(GridRows, u.R2 + 20)), Math.Min(MaxCols, Math.Max(GridCols, u.C2 + 5)));
                for (int r = 0; r < Grid.RowCount; r++)
                    for (int c = 0; c < Grid.ColumnCount; c++)
                    {
                        var cell = Grid[c, r];
                        var m = ws.Get(r + 1, c + 1, false);
                        string text = Show(m?.V);
                        if (!Equals(cell.Value as string ?? "", text)) cell.Value = text;
                        long f = ws.FillOf(r + 1, c + 1);
                        Color back = f < 0 ? Color.White : Color.FromArgb((int)(f & 0xFF), (int)((f >> 8) & 0xFF), (int)((f >> 16) & 0xFF));
                        Color fore = m?.F != null && m.F.StartsWith("=HYPERLINK", StringComparison.OrdinalIgnoreCase) ? Color.Blue : Color.Black;
                        if (!cell.HasStyle && back == Color.White && fore == Color.Black) continue;
                        if (cell.Style.BackColor.ToArgb() != back.ToArgb()) { cell.Style.BackColor = back; restyled = true; }
                        if (cell.Style.ForeColor.ToArgb() != fore.ToArgb()) { cell.Style.ForeColor = fore; restyled = true; }
                    }
                if (restyled) Grid.Invalidate(); // Mono does not repaint a cell when only its style changes
            }
            finally { updating = false; }
            SyncSelection(false);
        }

        // Puts the model's selection on the grid (without raising SheetSelectionChange) and into the cell bar.
        void SyncSelection(bool force)
        {
            var sel = shownSheet.Sel;
            var g = GridRect();
            updating = true;
            try
            {
                if ((force || g == null || g.Value != (sel.R1, sel.C1, sel.R2, sel.C2)) && sel.R1 <= Grid.RowCount && sel.C1 <= Grid.ColumnCount)
                {
                    Grid.CurrentCell = Grid[sel.C1 - 1, sel.R1 - 1];
                    Grid.ClearSelection();
                    for (int r = sel.R1; r <= Math.Min(sel.R2, Grid.RowCount); r++)
                        for (int c = sel.C1; c <= Math.Min(sel.C2, Grid.ColumnCount); c++) Grid[c - 1, r - 1].Selected = true;
                }
            }
            finally { updating = false; }
            var top = shownSheet.Get(sel.R1, sel.C1, false);
            cellBar.Text = "  " + sel.Address.Replace("$", "") + "    " + (top?.F ?? Show(top?.V));
        }

        void RefreshTabs()
        {
            var wb = app.ActiveWorkbook;
            var sheets = wb.Sheets.Cast<XL.Worksheet>().Where(s => s.Visible == XL.XlSheetVisibility.xlSheetVisible).ToList();
            string sig = string.Join("\n", sheets.Select(s => s.Name)) + "\n#" + app.ActiveSheet.Name;
            if (sig == tabSig) return;
            tabSig = sig;
            sheetTabs.Controls.Clear();
            foreach (var s in sheets)
            {
                bool active = s == app.ActiveSheet;
                var b = new Button { Text = s.Name, FlatStyle = FlatStyle.Flat, Height = 24, BackColor = active ? Color.White : Color.LightGray, Font = new Font(Font, active ? FontStyle.Bold : FontStyle.Regular) };
                b.Width = TextRenderer.MeasureText(s.Name, b.Font).Width + 20;
                b.Click += (o, e) => Try(() => { s.Activate(); RefreshView(); });
                sheetTabs.Controls.Add(b);
            }
            var add = new Button { Text = "+", Width = 28, Height = 24, FlatStyle = FlatStyle.Flat };
            add.Click += (o, e) => Try(() => { wb.Sheets.Add(); RefreshView(); });
            sheetTabs.Controls.Add(add);
        }

        (int, int, int, int)? GridRect()
        {
            if (Grid.SelectedCells.Count == 0) return null;
            int r1 = int.MaxValue, c1 = int.MaxValue, r2 = 0, c2 = 0;
            foreach (DataGridViewCell c in Grid.SelectedCells)
            { r1 = Math.Min(r1, c.RowIndex); c1 = Math.Min(c1, c.ColumnIndex); r2 = Math.Max(r2, c.RowIndex); c2 = Math.Max(c2, c.ColumnIndex); }
            return (r1 + 1, c1 + 1, r2 + 1, c2 + 1);
        }

        // Mono raises SelectionChanged once per cell while a selection is replaced, so the final one is taken later.
        void OnGridSelection(object sender, EventArgs e)
        {
            if (updating || selPending || !IsHandleCreated) return;
            selPending = true;
            BeginInvoke((Action)ApplyGridSelection);
        }

        void ApplyGridSelection()
        {
            selPending = false;
            var g = GridRect();
            if (updating || shownSheet == null || g == null) return;
            var (r1, c1, r2, c2) = g.Value;
            var sel = shownSheet.Sel;
            if ((sel.R1, sel.C1, sel.R2, sel.C2) == (r1, c1, r2, c2)) return;
            Try(() => shownSheet.Cells[r1, c1].get_Resize(r2 - r1 + 1, c2 - c1 + 1).Select());
        }

        void OnCellEdited(object sender, DataGridViewCellEventArgs e)
        {
            if (updating || shownSheet == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            string t = Convert.ToString(Grid[e.ColumnIndex, e.RowIndex].Value);
            // Typed text becomes a number only when it parses as an invariant-culture double and
            // is otherwise passed on as the string itself, so dates and locale number formats are
            // not converted here as Excel's cell entry does.
            object v = string.IsNullOrEmpty(t) ? null : double.TryParse(t, NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : (object)t;
            Try(() => shownSheet.Cells[e.RowIndex + 1, e.ColumnIndex + 1].Value = v);
        }

        /// <summary>
        /// Only links of the form =HYPERLINK("#Sheet!A1"...) that point into the workbook are
        /// followed, and only on double-click, whereas Excel follows any hyperlink on a single
        /// click.
        /// </summary>
        void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (shownSheet == null || e.RowIndex < 0 || e.ColumnIndex < 0) return;
            var m = Regex.Match(shownSheet.Get(e.RowIndex + 1, e.ColumnIndex + 1, false)?.F ?? "", @"^=HYPERLINK\(\s*""#'?([^'!""]+)'?!(\$?[A-Za-z]+\$?\d+)""", RegexOptions.IgnoreCase);
            if (!m.Success) return;
            Grid.CancelEdit();
            Try(() =>
            {
                var target = app.ActiveWorkbook.Sheets[m.Groups[1].Value];
                target.Activate();
                target.get_Range(m.Groups[2].Value).Select();
            });
            RefreshView();
        }
    }
}
