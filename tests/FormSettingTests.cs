/*
 * Tests that open module settings dialogs from the main window, answer each dialog with a scripted
 * step, then reload Complete.xml to check what was saved. Each test calls ShowMain, builds an
 * Answers queue whose entries pair with the handler calls in the same order, runs those calls, and
 * calls answers.Check before any assertion on files, fields or button colours. The handlers are
 * FormMain's private methods, invoked through reflection by Call.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Xunit;

namespace AdminTool.Tests
{
    public class FormSettingTests : MainWindowTest
    {
        [Fact]
        public void ModuleClickActiveInactiveAndCancel()
        {
            ShowMain();
            // Snapshot of the Camera section taken before the dialogs run, so the test can show
            // that a cancel leaves it identical as text.
            string sCamera = Section("Complete.xml", "Camera").ToString();

            // The three answers are used in queue order, so they pair with the three calls below:
            // Audio, then Battery, then Camera.
            using (Answers answers = new Answers()
                .On<FormSetting>(fs =>
                {
                    Find<TextBox>(fs, "TextBoxDescription").Text = "Speaker";
                    Find<RadioButton>(fs, "RadioButtonGUI1").Checked = true;
                    Click(fs, "button_Active");
                })
                .On<FormSetting>(fs => Click(fs, "button_Inactive"))
                .On<FormSetting>(fs =>
                {
                    Find<TextBox>(fs, "TextBoxDescription").Text = "Lens";
                    Click(fs, "button_Cancel");
                }))
            {
                // No pumping follows these calls before answers.Check, so each call must return
                // only after its dialog has been answered and closed.
                Call("button_Click", Module("Audio"));
                Call("button_Click", Module("Battery"));
                Call("button_Click", Module("Camera"));
                answers.Check();
            }

            XElement audio = Section("Complete.xml", "Audio");
            Assert.Equal("1", (string)audio.Attribute("result"));
            Assert.Equal("Speaker", Default(audio, "Description"));
            // The assertion on GUI expects "No" after GUI choice 1 was checked in the Audio
            // dialog.
            Assert.Equal("No", Default(audio, "GUI"));
            Assert.Equal("0", (string)Section("Complete.xml", "Battery").Attribute("result"));
            Assert.Equal(sCamera, Section("Complete.xml", "Camera").ToString());
            // Colours follow the answers: Battery made inactive is red, Audio made active is
            // green, and cancelled Camera stays at the yellow it starts with.
            Assert.Equal(new[] { Color.Red, Color.Green, Color.Yellow }, new[] { "Battery", "Audio", "Camera" }.Select(n => Module(n).BackColor).ToArray());
        }

        [Fact]
        public void CommonLanguageSwitchesTheLabels()
        {
            ShowMain();
            string[] saLabel = null;
            string[] saCommonLabel = null;

            using (Answers answers = new Answers()
                .On<FormSetting>(fs =>
                {
                    // Language choice 0 is picked in the common settings dialog; the assertions
                    // below expect the language to become Chinese.
                    Find<RadioButton>(fs, "RadioButtonLanguage0").Checked = true;
                    Click(fs, "button_Active");
                })
                .On<FormSetting>(fs =>
                {
                    // The second opening of the common dialog only collects its label texts after
                    // the switch. The assertions expect both a Chinese label and "Demo", a label
                    // that stays unchanged.
                    saCommonLabel = AllControls(fs).OfType<Label>().Select(l => l.Text).ToArray();
                    Click(fs, "button_Cancel");
                })
                .On<FormSetting>(fs =>
                {
                    saLabel = AllControls(fs).OfType<Label>().Select(l => l.Text).ToArray();
                    Click(fs, "button_Cancel");
                }))
            {
                // The first call sets the language and the second only reads the relabelled
                // dialog, so the order of these two calls matters.
                Call("button_CommonSetting_Click");
                Call("button_CommonSetting_Click");
                Call("button_Click", Module("Battery"));
                answers.Check();
            }

            Assert.Contains("语言", saCommonLabel);
            Assert.Contains("Demo", saCommonLabel);

            // The choice is kept in two places, the m_sLanguage field and the Language default of
            // the Common section.
            Assert.Equal("Chinese", Field("m_sLanguage"));
            Assert.Equal("Chinese", Default(Section("Complete.xml", "Common"), "Language"));
            // A module dialog opened afterwards must show its labels in the new language, in
            // exactly this order.
            Assert.Equal(new[] { "图形界面", "描述", "应用程序", "测试方式" }, saLabel);
        }

        [Fact]
        public void FlexNumGovernsTheFlexListRowsAfterIt()
        {
            ShowMain();
            bool[] baEnabledAtOpen = null;

            using (Answers answers = new Answers()
                .On<FormSetting>(fs =>
                {
                    // With TrackBarCameras at 1, the groups for camera 1 stay enabled while the
                    // camera 2 groups are disabled, as the next two asserts check.
                    Find<TrackBar>(fs, "TrackBarCameras").Value = 1;
                    Assert.True(Find<RadioButton>(fs, "RadioButtonFlash10").Parent.Enabled);
                    Assert.False(Find<RadioButton>(fs, "RadioButtonResolution20").Parent.Enabled);
                    Find<RadioButton>(fs, "RadioButtonResolution12").Checked = true;
                    // Camera 2's resolution is checked even though its group is disabled.
                    // Resolution2 is still expected to read VGA after saving.
                    Find<RadioButton>(fs, "RadioButtonResolution22").Checked = true;
                    Click(fs, "button_Active");
                })
                .On<FormSetting>(fs =>
                {
                    // On reopening, the enabled state must be rebuilt from the saved Cameras value
                    // of 1: both camera 1 groups are enabled and both camera 2 groups are
                    // disabled.
                    baEnabledAtOpen = new[] { "Resolution1", "Flash1", "Resolution2", "Flash2" }
                        .Select(n => Find<RadioButton>(fs, "RadioButton" + n + "0").Parent.Enabled).ToArray();
                    Click(fs, "button_Cancel");
                }))
            {
                Call("button_Click", Module("Camera"));
                Call("button_Click", Module("Camera"));
                answers.Check();
            }

            XElement camera = Section("Complete.xml", "Camera");
            Assert.Equal("1", Default(camera, "Cameras"));
            Assert.Equal("1080P", Default(camera, "Resolution1"));
            Assert.Equal("VGA", Default(camera, "Resolution2"));
            Assert.Equal(new[] { true, true, false, false }, baEnabledAtOpen);
        }

        [Fact]
        public void DefaultsAfterSpacedChoicesOrOutOfRangeAreShownAndKept()
        {
            // Complete.xml is edited before ShowMain so the window loads the altered items.
            // TestStyle gets a range with spaces after its commas and the default Qualified.
            // Resolution1 gets a reordered range. Volume gets a default of 150 and Cameras a
            // default of 3.
            XDocument doc = XDocument.Load("Complete.xml");
            XElement[] items = doc.Root.Descendants("AttrItem").ToArray();
            items.First(x => (string)x.Attribute("name") == "TestStyle").SetAttributeValue("range", "Plug+Qualified, Plug-in/out, Qualified, Charging");
            items.First(x => (string)x.Attribute("name") == "TestStyle").SetAttributeValue("default", "Qualified");
            items.First(x => (string)x.Attribute("name") == "Resolution1").SetAttributeValue("range", "VGA, 720P, 1080P");
            items.First(x => (string)x.Attribute("name") == "Volume").SetAttributeValue("default", "150");
            items.First(x => (string)x.Attribute("name") == "Cameras").SetAttributeValue("default", "3");
            doc.Save("Complete.xml");
            ShowMain();
            bool bQualifiedChecked = false;

            using (Answers answers = new Answers()
                .On<FormSetting>(fs =>
                {
                    // Qualified is the third entry of the spaced range, index 2, so this radio
                    // button being checked shows the default was matched despite the spaces.
                    bQualifiedChecked = Find<RadioButton>(fs, "RadioButtonTestStyle2").Checked;
                    Click(fs, "button_Active");
                })
                .On<FormSetting>(fs => Click(fs, "button_Active"))
                .On<FormSetting>(fs => Click(fs, "button_Active")))
            {
                // Each dialog is activated untouched, so the saved defaults show what the dialog
                // loaded and wrote back.
                Call("button_Click", Module("Battery"));
                Call("button_Click", Module("Audio"));
                Call("button_Click", Module("Camera"));
                answers.Check();
            }

            Assert.True(bQualifiedChecked);
            Assert.Equal("Qualified", Default(Section("Complete.xml", "Battery"), "TestStyle"));
            Assert.Equal("150", Default(Section("Complete.xml", "Audio"), "Volume"));
            Assert.Equal("3", Default(Section("Complete.xml", "Camera"), "Cameras"));
            // Resolution1 keeps its unchanged default but is now matched against the reordered
            // range; the test expects 720P.
            Assert.Equal("720P", Default(Section("Complete.xml", "Camera"), "Resolution1"));
            // All three modules are activated, so all three turn green.
            Assert.Equal(new[] { Color.Green, Color.Green, Color.Green }, new[] { "Battery", "Audio", "Camera" }.Select(n => Module(n).BackColor).ToArray());
        }

        [Fact]
        public void AutoWalksEveryModuleAndRecordsEachStatus()
        {
            ShowMain();
            string sKeyboard = Section("Complete.xml", "Keyboard").ToString();
            // The run is expected to show four dialogs, one per title below, although five module
            // buttons exist.
            string[] saTitle = new string[4];
            bool bKeyboardEnabled = true;
            // The answering thread is recorded so the test can check that the auto run shows its
            // dialogs on the test's own UI thread.
            int iDialogThread = 0;

            Answers answers = new Answers()
                .On<FormSetting>(fs => { saTitle[0] = fs.Text; iDialogThread = Thread.CurrentThread.ManagedThreadId; Click(fs, "button_Inactive"); })
                .On<FormSetting>(fs => { saTitle[1] = fs.Text; Click(fs, "button_Active"); })
                .On<FormSetting>(fs => { saTitle[2] = fs.Text; Click(fs, "button_Cancel"); })
                .On<FormSetting>(fs =>
                {
                    saTitle[3] = fs.Text;
                    // The description box is expected to be disabled in Keyboard's dialog. The
                    // text typed into it and the Active click still leave the Keyboard section
                    // identical, as the last assertion checks.
                    bKeyboardEnabled = Find<TextBox>(fs, "TextBoxDescription").Enabled;
                    Find<TextBox>(fs, "TextBoxDescription").Text = "Keys";
                    Click(fs, "button_Active");
                })
                .On<FormShowEnd>(f => Click(f, "button_OK"));
            using (answers)
            {
                Call("button_AutoConfig_Click");
                // The test pumps messages until every answer is used and the end dialog has
                // closed, instead of relying on the call to block.
                PumpUntil(() => answers.Done && Application.OpenForms.OfType<FormShowEnd>().Count() == 0);
                answers.Check();
            }

            Assert.Equal(new[] { "Auto: Battery", "Auto: Audio", "Auto: Camera", "Auto: Keyboard" }, saTitle);
            Assert.Equal(Thread.CurrentThread.ManagedThreadId, iDialogThread);
            Assert.False(bKeyboardEnabled);
            Assert.Equal(new[] { Color.Red, Color.Green, Color.Yellow, Color.Green, Color.Yellow }, Modules().Select(b => b.BackColor).ToArray());
            // Skip(1) passes over the first root element, the section before the modules. The
            // results then read Battery "0", Audio "1", Camera "-1", Keyboard "1" and MyTool "1".
            Assert.Equal(new[] { "0", "1", "-1", "1", "1" }, XDocument.Load("Complete.xml").Root.Elements().Skip(1).Select(x => (string)x.Attribute("result")).ToArray());
            Assert.Equal(sKeyboard, Section("Complete.xml", "Keyboard").ToString());
        }
    }
}
