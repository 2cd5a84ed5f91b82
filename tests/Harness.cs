/*
 * Shared harness for the window tests. Answers holds a queue of dialog responders and runs them
 * from a WinForms timer. MainWindowTest gives each test a temporary working folder with copies of
 * the three XML files, shows FormMain, and offers helpers to call private handlers, read private
 * fields, reload XML sections and find controls by name. Test parallelization is turned off
 * because the tests change the process-wide current directory and share Application.OpenForms.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using AdminTool;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AdminTool.Tests
{
    /// <summary>
    /// Answers the dialogs that a test opens, in the order given, from a timer on the test's
    /// thread; each answer runs on the dialog's own thread. Past the deadline it closes every
    /// dialog still open, so that no test hangs.
    /// </summary>
    public class Answers : IDisposable
    {
        /// <summary>
        /// Holds (match, action) pairs. Each tick looks only at the head of the queue, so
        /// responders fire strictly in the order they were added.
        /// </summary>
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> m_queue = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        /// <summary>
        /// Forms already handed to a responder are skipped, so a form still open while its queued
        /// action is pending is not matched by the next entry.
        /// </summary>
        private readonly HashSet<Form> m_answered = new HashSet<Form>();
        private readonly Timer m_timer = new Timer();
        /// <summary>
        /// One deadline set at construction covers the whole lifetime of the object, not each
        /// dialog separately.
        /// </summary>
        private readonly DateTime m_deadline = DateTime.Now.AddSeconds(60);
        public string Error;

        public Answers()
        {
            // A WinForms timer fires only while messages are pumped: by a modal dialog's loop, by
            // DoEvents, or by PumpUntil.
            m_timer.Interval = 100;
            m_timer.Tick += Tick;
            m_timer.Start();
        }

        public bool Done { get { return m_queue.Count == 0; } }

        public Answers On<T>(Action<T> act) where T : Form
        {
            return On(f => f is T, f => act((T)f));
        }

        public Answers OnMessageBox()
        {
            // Matches by the type's name string rather than by a type reference, and simply closes
            // the box.
            return On(f => f.GetType().Name == "MessageBoxForm", f => f.Close());
        }

        public Answers On(Func<Form, bool> match, Action<Form> act)
        {
            m_queue.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(match, act));
            return this;
        }

        private void Tick(object sender, EventArgs e)
        {
            Form[] open;
            try
            {
                // Enumerating OpenForms can throw InvalidOperationException if a form opens or
                // closes meanwhile; the tick is then dropped and retried 100 ms later. FormMain is
                // excluded, so it is never answered or closed here.
                open = Application.OpenForms.Cast<Form>().Where(f => !(f is FormMain)).ToArray();
            }
            catch (InvalidOperationException)
            {
                return;
            }
            if (m_queue.Count > 0)
            {
                var next = m_queue.Peek();
                // The form must be visible and have a handle, because BeginInvoke below needs the
                // handle.
                Form form = open.FirstOrDefault(f => f.Visible && f.IsHandleCreated && !m_answered.Contains(f) && next.Key(f));
                if (form != null)
                {
                    m_queue.Dequeue();
                    m_answered.Add(form);
                    // The action is queued onto the form's thread rather than run inside Tick.
                    form.BeginInvoke(new MethodInvoker(delegate
                    {
                        try
                        {
                            next.Value(form);
                        }
                        catch (Exception ex)
                        {
                            // Only the first failure is kept. The form is closed so a modal call
                            // can return and the test fails at Check instead of hanging.
                            Error = Error ?? ex.ToString();
                            form.Close();
                        }
                    }));
                }
            }
            // Once past the deadline, every tick asks each open dialog to close again until the
            // timer is disposed.
            if (DateTime.Now > m_deadline)
            {
                Error = Error ?? "a dialog was not answered in time";
                foreach (Form form in open)
                {
                    form.BeginInvoke(new MethodInvoker(form.Close));
                }
            }
        }

        public void Dispose()
        {
            m_timer.Dispose();
        }

        /// <summary>
        /// Check fails first on any recorded error, then if any queued responder was never used.
        /// </summary>
        public void Check()
        {
            Assert.Null(Error);
            Assert.True(Done, "a dialog that was expected did not open");
        }
    }

    /// <summary>
    /// Each test runs in a temporary folder that holds copies of the shipped XML files, with the
    /// main window shown on it.
    /// </summary>
    public abstract class MainWindowTest : IDisposable
    {
        /// <summary>
        /// Saved so Dispose can restore the process-wide current directory.
        /// </summary>
        private readonly string m_sOldDir = Environment.CurrentDirectory;
        private readonly string m_sDir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        protected FormMain m_form;

        protected MainWindowTest()
        {
            Directory.CreateDirectory(m_sDir);
            string sBin = AppDomain.CurrentDomain.BaseDirectory;
            // The files are copied from the test output folder; File.Copy throws if one of them is
            // absent there.
            foreach (string sFile in new[] { "Default.xml", "Complete.xml", "Chinese.xml" })
            {
                File.Copy(Path.Combine(sBin, sFile), Path.Combine(m_sDir, sFile));
            }
            Environment.CurrentDirectory = m_sDir;
        }

        protected void ShowMain()
        {
            m_form = new FormMain();
            m_form.Show();
            // Lets the messages queued by Show run before a test starts calling handlers.
            Application.DoEvents();
        }

        public void Dispose()
        {
            if (m_form != null)
            {
                m_form.Dispose();
            }
            Environment.CurrentDirectory = m_sOldDir;
            // Deletes the folder recursively, together with any files the window wrote into it,
            // such as All.txt.
            Directory.Delete(m_sDir, true);
        }

        protected object Field(string sName)
        {
            // GetField returns null for an unknown name, so a misspelt name ends in a
            // NullReferenceException from GetValue.
            return typeof(FormMain).GetField(sName, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_form);
        }

        /// <summary>
        /// Calls one of FormMain's event handlers as a click on sender would.
        /// </summary>
        protected void Call(string sHandler, object sender = null)
        {
            // The arguments mirror an event handler's (sender, EventArgs) signature; sender
            // defaults to null.
            typeof(FormMain).GetMethod(sHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(m_form, new object[] { sender, EventArgs.Empty });
        }

        protected Button[] Modules()
        {
            // OfType drops null slots and any non-Button entries of the array.
            return ((Array)Field("m_buttonArray")).OfType<Button>().ToArray();
        }

        protected string[] Names()
        {
            return Modules().Select(b => b.Text).ToArray();
        }

        protected Button Module(string sName)
        {
            return Modules().First(b => b.Text == sName);
        }

        /// <summary>
        /// Pumps the test thread's messages until the condition holds or a minute has passed.
        /// </summary>
        protected static void PumpUntil(Func<bool> done)
        {
            DateTime deadline = DateTime.Now.AddSeconds(60);
            while (!done() && DateTime.Now < deadline)
            {
                Application.DoEvents();
                // Sleeps 10 ms between pumps. At the deadline it returns silently, leaving the
                // failure to the checks that follow.
                System.Threading.Thread.Sleep(10);
            }
        }

        protected static XElement Section(string sFile, string sName)
        {
            // Reloads the file on each call, so it sees whatever the window saved most recently.
            return XDocument.Load(sFile).Element("Root").Element(sName);
        }

        protected static string[] SectionNames(string sFile)
        {
            return XDocument.Load(sFile).Element("Root").Elements().Select(x => x.Name.LocalName).Where(n => n != "Common").ToArray();
        }

        protected static string Default(XElement section, string sItem)
        {
            // First throws if the section has no item of that name.
            return section.Elements("AttrItem").First(x => (string)x.Attribute("name") == sItem).Attribute("default").Value;
        }

        protected static T Find<T>(Control control, string sName) where T : Control
        {
            // Single throws unless exactly one control with that name exists anywhere under the
            // given control.
            return (T)control.Controls.Find(sName, true).Single();
        }

        protected static void Click(Control control, string sName)
        {
            Find<Button>(control, sName).PerformClick();
        }

        /// <summary>
        /// Yields every descendant depth first, each parent before its own children.
        /// </summary>
        protected static IEnumerable<Control> AllControls(Control control)
        {
            foreach (Control child in control.Controls)
            {
                yield return child;
                foreach (Control grandchild in AllControls(child))
                {
                    yield return grandchild;
                }
            }
        }
    }
}
