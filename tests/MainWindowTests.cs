/*
 * Tests of the main window. They cover the buttons built from the module sections of Complete.xml
 * and coloured by their results, the start line added to the daily log, mouse-down forwarding,
 * restoring defaults, exporting to All.txt, the failing save, and reading the exported header
 * back. Each test works on its own copies of the XML files in a temporary folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace AdminTool.Tests
{
    public class MainWindowTests : MainWindowTest
    {
        [Fact]
        public void StartShowsOneButtonPerModuleColouredByResultAndLogs()
        {
            // The log is named year_month_day without zero padding under the log folder. Lines are
            // counted first so exactly one new line can be expected.
            string sLog = Path.Combine(Application.StartupPath, "log", DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + ".txt");
            int iLines = File.Exists(sLog) ? File.ReadAllLines(sLog).Length : 0;

            ShowMain();

            Assert.Equal(new[] { "Battery", "Audio", "Camera", "Keyboard", "MyTool" }, Names());
            // These colours come from the results stored in the shipped Complete.xml.
            Assert.Equal(new[] { Color.Green, Color.Red, Color.Yellow, Color.Green, Color.Green }, Modules().Select(b => b.BackColor).ToArray());
            Assert.True(Modules().All(b => b.Parent == m_form));
            string[] lines = File.ReadAllLines(sLog);
            Assert.Equal(iLines + 1, lines.Length);
            Assert.EndsWith("Start test.", lines.Last());
        }

        [Fact]
        public void MouseDownOnAModuleReachesItsSubscribersAndOpensItsSettings()
        {
            ShowMain();
            Button audio = Module("Audio");
            int iMouseDown = 0;
            audio.MouseDown += delegate { iMouseDown++; };

            using (Answers answers = new Answers().On<FormSetting>(fs => Click(fs, "button_Cancel")))
            {
                // OnMouseDown is invoked through reflection to raise MouseDown as a real press
                // would. This checks both the test's own subscriber and the settings dialog it
                // opens.
                typeof(Control).GetMethod("OnMouseDown", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(audio, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
                PumpUntil(() => answers.Done && Application.OpenForms.OfType<FormSetting>().Count() == 0);
                answers.Check();
            }

            Assert.Equal(1, iMouseDown);
        }

        [Fact]
        public void DefaultBringsBackDefaultModules()
        {
            ShowMain();

            Call("button_BackToDefault_Click");

            Assert.Equal(SectionNames("Default.xml"), Names());
            // Going back to defaults must leave Complete.xml byte-identical to Default.xml.
            Assert.Equal(File.ReadAllText("Default.xml"), File.ReadAllText("Complete.xml"));
        }

        [Fact]
        public void SaveExportsCommonHeaderAndGreenModules()
        {
            XDocument doc = XDocument.Load("Complete.xml");
            // Sets the default of Battery's last item before the window loads.
            doc.Root.Element("Battery").Elements("AttrItem").Last().SetAttributeValue("default", "Plug-in/out");
            doc.Save("Complete.xml");
            ShowMain();

            using (Answers answers = new Answers().On<FormShowEnd>(f => Click(f, "button_OK")))
            {
                Call("button_Save_Click");
                answers.Check();
            }

            // Six header lines, then one line for each green module: Battery, Keyboard and MyTool.
            // Red Audio and yellow Camera are left out.
            Assert.Equal(new[]
            {
                "4", "16777215", "1", "0", "0", "3",
                "\"Yes\" \"Battery\" Battery.exe \"16777215\" \"English\" \"1\" \"Battery\" ",
                "\"No\" \"Keyboard\" Keyboard.exe \"16777215\" \"English\" \"Keyboard\" ",
                "\"Third\" \"MyTool\" MyTool.exe 0 1 2",
            }, File.ReadAllLines("All.txt"));
        }

        [Fact]
        public void SaveThatFailsSaysSoAndNotDone()
        {
            XDocument doc = XDocument.Load("Complete.xml");
            // Removing the type attribute of Keyboard's last item makes the save fail. A message
            // box is expected, and the Save button must stay enabled.
            doc.Root.Element("Keyboard").Elements("AttrItem").Last().Attribute("type").Remove();
            doc.Save("Complete.xml");
            ShowMain();

            using (Answers answers = new Answers().OnMessageBox())
            {
                Call("button_Save_Click");
                answers.Check();
            }

            Assert.True(((Button)Field("button_Save")).Enabled);
        }

        [Fact]
        public void SavedHeaderReadsBackThroughReadSections()
        {
            XDocument doc = XDocument.Load("Complete.xml");
            // Sets the third Common item to Exit; after reading back, m_iCancelBehavior is
            // expected to be 2.
            doc.Root.Element("Common").Elements("AttrItem").ElementAt(2).SetAttributeValue("default", "Exit");
            doc.Save("Complete.xml");
            ShowMain();

            foreach (string sLanguage in new[] { "English", "Chinese" })
            {
                // Complete.xml is rewritten before each save so that each export carries this
                // pass's language.
                doc.Root.Element("Common").Elements("AttrItem").ElementAt(1).SetAttributeValue("default", sLanguage);
                doc.Save("Complete.xml");
                using (Answers answers = new Answers().On<FormShowEnd>(f => Click(f, "button_OK")))
                {
                    Call("button_Save_Click");
                    answers.Check();
                }
                // Parses the exported header back into the window's fields, which are then checked
                // against what was written.
                m_form.ReadSections("All.txt");

                Assert.Equal(sLanguage, Field("m_sAttrLanguage"));
                Assert.Equal(2, Field("m_iCancelBehavior"));
            }
        }
    }
}
