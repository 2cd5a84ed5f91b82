/*
 * Loads display strings from an XML file into three arrays of 30: the strings of the Common
 * section, the names of Root's children, and the strings of one section chosen later by
 * InitAttribution. In each Control element, the index attribute picks the slot and the text
 * attribute gives the value. The constructor fills the first two arrays; the third stays empty
 * until InitAttribution is called, and the getters only read these cached arrays.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows.Forms;

namespace AdminTool
{
    class CAttribution
    {
        public const int STRING_COUNT = 30;

        private string m_sPath;
        private string[] m_sStringCommon = new string[STRING_COUNT];
        private string[] m_sStringSection = new string[STRING_COUNT];
        private string[] m_sStringAttribution = new string[STRING_COUNT];

        public CAttribution(string sPath)
        {
            m_sPath = sPath;

            InitCommon();
            InitSection();
            for (int i = 0; i < STRING_COUNT; i++)
            {
                m_sStringAttribution[i] = "";
            }
        }

        /// <summary>
        /// These getters read fixed slots 0 to 4 of the Common strings; a slot with no matching
        /// Control gives "".
        /// </summary>
        public string GetColor()
        { 
            return m_sStringCommon[0];
        }

        public string GetLanguage()
        {
            return m_sStringCommon[1];
        }

        public string GetApplication()
        {
            return m_sStringCommon[2];
        }

        public string GetActive()
        {
            return m_sStringCommon[3];
        }

        public string GetCancelBehavior()
        {
            return m_sStringCommon[4];
        }

        public string GetAttribution(int iIndex)
        {
            if (iIndex >= STRING_COUNT || iIndex < 0)
            {
                return "";
            }

            return m_sStringAttribution[iIndex];
        }

        private XElement Select(string xmlPath, string elementName)
        {
            XDocument doc = XDocument.Load(xmlPath);
            return doc.Element(elementName);
        }

        public void InitCommon()
        {
            for (int i = 0; i < STRING_COUNT; i++)
            {
                m_sStringCommon[i] = "";
            }

            try
            { 
                XElement rootNode = Select(m_sPath, "Root");
                IEnumerable<XElement> nodes = rootNode.Elements("Common").Elements("Control");

                // Slots match by comparing the index text with i.ToString(), so an index written
                // as "01" or one of 30 or more is never stored; if two Controls share an index,
                // the later one wins.
                for (int i = 0; i < STRING_COUNT; i++)
                {
                    foreach (XElement node in nodes)
                    {
                        if (node.Attribute("index").Value == i.ToString())
                        {
                            // Turns the two characters backslash and n in the file into a real
                            // line break.
                            m_sStringCommon[i] = node.Attribute("text").Value.Replace("\\n", "\n");
                        }
                    }
                }
                
            }
            catch (Exception e)
            {
                // Any failure, such as a Control without index or text, clears every slot,
                // including ones already filled.
                for (int i = 0; i < STRING_COUNT; i++)
                {
                    m_sStringCommon[i] = "";
                }
                e.ToString();
            }
        }

        public void InitSection()
        {
            for (int i = 0; i < STRING_COUNT; i++)
            {
                m_sStringSection[i] = "";
            }

            try
            {
                XElement rootNode = Select(m_sPath, "Root");
                // Every root child is named in file order, Common included; a 31st child overflows
                // the array and the catch empties the whole list.
                IEnumerable<XElement> nodes = rootNode.Elements();

                int i = 0;
                foreach (XElement node in nodes)
                {
                    m_sStringSection[i] = node.Name.ToString();
                    i++;
                }
            }
            catch (Exception e)
            {
                for (int i = 0; i < STRING_COUNT; i++)
                {
                    m_sStringSection[i] = "";
                }
                e.ToString();
            }
        }

        /// <summary>
        /// Replaces the previous section's strings; an unknown section name matches nothing and
        /// leaves all 30 as "".
        /// </summary>
        public void InitAttribution(string sSection)
        {
            for (int i = 0; i < STRING_COUNT; i++)
            {
                m_sStringAttribution[i] = "";
            }

            try
            {
                XElement rootNode = Select(m_sPath, "Root");
                IEnumerable<XElement> nodes = rootNode.Elements(sSection).Elements("Control");

                for (int i = 0; i < STRING_COUNT; i++)
                {
                    foreach (XElement node in nodes)
                    {
                        if (node.Attribute("index").Value == i.ToString())
                        {
                            m_sStringAttribution[i] = node.Attribute("text").Value.Replace("\\n", "\n");
                        }
                    }
                }
            }
            catch (Exception e)
            {
                for (int i = 0; i < STRING_COUNT; i++)
                {
                    m_sStringAttribution[i] = "";
                }
                e.ToString();
            }
        }
    }

}
