using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Tools;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// The jobs the stand-ins of stubs/ serve: the SM902 drive on the carousel pseudo-terminal
    /// (scripts/test.sh starts it) and the shell hand-off (xdg-open on PATH) of a datasheet and of
    /// a workflow mail
    /// </summary>
    public class StandInTests
    {
        private static readonly string m_strStubLog = Environment.GetEnvironmentVariable("ZENRERO_STUB_LOG") ?? "/tmp/zenrero-stubs.log";
        private static readonly string m_strCarouselBytes = Environment.GetEnvironmentVariable("ZENRERO_SM902_BYTES") ?? "/tmp/zenrero-sm902.bytes";

        /// <summary>
        /// The EPDB_ini.json shipped with the program, read as IniFile.GetIniParams reads it (the
        /// test host is not the program's executable, so its folder does not hold the file)
        /// </summary>
        private static IniFile.IniParameters ShippedIniParameters()
        {
            return JsonConvert.DeserializeObject<IniFile.IniParameters>(File.ReadAllText("../../../../../ZenreRo/EPDB_ini.json"));
        }

        private static long Length(string x_strFile)
        {
            return File.Exists(x_strFile) ? new FileInfo(x_strFile).Length : 0;
        }

        /// <summary>
        /// What a stand-in wrote to its file after x_lStart, once it holds x_strExpected (5 s at most)
        /// </summary>
        private static string WrittenSince(string x_strFile, long x_lStart, string x_strExpected)
        {
            string l_strText = "";
            for (int i = 0; i < 50 && !l_strText.Contains(x_strExpected); i++)
            {
                Thread.Sleep(100);
                if (File.Exists(x_strFile))
                    l_strText = Encoding.ASCII.GetString(File.ReadAllBytes(x_strFile).Skip((int)x_lStart).ToArray());
            }
            return l_strText;
        }

        [Fact]
        public void DriveSM902_PaterNosterAndCarousel_SendTheirCommandsToTheShippedPorts()
        {
            IniFile.IniParameters l_ini = ShippedIniParameters();
            long l_lStart = Length(m_strCarouselBytes);

            using (DialogCloser l_closer = new DialogCloser())
            {
                // As "SM902 Drive" does for a PT location (drawer 5, box 3) and a CA_ one (drawer 10).
                Assert.True(l_ini.Hardware.SM902driveEnable);
                Assert.True(PaterNoster.Drive("PT", "5", "3", l_ini.Hardware.SM902PTdrivePort));
                Assert.True(PaterNoster.Drive("CA_418_01", "10", "1", l_ini.Hardware.SM902CAdrivePort));
                Assert.Empty(l_closer.Titles);
            }
            // Carousel command: "A" + drawer in hex + its checksum (CRC-8 of "A0A" = 0xAF) + ETX.
            Assert.Equal("2L3\x03" + "2A5\x03" + "A0AAF\x03", WrittenSince(m_strCarouselBytes, l_lStart, "A0AAF\x03"));
        }

        [Fact]
        public void DataSheet_OpenFileWithApp_HandsThePdfToTheShellAsOneArgument()
        {
            string l_strPdf = Path.Combine(Path.GetTempPath(), "T_standin " + Guid.NewGuid().ToString("N") + ".pdf");
            File.WriteAllText(l_strPdf, "%PDF-1.4");
            long l_lStart = Length(m_strStubLog);

            using (DialogCloser l_closer = new DialogCloser())
            {
                Assert.True(Utils.OpenFileWithApp(l_strPdf, null));
                Assert.Empty(l_closer.Titles);
            }
            Assert.Contains("xdg-open [" + l_strPdf + "]", WrittenSince(m_strStubLog, l_lStart, l_strPdf));
            File.Delete(l_strPdf);
        }

        [Fact]
        public void WorkflowRequest_SendMail_HandsTheMailtoLinkOfTheLibrarianToTheShell()
        {
            ManageWorkflow.Init(TestDataBase.Create());
            string l_strLibrarian = ManageWorkflow.GetAllLibrariansMailAddr().Split(';')[0];
            long l_lStart = Length(m_strStubLog);

            using (DialogCloser l_closer = new DialogCloser())
            {
                ManageMail.SendMail("T_standin@localhost", l_strLibrarian, ManageWorkflow.GetAllLibrariansMailAddr(),
                    "DVPELEC LIB REQ to [lib] from [T_standin]", "PN [T_STANDIN]: 0402 & 0603 = ok?\n(MPN attached)");
                Assert.Empty(l_closer.Titles);
            }
            string l_strLog = WrittenSince(m_strStubLog, l_lStart, "%20attached]");
            Assert.Contains("xdg-open [mailto:" + l_strLibrarian + "?Cc=", l_strLog);
            Assert.Contains("&Subject=DVPELEC%20LIB%20REQ%20to%20%5Blib%5D%20from%20%5BT_standin%5D"
                + "&Body=PN%20%5BT_STANDIN%5D%3A%200402%20%26%200603%20%3D%20ok%3F%0A%28MPN%20attached%29]", l_strLog);
        }
    }
}
