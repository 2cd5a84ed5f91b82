/*
 * Opens FormMoving by double-clicking a module in the main window, then checks how its buttons
 * change the window's list and Complete.xml, which starts as Battery, Audio, Camera, Keyboard,
 * MyTool. Moves show in the window at once, while Cancel or closing the window leaves the file as
 * it was.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace AdminTool.Tests
{
    public class FormMovingTests : MainWindowTest
    {
        [Fact]
        public void LastToHeadThenSaveReordersTheFile()
        {
            ShowMain();
            bool[] baEnabled = null;

            using (Answers answers = new Answers().On<FormMoving>(f =>
            {
                Click(f, "button_Head");
                // MyTool starts last, at index 4; after Head it is at 0, so Head and Left are off
                // and Right and Tail are on.
                baEnabled = new[] { "Head", "Left", "Right", "Tail" }.Select(n => Find<Button>(f, "button_" + n).Enabled).ToArray();
                Click(f, "button_Save");
            }))
            {
                Call("button_DoubleClick", Module("MyTool"));
                answers.Check();
            }

            Assert.Equal(new[] { false, false, true, true }, baEnabled);
            Assert.Equal(new[] { "MyTool", "Battery", "Audio", "Camera", "Keyboard" }, SectionNames("Complete.xml"));
            Assert.Equal(SectionNames("Complete.xml"), Names());
        }

        [Fact]
        public void CancelOrClosingTheWindowKeepsTheOrder()
        {
            ShowMain();
            string sBefore = File.ReadAllText("Complete.xml");
            string[] saMoved = null;

            using (Answers answers = new Answers()
                .On<FormMoving>(f =>
                {
                    Click(f, "button_Right");
                    // Read mid-dialog: the window already shows the move before anything is saved.
                    saMoved = Names();
                    Click(f, "button_Cancel");
                })
                .On<FormMoving>(f =>
                {
                    Click(f, "button_Tail");
                    // Closing the window without a button must undo the Tail move, as Cancel does.
                    f.Close();
                }))
            {
                Call("button_DoubleClick", Module("Battery"));
                Call("button_DoubleClick", Module("Audio"));
                answers.Check();
            }

            Assert.Equal(new[] { "Audio", "Battery", "Camera", "Keyboard", "MyTool" }, saMoved);
            Assert.Equal(sBefore, File.ReadAllText("Complete.xml"));
            Assert.Equal(new[] { "Battery", "Audio", "Camera", "Keyboard", "MyTool" }, Names());
        }

        [Fact]
        public void DeleteRemovesTheModule()
        {
            ShowMain();

            using (Answers answers = new Answers().On<FormMoving>(f => Click(f, "button_Delete")))
            {
                Call("button_DoubleClick", Module("Audio"));
                answers.Check();
            }

            // Delete writes the file at once, without Save.
            Assert.Equal(new[] { "Battery", "Camera", "Keyboard", "MyTool" }, SectionNames("Complete.xml"));
            Assert.Equal(SectionNames("Complete.xml"), Names());
        }

        [Fact]
        public void ReorderingAnotherFileLeavesTheOperatorsOwnFileAlone()
        {
            string sDefault = File.ReadAllText("Default.xml");

            // The operator was opened on Default.xml but told to write Complete.xml; only the
            // target file changes, and it then holds just the two listed sections in the given
            // order.
            new CAttrXMLOperator("Default.xml").AddNode("Complete.xml", new[] { "MyTool", "Battery" }, 2);

            Assert.Equal(sDefault, File.ReadAllText("Default.xml"));
            Assert.Equal(new[] { "MyTool", "Battery" }, SectionNames("Complete.xml"));
        }
    }
}
