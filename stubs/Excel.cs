// Stand-in for the Excel object model (Microsoft.Office.Interop.Excel): an in-memory workbook for running the add-in without Excel.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public delegate void AppEvents_SheetSelectionChangeEventHandler(object Sh, Range Target);
    public delegate void AppEvents_SheetDeactivateEventHandler(object Sh);
    public enum XlCellType { xlCellTypeConstants = 2, xlCellTypeBlanks = 4, xlCellTypeLastCell = 11, xlCellTypeVisible = 12 }
    public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }
    public enum XlPattern { xlPatternNone = -4142, xlPatternSolid = 1 }

    public class Application
    {
        public Application() { Workbooks = new Workbooks(this); Workbooks.Add(); }
        public Workbooks Workbooks { get; }
        public Workbook ActiveWorkbook { get; internal set; }
        public Worksheet ActiveSheet => ActiveWorkbook?.ActiveSheet;
        public Range Selection => ActiveSheet?.Sel;
        /// <summary>
        /// Always 1 here, while Excel returns the handle of its main window.
        /// </summary>
        public int Hwnd => 1;
        public event AppEvents_SheetSelectionChangeEventHandler SheetSelectionChange;
        public event AppEvents_SheetDeactivateEventHandler SheetDeactivate;
        // Raised after every change of a cell, fill, sheet, name or selection; Version counts them.
        public event EventHandler Changed;
        public int Version { get; private set; }
        internal void Touch() { Version++; Changed?.Invoke(this, EventArgs.Empty); }
        internal void OnSelect(Worksheet s, Range r) => SheetSelectionChange?.Invoke(s, r);
        internal void OnDeactivate(Worksheet s) => SheetDeactivate?.Invoke(s);
    }

    public class Workbooks : IEnumerable
    {
        readonly Application app; readonly List<Workbook> list = new List<Workbook>();
        internal Workbooks(Application a) { app = a; }
        public int Count => list.Count;
        /// <summary>
        /// Only a 1-based number works here; Excel's Workbooks also accepts a workbook name.
        /// </summary>
        public Workbook this[int i] => list[i - 1];
        public Workbook Add(object Template = null)
        {
            var wb = new Workbook(app, "工作簿" + (list.Count + 1));
            list.Add(wb); app.ActiveWorkbook = wb; app.Touch();
            return wb;
        }
        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Workbook
    {
        internal Workbook(Application a, string name) { Application = a; Name = name; Sheets = new Sheets(this); Sheets.Insert(0, new Worksheet(this, "Sheet1")); ActiveSheet = Sheets[1]; }
        public Application Application { get; }
        /// <summary>
        /// Settable here, while Workbook.Name in Excel is read-only.
        /// </summary>
        public string Name { get; set; }
        public Sheets Sheets { get; }
        public Sheets Worksheets => Sheets;
        public Worksheet ActiveSheet { get; internal set; }
        internal int SheetSeq = 1;
        public void Activate() { if (Application.ActiveWorkbook != this) { Application.ActiveWorkbook = this; Application.Touch(); } }
    }

    public class Sheets : IEnumerable
    {
        readonly Workbook wb; readonly List<Worksheet> list = new List<Worksheet>();
        internal Sheets(Workbook w) { wb = w; }
        internal void Insert(int i, Worksheet s) => list.Insert(i, s);
        internal int IndexOf(Worksheet s) => list.IndexOf(s);
        public int Count => list.Count;
        public Worksheet this[object index]
        {
            get
            {
                Worksheet s = index is string n ? list.FirstOrDefault(x => string.Equals(x.Name, n, StringComparison.OrdinalIgnoreCase))
                    : Convert.ToInt32(index) is int i && i >= 1 && i <= list.Count ? list[i - 1] : null;
                return s ?? throw new COMException("Invalid index: " + index, unchecked((int)0x8002000B));
            }
        }
        // Like Excel: a new "SheetN" goes before the active sheet and becomes active.
        public Worksheet Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Before, After, Count and Type are ignored, and exactly one sheet always goes before
            // the active one. Excel places the sheet by Before or After and adds Count sheets.
            string name;
            do name = "Sheet" + ++wb.SheetSeq; while (list.Any(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase)));
            var s = new Worksheet(wb, name);
            int at = wb.ActiveSheet == null ? 0 : list.IndexOf(wb.ActiveSheet);
            list.Insert(Math.Max(at, 0), s);
            s.Activate();
            return s;
        }
        public IEnumerator GetEnumerator() => list.ToList().GetEnumerator();
    }

    internal class Cell { public object V; public string F; public long? Fill; } // Fill: null = row fill, -1 = none

    public class Worksheet
    {
        public const int MaxRow = 1048576, MaxCol = 16384;
        internal readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();
        internal readonly Dictionary<int, long> rowFill = new Dictionary<int, long>();
        internal Range Sel;
        string name;
        internal Worksheet(Workbook wb, string n) { Workbook = wb; name = n; Sel = new Range(this, 1, 1, 1, 1); }
        internal static long K(int r, int c) => ((long)r << 15) | (uint)c;
        public Workbook Workbook { get; }
        public object Parent => Workbook;
        public Application Application => Workbook.Application;
        public int Index => Workbook.Sheets.IndexOf(this) + 1;
        public string Name
        {
            get => name;
            set
            {
                if (Workbook.Sheets.Cast<Worksheet>().Any(x => x != this && string.Equals(x.Name, value, StringComparison.OrdinalIgnoreCase)))
                    throw new COMException("A sheet named " + value + " already exists");
                name = value; Application.Touch();
            }
        }
        public XlSheetVisibility Visible { get; set; } = XlSheetVisibility.xlSheetVisible;
        public Range Cells => new Range(this, 1, 1, MaxRow, MaxCol);
        public RangeGetter Range => new RangeGetter((a, b) => get_Range(a, b));
        public Range get_Range(object Cell1, object Cell2 = null)
        {
            Range a = Cell1 as Range ?? Parse(Cell1.ToString());
            if (Cell2 == null || Cell2 is System.Reflection.Missing) return a;
            Range b = Cell2 as Range ?? Parse(Cell2.ToString());
            return new Range(this, Math.Min(a.R1, b.R1), Math.Min(a.C1, b.C1), Math.Max(a.R2, b.R2), Math.Max(a.C2, b.C2));
        }
        Range Parse(string address)
        {
            var m = Regex.Match(address.Trim(), @"^\$?([A-Z]+)\$?(\d+)(?::\$?([A-Z]+)\$?(\d+))?$", RegexOptions.IgnoreCase);
            if (!m.Success) throw new COMException("Bad range address: " + address);
            int r1 = int.Parse(m.Groups[2].Value), c1 = ColNum(m.Groups[1].Value);
            int r2 = m.Groups[3].Success ? int.Parse(m.Groups[4].Value) : r1, c2 = m.Groups[3].Success ? ColNum(m.Groups[3].Value) : c1;
            return new Range(this, Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
        }
        public static int ColNum(string letters) => letters.ToUpperInvariant().Aggregate(0, (n, ch) => n * 26 + ch - 'A' + 1);
        public static string ColName(int c) { string s = ""; for (; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s; return s; }
        // A1 to the last row/column holding a value or formula (fills alone do not count).
        public Range UsedRange
        {
            get
            {
                // Excel's UsedRange starts at the first used cell rather than always at A1, and
                // formatting alone also extends it.
                int mr = 1, mc = 1;
                foreach (var kv in cells)
                    if (kv.Value.F != null || (kv.Value.V != null && !"".Equals(kv.Value.V)))
                    { mr = Math.Max(mr, (int)(kv.Key >> 15)); mc = Math.Max(mc, (int)(kv.Key & 0x7FFF)); }
                return new Range(this, 1, 1, mr, mc);
            }
        }
        public void Activate()
        {
            Workbook.Activate();
            var old = Workbook.ActiveSheet;
            if (old == this) return;
            Workbook.ActiveSheet = this;
            Application.Touch();
            if (old != null) Application.OnDeactivate(old);
        }
        /// <summary>
        /// Replace is ignored here; in Excel, Select(false) adds the sheet to the current group.
        /// </summary>
        public void Select(object Replace = null) => Activate();
        internal Cell Get(int r, int c, bool create)
        {
            if (!cells.TryGetValue(K(r, c), out var x) && create) cells[K(r, c)] = x = new Cell();
            return x;
        }
        internal void Set(int r, int c, object v)
        {
            var x = Get(r, c, true);
            // Formulas are never calculated here: the value is the formula text itself, except
            // that =HYPERLINK("…","name") gives name. Excel evaluates every formula.
            if (v is string s && s.Length > 1 && s[0] == '=')
            {
                x.F = s;
                var m = Regex.Match(s, @"^=HYPERLINK\(\s*""[^""]*""\s*,\s*""([^""]*)""\s*\)$", RegexOptions.IgnoreCase);
                x.V = m.Success ? m.Groups[1].Value : s;
            }
            else { x.F = null; x.V = v; }
        }
        internal long FillOf(int r, int c)
        {
            var x = Get(r, c, false);
            if (x?.Fill != null) return x.Fill.Value;
            return rowFill.TryGetValue(r, out var f) ? f : -1;
        }
    }

    // Indexer object behind Worksheet.Range[...], Range.Offset[...] and Range.Resize[...].
    public class RangeGetter
    {
        readonly Func<object, object, Range> f;
        internal RangeGetter(Func<object, object, Range> f) { this.f = f; }
        public Range this[object a, object b = null] => f(a, b);
    }

    public class Range : IEnumerable
    {
        internal readonly Worksheet ws; internal readonly int R1, C1, R2, C2; readonly int mode; // 0 cells, 1 rows, 2 columns
        internal Range(Worksheet s, int r1, int c1, int r2, int c2, int mode = 0)
        {
            if (r1 < 1 || c1 < 1 || r2 > Worksheet.MaxRow || c2 > Worksheet.MaxCol || r2 < r1 || c2 < c1) throw new COMException($"Range outside the sheet: R{r1}C{c1}:R{r2}C{c2}");
            ws = s; R1 = r1; C1 = c1; R2 = r2; C2 = c2; this.mode = mode;
        }
        int NR => R2 - R1 + 1;
        int NC => C2 - C1 + 1;
        long Area => (long)NR * NC;
        bool FullRows => C1 == 1 && C2 == Worksheet.MaxCol;
        static int I(object o) => o is string s && Regex.IsMatch(s, "^[A-Za-z]+$") ? Worksheet.ColNum(s) : Convert.ToInt32(o);
        static int I(object o, int dflt) => o == null || o is System.Reflection.Missing ? dflt : I(o);
        IEnumerable<(int r, int c)> Coords() { for (int r = R1; r <= R2; r++) for (int c = C1; c <= C2; c++) yield return (r, c); }

        public Worksheet Worksheet => ws;
        public object Parent => ws;
        public Application Application => ws.Application;
        public int Row => R1;
        public int Column => C1;
        public Range Cells => new Range(ws, R1, C1, R2, C2);
        public Range Rows => new Range(ws, R1, C1, R2, C2, 1);
        public Range Columns => new Range(ws, R1, C1, R2, C2, 2);
        public int Count => mode == 1 ? NR : mode == 2 ? NC : checked((int)Area);
        public long CountLarge => mode == 1 ? NR : mode == 2 ? NC : Area;
        public Range EntireRow => new Range(ws, R1, 1, R2, Worksheet.MaxCol);
        public Range EntireColumn => new Range(ws, 1, C1, Worksheet.MaxRow, C2);
        public Range this[object row, object col] { get { int r = R1 + I(row) - 1, c = C1 + I(col) - 1; return new Range(ws, r, c, r, c); } }
        // i-th cell, row-major (or i-th row / column for Rows / Columns).
        public Range this[int i]
        {
            get
            {
                if (mode == 1) return new Range(ws, R1 + i - 1, C1, R1 + i - 1, C2);
                if (mode == 2) return new Range(ws, R1, C1 + i - 1, R2, C1 + i - 1);
                int r = R1 + (i - 1) / NC, c = C1 + (i - 1) % NC; return new Range(ws, r, c, r, c);
            }
        }
        public string Address => FullRows ? $"${R1}:${R2}" : R1 == 1 && R2 == Worksheet.MaxRow ? $"${Worksheet.ColName(C1)}:${Worksheet.ColName(C2)}"
            : "$" + Worksheet.ColName(C1) + "$" + R1 + (Area > 1 ? ":$" + Worksheet.ColName(C2) + "$" + R2 : "");
        public RangeGetter Offset => new RangeGetter((a, b) => get_Offset(a, b));
        public RangeGetter Resize => new RangeGetter((a, b) => get_Resize(a, b));
        public Range get_Offset(object RowOffset = null, object ColumnOffset = null)
        { int dr = I(RowOffset, 0), dc = I(ColumnOffset, 0); return new Range(ws, R1 + dr, C1 + dc, R2 + dr, C2 + dc); }
        public Range get_Resize(object RowSize = null, object ColumnSize = null)
            => new Range(ws, R1, C1, R1 + I(RowSize, NR) - 1, C1 + I(ColumnSize, NC) - 1);

        object Read(Func<int, int, object> one)
        {
            if (Area == 1) return one(R1, C1);
            var a = (object[,])Array.CreateInstance(typeof(object), new[] { NR, NC }, new[] { 1, 1 });
            foreach (var (r, c) in Coords()) a[r - R1 + 1, c - C1 + 1] = one(r, c);
            return a;
        }
        object ValueAt(int r, int c) => ws.Get(r, c, false)?.V;
        void Write(object v)
        {
            if (v is Array arr && arr.Rank == 1)
            {   // 1-D: row-major from the top-left; cells past the array's end get "#N/A" as in Excel.
                // Excel treats a 1-D array as one row and repeats it in every row of the range,
                // instead of continuing row after row as here.
                int k = 0, lb = arr.GetLowerBound(0);
                foreach (var (r, c) in Coords()) ws.Set(r, c, k < arr.Length ? arr.GetValue(lb + k++) : "#N/A");
            }
            else if (v is Array a2 && a2.Rank == 2)
            {
                int l0 = a2.GetLowerBound(0), l1 = a2.GetLowerBound(1);
                foreach (var (r, c) in Coords())
                    ws.Set(r, c, r - R1 < a2.GetLength(0) && c - C1 < a2.GetLength(1) ? a2.GetValue(l0 + r - R1, l1 + c - C1) : "#N/A");
            }
            else if (v == null) { foreach (var key in Keys()) { var x = ws.cells[key]; x.V = null; x.F = null; } }
            else foreach (var (r, c) in Coords()) ws.Set(r, c, v);
            ws.Application.Touch();
        }
        // Keys of stored cells inside the range.
        List<long> Keys() => Area > ws.cells.Count
            ? ws.cells.Keys.Where(k => { int r = (int)(k >> 15), c = (int)(k & 0x7FFF); return r >= R1 && r <= R2 && c >= C1 && c <= C2; }).ToList()
            : Coords().Select(p => Worksheet.K(p.r, p.c)).Where(ws.cells.ContainsKey).ToList();

        public dynamic Value { get => Read(ValueAt); set => Write((object)value); }
        public dynamic Value2
        {
            get => Read((r, c) => ValueAt(r, c) is DateTime d ? d.ToOADate() : ValueAt(r, c));
            set => Write((object)value);
        }
        public dynamic Formula { get => Read((r, c) => ws.Get(r, c, false)?.F ?? Convert.ToString(ValueAt(r, c)) ?? ""); set => Write((object)value); }
        public void set_Value(object RangeValueDataType, object value) => Write(value);
        /// <summary>
        /// This is the raw value text with no number format, and "" for any multi-cell range.
        /// Excel's Text is the displayed text, and Null when the cells differ.
        /// </summary>
        public string Text => Convert.ToString(Area == 1 ? ValueAt(R1, C1) : null) ?? "";
        public Interior Interior => new Interior(this);

        internal long GetFill() => ws.FillOf(R1, C1);
        internal void SetFill(long f)
        {
            if (FullRows)
            {   // whole rows: one fill per row, explicit cell fills in them dropped
                for (int r = R1; r <= R2; r++) { if (f < 0) ws.rowFill.Remove(r); else ws.rowFill[r] = f; }
                foreach (var k in Keys()) ws.cells[k].Fill = null;
            }
            else foreach (var (r, c) in Coords()) ws.Get(r, c, true).Fill = f;
            ws.Application.Touch();
        }

        public Range SpecialCells(XlCellType Type, object Value = null)
        {
            // Any other cell type returns the whole range unfiltered, while Excel keeps only the
            // matching cells and fails when none match.
            if (Type != XlCellType.xlCellTypeLastCell) return this;
            var u = ws.UsedRange; return new Range(ws, u.R2, u.C2, u.R2, u.C2);
        }
        public void Clear()
        {
            foreach (var k in Keys()) ws.cells.Remove(k);
            if (FullRows) for (int r = R1; r <= R2; r++) ws.rowFill.Remove(r);
            else foreach (var r in ws.rowFill.Keys.Where(r => r >= R1 && r <= R2).ToList())
                    for (int c = C1; c <= C2; c++) ws.Get(r, c, true).Fill = -1;
            ws.Application.Touch();
        }
        public void ClearContents() => Write(null);
        public void Select()
        {
            // The sheet is activated first here, while Excel's Range.Select fails unless the sheet
            // is already active.
            ws.Activate();
            ws.Sel = new Range(ws, R1, C1, R2, C2);
            ws.Application.Touch();
            ws.Application.OnSelect(ws, ws.Sel);
        }
        public void Activate() => Select();
        public IEnumerator GetEnumerator()
        {
            int n = mode == 0 ? checked((int)Area) : Count;
            for (int i = 1; i <= n; i++) yield return this[i];
        }
        public override string ToString() => ws.Name + "!" + Address;
    }

    public class Interior
    {
        readonly Range rg;
        internal Interior(Range r) { rg = r; }
        // Excel BGR colour as a long; 16777215 (white) when the cell has no fill.
        public dynamic Color { get { long f = rg.GetFill(); return f < 0 ? 16777215L : f; } set => rg.SetFill(Convert.ToInt64((object)value)); }
        public XlPattern Pattern
        {
            get => rg.GetFill() < 0 ? XlPattern.xlPatternNone : XlPattern.xlPatternSolid;
            set { if (value == XlPattern.xlPatternNone) rg.SetFill(-1); else if (rg.GetFill() < 0) rg.SetFill(16777215L); }
        }
        public double TintAndShade { get; set; }
    }
}
