using Tools.PCBRevision;
using Xunit;

namespace ZenreRo.Tests
{
    /// <summary>
    /// Board-name rules of PCBStruct (standard syntax DPNCAAA_BB_CCD)
    /// </summary>
    public class PCBRevisionTests
    {
        /// <summary>
        /// A name is split into its parts; the last row parses but is not in standard form
        /// </summary>
        [Theory]
        [InlineData("DPNC123_01_01A", "DPNC123_01_01A", "123", "01", "01A", "DPNC123_01")]
        [InlineData("DPNC123_02_03B", "DPNC123_02_03B", "123", "02", "03B", "DPNC123_02")]
        [InlineData("JALVEVIK124_01_01A", "JALVEVIK124_01_01A", "124", "01", "01A", "JALVEVIK124_01")]
        [InlineData("dpnc123_1_2b", "DPNC123_01_02B", "123", "01", "02B", "DPNC123_01")]
        public void NameIsParsed(string x_strName, string x_strStandard, string x_strNumber, string x_strMajRev, string x_strARev, string x_strPCB)
        {
            PCBStruct l_pcb = new PCBStruct(x_strName);
            Assert.True(l_pcb.IsValid);
            Assert.Equal(x_strStandard, l_pcb.PCBAFullName);
            Assert.Equal(x_strNumber, l_pcb.PCBNumber);
            Assert.Equal(x_strMajRev, l_pcb.PCBMajRev);
            Assert.Equal(x_strARev, l_pcb.PCBARev);
            Assert.Equal(x_strPCB, l_pcb.PCBFullName);
        }

        /// <summary>
        /// Only the PCBA revision 01A is the first one of a PCB revision
        /// </summary>
        [Theory]
        [InlineData("DPNC123_01_01A", true)]
        [InlineData("DPNC123_02_01A", true)]
        [InlineData("DPNC123_01_02A", false)]
        [InlineData("DPNC123_01_01B", false)]
        public void FirstRevision(string x_strName, bool x_bFirstRev)
        {
            Assert.Equal(x_bFirstRev, new PCBStruct(x_strName).IsFirstRev);
        }

        /// <summary>
        /// Names without board number, PCB revision or PCBA revision do not parse
        /// </summary>
        [Theory]
        [InlineData(null)]
        [InlineData("")]
        [InlineData("DPNC123")]
        [InlineData("DPNC123_01")]
        [InlineData("DPNC_01_01A")]
        [InlineData("123_01_01A")]
        [InlineData("DPNC123_01_01")]
        [InlineData("DPNC123_001_01A")]
        public void InvalidName(string x_strName)
        {
            PCBStruct l_pcb = new PCBStruct(x_strName);
            Assert.False(l_pcb.IsValid);
            Assert.Equal("", l_pcb.PCBAFullName);
        }
    }
}
