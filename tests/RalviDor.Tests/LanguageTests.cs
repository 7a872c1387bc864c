/*
 * Checks that Language reads the selected language's texts from an XML file and otherwise falls
 * back to the caller's default. Load points the static XmlSourceFile at the given path only while
 * the constructor runs, and the finally block restores it even if loading throws.
 */
using System.IO;
using RalviDorClient.Settings;
using Xunit;

namespace RalviDor.Tests
{
    public class LanguageTests
    {
        /// <summary>
        /// The list marks en as selected, so Form.Title must come from the en container rather than
        /// ru. The empty Form.Empty element checks that empty text counts as missing.
        /// </summary>
        private const string Xml =
            "<localization><list><lang>ru</lang><lang select='1'>en</lang></list>" +
            "<container lang='ru'><data name='Form.Title'>Заголовок</data></container>" +
            "<container lang='en'><data name='Form.Title'>Title</data><data name='Form.Empty'></data></container>" +
            "</localization>";

        private static Language Load(string path)
        {
            string old = Language.XmlSourceFile;
            Language.XmlSourceFile = path;
            try
            {
                return new Language();
            }
            finally
            {
                Language.XmlSourceFile = old;
            }
        }

        [Fact]
        public void SelectedLanguageGivesItsTextAndDefaultsOtherwise()
        {
            string path = Path.GetTempFileName();
            try
            {
                File.WriteAllText(path, Xml);
                Language language = Load(path);

                Assert.Equal("Title", language.Get("Form.Title", "по умолчанию"));
                Assert.Equal("по умолчанию", language.Get("Form.Missing", "по умолчанию"));
                Assert.Equal("по умолчанию", language.Get("Form.Empty", "по умолчанию"));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void MissingFileGivesTheDefault()
        {
            Language language = Load(Path.Combine(Path.GetTempPath(), "no-such-language.xml"));

            Assert.Equal("по умолчанию", language.Get("Form.Title", "по умолчанию"));
        }
    }
}
