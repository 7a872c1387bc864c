/*
 * Loads a localization XML file and returns display strings by name for the language marked as
 * selected, falling back to defaults supplied by the caller. The constructor reads the file and
 * picks the language code, and Get looks up entries under that language's container. If loading
 * fails, every lookup returns the caller's default.
 */
using System;
using System.Xml;

namespace RalviDorClient.Settings
{
    public class Language
    {
        public static string XmlSourceFile = "language.xml";

        private static volatile Language m_xml;
        public static Language Instance
        {
            get
            {
                // Created lazily on first access and reused afterwards.
                if (m_xml == null)
                {
                    m_xml = new Language();
                }
                return m_xml;
            }
        }

        /// <summary>
        /// Kept as the language code when no lang element is marked with select='1'.
        /// </summary>
        private readonly string m_currentlang = "ru";

        private readonly XmlDocument m_xmldoc;
        private readonly XmlElement m_root;

        public Language()
            {
            try
                {
                  m_xmldoc = new XmlDocument();
                  string strfile =string.Format("{0}", XmlSourceFile);
                  m_xmldoc.Load(strfile);

                  m_root = m_xmldoc.DocumentElement;
                  // The first lang element whose select attribute is '1' supplies the language
                  // code as its text.
                  XmlNode srclang = m_xmldoc.SelectSingleNode("/localization/list/lang[@select ='1']");
                  if (srclang != null)
                      {
                      m_currentlang = srclang.InnerText;
                      }
                }
            catch (Exception)
                {
                // Any failure, such as a missing or malformed file, leaves the root null, so Get
                // returns only defaults.
                m_root = null;
                m_xmldoc = null;
                }

            }
        public string Get(string dataname, string m_defvalue)
            {
            if (m_root == null)
                {
                return m_defvalue;
                }
            // With language "ru" and name "ServiceSettingsForm.Port", this queries
            // /localization/container[@lang='ru']/data[@name='ServiceSettingsForm.Port'].
            XmlNode fvalue = m_root.SelectSingleNode(
                string.Format("/localization/container[@lang='{0}']/data[@name='{1}']", m_currentlang, dataname));
            if (fvalue != null)
                {
                // An entry that exists but has empty text also falls back to the default.
                if (!string.IsNullOrEmpty(fvalue.InnerText))
                    {
                    return fvalue.InnerText;
                    }
                return m_defvalue;
                }
               
            return m_defvalue;
            }
    }
}
