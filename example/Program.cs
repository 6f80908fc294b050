// The start: does the host's part (Excel and the VSTO runtime, here the stand-ins in stubs/):
// one workbook, the add-in, its ribbons in the host window, which raises each ribbon's Load when shown.
using System;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Excel;

static class Program
{
    [STAThread]
    static void Main()
    {
        Application.EnableVisualStyles();
        // Excel keeps running when an add-in's dialog throws; show the error instead.
        Application.ThreadException += (s, e) => MessageBox.Show(e.Exception.ToString());
        var excel = new Microsoft.Office.Interop.Excel.Application();
        var panes = new CustomTaskPaneCollection();
        var addIn = new dalvinor.ThisAddIn(new ApplicationFactory(), excel, panes);
        Application.Run(new ExcelHost(excel, panes, addIn.CreateRibbonObjects()));
    }
}
