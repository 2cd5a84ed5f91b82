/*
 * Shows one button per test read from an XML test list and lets the user configure, reorder, add,
 * delete and export those tests, and can hand each test's program to SubTest and chain the runs.
 * FormMain_Load reads the file named by m_sXMLFileName through the CAttrXMLOperator kept in xml,
 * lays out a ButtonEx per test and colours it from the stored result. ReLoadXml disposes the
 * buttons and calls FormMain_Load again, so each change to the XML is followed by a full rebuild.
 * m_iEditMode switches between normal mode on Complete.xml and add-module mode on Default.xml.
 * ReadSections fills the section tables that StartOneGUISubTest, DoSubTest and SubTestExited use,
 * and button_Save_Click writes the green tests to All.txt.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using CommonAPI;

namespace AdminTool
{
	public partial class FormMain : Form
	{
		#region Variables
		/// <summary>
		/// Upper bound on test buttons and on section rows. Every per-test array below is sized by
		/// it, and add-module mode refuses to add a module once Complete.xml holds this many tests.
		/// </summary>
		public const int TEST_COUNT = 35;
		/// <summary>
		/// Upper bound on sub tests in one section. The two-dimensional tables use SUB_COUNT+1
		/// columns because column 0 holds the section itself and columns 1 to SUB_COUNT hold its
		/// sub tests.
		/// </summary>
		public const int SUB_COUNT = 15;
		public const int MODE_NORMAL = 0;
		public const int MODE_ADD_MODULE = 1;
		
		/// <summary>
		/// Tag of the shared settings group in the XML. It is passed to GetAttribution both for the
		/// common-settings dialog and for the export header.
		/// </summary>
		const string ATTR_COMMON = "Common";
		/// <summary>
		/// Matched with IndexOf against the first field of a ReadSections line, and compared with
		/// the detect value that the XML returns for a test.
		/// </summary>
		const string RUN_GUI_YES = "Yes";
		const string RUN_GUI_NO = "No";
        const string RUN_GUI_THIRD = "Third";
		
		/// <summary>
		/// Values that ReadSections can read into m_iCancelBehavior. They are in the same order as
		/// the 0, 1 and 2 codes that button_Save_Click writes for "Cancel", "Continue" and "Exit".
		/// </summary>
		const int BEHAVIOR_CANCEL = 0;
		const int BEHAVIOR_CONTINUE = 1;
		const int BEHAVIOR_EXIT = 2;
		const int BEHAVIOR_RESUME = 3;
		
		int m_iCancelBehavior = BEHAVIOR_CANCEL;
		bool m_bAutoTestCanceled = false;
		private delegate void EnableButtonDelegate();
		private delegate void SetWindowDelegate();
        private delegate void ShowNoticeDelegate();
        private delegate void ShowEndDelegate();
        private delegate void SetButtonTextDelegate(Button b, string s);
        private delegate void ButtonEnableDelegate(bool bEnabled);
        string m_sLanguage;
        /// <summary>
        /// Number of test buttons currently on the form. DeleteModule lowers it after removing a
        /// button, and each FormMain_Load resets it to the test count of the loaded file.
        /// </summary>
        int lastcount = 0;
		
		string m_sAttrColor;
		string m_sAttrLanguage;
		
		int m_iButtonWidth = 150;
		int m_iButtonHeight = 80;
		int m_iButtonGapX = 10;
		int m_iButtonGapY = 1;
		
		/// <summary>
		/// Pause in milliseconds between starting two sections in StartOneGUISubTest. ReadSections
		/// sets it to 0 or 5000.
		/// </summary>
		int m_iDemoSleepTime = 0;
		
        /// <summary>
        /// Filled from index 0 upward by FormMain_Load, with null after the last test. ReLoadXml,
        /// ButtonEnable and button_AutoConfig_Click stop at the first null slot, so the filled
        /// slots must stay contiguous.
        /// </summary>
        private ButtonEx[] m_buttonArray = new ButtonEx[TEST_COUNT];
		
		/// <summary>
		/// Scratch list of button texts in on-screen order, handed to xml.AddNode together with
		/// lastcount. Only the first lastcount entries are meaningful.
		/// </summary>
		private String[] m_SaveArray = new String[TEST_COUNT];
		
		int m_iSectionCount = 0;
		/// <summary>
		/// Index of the next section StartOneGUISubTest will start. It is advanced before the
		/// start, so SubTestExited resumes with the following section.
		/// </summary>
		int m_iCurrentSection = 0;
		string m_sLogDir;
		string m_sLogFile;
		
		/// <summary>
		/// Section names per row: column 0 is the part before the dot, or the whole name when there
		/// is no dot, and columns 1 and up are sub-test names. The tables below share this row and
		/// column layout.
		/// </summary>
		string[,] m_saSection = new string[TEST_COUNT,SUB_COUNT+1];
		
		/// <summary>
		/// ReadSections stores 100 in each cell it fills, and IsAllSubTestPass treats a 0 in column
		/// 0 as a failed section.
		/// </summary>
		int[,] m_iaSection = new int[TEST_COUNT,SUB_COUNT+1];
		string[,] m_saApplication = new string[TEST_COUNT,SUB_COUNT+1];
		string[,] m_saParameter = new string[TEST_COUNT,SUB_COUNT+1];
		/// <summary>
		/// 1 marks a test matched as "No" in ReadSections, which runs without stopping the chain.
		/// 0, which is also the default, marks a GUI test that the chain waits for.
		/// </summary>
		int[,] m_iaSupportMultitask = new int[TEST_COUNT,SUB_COUNT+1];
		string[,] m_saDevDescription = new string[TEST_COUNT,SUB_COUNT+1];
        /// <summary>
        /// Name of the file FormMain_Load reads. ToAddModuleMode switches it to Default.xml and
        /// ToNormalMode switches it back.
        /// </summary>
        string m_sXMLFileName = "Complete.xml";
        bool[,] m_bTestDone = new bool[TEST_COUNT, SUB_COUNT + 1];
		/// <summary>
		/// Shared XML accessor. FormMain_Load and ThreadTest replace it, and the dialogs receive
		/// this same instance through their m_xml field.
		/// </summary>
		private CAttrXMLOperator xml = null;
		/// <summary>
		/// Lets SubTestExited start the next GUI test, and makes OnAllSubTestDone show the summary.
		/// OnAllSubTestDone clears it, so a chain runs only once.
		/// </summary>
		bool m_bAutoRun = true;
		bool[] m_isTestRuning = new bool[TEST_COUNT];
		/// <summary>
		/// Button texts of Complete.xml, captured by ToAddModuleMode before the form switches to
		/// Default.xml. GetAddButtonText uses them to avoid duplicate names.
		/// </summary>
		private string[] m_saCurrentButtonText = new string[TEST_COUNT];

		/// <summary>
		/// MODE_NORMAL or MODE_ADD_MODULE. It decides what button_Click and button_DoubleClick do,
		/// and whether FormMain_Load colours buttons from stored results.
		/// </summary>
		int m_iEditMode = 0;

		/// <summary>
		/// Sized like the section tables, one slot per section cell.
		/// </summary>
		System.Threading.Thread[,] m_threadMultitask = new System.Threading.Thread[TEST_COUNT,SUB_COUNT+1];
		#endregion

		/// <summary>
		/// The designer-built buttons exist once the constructor returns. The per-test buttons are
		/// created later, in FormMain_Load.
		/// </summary>
		public FormMain()
		{
			//
			// The InitializeComponent() call is required for Windows Forms designer support.
			//
			InitializeComponent();
		}
		
		/// <summary>
		/// Appends a result line to the button text and colours it: 1 adds "\nPass" in green, 0
		/// adds "\nFail" in red, and -1 adds "\nCancel" in yellow. Any other value turns the button
		/// white and leaves the text as it is. DoSubTest and GetButtonSection strip these suffixes
		/// again.
		/// </summary>
		public void SetButtonTestResult(Button button, ResultItem ri)
		{
			if (ri.iResult == 1)
			{//pass
				button.Text = button.Text + "\nPass";
				button.BackColor = Color.Green;
			}
			else if (ri.iResult == 0)
			{//fail
				button.Text = button.Text + "\nFail";
				button.BackColor = Color.Red;
			}
			else if (ri.iResult == -1)
			{//cancel
				button.Text = button.Text + "\nCancel";
				button.BackColor = Color.Yellow;
			}
			else
			{//no active
				button.BackColor = Color.White;
			}
		}
		
		/// <summary>
		/// Runs at form load and again from each ReLoadXml with null arguments. Every run builds a
		/// fresh CAttrXMLOperator, new buttons and new fonts, moves the tool buttons, and writes a
		/// "Start test." log line. It expects the previous buttons to have been removed first.
		/// </summary>
		void FormMain_Load(object sender, EventArgs e)
		{
            // Keeps the window on top and turns automatic screen rotation off. button_Exit_Click
            // turns rotation back on before the process ends.
            Common.SetWindowTopMost(this);
            Common.SetAutoRotation(false);
			
			this.Text = "iMT Ver" + new Version(Application.ProductVersion).ToString();
			
			xml = new CAttrXMLOperator(m_sXMLFileName);
			m_iSectionCount = xml.GetTestCount();
			m_sLanguage = xml.GetCommonLanguage();
            // lastcount starts equal to the loaded test count. The reordering handlers then bound
            // their loops by it instead of m_iSectionCount.
            lastcount = m_iSectionCount;
			
			for(int i=0;i<m_iSectionCount;i++)
			{
				m_saDevDescription[i,0] = xml.GetTestName(i);
			}
			
			int iLeft = 0;
			int iTop = 0;
			int iColumn = 4;
			
			int nFormWidth = this.Width;
			int nFormHeight = this.Height;
			
			int iButtonToolTop = 100;
			
			// The tool row has six equal slots, each 20 pixels narrower than a sixth of the form
			// width. For example, a form 1044 pixels wide gives 1044/6 - 20 = 154 pixels per tool
			// button.
			int iButtonToolWidth = nFormWidth/6 - 20;
			int iButtonToolHeight = 80;
			
			// The column count grows with the number of tests: up to 15 tests use 4 columns, 16 to
			// 24 use 5, and 25 to 35 use 6. With 4 columns on a 1044 by 633 form, the width is
			// (1044-10-20)/4-10 = 243 and the height is (633-1-40-100)/4-1 = 122. Only the
			// 4-column case keeps the extra 20 and 40 pixel margins.
			if(m_iSectionCount <= SUB_COUNT)
			{
				m_iButtonWidth = (nFormWidth - m_iButtonGapX - 20)/4 - m_iButtonGapX;
				m_iButtonHeight = (nFormHeight - m_iButtonGapY - 40 - iButtonToolTop)/4 - m_iButtonGapY;
				iColumn = 4;
			}
			else if(m_iSectionCount <= 24 && m_iSectionCount > SUB_COUNT)
			{
				m_iButtonWidth = (nFormWidth - m_iButtonGapX)/5 - m_iButtonGapX;
				m_iButtonHeight = (nFormHeight - m_iButtonGapY - iButtonToolTop)/5 - m_iButtonGapY;
				iColumn = 5;
			}
			else if(m_iSectionCount <= TEST_COUNT && m_iSectionCount > 24)
			{
				m_iButtonWidth = (nFormWidth - m_iButtonGapX)/6 - m_iButtonGapX;
				m_iButtonHeight = (nFormHeight - m_iButtonGapY - iButtonToolTop)/6 - m_iButtonGapY;
				iColumn = 6;
			}
			
			// Buttons fill the grid row by row. For example, with 4 columns, i = 6 lands in column
			// 2 at left 10 + 2*(w+10) and in row 1 at top 1 + 1*(h+1). iTop is recomputed only at
			// the start of a row, so each button in that row reuses it.
			for(int i=0;i<m_iSectionCount;i++)
			{
				m_buttonArray[i] = new ButtonEx();
				
				iLeft = m_iButtonGapX + i % iColumn * (m_iButtonWidth + m_iButtonGapX);
				if(i%iColumn == 0)
				{
					iTop = m_iButtonGapY + i / iColumn * (m_iButtonHeight + m_iButtonGapY);
				}
				
				m_buttonArray[i].Location = new System.Drawing.Point(iLeft, iTop);
				// The name holds the grid index. DoSubTest and button_DoubleClick parse it back
				// with Convert.ToInt32.
				m_buttonArray[i].Name = i.ToString();
				m_buttonArray[i].Size = new System.Drawing.Size(m_iButtonWidth, m_iButtonHeight);
				m_buttonArray[i].TabIndex = i;
				m_buttonArray[i].Text = m_saDevDescription[i,0];
				m_buttonArray[i].BackColor = Color.White;
				
				// These handlers are attached to each new button. ReLoadXml disposes the old
				// buttons, so their handlers go with them.
				m_buttonArray[i].Click += new System.EventHandler(this.button_Click);
				m_buttonArray[i].DoubleClick += new EventHandler(this.button_DoubleClick);
				// Font size falls with the column count (32, 24 and 22 points), so text still fits
				// the smaller buttons.
				if(iColumn == 4)
				{
					m_buttonArray[i].Font = new System.Drawing.Font("SimHei",32F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
				}
				else if(iColumn == 5)
				{
					m_buttonArray[i].Font = new System.Drawing.Font("SimHei",24F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
				}
				else if(iColumn == 6)
				{
					m_buttonArray[i].Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
				}
				
				m_buttonArray[i].Enabled = true;
				
				// Only normal mode shows stored results. In add-module mode the Default.xml
				// templates stay white. A result outside 1, -1 and 0 also leaves the button white.
				if(m_iEditMode == MODE_NORMAL)
				{
					int result = xml.GetTestResult(m_buttonArray[i].Text);
					switch(result)
					{
						case 1:
							m_buttonArray[i].BackColor = Color.Green;
							break;
						
						case -1:
							m_buttonArray[i].BackColor = Color.Yellow;
							break;
						
						case 0:
							m_buttonArray[i].BackColor = Color.Red;
							break;
						
						default:
							break;
					}
				}
				this.Controls.Add(m_buttonArray[i]);
			}
			
			// The tool row sits 90 pixels above the bottom edge of the form. Exit and CancelAdd
			// share slot 5; the mode switches show only one of the two at a time.
			iTop = nFormHeight - iButtonToolTop + 10;
			iLeft = 10;
			
			button_AutoConfig.Location = new System.Drawing.Point(iLeft, iTop);
			button_AutoConfig.Size = new System.Drawing.Size(iButtonToolWidth, iButtonToolHeight);
			button_AutoConfig.Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			
			iLeft = 10 + (iButtonToolWidth + 20) * 1;
			button_AddModule.Location = new System.Drawing.Point(iLeft, iTop);
			button_AddModule.Size = new System.Drawing.Size(iButtonToolWidth, iButtonToolHeight);
			button_AddModule.Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			
			iLeft = 10 + (iButtonToolWidth + 20) * 2;
			button_BackToDefault.Location = new System.Drawing.Point(iLeft, iTop);
			button_BackToDefault.Size = new System.Drawing.Size(iButtonToolWidth, iButtonToolHeight);
			button_BackToDefault.Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			
			iLeft = 10 + (iButtonToolWidth + 20) * 3;
			button_CommonSetting.Location = new System.Drawing.Point(iLeft, iTop);
			button_CommonSetting.Size = new System.Drawing.Size(iButtonToolWidth, iButtonToolHeight);
			button_CommonSetting.Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));
			
			iLeft = 10 + (iButtonToolWidth + 20) * 4;
			button_Save.Location = new System.Drawing.Point(iLeft, iTop);
			button_Save.Size = new System.Drawing.Size(iButtonToolWidth, iButtonToolHeight);
			button_Save.Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));

			iLeft = 10 + (iButtonToolWidth + 20) * 5;
			button_Exit.Location = new System.Drawing.Point(iLeft, iTop);
			button_Exit.Size = new System.Drawing.Size(iButtonToolWidth, iButtonToolHeight);
			button_Exit.Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));

			iLeft = 10 + (iButtonToolWidth + 20) * 5;
			button_CancelAdd.Location = new System.Drawing.Point(iLeft, iTop);
			button_CancelAdd.Size = new System.Drawing.Size(iButtonToolWidth, iButtonToolHeight);
			button_CancelAdd.Font = new System.Drawing.Font("SimHei",22F,System.Drawing.FontStyle.Regular,System.Drawing.GraphicsUnit.Point,((byte)(134)));

			
			// The log folder sits under the program's start-up directory and is created on first
			// use. CreateDirectory also succeeds when the folder already exists.
			string sLogDir = Application.StartupPath + @"\log";
			if(Directory.Exists(sLogDir)==false)
			{
				Directory.CreateDirectory(sLogDir);
			}
			
			m_sLogDir = Application.StartupPath + @"\log\";
			// One log file per day, named year_month_day.txt without zero padding, so a one-digit
			// month or day is written as one digit.
			m_sLogFile = Application.StartupPath + @"\log\" + DateTime.Now.Year + "_" + DateTime.Now.Month + "_" + DateTime.Now.Day + ".txt";
			
			string sLogType = "Console";
			string sTag = "Start test.";
			Common.WriteLogFile(m_sLogFile,"Console",sLogType,sTag);
			
			// Clears every done flag and running flag, including the slots beyond the loaded test
			// count. Each reload therefore starts with no tests marked as done or running.
			for(int i=0;i<TEST_COUNT;i++)
			{
				for(int j=0;j<SUB_COUNT+1;j++)
				{
					m_bTestDone[i,j] = false;
				}
				m_isTestRuning[i] = false;
			}
		}
		
		/// <summary>
		/// Returns the first file in sDirPath whose name ends with sExtension, or "" when no file
		/// matches. The test checks only where the first occurrence of the extension falls, which
		/// must be within the last sExtension.Length characters. Directory.GetFiles throws if the
		/// folder does not exist.
		/// </summary>
		private string GetFilePath(string sDirPath,string sExtension)
		{
			string sFilePath = "";
			
			string[] sFilePaths = Directory.GetFiles(sDirPath);
			
			foreach(string str in sFilePaths)
			{
				if(str.IndexOf(sExtension) >= str.Length-sExtension.Length)
				{
					sFilePath = str;
					break;
				}
			}
			
			return sFilePath;
		}
		
		/// <summary>
		/// Returns the text between the first "=" and the first "|". For example, "Color=Red|x"
		/// gives "Red". With no "|" the result is "". With a "|" and no "=", the start position is
		/// -1, so "abc|" gives "abc".
		/// </summary>
		private string GetAttrValue(string str)
		{
			string sValue = "";
			
			int iFirstPos = str.IndexOf("=");
			int iSecondPos = str.IndexOf("|");
			
			if(iFirstPos < iSecondPos)
			{
				sValue = str.Substring(iFirstPos+1,iSecondPos-iFirstPos-1);
			}
			else
			{
				sValue = "";
			}
			
			return sValue;
		}
		
		/// <summary>
		/// In normal mode a click opens the settings for that test; in add-module mode it copies
		/// the clicked template into Complete.xml. The test is looked up by its text with line
		/// breaks removed, so the button text must match the test name stored in the XML.
		/// </summary>
		void button_Click(object sender, EventArgs e)
		{
            if (m_iEditMode == FormMain.MODE_NORMAL)
            {
                string sTag = ((Button)sender).Text.Replace("\n", "").Replace("\r", "");
                IEnumerable<System.Xml.Linq.XElement> xeAttribute = xml.GetAttribution(sTag);
                string sDetect = xml.GetTestDetect(sTag);

                // "Third" tests open FormAddNewModule instead of FormSetting. That dialog receives
                // every current button name, with "" for empty slots, so it can check names
                // against them.
                if (sDetect == FormMain.RUN_GUI_THIRD)
                {
                    FormAddNewModule fanm = new FormAddNewModule();
                    fanm.TopMost = true;
                    fanm.m_xeAttribute = xeAttribute;
                    fanm.m_sXMLFile = "Complete.xml";
                    fanm.m_sTag = sTag;
                    fanm.m_xml = xml;
                    fanm.m_iMode = MODE_ADD_MODULE;
                    fanm.m_saButtonNameList = new String[TEST_COUNT];
                    for (int i = 0; i < TEST_COUNT; i++)
                    {
                        if (m_buttonArray[i] == null)
                        {
                            fanm.m_saButtonNameList[i] = "";
                        }
                        else
                        {
                            fanm.m_saButtonNameList[i] = m_buttonArray[i].Text;
                        }
                    }
                    DialogResult ret = fanm.ShowDialog();
                    int sub_test_cfg = fanm.m_iSetStatus;
                    // Only statuses 1 (green) and -1 (yellow) are stored from this dialog. The
                    // ReLoadXml that follows rebuilds every button, including sender, so the
                    // colour set here is replaced by whatever GetTestResult returns after the
                    // store.
                    if (ret == DialogResult.OK)
                    {
                        switch (sub_test_cfg)
                        {
                            case 1: //user set pass
                                {
                                    ((Button)(sender)).BackColor = System.Drawing.Color.Green;
                                    xml.SetTestResult(((Button)sender).Text, sub_test_cfg.ToString());
                                }
                                break;
                            case -1:
                                {
                                    ((Button)(sender)).BackColor = System.Drawing.Color.Yellow;
                                    xml.SetTestResult(((Button)sender).Text, sub_test_cfg.ToString());
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    ReLoadXml();
                    fanm.Dispose();
                }
                else
                {
                    // The other tests open FormSetting. OK with status 1, -1 or 0 stores the
                    // result and recolours the button green, yellow or red; any other status or
                    // closing result changes nothing.
                    FormSetting fs = new FormSetting();
                    fs.TopMost = true;
                    fs.m_xeAttribute = xeAttribute;
                    fs.m_sXMLFile = "Complete.xml";
                    fs.m_sTag = sTag;
                    fs.m_xml = xml;
                    fs.m_sLanguage = this.m_sLanguage;
                    DialogResult ret = fs.ShowDialog();
                    int sub_test_cfg = fs.m_iSetStatus;
                    if (ret == DialogResult.OK)
                    {
                        switch (sub_test_cfg)
                        {
                            case 1:
                                {
                                    ((Button)(sender)).BackColor = System.Drawing.Color.Green;
                                    xml.SetTestResult(((Button)sender).Text, sub_test_cfg.ToString());
                                }
                                break;
                            case -1:
                                {
                                    ((Button)(sender)).BackColor = System.Drawing.Color.Yellow;
                                    xml.SetTestResult(((Button)sender).Text, sub_test_cfg.ToString());
                                }
                                break;
                            case 0:
                                {
                                    ((Button)(sender)).BackColor = System.Drawing.Color.Red;
                                    xml.SetTestResult(((Button)sender).Text, sub_test_cfg.ToString());
                                }
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            else if (m_iEditMode == FormMain.MODE_ADD_MODULE)
            {
                // With all TEST_COUNT slots of Complete.xml already used, no more modules can be
                // added and the click is ignored. m_iSectionCount counts Default.xml here.
                if (new CAttrXMLOperator("Complete.xml").GetTestCount() == TEST_COUNT)
                {
                    return;
                }
                // Stores the template under a name not used in Complete.xml, then returns to
                // normal mode. That reload shows the new test.
                string add_button_text = GetAddButtonText(((Button)sender).Text);
                xml.AddExistTest("Default.xml", ((Button)sender).Text, "Complete.xml", add_button_text);
                ToNormalMode();
            }
		}
		
		/// <summary>
		/// Opens FormMoving for the test that was double-clicked. Its events pass the button index
		/// as a string in the sender argument, and each handler parses it back.
		/// </summary>
		void button_DoubleClick(object sender, EventArgs e)
		{
			if(m_iEditMode == FormMain.MODE_NORMAL)
			{
				string sTag = ((Button)sender).Text.Replace("\n","").Replace("\r","");
				string index = ((Button)sender).Name;
				int iIndex=Convert.ToInt32(index);
				
				FormMoving fs = new FormMoving(this);

				fs.mv_toLeft +=new EventHandler(ToLeft);
				fs.mv_toRight +=new EventHandler(ToRight);
				fs.mv_toHead +=new EventHandler(ToHead);
				fs.mv_toTail +=new EventHandler(ToTail);
				fs.mv_Delete +=new EventHandler(DeleteModule);
				fs.mv_Cancel +=new EventHandler(CancelMove);
				fs.mv_Save +=new EventHandler(SaveCfg);
				fs.TopMost = true;
				fs.m_sXMLFile = "Complete.xml";
				fs.m_sTag = sTag;
				fs.m_index = iIndex;
				fs.m_xml = xml;
				fs.ShowDialog();
			}
		}
		
		/// <summary>
		/// Swaps text and colour with the left neighbour, on screen only. SaveCfg writes the new
		/// order to the XML, and CancelMove discards it by reloading.
		/// </summary>
		private void ToLeft(Object sender,EventArgs e)
		{
			string index=sender as String;
			int Index = Convert.ToInt32(index);
			
			Color color = m_buttonArray[Index].BackColor;
			string text = m_buttonArray[Index].Text;
			
			m_buttonArray[Index].Text = m_buttonArray[Index-1].Text;
			m_buttonArray[Index].BackColor = m_buttonArray[Index-1].BackColor;
			
			m_buttonArray[Index-1].Text = text;
			m_buttonArray[Index-1].BackColor = color;
		}		
		
		/// <summary>
		/// Swaps text and colour with the right neighbour. Like ToLeft, the change lives only in
		/// the buttons until SaveCfg or CancelMove.
		/// </summary>
		private void ToRight(Object sender,EventArgs e)
		{
			string index=sender as String;
			int Index = Convert.ToInt32(index);
			
			Color color = m_buttonArray[Index].BackColor;
			string text = m_buttonArray[Index].Text;
			
			m_buttonArray[Index].Text = m_buttonArray[Index+1].Text;
			m_buttonArray[Index].BackColor = m_buttonArray[Index+1].BackColor;
			
			m_buttonArray[Index+1].Text = text;
			m_buttonArray[Index+1].BackColor = color;
		}	
		
		/// <summary>
		/// Moves the chosen test to slot 0 and shifts the ones before it right by one. For example,
		/// texts A B C with colours a b c and index 2 become C A B with colours c a b. Inside the
		/// loop only colours shift; the saved colour goes to slot 0 at the end.
		/// </summary>
		private void ToHead(Object sender,EventArgs e)
		{
			string index=sender as String;
			int Index = Convert.ToInt32(index);
			
			Color color = m_buttonArray[Index].BackColor;
			for(;Index>0;Index--)
			{
				string text = m_buttonArray[Index].Text;
				m_buttonArray[Index].Text = m_buttonArray[Index-1].Text;
				m_buttonArray[Index].BackColor = m_buttonArray[Index-1].BackColor;
				
				m_buttonArray[Index-1].Text = text;
			}
			
			m_buttonArray[0].BackColor = color;
		}
		
		/// <summary>
		/// Moves the chosen test to the last slot and shifts the ones after it left by one. For
		/// example, A B C with colours a b c and index 0 become B C A with colours b c a.
		/// </summary>
		private void ToTail(Object sender,EventArgs e)
		{
			string index=sender as String;
			int Index = Convert.ToInt32(index);
			
			Color color = m_buttonArray[Index].BackColor;
			// lastcount rather than m_iSectionCount bounds the move, because lastcount is what
			// DeleteModule reduces before reloading.
			for(;Index<lastcount-1;Index++)
			{
				string text = m_buttonArray[Index].Text;
				m_buttonArray[Index].Text = m_buttonArray[Index+1].Text;
				m_buttonArray[Index].BackColor = m_buttonArray[Index+1].BackColor;
				
				m_buttonArray[Index+1].Text = text;
			}
			
			m_buttonArray[lastcount-1].BackColor = color;
		}
		
		/// <summary>
		/// Shifts the texts and colours after the deleted slot left by one, then removes the
		/// now-surplus last button. For example, A B C with index 0 leaves B C and lastcount 2. The
		/// remaining order is then written to Complete.xml and the form reloaded.
		/// </summary>
		private void DeleteModule(Object sender,EventArgs e)
		{
			int i=0;
			string index=sender as String;
			int Index = Convert.ToInt32(index);
			
			if(Index < lastcount-1)
			{
				for(;Index<lastcount-1;Index++)
				{
					m_buttonArray[Index].Text = m_buttonArray[Index+1].Text;
					m_buttonArray[Index].BackColor = m_buttonArray[Index+1].BackColor;
				}
				
				this.Controls.Remove(m_buttonArray[lastcount-1]);
				lastcount--;
			}
			else if(lastcount > 0)
			{
				this.Controls.Remove(m_buttonArray[lastcount-1]);
				lastcount--;
			}
			
			// This writes the whole list in on-screen order, so any ToLeft, ToRight, ToHead or
			// ToTail moves made before the delete are saved as well.
			for(i=0;i<lastcount;i++)
			{
				m_SaveArray[i] = m_buttonArray[i].Text;
			}
			xml.AddNode("Complete.xml", m_SaveArray, lastcount);
			
			ReLoadXml();
		}
		
		/// <summary>
		/// Rebuilds the form from the XML, which still holds the old order, and so discards moves
		/// made in FormMoving.
		/// </summary>
		private void CancelMove(Object sender,EventArgs e)
		{
			ReLoadXml();
		}
		
		/// <summary>
		/// Writes the first lastcount texts in on-screen order to Complete.xml through AddNode,
		/// then reloads so the buttons match the file.
		/// </summary>
		private void SaveCfg(Object sender,EventArgs e)
		{
			int i=0;
			
			for(i=0;i<lastcount;i++)
			{
				m_SaveArray[i] = m_buttonArray[i].Text;
			}
			xml.AddNode("Complete.xml", m_SaveArray, lastcount);
			
			ReLoadXml();
		}
		
		/// <summary>
		/// Removes and disposes buttons from slot 0 until the first null slot, then runs
		/// FormMain_Load to rebuild everything from m_sXMLFileName. Any reference to an old button,
		/// such as a click's sender, points to a disposed control afterwards.
		/// </summary>
		private void ReLoadXml()
		{
			for(int i = 0; i < TEST_COUNT; i++)
			{
				if (m_buttonArray[i] == null)
				{
					break;
				}
				this.Controls.Remove(m_buttonArray[i]);
				m_buttonArray[i].Dispose();
				m_buttonArray[i] = null;
			}
			
			FormMain_Load(null,null);
		}
		
		/// <summary>
		/// Tries sText, then sText0, sText1 and so on up to sText34. It returns the first candidate
		/// that matches no entry of m_saCurrentButtonText, or "" if all 36 are taken. For example,
		/// with "Wifi" and "Wifi0" already present, it returns "Wifi1". Despite its name, isExisted
		/// is true when the candidate is free.
		/// </summary>
		private string GetAddButtonText(string sText)
		{
			for(int j=-1;j<TEST_COUNT;j++)
			{
				string sTextSub;
				if(j == -1)
				{
					sTextSub = sText;
				}
				else
				{
					sTextSub = sText+j.ToString();
				}
				
				bool isExisted = true;
				for(int i=0;i<FormMain.TEST_COUNT;i++)
				{
					if(m_saCurrentButtonText[i] == sTextSub)
					{
						isExisted = false;
						break;
					}
				}
				
				if(isExisted == true)
				{
					return sTextSub;
				}
			}
			
			return "";
		}
		
		/// <summary>
		/// Starts the program configured for column 0 of the button's row, and returns whether
		/// SubTest reported a start. A blank application name, an exception or a false start all
		/// end in OnSubTestDone with result 0.
		/// </summary>
		private bool DoSubTest(Button sender, bool bGuiTest)
		{
			bool bRet = false;
			
			int index = Convert.ToInt32(sender.Name);
			string str = sender.Text;
			// Status lines are removed so the log tag shows only the test name.
			str = str.Replace("\nPass","").Replace("\nFail","");
			str = str.Replace("\nCancel","").Replace("\nNoActive","");
			
			string sAppName = m_saApplication[index,0];

            //app log
            string sAppLog = " \"" + this.m_sLogFile + "\"";

            // The daily log path, in quotes, is appended as the last argument. For example,
            // parameters "-a" become -a followed by the quoted log path.
            string sAppPara = m_saParameter[index, 0] + sAppLog;
			
			string sLogTag = str.Replace(" ","").Replace("\n","").Replace("\r","");
			Common.WriteLogFile(m_sLogFile,"----------",sLogTag,"Start");
			
			if(!string.IsNullOrWhiteSpace(sAppName))
			{
				// Yellow colour and a "Testing" line mark the button as running.
				// Application.DoEvents lets the form repaint before the program is started.
				sender.BackColor = Color.Yellow;
				string sTag = str+"\nTesting";
                SetButtonText(sender, sTag);
				Application.DoEvents();

                SubTest nst = new SubTest();
				try
                {
                    SubTestPara para = new SubTestPara();
                    para.sAppToRun = sAppName;
                    para.sAppPara = sAppPara;
                    para.testButton = sender;
                    para.ui = this;
                    para.index = index;
                    para.isGUITest = bGuiTest;
                    // The exit handler is attached before Start, so SubTestExited receives the
                    // exit code and continues the chain.
                    nst.TestExited += new EventHandler<TestExitEventArgs>( SubTestExited );
                    bRet = nst.Start(para);
				}
				catch(Exception e)
				{
					Common.WriteLogFile(m_sLogFile,"Console","Exception", e.ToString());
				}
			}
			
			if(bRet == false)
			{
				OnSubTestDone(0,index,sender,bGuiTest);
			}
			
			return bRet;
		}

        /// <summary>
        /// Handles the end of one test run: it reports the exit code, then either finishes the
        /// whole run if it was cancelled, or starts the next GUI test. Tests in the multitask mode
        /// do not continue the chain from here.
        /// </summary>
        private void SubTestExited(object sender, TestExitEventArgs e)
        {
            int exitCode = e.Process.ExitCode;
            bool testGUI = e.testGUI;
            Button button = e.Button;
            int index = e.index;
            OnSubTestDone(exitCode, index, button, testGUI);
            Application.DoEvents();
            if (m_bAutoTestCanceled)
            {
                OnAllSubTestDone();
            }
            else
            {
                if (testGUI && (m_iCurrentSection < m_iSectionCount) && m_bAutoRun == true)
                {
                    StartOneGUISubTest();
                }
            }
            return;
        }

        /// <summary>
        /// Starts sections from m_iCurrentSection onward. It stops after a GUI test starts
        /// successfully, because that test's exit event continues the chain. Multitask tests, and
        /// tests that fail to start, do not stop the loop. m_iDemoSleepTime is waited before every
        /// section except the first.
        /// </summary>
        void StartOneGUISubTest()
        {
            bool bRet = false;
            while (m_iCurrentSection < m_iSectionCount)
            {
                bool bTestGUI = (m_iaSupportMultitask[m_iCurrentSection, 0] == 0);
                if (m_iCurrentSection > 0)
                {
                    System.Threading.Thread.Sleep(m_iDemoSleepTime);
                }

                // The counter moves on before the start, so a quick exit event that calls back
                // into this method does not start the same section again.
                int prevSection = m_iCurrentSection;
                m_iCurrentSection++;
                bRet = StartSingleSubTest(prevSection);

                if (bRet)
                {
                    // stop iterate sections, if current sub test running.
                    if (bTestGUI)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Runs one section row. Column 0 of m_iaSupportMultitask decides whether it is treated as
        /// a GUI test, and a 10 ms pause comes before the start.
        /// </summary>
        bool StartSingleSubTest(int index)
        {
            bool bRet = false;
            Button button = m_buttonArray[index];
            bool bTestGUI = (m_iaSupportMultitask[index, 0] == 0);
            System.Threading.Thread.Sleep(10);
            bRet = DoSubTest(button, bTestGUI);

            return bRet;
        }

		
		void OnSubTestDone(int testResult,int index,Button testButton,bool isGUITest)
		{
		}
		
		/// <summary>
		/// Restores the window to topmost, re-enables the test buttons and Exit, and shows the
		/// summary only for an automatic run that was not cancelled. Clearing m_bAutoRun stops any
		/// later exit event from chaining.
		/// </summary>
		void OnAllSubTestDone()
		{
			SetWindowTop(true);
			EnableAllButton();			
			
			if(m_bAutoRun == true && m_bAutoTestCanceled == false)
			{
				ShowOverMsg();
			}
			
			m_bAutoRun = false;
		}
		
		/// <summary>
		/// A section fails only if column 0 of m_iaSection holds 0. ReadSections stores 100 there,
		/// so loaded sections count as passed until something sets 0. With no sections the result
		/// is true.
		/// </summary>
		bool IsAllSubTestPass()
		{
			for(int i=0;i<m_iSectionCount;i++)
			{
				if(m_iaSection[i,0] == 0)
				{
					return false;
				}
			}
			
			return true;
		}
		
		/// <summary>
		/// Invalidate asks for a repaint. DoSubTest follows it with Application.DoEvents so the new
		/// text shows before the test starts.
		/// </summary>
		void SetButtonText(Button b, string s)
		{
			b.Text = s;
			b.Invalidate();
		}
		
		public void ReadSections(string sCommandFilename)
		{
			if(File.Exists(sCommandFilename) == false)
			{
				return;
			}
			
			FileStream file = new FileStream(sCommandFilename, FileMode.Open);
			StreamReader sr = new StreamReader(file);
			
			string str = sr.ReadLine();
			
			m_sAttrColor = sr.ReadLine().Trim();
			
			str = sr.ReadLine().Trim();
			int nTemp;
			// A failed TryParse leaves 0, so a missing or non-numeric language code selects
			// Chinese. Any non-zero number selects English.
			int.TryParse(str, out nTemp);
			if(nTemp == 0)
			{
				m_sAttrLanguage = "Chinese";
			}
			else
			{
				m_sAttrLanguage = "English";    
			}

			
			str = sr.ReadLine().Trim();
			int.TryParse(str, out nTemp);
			m_iCancelBehavior = nTemp;
			
			str = sr.ReadLine().Trim();
			int.TryParse(str, out nTemp);
			// Any non-zero demo flag gives a fixed 5000 ms pause between sections.
			if(nTemp == 0)
			{
				m_iDemoSleepTime = 0;
			}
			else
			{
				m_iDemoSleepTime = 5000;
			}
			
			str = sr.ReadLine();
			
		    List<string> attr_list = new List<string>();
		    List<string> desc_list = new List<string>();
		    List<string> app_list = new List<string>();
		    List<string> para_list = new List<string>();
		    List<string> name_list = new List<string>();
		    
			int nPos;
			// Each entry line is split into an attribute, a description, an application and
			// parameters, and a name. For example, "Yes" "Wifi test" wifi.exe "a" "b" "Wifi.Scan"
			// gives Yes, Wifi test, wifi.exe, the parameters "a" "b" "Wifi.Scan" (which keep the
			// name), and Wifi.Scan.
			while(true)
			{
				str = sr.ReadLine();
				if(string.IsNullOrEmpty(str))
				{
					break;
				}
				
				string attrTemp;
				nPos = str.IndexOf("\" ");
				attrTemp = str.Substring(0,nPos).Trim().Replace("\"","");
				str = str.Substring(nPos+1).Trim();
	    		attr_list.Add(attrTemp);

				string descriptionTemp;
				nPos = str.IndexOf("\" ");
				descriptionTemp = str.Substring(0,nPos).Trim().Replace("\"","");
				str = str.Substring(nPos+1).Trim();
	    		desc_list.Add(descriptionTemp);

				string appTemp;
				string paraTemp;
				// The application ends at the first space, so a program path that contains a space
				// is cut at that space.
				nPos = str.IndexOf(" ");
				appTemp = str.Substring(0,nPos).Trim().Replace("\"","");
				paraTemp = str.Substring(nPos+1).Trim();
				app_list.Add(appTemp);
				para_list.Add(paraTemp);
				
				// The name is taken after the last quote-space-quote pair, so it is always the
				// final quoted field of the line.
				nPos = str.LastIndexOf("\" \"");
				string namesTemp = str.Substring(nPos+1).Trim().Replace("\"","");
				name_list.Add(namesTemp);
			}
			
			sr.Close();
			file.Close();
			
			int index = 0;
			int nnSeg = 0;
			string sSectionTestName;
			string sSectionName = "";
			
			// A dotted name such as Wifi.Scan belongs to the section Wifi as sub test Scan.
			// Consecutive entries with the same prefix fill columns 1, 2 and so on of one row. A
			// new prefix opens a new row at m_iSectionCount.
			for (int i = 0; i < name_list.Count; i++)
			{
				str = name_list.ElementAt(i);
				if(!string.IsNullOrEmpty(str))
				{
					int nPosDot = str.IndexOf(".");
					if(nPosDot > 0)
					{
						string sName = str.Substring(0,nPosDot);
						sSectionTestName = str.Substring(nPosDot+1);
						if(sSectionName == sName)
						{
							nnSeg++;
							m_saSection[index,nnSeg] = sSectionTestName;
							m_iaSection[index,nnSeg] = 100;
							
							// "No" is checked before "Yes", so a first field containing both
							// counts as multitask (1). A field with neither leaves the earlier
							// value in the table.
							if(attr_list[i].IndexOf(RUN_GUI_NO) >= 0)
							{
								m_iaSupportMultitask[index,nnSeg] = 1;
							}
							else if(attr_list[i].IndexOf(RUN_GUI_YES) >= 0)
							{
								m_iaSupportMultitask[index,nnSeg] = 0;
							}
							
							// Spaces in the description become carriage returns, so each word
							// shows on its own line on the button.
							m_saDevDescription[index,nnSeg] = desc_list[i].Trim().Replace(" ", "\r");
							m_saApplication[index,nnSeg] = app_list[i];
							m_saParameter[index,nnSeg] = para_list[i];
						}
						else
						{
							sSectionName = sName;
							index = m_iSectionCount;
							
							nnSeg = 1;
							m_saSection[index,0] = sName;
							m_saSection[index,nnSeg] = sSectionTestName;
							
							m_iaSection[index,0] = 100;
							m_iaSection[index,nnSeg] = 100;
							
							if(attr_list[i].IndexOf(RUN_GUI_NO) >= 0)
							{
								m_iaSupportMultitask[index,nnSeg] = 1;
							}
							else if(attr_list[i].IndexOf(RUN_GUI_YES) >= 0)
							{
								m_iaSupportMultitask[index,nnSeg] = 0;
							}
							
							m_saDevDescription[index,nnSeg] = desc_list[i].Trim().Replace(" ", "\r");
							
							m_saApplication[index,nnSeg] = app_list[i];
							m_saParameter[index,nnSeg] = para_list[i];
							
							m_iSectionCount++;
						}
					}
					else
					{
						// A later line of the last group starts a section of its own.
						sSectionName = "";
						m_saSection[m_iSectionCount,0] = str;
						m_iaSection[m_iSectionCount,0] = 100;
						if(attr_list[i].IndexOf(RUN_GUI_NO) >= 0)
						{
							m_iaSupportMultitask[m_iSectionCount,0] = 1;
						}
						else if(attr_list[i].IndexOf(RUN_GUI_YES) >= 0)
						{
							m_iaSupportMultitask[m_iSectionCount,0] = 0;
						}
						m_saDevDescription[m_iSectionCount,0] = desc_list[i].Trim().Replace(" ", "\r");
						
						m_saApplication[m_iSectionCount,0] = app_list[i];
						m_saParameter[m_iSectionCount,0] = para_list[i];
						
						m_iSectionCount++;
					}
					
					// Reading stops once all TEST_COUNT rows are used, or once a section reaches
					// SUB_COUNT sub tests. In the second case the method returns at once.
					if(m_iSectionCount >= FormMain.TEST_COUNT)
					{
						break;
					}
					if(nnSeg >= FormMain.SUB_COUNT)
					{
						return;
					}
				}
			}
		}
		
		void SetWindowTop(bool topMost)
		{
			this.TopMost = topMost;
		}
		
		private void SetWindowT()
		{
			this.TopMost = true;
		}
		
		private void SetWindowF()
		{
			this.TopMost = false;
		}
		
		/// <summary>
		/// The result dialog uses the language read by ReadSections. The overall pass or fail from
		/// IsAllSubTestPass is also written to the daily log.
		/// </summary>
		void ShowOverMsg()
		{
			TestOverForm ob = new TestOverForm(m_sAttrLanguage);
			ob.TopMost = true;
			bool bPassed = IsAllSubTestPass();
			ob.SetResult(bPassed);

			if (bPassed)
			{
				Common.WriteLogFile(m_sLogFile,"Console","test","Pass");
			}
			else
			{
				Common.WriteLogFile(m_sLogFile,"Console","test","Fail");
			}
			
			ob.ShowDialog();
		}
		
		/// <summary>
		/// Only the test buttons and Exit are re-enabled here. The other tool buttons keep their
		/// state.
		/// </summary>
		void EnableAllButton()
		{
			for(int i = 0; i < m_iSectionCount; i++)
			{
				m_buttonArray[i].Enabled = true;
			}
			button_Exit.Enabled = true;
		}
		
		/// <summary>
		/// Starts the automatic configuration pass. Any previous TestResult.data next to the
		/// program is deleted, and errors from the delete are ignored. Buttons up to the first
		/// empty slot are reset to white before the dialogs open.
		/// </summary>
		void button_AutoConfig_Click(object sender, EventArgs e)
		{
			ButtonEnable(false);
			try
			{
				string file = Application.StartupPath + @"\TestResult.data";
				if (File.Exists(file) == true)
				{
					File.Delete(file);
				}
			}
			catch (Exception)
			{
			}

			for (int i = 0; i < FormMain.TEST_COUNT; i++)
			{
                if (m_buttonArray[i] == null)
                {
                    break;
                }
				m_buttonArray[i].BackColor = Color.White;
			}
			
			// The per-module setting dialogs are shown one after another once this click returns,
			// on the UI thread that owns the buttons. The buttons stay disabled until ThreadTest
			// calls ButtonEnable(true).
			this.BeginInvoke(new MethodInvoker(ThreadTest));
		}
		
		/// <summary>
		/// FormAddModule receives all current button names, with "" for empty slots. Closing it
		/// with None or Cancel changes nothing.
		/// </summary>
		void button_AddModule_Click(object sender, EventArgs e)
        {
            FormAddModule fam = new FormAddModule();
            fam.m_saButtonNameList = new String[TEST_COUNT];
            for (int i = 0; i < TEST_COUNT; i++)
            {
                if (m_buttonArray[i] == null)
                {
                    fam.m_saButtonNameList[i] = "";
                }
                else
                {
                    fam.m_saButtonNameList[i] = m_buttonArray[i].Text;
                }
            }
            switch (fam.ShowDialog())
            {
                case System.Windows.Forms.DialogResult.None:
                case System.Windows.Forms.DialogResult.Cancel:
                    break;
                default:
                    {
                        // MODULE_OLD switches to picking a template from Default.xml. Any other type
                        // is taken to have already changed Complete.xml, so the view is only
                        // reloaded.
                        if (fam.GetModuleType() == FormAddModule.MODULE_OLD)
                        {
                            ToAddModuleMode();
                        }
                        else
                        {
                            ReLoadXml();
                        }
                    }
                    break;
            }
		}
		
		/// <summary>
		/// Opens FormSetting for the common attributes. The language it reports is copied back
		/// whatever result the dialog closes with, and FormSetting dialogs opened later receive it.
		/// </summary>
		void button_CommonSetting_Click(object sender, EventArgs e)
        {
            IEnumerable<System.Xml.Linq.XElement> xeAttribute = xml.GetAttribution(ATTR_COMMON);
			FormSetting fs = new FormSetting();
			fs.TopMost = true;
			fs.m_xeAttribute = xeAttribute;
			fs.m_sXMLFile = "Complete.xml";
			fs.m_sTag = FormMain.ATTR_COMMON;
			fs.m_xml = xml;
			fs.ShowDialog();
			
			m_sLanguage = fs.m_sLanguage;
		}
		
		/// <summary>
		/// Exports the common settings and every green test to All.txt in the current working
		/// directory, using the system's default ANSI encoding. The header is the number of common
		/// attributes, one line per attribute, and "0" lines up to four values in all. Then come
		/// the count of green tests and one line per green test.
		/// </summary>
		void button_Save_Click(object sender, EventArgs e)
        {
            ButtonEnable(false);
			string sLogcolor = "0";
			// These defaults are exported when the common group has no Color or Language
			// attribute.
			string sLogLanguage = "Chinese";
			FileStream fsLog = null;
			try 
			{
				fsLog = new FileStream("All.txt", FileMode.Create);
				StreamWriter swLog = new StreamWriter(fsLog, System.Text.Encoding.Default);

				int i;
				int iLog;
				string sValueLog;
				IEnumerable<System.Xml.Linq.XElement> xeAttributeLog = xml.GetAttribution(FormMain.ATTR_COMMON);
				int iCommonLog = xeAttributeLog.Count();
				swLog.Write(iCommonLog.ToString()+"\r\n");
				foreach(var attributeLog in xeAttributeLog)
				{
					sValueLog = attributeLog.Attribute("default").Value;
					if(attributeLog.Attribute("name").Value == "Color")
					{
						sLogcolor = sValueLog;
						swLog.Write(sValueLog+"\r\n");
					}
					else if(attributeLog.Attribute("name").Value == "Language")
					{
						sLogLanguage = sValueLog;
						// The language code is the one ReadSections reads: "Chinese" is written as
						// 0 and "English" as 1. Any other value falls back to Chinese.
						if(sValueLog == "Chinese")
						{
							iLog = 0;
						}
						else if(sValueLog == "English")
						{
							iLog = 1;
						}
						else
						{
							iLog = 0;
						}
						swLog.Write(iLog.ToString()+"\r\n");
					}
					else if(attributeLog.Attribute("name").Value == "Cancel Behavior")
					{
						if(sValueLog == "Cancel")
						{
							iLog = 0;
						}
						else if(sValueLog == "Continue")
						{
							iLog = 1;
						}
						else if(sValueLog == "Exit")
						{
							iLog = 2;
						}
						else
						{
							iLog = 0;
						}
						swLog.Write(iLog.ToString()+"\r\n");
					}
					else
					{
						swLog.Write(sValueLog+"\r\n");
					}
				}
				
				for(i = iCommonLog; i < 4; i++)
				{
					swLog.Write("0\r\n");
				}
				
				// The export counts tests from the XML file rather than from the loaded buttons. It
				// relies on m_buttonArray holding at least that many buttons.
				int iTestCount = xml.GetTestCount();
				
				int iActiveCount = 0;
				for(int i2 = 0; i2 < iTestCount; i2++)
				{
					if(m_buttonArray[i2].BackColor == Color.Green)
					{
						iActiveCount++;
					}
				}
				
				swLog.Write(iActiveCount.ToString()+"\r\n");
				
				string strTemp;
				int nTemp;
				int nFlexListLeft = -1;
                System.Collections.Generic.IEnumerable<System.Xml.Linq.XElement> xeAttribute;
				// A green test is identified by its button colour at the same index as in the XML,
				// so the button order must match the file order.
				for (i = 0; i < iTestCount; ++i) 
                {
                    if (m_buttonArray[i].BackColor == Color.Green)
                    {
                        xeAttribute = xml.GetAttribution(i);
                        strTemp = "";

                        string sDetect = xml.GetTestDetect(m_buttonArray[i].Text);

                        if (sDetect == FormMain.RUN_GUI_THIRD)
                        {
                            // "Third" tests are written as "Third", then the quoted button text,
                            // then each attribute default unquoted and separated by spaces.
                            strTemp += "\"Third\" \"";
                            strTemp += m_buttonArray[i].Text;
                            strTemp += "\"";
                            foreach (var attribute in xeAttribute)
                            {
                                strTemp += " ";
                                strTemp += attribute.Attribute("default").Value;
                            }
                            swLog.Write(strTemp + "\r\n");
                        }
                        else
                        {
                            foreach (var attribute in xeAttribute)
                            {
                                if (attribute.Attribute("type").Value == "FlexNum")
                                {
                                    int.TryParse(attribute.Attribute("default").Value, out nTemp);
                                    int.TryParse(attribute.Attribute("max").Value, out nFlexListLeft);
                                    // FlexNum sets how many of the following FlexList attributes
                                    // are exported: default × max. For example, default 2 and max
                                    // 3 lets the next six FlexList entries through. nFlexListLeft
                                    // starts at -1, so FlexList entries met before any FlexNum are
                                    // skipped.
                                    nFlexListLeft = nTemp * nFlexListLeft;
                                }

                                if (attribute.Attribute("type").Value == "FlexList")
                                {
                                    if (nFlexListLeft <= 0)
                                    {
                                        continue;
                                    }

                                    nFlexListLeft--;
                                }

                                // The Application value is written unquoted and followed by the
                                // quoted color and language. Other attributes are quoted. For
                                // example, Application app.exe and a value 30 for test Name give
                                // app.exe "0" "Chinese" "30" "Name" with a trailing space.
                                if (attribute.Attribute("name").Value == "Application")
                                {
                                    strTemp += attribute.Attribute("default").Value;
                                    strTemp += " \"";
                                    strTemp += sLogcolor;
                                    strTemp += "\" \"";
                                    strTemp += sLogLanguage;
                                    strTemp += "\" ";
                                }
                                else if (xml.GetTestName(i).ToLower().IndexOf("battery") >= 0 && attribute.Attribute("name").Value == "TestStyle")
                                {
                                    sValueLog = attribute.Attribute("default").Value;
                                    if (sValueLog == "Plug+Qualified")
                                    {
                                        strTemp += "\"0\" ";
                                    }
                                    else if (sValueLog == "Plug-in/out")
                                    {
                                        strTemp += "\"1\" ";
                                    }
                                    else if (sValueLog == "Qualified")
                                    {
                                        strTemp += "\"2\" ";
                                    }
                                    else if (sValueLog == "Charging")
                                    {
                                        strTemp += "\"3\" ";
                                    }
                                }
                                else
                                {
                                    strTemp += "\"";
                                    strTemp += attribute.Attribute("default").Value;
                                    strTemp += "\" ";
                                }
                            }
                            strTemp += "\"";
                            strTemp += xml.GetTestName(i);
                            strTemp += "\" ";
                            swLog.Write(strTemp + "\r\n");
                        }
                    }
                }
				
				swLog.Close();
				fsLog.Close();
			}
			catch(Exception ex)
			{
				// A failed export is reported, and the end dialog is not shown.
				if(fsLog != null)
				{
					fsLog.Close();
				}
				ButtonEnable(true);
				MessageBox.Show(ex.Message);
				return;
			}

            // After a successful export, the buttons are re-enabled and the end dialog is shown on
            // top.
            ButtonEnable(true);
			this.TopMost = true; 
			FormShowEnd fse = new FormShowEnd();
			fse.ShowDialog();
		}

        /// <summary>
        /// Overwrites Complete.xml with Default.xml, both relative to the current working
        /// directory. A failed copy is ignored, and the form is reloaded either way.
        /// </summary>
        void button_BackToDefault_Click(object sender, EventArgs e)
        {
            try
            {
                File.Copy("Default.xml", "Complete.xml", true);
            }
            catch (Exception)
            {
            }

            ReLoadXml();
        }

        /// <summary>
        /// Turns automatic rotation back on, then ends the process with Environment.Exit instead of
        /// closing the form.
        /// </summary>
        void button_Exit_Click(object sender, EventArgs e)
        {
            Common.SetAutoRotation(true);

            Environment.Exit(0);
        }

        void button_CancelAdd_Click(object sender, EventArgs e)
        {
            ToNormalMode();
        }

        void FormMain_Shown(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Stopping the timer first makes this a one-shot start. Exit stays disabled while the GUI
        /// test chain runs.
        /// </summary>
        private void TimerEventAutoTest(System.Object sender, EventArgs args)
        {
            autoTestTimer.Stop();

            button_Exit.Enabled = false;
            StartOneGUISubTest();
        }
		
		/// <summary>
		/// Removes status lines and turns line breaks into markers. For example, "Wifi\rScan\nPass"
		/// gives "Wifi=Scan": a "\r\n" pair becomes "=-", a lone "\r" becomes "=" and a lone "\n"
		/// becomes "-".
		/// </summary>
		string GetButtonSection(string text)
        {
			string str = text;
			str = str.Replace("\nTesting","");
			str = str.Replace("\nPass","");
			str = str.Replace("\nFail","");
			str = str.Replace("\nCancel","");
			str = str.Replace("\nNoActive","");
			str = str.Replace("\r\n", "=-").Replace("\r", "=").Replace("\n", "-");
			
			str = str.Trim();
			
			return str;
		}
		
		public void ThreadTest()
        {
			// Replaces the shared xml operator with a fresh copy of Complete.xml, which the later
			// clicks use.
			xml = new CAttrXMLOperator("Complete.xml");

            // Walks the tests in XML order and matches each one to the button at the same index.
            // "Third" tests are only marked yellow. Every other test gets a FormSetting dialog,
            // whose Apply control is enabled unless the test is "No".
            int nCount = xml.GetTestCount();
            for (int i = 0; i < nCount; ++i)
            {
                string sTag = m_buttonArray[i].Text.Replace("\n", "").Replace("\r", "");
                IEnumerable<System.Xml.Linq.XElement> xeAttribute = xml.GetAttribution(sTag);
                string sDetect = xml.GetTestDetect(sTag);

                if (sDetect == FormMain.RUN_GUI_THIRD)
                {
                    m_buttonArray[i].BackColor = Color.Yellow;
                }
                else
                {
                    bool bEnabled;
                    if (sDetect == FormMain.RUN_GUI_NO)
                    {
                        bEnabled = false;
                    }
                    else
                    {
                        bEnabled = true;
                    }
                    FormSetting fs = new FormSetting(true, bEnabled);
                    fs.TopMost = true;
                    fs.m_xeAttribute = xeAttribute;
                    fs.m_sXMLFile = "Complete.xml";
                    fs.m_sTag = sTag;
                    fs.m_xml = xml;
                    fs.m_sLanguage = this.m_sLanguage;
                    DialogResult ret = fs.ShowDialog();
                    int sub_test_cfg = fs.m_iSetStatus;
                    // Any closing result except None stores the status. Statuses 1, -1 and 0 also
                    // recolour the button; other statuses are stored without a colour change.
                    if (ret != DialogResult.None)
                    {
                        switch (sub_test_cfg)
                        {
                            case 1:
                                {
                                    m_buttonArray[i].BackColor = System.Drawing.Color.Green;
                                }
                                break;
                            case -1:
                                {
                                    m_buttonArray[i].BackColor = System.Drawing.Color.Yellow;
                                }
                                break;
                            case 0:
                                {
                                    m_buttonArray[i].BackColor = System.Drawing.Color.Red;
                                }
                                break;
                        }
                        xml.SetTestResult(m_buttonArray[i].Text, sub_test_cfg.ToString());
                    }
                }
            }

            // ThreadTest runs on the UI thread through BeginInvoke, so these Invoke calls run at
            // once. They re-enable the controls and then show the end dialog.
            ButtonEnableDelegate del1 = new ButtonEnableDelegate(this.ButtonEnable);
            this.Invoke(del1, true);

            ShowEndDelegate del = new ShowEndDelegate(this.ShowEnd);
            this.Invoke(del);
		}
		
		private void ShowEnd()
		{
			FormShowEnd fse = new FormShowEnd();
			fse.ShowDialog();
		}			
		
		/// <summary>
		/// The current names are captured before the switch to Default.xml, because the reload
		/// replaces every button with a template. While in this mode only Cancel stays visible
		/// among the tool buttons.
		/// </summary>
		public void ToAddModuleMode()
		{
			this.m_iEditMode = FormMain.MODE_ADD_MODULE;
			for (int i = 0; i < FormMain.TEST_COUNT; i++)
			{
				if (m_buttonArray[i] == null)
				{
					m_saCurrentButtonText[i] = "";
				}
				else
				{
					m_saCurrentButtonText[i] = m_buttonArray[i].Text;
				}
			}
			
			this.m_sXMLFileName = "Default.xml";
			ReLoadXml();
			
			button_CancelAdd.Visible = true;
			button_AutoConfig.Visible = false;
			button_AddModule.Visible = false;
			button_BackToDefault.Visible = false;
			button_CommonSetting.Visible = false;
			button_Save.Visible = false;
			button_Exit.Visible = false;
		}
		
		/// <summary>
		/// Restores Complete.xml and rebuilds the form, then shows the normal tool buttons and
		/// hides Cancel again.
		/// </summary>
		public void ToNormalMode()
		{
			this.m_iEditMode = FormMain.MODE_NORMAL;
			this.m_sXMLFileName = "Complete.xml";
			ReLoadXml();
			
			button_CancelAdd.Visible = false;
			button_AutoConfig.Visible = true;
			button_AddModule.Visible = true;
			button_BackToDefault.Visible = true;
			button_CommonSetting.Visible = true;
			button_Save.Visible = true;
			button_Exit.Visible = true;
		}
		
		/// <summary>
		/// Enables or disables the test buttons up to the first empty slot, and every tool button
		/// except CancelAdd.
		/// </summary>
		public void ButtonEnable(bool bEnabled)
        {
            for (int i = 0; i < FormMain.TEST_COUNT; i++)
            {
                if (m_buttonArray[i] == null)
                {
                    break;
                }
                m_buttonArray[i].Enabled = bEnabled;
            }

            button_AutoConfig.Enabled = bEnabled;
            button_AddModule.Enabled = bEnabled;
            button_BackToDefault.Enabled = bEnabled;
            button_CommonSetting.Enabled = bEnabled;
            button_Save.Enabled = bEnabled;
            button_Exit.Enabled = bEnabled;
		}
	}
}
