// Test helpers: the add-in loaded into the Excel stand-in as example/Program.cs does, MessageBox
// answering, waiting for the add-in's background loads, and reaching a form's private parts.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Office.Tools;
using Microsoft.Office.Tools.Excel;
using MySql.Data.MySqlClient;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace dalvinor.tests
{
    // Every test class derives from this, so the add-in is loaded before myClass is first touched.
    public class HostTest
    {
        /// <summary>
        /// Init has an empty body; calling it is enough, because C# runs the static constructor of
        /// Host once, before its first static member is used.
        /// </summary>
        public HostTest() { Host.Init(); }
    }

    static class Host
    {
        public static Excel.Application App;
        public static CustomTaskPaneCollection Panes;
        public static main_form Ribbon;
        public static List<string> LoadMessages;

        static Host()
        {
            // The config path is set before ThisAddIn is constructed, so the add-in's config file
            // lives in a new GUID folder that belongs to this test run alone.
            user.configPath = Path.Combine(Path.GetTempPath(), "dalvinor-tests", Guid.NewGuid().ToString("N"), "config.json");
            App = new Excel.Application();
            Panes = new CustomTaskPaneCollection();
            ThisAddIn addIn = new ThisAddIn(new ApplicationFactory(), App, Panes);
            Ribbon = (main_form)addIn.CreateRibbonObjects()[0];
            // RaiseLoad runs inside Answer, so a message box shown while the ribbon loads is
            // answered Yes instead of blocking, and its text is kept in LoadMessages.
            LoadMessages = Answer(() => Ribbon.RaiseLoad());
        }

        // Signs in through 用户登录 as a person would, and waits for the mappings to load.
        public static List<string> Login(string name, string password)
        {
            // Keeps the current table references; the wait below detects the finished load only by
            // a different DataTable being assigned.
            DataTable colShow = myClass.col_show, wherestr = myClass.wherestr;
            Ribbon.user_btn.PerformClick();
            user_login form = Open<user_login>();
            Get<TextBox>(form, "txt_name").Text = name;
            Get<TextBox>(form, "txt_pwd").Text = password;
            List<string> messages = Answer(() => Get<Button>(form, "btn_login").PerformClick());
            // No message box is taken as a successful sign-in; if boxes appeared, their texts are
            // returned and nothing is awaited.
            if (messages.Count == 0)
            {
                // An admin's load is detected through col_show and anyone else's through wherestr,
                // each with WaitFor's default limit of 15 s.
                Assert.True(WaitFor(() => myClass.userInfo.isadmin ? myClass.col_show != colShow : myClass.wherestr != wherestr));
            }
            form.Close();
            return messages;
        }

        public static DataTable Query(string sql, params object[] args)
        {
            // Needs a signed-in user; the appended "database=demo;" relies on sqlStr ending in
            // ';', which UserClass.SqlStr ensures.
            using (MySqlConnection con = new MySqlConnection(myClass.userInfo.sqlStr + "database=demo;"))
            {
                MySqlCommand cmd = new MySqlCommand(sql, con);
                // Arguments bind to @p0, @p1 and so on in order, e.g. Query("select * from t where
                // a=@p0 and b=@p1", 5, "x").
                for (int i = 0; i < args.Length; i++) cmd.Parameters.AddWithValue("@p" + i, args[i]);
                DataTable dt = new DataTable();
                // Fill opens the closed connection itself and closes it again afterwards.
                new MySqlDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        public static void Init() { }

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
            // A Windows Forms timer ticks on the UI thread; a modal dialog runs its own message
            // loop, so ticks still fire while the action is waiting inside ShowDialog.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The list is copied first because setting DialogResult closes the form, which
                // changes OpenForms during the loop.
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    // Message boxes are recognised by their private msgbox_text field; forms
                    // without it are skipped, and hidden ones are not answered again.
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
                // DoEvents handles queued UI messages on each pass; the result is true as soon as
                // done() holds, and false once ms have passed.
                Application.DoEvents();
                if (done()) return true;
                Thread.Sleep(30);
            }
            return false;
        }

        /// <summary>
        /// Because the condition is never met, this just pumps messages for ms milliseconds.
        /// </summary>
        public static void Pump(int ms) { WaitFor(() => false, ms); }

        public static T Open<T>() where T : Form
        {
            // Gives the most recently opened form of type T; Last throws when none is open.
            return Application.OpenForms.OfType<T>().Last();
        }

        public static T Get<T>(object o, string field)
        {
            // A field name that is not found makes GetField return null, so this throws
            // NullReferenceException.
            return (T)o.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).GetValue(o);
        }

        public static object Call(object o, string method, params object[] args)
        {
            // GetMethod throws AmbiguousMatchException for an overloaded name and returns null for
            // a missing one.
            return o.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance).Invoke(o, args);
        }

        public static void CloseAll()
        {
            // Copied first because disposing a form removes it from OpenForms.
            foreach (Form f in Application.OpenForms.Cast<Form>().ToList()) f.Dispose();
        }
    }
}
