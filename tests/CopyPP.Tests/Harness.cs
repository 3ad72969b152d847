extern alias app;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using app::CopyPP;
using OleDbCommand = app::System.Data.OleDb.OleDbCommand;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CopyPP.Tests
{
    /// <summary>
    /// Makes the program's forms as Main does, with a fresh database and the web stand-in, calls
    /// their handlers, and answers the dialogs they open the way a user would.
    /// </summary>
    public static class Harness
    {
        private static int webPort;

        static Harness()
        {
            // Mono finalizes the closed message boxes and save dialogs at exit, after the font of
            // the Form1 that owns them, and the layout this starts crashes the runner: finalize
            // them while their owner is whole.
            AppDomain.CurrentDomain.ProcessExit += (s, e) =>
            {
                GC.Collect();
                GC.WaitForPendingFinalizers();
            };
        }

        public static string Dir
        {
            get { return Application.StartupPath; }
        }

        public static string SitesDir
        {
            get
            {
                // Walks up from the startup directory to the first ancestor that holds
                // stubs/web/sites. If there is none, GetDirectoryName reaches null at the root and
                // Path.Combine throws.
                string root = Dir;
                while (!Directory.Exists(Path.Combine(root, "stubs", "web", "sites")))
                {
                    root = Path.GetDirectoryName(root);
                }
                return Path.Combine(root, "stubs", "web", "sites");
            }
        }

        public static void StartWeb()
        {
            if (webPort != 0)
            {
                return;
            }
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            webPort = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Thread server = new Thread(() => WebStandIn.Program.Main(new[] { webPort.ToString(), SitesDir }));
            server.IsBackground = true;
            server.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", webPort);
            // Waits up to 50 tries of 100 ms, about 5 s, for the listener to accept a connection.
            // If it never does, the method still returns without error.
            for (int i = 0; i < 50; i++)
            {
                try
                {
                    new TcpClient("127.0.0.1", webPort).Close();
                    return;
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>As Main: Form1 first (it opens the database), then frmReg; no key is ever written.</summary>
        public static Form1 NewProgram(params string[] seedSql)
        {
            if (Form1.myreg != null)
            {
                Form1.myreg.Dispose();
                Form1.mymain.Dispose();
            }
            // The WAL and shared-memory side files are deleted too. File.Delete ignores a file
            // that isn't there.
            foreach (string f in new[] { "CopyPP.db", "CopyPP.db-wal", "CopyPP.db-shm", "reg.dat" })
            {
                File.Delete(Path.Combine(Dir, f));
            }
            if (seedSql.Length > 0)
            {
                // A throwaway query through DataBase comes before the seed inserts. With no seeds
                // this step is skipped, and Form1 is the first to open the database.
                new DataBase().ExecuteCmdNonQuery(new OleDbCommand("select 1"));
                foreach (string sql in seedSql)
                {
                    Exec(sql);
                }
            }
            Form1.mymain = new Form1();
            Form1.myreg = new frmReg();
            Form1.myreg.Show();
            // Pressing the trial button answers frmReg. DoEvents then lets the messages that
            // queued run before the test goes on.
            Click(Form1.myreg, "trialButton");
            Application.DoEvents();
            return Form1.mymain;
        }

        public static void Exec(string sql)
        {
            new DataBase().ExecuteCmdNonQuery(new OleDbCommand(sql));
        }

        public static List<string> Rows(string sql)
        {
            List<string> rows = new List<string>();
            DataBase db = new DataBase();
            db.Open();
            DataSet ds = db.ExecuteCmd4DataSet(new OleDbCommand(sql), "t");
            db.Close();
            foreach (DataRow r in ds.Tables[0].Rows)
            {
                // Each row becomes its values joined by '|', with DBNull turned into empty text;
                // for example, the values 0 and 567 give "0|567".
                rows.Add(string.Join("|", Array.ConvertAll(r.ItemArray, x => Convert.ToString(x))));
            }
            return rows;
        }

        public static T Get<T>(object form, string field)
        {
            // Reads an instance field of any visibility by name. A wrong name gives a null
            // FieldInfo and a NullReferenceException; a wrong type gives an InvalidCastException.
            return (T)form.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(form);
        }

        public static void Click(Form form, string button)
        {
            Get<Button>(form, button).PerformClick();
        }

        public static string Log(Form1 form)
        {
            return Get<TextBox>(form, "LogBox").Text;
        }

        /// <summary>
        /// Answers the dialogs that open while action runs: the save dialog gets savePath, and a
        /// message box is read into Messages and closed with OK. onTick runs on every tick too.
        /// </summary>
        public static List<string> Answering(Action action, string savePath = null, Action onTick = null)
        {
            List<string> messages = new List<string>();
            // A Windows Forms timer ticks only while this thread pumps messages. That happens
            // inside the modal loop of any dialog that action opens, so a tick can answer the very
            // dialog that is blocking action.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
            timer.Interval = 20;
            timer.Tick += (s, e) =>
            {
                if (onTick != null)
                {
                    onTick();
                }
                // The open forms are copied to a list first, because closing one changes
                // Application.OpenForms while it is being enumerated.
                foreach (Form open in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (open is Form1 || open is frmReg || !open.Visible)
                    {
                        continue;
                    }
                    if (open.Text == "Save As" && savePath != null)
                    {
                        FillSaveDialog(open, savePath);
                    }
                    else if (open.Text != "Save As")
                    {
                        // A message box is closed with OK; Mono's exception dialog goes on with
                        // Continue (closing it would quit the program).
                        messages.Add(Texts(open));
                        Button go = (Button)All(open).FirstOrDefault(c => c is Button && c.Text == "Continue");
                        if (go != null)
                        {
                            go.PerformClick();
                        }
                        else
                        {
                            open.Close();
                        }
                    }
                }
            };
            timer.Start();
            try
            {
                action();
                // A few more rounds of the message loop let the ticks and messages queued at the
                // end of action run before the timer stops.
                for (int i = 0; i < 5; i++)
                {
                    Application.DoEvents();
                }
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            // Mono ends the program (Application.Exit) on an exception in its message loop.
            Assert.False(Form1.mymain.IsDisposed, "the program was ended");
            return messages;
        }

        private static string Texts(Control c)
        {
            // The text comes from a private msgbox_text field when the form has one, or else from
            // Text. The texts of all child controls are appended, so button captions end up in the
            // string too.
            FieldInfo text = c.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            string s = text != null ? (string)text.GetValue(c) : c.Text;
            foreach (Control child in c.Controls)
            {
                s += " " + Texts(child);
            }
            return s;
        }

        private static void FillSaveDialog(Control dialog, string path)
        {
            foreach (Control c in All(dialog))
            {
                // The path goes into every visible ComboBox that can be edited; Save is pressed
                // after that.
                if (c is ComboBox && ((ComboBox)c).DropDownStyle != ComboBoxStyle.DropDownList && c.Visible)
                {
                    c.Text = path;
                }
            }
            foreach (Control c in All(dialog))
            {
                if (c is Button && c.Text == "Save")
                {
                    ((Button)c).PerformClick();
                }
            }
        }

        /// <summary>
        /// Yields every descendant depth first, each control before its own children. The control
        /// passed in is not included.
        /// </summary>
        private static IEnumerable<Control> All(Control c)
        {
            foreach (Control child in c.Controls)
            {
                yield return child;
                foreach (Control grand in All(child))
                {
                    yield return grand;
                }
            }
        }
    }
}
