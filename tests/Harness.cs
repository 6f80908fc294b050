// Test helpers: the add-in loaded into the Excel stand-in as example/Program.cs does, MessageBox
// answering, waiting for the add-in's background loads, and reaching a form's private parts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Excel;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalvinor.tests
{
    static class Host
    {
        public static Excel.Application App;
        public static CustomTaskPaneCollection Panes;
        public static main_form Ribbon;
        public static List<string> LoadMessages;

        static Host()
        {
            user.configPath = Path.Combine(Path.GetTempPath(), "dalvinor-tests", Guid.NewGuid().ToString("N"), "config.json");
            App = new Excel.Application();
            Panes = new CustomTaskPaneCollection();
            ThisAddIn addIn = new ThisAddIn(new ApplicationFactory(), App, Panes);
            Ribbon = (main_form)addIn.CreateRibbonObjects()[0];
            LoadMessages = Answer(() => Ribbon.RaiseLoad());
        }

        public static Excel.Worksheet Sheet(string name)
        {
            Excel.Worksheet sheet = App.ActiveWorkbook.Sheets.Add();
            sheet.Name = name + "_" + fun_normal.radom(4);
            return sheet;
        }

        // Runs the action; every MessageBox it shows is answered and its text returned.
        public static List<string> Answer(Action action, DialogResult answer = DialogResult.Yes)
        {
            List<string> texts = new List<string>();
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null && f.Visible)
                    {
                        texts.Add((string)text.GetValue(f));
                        f.DialogResult = answer;
                    }
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return texts;
        }

        public static bool WaitFor(Func<bool> done, int ms = 15000)
        {
            DateTime end = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < end)
            {
                Application.DoEvents();
                if (done()) return true;
                Thread.Sleep(30);
            }
            return false;
        }

        public static void Pump(int ms) { WaitFor(() => false, ms); }

        public static T Open<T>() where T : Form
        {
            return Application.OpenForms.OfType<T>().Last();
        }

        public static T Get<T>(object o, string field)
        {
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        public static void CloseAll()
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
        }
    }
}
