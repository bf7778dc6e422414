using System.IO;
using System.Text;
using App.Security.Crypto;
using Xunit;

namespace NiDAQLib.Tests
{
    public class ReportDocumentTests
    {
        private static AesHexCipher.ReportDocument Read(string text)
        {
            return new AesHexCipher.ReportDocument(new MemoryStream(Encoding.UTF8.GetBytes(text)));
        }

        // IniWriter cannot write a key in this build: its Sanitize step replaces a hidden string,
        // null here, so string.Replace throws. Sections and comment lines go through it.
        [Fact]
        public void SectionsAndCommentsWrittenByWrite2_ReadBackInOrder()
        {
            var document = new AesHexCipher.ReportDocument();
            var licence = new AesHexCipher.HardwareEntry("Licence");
            licence.AddString("checked");
            licence.AddString(null);
            document.Sections().Register(licence);
            document.Sections().Register(new AesHexCipher.HardwareEntry("Limits"));
            var stream = new MemoryStream();
            var writer = new StreamWriter(stream);
            document.Write2(writer);

            AesHexCipher.ReportDocument read = Read(Encoding.UTF8.GetString(stream.ToArray()));

            Assert.Equal(2, read.Sections().Count);
            Assert.Equal("Licence", ((AesHexCipher.HardwareEntry)read.Sections().GetItemAt(0)).Name);
            Assert.Equal("Limits", ((AesHexCipher.HardwareEntry)read.Sections().GetItemAt(1)).Name);
            Assert.Equal(2, read["Licence"].GetChildCount());
            Assert.Equal("checked", ((AesHexCipher.IniProperty)read["Licence"].GetChildAt(0)).GetComment());
            Assert.Null(((AesHexCipher.IniProperty)read["Licence"].GetChildAt(1)).GetComment());
        }

        // Key lines as WriteTypedEntry lays them out (key, '=', value, ';', comment); section
        // headers bare, as WriteEntry writes them while its decoration lookups are null.
        [Fact]
        public void KeyLines_GiveValuesWithoutComments_AndKeepLaterSeparators()
        {
            AesHexCipher.ReportDocument document = Read(
                ";preamble\r\nLicence\r\nOwner=Bench 1;who\r\n\r\nUrl=http://host/?a=b\r\nLimits\r\nDays=30\r\n");

            Assert.Equal(2, document.Sections().Count);
            Assert.Equal("Bench 1", document["Licence"]["Owner"]);
            Assert.Equal("http://host/?a=b", document["Licence"]["Url"]);
            Assert.Equal("30", document["Limits"]["Days"]);
            Assert.Null(document["Limits"]["Owner"]);
        }
    }
}
