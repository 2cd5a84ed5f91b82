/*
 * Reads and edits an XML file whose Root holds one element per test plus a Common element with
 * settings. The constructor caches up to 50 test names, their detect flags and the Language
 * default; every other call reloads the file from disk, so it sees outside edits. Each write
 * method saves the whole Root back to a file as indented UTF-8 without a byte-order mark. The
 * single-test reads and the result and add methods swallow exceptions and fall back to defaults,
 * while the copy, delete and reorder methods let them propagate.
 */
using System;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AdminTool
{
    public class CAttrXMLOperator
    {

        /// <summary>
        /// Capacity of the cached name and flag arrays; tests past the fiftieth are neither cached
        /// nor counted.
        /// </summary>
        public const int TEST_LIST_COUNT = 50;

        private string m_sPath;
        private string[] m_sTestList;
        private bool[]   m_bDetect;
        private int m_iTestCount;
        private string m_sLanguage;

        public CAttrXMLOperator(string sPath)
        {
            m_sPath     = sPath;
            m_sTestList = new string[TEST_LIST_COUNT];
            m_bDetect   = new bool[TEST_LIST_COUNT];

            m_sLanguage = "Chinese";
   
            // If this load fails, the cache keeps the state described in SelectTestList rather
            // than throwing.
            SelectTestList();
        }

        XElement SelectRoot()
        {
            XDocument doc = XDocument.Load(m_sPath);
            return doc.Element("Root");
        }

        XElement SelectRoot(string sFileName)
        {
            XDocument doc = XDocument.Load(sFileName);
            return doc.Element("Root");
        }

        void SelectTestList()
        {
            try
            {
                // A load or parse error jumps to the catch before the arrays are cleared, so after
                // a failed constructor load the names stay null and the count stays 0.
                XElement root_node = SelectRoot();
                var nodes = root_node.Elements();

                for (int i = 0; i < TEST_LIST_COUNT; i++)
                {
                    m_sTestList[i] = "";
                }

                int count = 0;
                foreach (var node in nodes)
                {
                    // Common is not a test: it only supplies the Language value and takes no slot,
                    // so indexes count tests alone.
                    if (node.Name.ToString() == "Common")
                    {
                        var subnodes = node.Elements();
                        foreach (var subnode in subnodes)
                        {
                            // A Common child without a name attribute throws here, which ends the
                            // whole scan and leaves the count unset.
                            if (subnode.Attribute("name").Value == "Language")
                            {
                                m_sLanguage = subnode.Attribute("default").Value;
                            }
                        }
                        continue;
                    }

                    m_sTestList[count] = node.Name.ToString();

                    // Only the exact text Yes sets the flag; a missing detect attribute throws,
                    // ends the scan and leaves m_iTestCount at its previous value though earlier
                    // slots are already filled.
                    string str = node.Attribute("detect").Value;
                    if (str == "Yes")
                    {
                        m_bDetect[count] = true;
                    }
                    else
                    {
                        m_bDetect[count] = false;
                    }

                    count++;

                    if (count >= TEST_LIST_COUNT)
                    {
                        break;
                    }
                }

                // Stored only after a full scan; example: Root with Common, A and B gives names A
                // and B and a count of 2.
                m_iTestCount = count;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Fills the test names from the file sFileName; this overload keeps no detect flags.
        /// </summary>
        void SelectTestList(string sFileName)
        {
            // Declared outside the try so the same variable first clears all slots and then counts
            // tests.
            int i = 0;
            try
            {
                XElement root_node = SelectRoot(sFileName);
                var nodes = root_node.Elements();

                for (i = 0; i < TEST_LIST_COUNT; i++)
                {
                        m_sTestList[i] = "";
                }

                i = 0;
                foreach (XElement node in nodes)
                {
                    if (node.Name.ToString() != "Common")
                    {
                        m_sTestList[i] = node.Name.ToString();
                        i++;
                        if (i >= TEST_LIST_COUNT)
                        {
                            break;
                        }
                    }
                }


                // m_bDetect is untouched, so after this call the flags may not line up with the
                // new names.
                m_iTestCount = i;
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Returns "" for an out-of-range index; after a successful load, slots at or past
        /// GetTestCount also hold "".
        /// </summary>
        public string GetTestName(int iIndex)
        {
            if (iIndex < 0 || iIndex >= TEST_LIST_COUNT)
            {
                return "";
            }

            return m_sTestList[iIndex];
        }

        public string GetCommonLanguage()
        {
            return m_sLanguage;
        }

        /// <summary>
        /// Returns the detect text of the first element with that name, or "Yes" if none matches or
        /// reading fails.
        /// </summary>
        public string GetTestDetect(string sTestName)
        {
            string result = "Yes";

            try
            {
                XElement root_node = SelectRoot();
                var nodes = root_node.Elements();

                foreach (var node in nodes)
                {
                    if (node.Name.ToString() == sTestName)
                    {
                        result = node.Attribute("detect").Value;
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }

            return result;
        }

        /// <summary>
        /// Returns -100 when the test is missing, has an empty result or the file cannot be read.
        /// </summary>
        public int GetTestResult(string sTestName)
        {
            string result = "";

            try
            {
                XElement root_node = SelectRoot();
                var nodes = root_node.Elements();

                foreach (var node in nodes)
                {
                    if (node.Name.ToString() == sTestName)
                    {
                        result = node.Attribute("result").Value;
                        break;
                    }
                }
            }
            catch (Exception)
            {

            }

            if(string.IsNullOrEmpty(result))
            {
                return -100;
            }

            int iResult = -100;
            // A non-numeric result such as "abc" yields 0, not -100, because int.TryParse sets its
            // output to 0 on failure.
            int.TryParse(result, out iResult);

            return iResult;
        }

        public void SetTestResult(string sTestName, string sResult)
        {
            try
            {
                XElement root_node = SelectRoot();
                var nodes = root_node.Elements();

                // Only the first element with that name is changed; the file is still rewritten
                // when none matches.
                foreach (var node in nodes)
                {
                    if (node.Name.ToString() == sTestName)
                    {
                        node.SetAttributeValue("result", sResult);
                        break;
                    }
                }

                // Saving Root writes it as the whole document, so Root stays the top element of
                // the file.
                var settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = new System.Text.UTF8Encoding(false);
                settings.Indent = true;
                System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(m_sPath, settings);

                root_node.Save(xw);
                xw.Flush();
                xw.Close();

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// No catch here, so a load failure throws; the returned query is lazy but reads the
        /// document loaded by this call, and gathers AttrItem children from every root child
        /// bearing the cached name.
        /// </summary>
        public System.Collections.Generic.IEnumerable<XElement> GetAttribution(int iIndex)
        {
            if (iIndex < 0 || iIndex >= TEST_LIST_COUNT)
            {
                return null;
            }
            XElement root_node = SelectRoot();
            return root_node.Elements(m_sTestList[iIndex]).Elements("AttrItem");
        }

        public System.Collections.Generic.IEnumerable<XElement> GetAttribution(string sTestName)
        {
            if (string.IsNullOrEmpty(sTestName))
            {
                return null;
            }
            XElement root_node = SelectRoot();
            return root_node.Elements(sTestName).Elements("AttrItem");
        }

        public int GetTestCount()
        {
            return m_iTestCount;
        }

        /// <summary>
        /// Appends a test at the end of Root with detect Third, result 1 and four AttrItem entries
        /// for the command and the pass, fail and cancel codes. The cached list is not refreshed,
        /// so GetTestCount and GetTestName miss it until a new instance loads the file.
        /// </summary>
        public void AddNewTest(string sTestName, string sCommand, string sPass, 
                                                string sFail, string sCancel)
        {
            try
            {
                XElement target_node = SelectRoot();

                target_node.Add(new XElement(sTestName,
                             new XAttribute("detect", "Third"),
                             new XAttribute("result", "1"),
                             new XElement("AttrItem",
                                new XAttribute("name", "Command"),
                                new XAttribute("default", sCommand)
                             ),
                             new XElement("AttrItem",
                                new XAttribute("name", "PassCode"),
                                new XAttribute("default", sPass)
                             ),
                             new XElement("AttrItem",
                                new XAttribute("name", "FailCode"),
                                new XAttribute("default", sFail)
                             ),
                             new XElement("AttrItem",
                                new XAttribute("name", "CancelCode"),
                                new XAttribute("default", sCancel)
                             )
                         ));

                var settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = new System.Text.UTF8Encoding(false);
                settings.Indent = true;
                System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(m_sPath, settings);
                target_node.Save(xw);
                xw.Flush();
                xw.Close();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Replaces each test named sOrgTestName in place: the new element goes just before the old
        /// one, which is then removed, so it keeps its position; if none matches, the file is saved
        /// unchanged.
        /// </summary>
        public void AddNewTest(string sOrgTestName, string sTestName, string sCommand, string sPass,
                                    string sFail, string sCancel)
        {
            try
            {
                XElement target_node = SelectRoot();
                var nodes = target_node.Elements();
                foreach (var node in nodes)
                {
                    if (node.Name.ToString() == sOrgTestName)
                    {
                        node.AddBeforeSelf(new XElement(sTestName,
                                new XAttribute("detect", "Third"),
                                new XAttribute("result", "1"),
                                new XElement("AttrItem",
                                    new XAttribute("name", "Command"),
                                    new XAttribute("default", sCommand)
                                ),
                                new XElement("AttrItem",
                                    new XAttribute("name", "PassCode"),
                                    new XAttribute("default", sPass)
                                ),
                                new XElement("AttrItem",
                                    new XAttribute("name", "FailCode"),
                                    new XAttribute("default", sFail)
                                ),
                                new XElement("AttrItem",
                                    new XAttribute("name", "CancelCode"),
                                    new XAttribute("default", sCancel)
                                )
                            )
                        );

                        node.Remove();

                    }
                }

                var settings = new System.Xml.XmlWriterSettings();
                settings.Encoding = new System.Text.UTF8Encoding(false);
                settings.Indent = true;
                System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(m_sPath, settings);
                target_node.Save(xw);
                xw.Flush();
                xw.Close();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Appends a copy of a test from one file to another under a new name; child elements that
        /// already belong to the source are copied by Add, so the source file is neither changed
        /// nor saved.
        /// </summary>
        public void AddExistTest(string sSourceFile, string sSourceName, string sTargetFile, string sTargetName)
        {
            XElement source_node = SelectRoot(sSourceFile);
            XElement target_node = SelectRoot(sTargetFile);

            XElement child = source_node.Element(sSourceName);
            XElement newnode = new XElement(sTargetName);

            // If sSourceName is absent, child is null and this throws; nothing here catches it.
            var attributes = child.Attributes();
            foreach (var attribute in attributes)
            {
                newnode.SetAttributeValue(attribute.Name, attribute.Value);
            }

            var nodes = child.Elements();
            foreach (var node in nodes)
            {
                newnode.Add(node);
            }

            target_node.Add(newnode);

            var settings = new System.Xml.XmlWriterSettings();
            settings.Encoding = new System.Text.UTF8Encoding(false);
            settings.Indent = true;
            System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(sTargetFile, settings);
            target_node.Save(xw);
            xw.Flush();
            xw.Close();
        }

        /// <summary>
        /// Same copy within this object's file; a target name that already exists gets a second
        /// element, and GetTestDetect, GetTestResult and SetTestResult act only on the first.
        /// </summary>
        public void CopyTest(string sSourceName, string sTargetName)
        {
            XElement target_node = SelectRoot();
            XElement child = target_node.Element(sSourceName);
            XElement newnode = new XElement(sTargetName);

            var attributes = child.Attributes();
            foreach (var attribute in attributes)
            {
                newnode.SetAttributeValue(attribute.Name, attribute.Value);
            }

            var nodes = child.Elements();
            foreach (var node in nodes)
            {
                newnode.Add(node);
            }

            target_node.Add(newnode);

            var settings = new System.Xml.XmlWriterSettings();
            settings.Encoding = new System.Text.UTF8Encoding(false);
            settings.Indent = true;
            System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(m_sPath, settings);
            target_node.Save(xw);
            xw.Flush();
            xw.Close();
        }

        /// <summary>
        /// Removes the first element with that name; a missing test throws, because Element returns
        /// null.
        /// </summary>
        public void DelTest(string sTestName)
        {
            XElement target_node = SelectRoot();
            target_node.Element(sTestName).Remove();

            var settings = new System.Xml.XmlWriterSettings();
            settings.Encoding = new System.Text.UTF8Encoding(false);
            settings.Indent = true;
            System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create(m_sPath, settings);
            target_node.Save(xw);
            xw.Flush();
            xw.Close();
        }

        /// <summary>
        /// Rebuilds sFileName's tests in the order given by saNodeName: each cached test is
        /// removed, then the first iCount named tests are copied back from the snapshot after
        /// whatever remains, such as Common. The result goes to Complete.xml in the working
        /// directory, and sFileName itself is left as it was.
        /// </summary>
        public void AddNode(string sFileName, string[] saNodeName, int iCount)
        {

            int i = 0;

            // The snapshot keeps the tests that are deleted from sFileName's root below.
            System.IO.File.Copy(sFileName, "tmp.xml", true);
            // Filled from sFileName, so the tests deleted below are the ones in that file.
            SelectTestList(sFileName);

            XDocument doc = XDocument.Load(sFileName);
            XElement target_node = doc.Element("Root");

            // m_sTestList and m_iTestCount now describe sFileName, not this object's own file, and
            // stay so after the call.
            for (i = 0; i < m_iTestCount; i++)
            {
                target_node.Element(m_sTestList[i]).Remove();
            }

            XDocument doc_t = XDocument.Load("tmp.xml");
            XElement nodes_t = doc_t.Element("Root");


            for (i = 0; i < iCount; i++)
            {
                // Every name must exist in the snapshot and iCount must not exceed the array
                // length, or this throws.
                XElement child = nodes_t.Element(saNodeName[i]);
                // Example: saNodeName {B, A} with iCount 2 appends B and then A, whatever their
                // original order.
                XElement newnode = new XElement(saNodeName[i]);
                var attributes = child.Attributes();

                foreach (var attribute in attributes)
                {
                    newnode.SetAttributeValue(attribute.Name, attribute.Value);
                }

                var nodes = child.Elements();

                foreach (var node in nodes)
                {
                    newnode.Add(node);
                }
                target_node.Add(newnode);

            }

            var settings = new System.Xml.XmlWriterSettings();
            settings.Encoding = new System.Text.UTF8Encoding(false);
            settings.Indent = true;
            System.Xml.XmlWriter xw = System.Xml.XmlWriter.Create("Complete.xml", settings);
            target_node.Save(xw);
            xw.Flush();
            xw.Close();
            // tmp.xml lives in the working directory and is deleted here, so it remains on disk
            // only if an earlier step threw.
            doc_t.Save("tmp.xml");
            System.IO.File.Delete("tmp.xml");
        }
    }
}
