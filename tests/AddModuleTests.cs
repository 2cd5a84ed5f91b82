/*
 * Drives the add and edit module dialogs through MainWindowTest's helpers, then checks
 * Complete.xml and the main window's button names. Answers lists the handling for each dialog or
 * message box that the called method opens, and Check runs before the using block ends. The
 * asserts show that Complete.xml starts with Battery, Audio, Camera, Keyboard and MyTool.
 * Default.xml supplies the modules offered by the Exist list.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace AdminTool.Tests
{
    public class AddModuleTests : MainWindowTest
    {
        /// <summary>
        /// Text box names follow FormAddNewModule's pattern of textBox_ plus the row label.
        /// </summary>
        private static void Fill(Form form, string sName, string sCommand, string sPass, string sFail, string sCancel)
        {
            Find<TextBox>(form, "textBox_Name").Text = sName;
            Find<TextBox>(form, "textBox_Command").Text = sCommand;
            Find<TextBox>(form, "textBox_PassCode").Text = sPass;
            Find<TextBox>(form, "textBox_FailCode").Text = sFail;
            Find<TextBox>(form, "textBox_CancelCode").Text = sCancel;
        }

        private static string[] Items(XElement module)
        {
            // Name=default pairs in file order; the module's own name is its element name, not an
            // item.
            return module.Elements("AttrItem").Select(x => x.Attribute("name").Value + "=" + x.Attribute("default").Value).ToArray();
        }

        [Fact]
        public void NewModuleIsAppendedAndBadNamesAreRefused()
        {
            ShowMain();
            string sBefore = File.ReadAllText("Complete.xml");
            bool bStillOpen = false;
            string sAfterRefusals = null;
            FormAddNewModule dialog = null;

            using (Answers answers = new Answers()
                .On<FormAddModule>(f => Click(f, "button_NewModule"))
                .On<FormAddNewModule>(f =>
                {
                    dialog = f;
                    // Three refused names in turn: empty, Battery already in the list, and 1Tool,
                    // which XmlConvert rejects for its leading digit. Each refusal uses one of the
                    // three OnMessageBox answers.
                    Fill(f, "", "Tool1.exe", "0", "1", "2");
                    Click(f, "button_OK");
                    Fill(f, "Battery", "Tool1.exe", "0", "1", "2");
                    Click(f, "button_OK");
                    Fill(f, "1Tool", "Tool1.exe", "0", "1", "2");
                    Click(f, "button_OK");
                    // Read between the refusals and the good name: the dialog must still be open
                    // and the file untouched.
                    bStillOpen = f.Visible;
                    sAfterRefusals = File.ReadAllText("Complete.xml");
                    Fill(f, "Tool1", "Tool1.exe", "10", "11", "12");
                    Click(f, "button_OK");
                })
                .OnMessageBox().OnMessageBox().OnMessageBox())
            {
                Call("button_AddModule_Click");
                answers.Check();
            }

            Assert.True(bStillOpen);
            Assert.True(dialog.IsDisposed);
            Assert.Empty(dialog.OwnedForms);
            Assert.Equal(sBefore, sAfterRefusals);
            XElement tool = Section("Complete.xml", "Tool1");
            // A created module is marked detect Third and appended after the existing five, with
            // the four other fields as AttrItems.
            Assert.Equal("Third", (string)tool.Attribute("detect"));
            Assert.Equal(new[] { "Command=Tool1.exe", "PassCode=10", "FailCode=11", "CancelCode=12" }, Items(tool));
            Assert.Equal(new[] { "Battery", "Audio", "Camera", "Keyboard", "MyTool", "Tool1" }, Names());
        }

        [Fact]
        public void ThirdModuleClickEditsItInPlace()
        {
            XDocument doc = XDocument.Load("Complete.xml");
            // Moving Keyboard behind MyTool makes MyTool fourth, so a rename that keeps its place
            // differs from one that appends it at the end.
            doc.Root.Element("MyTool").AddAfterSelf(new XElement(doc.Root.Element("Keyboard")));
            doc.Root.Elements("Keyboard").First().Remove();
            doc.Save("Complete.xml");
            ShowMain();
            string[] saShown = null;
            FormAddNewModule dialog = null;

            using (Answers answers = new Answers().On<FormAddNewModule>(f =>
            {
                dialog = f;
                saShown = new[] { "Name", "Command", "PassCode", "FailCode", "CancelCode" }.Select(n => Find<TextBox>(f, "textBox_" + n).Text).ToArray();
                Fill(f, "MyTool2", "T.exe", "3", "4", "5");
                Click(f, "button_OK");
            }))
            {
                // Clicking a third-party module's button opens FormAddNewModule prefilled from its
                // section.
                Call("button_Click", Module("MyTool"));
                answers.Check();
            }

            // The name comes from the tag and the rest from each AttrItem's default.
            Assert.Equal(new[] { "MyTool", "MyTool.exe", "0", "1", "2" }, saShown);
            Assert.True(dialog.IsDisposed);
            Assert.Equal(new[] { "Battery", "Audio", "Camera", "MyTool2", "Keyboard" }, SectionNames("Complete.xml"));
            Assert.Equal(new[] { "Command=T.exe", "PassCode=3", "FailCode=4", "CancelCode=5" }, Items(Section("Complete.xml", "MyTool2")));
            Assert.Equal(new[] { "Battery", "Audio", "Camera", "MyTool2", "Keyboard" }, Names());
        }

        [Fact]
        public void ExistModuleFromListAddsACopyUnderAFreeNameAndCancelAddsNothing()
        {
            ShowMain();

            using (Answers answers = new Answers()
                .On<FormAddModule>(f => Click(f, "button_OldModule"))
                .On<FormAddModule>(f => Click(f, "button_OldModule")))
            {
                Call("button_AddModule_Click");
                Assert.Equal(SectionNames("Default.xml"), Names());
                // With the Exist list showing Default.xml's modules, clicking Battery copies it
                // into Complete.xml; the name Battery is taken, so the copy becomes Battery0.
                Call("button_Click", Module("Battery"));

                Assert.Equal(new[] { "Battery", "Audio", "Camera", "Keyboard", "MyTool", "Battery0" }, Names());
                Assert.Equal(Items(Section("Default.xml", "Battery")), Items(Section("Complete.xml", "Battery0")));
                Assert.True(((Button)Field("button_Exit")).Visible);

                string sBefore = File.ReadAllText("Complete.xml");
                // A second Add followed by CancelAdd must restore Complete.xml's list and hide the
                // Cancel button without writing.
                Call("button_AddModule_Click");
                Call("button_CancelAdd_Click");
                answers.Check();

                Assert.Equal(sBefore, File.ReadAllText("Complete.xml"));
                Assert.Equal(SectionNames("Complete.xml"), Names());
                Assert.False(((Button)Field("button_CancelAdd")).Visible);
            }
        }

        [Fact]
        public void ExistModuleIsNotAddedToAFullWorkingFile()
        {
            XDocument doc = XDocument.Load("Complete.xml");
            // Copies of Keyboard named Keyboard5 up to Keyboard{TEST_COUNT-1} bring the five
            // sections to exactly TEST_COUNT, so the file is full.
            for (int i = 5; i < FormMain.TEST_COUNT; i++)
            {
                doc.Root.Add(new XElement("Keyboard" + i, doc.Root.Element("Keyboard").Attributes(), doc.Root.Element("Keyboard").Elements()));
            }
            doc.Save("Complete.xml");
            ShowMain();
            string sBefore = File.ReadAllText("Complete.xml");

            using (Answers answers = new Answers().On<FormAddModule>(f => Click(f, "button_OldModule")))
            {
                Call("button_AddModule_Click");
                Call("button_Click", Module("Battery"));
                answers.Check();
            }

            // Adding from the Exist list to the full file writes nothing.
            Assert.Equal(sBefore, File.ReadAllText("Complete.xml"));
        }
    }
}
