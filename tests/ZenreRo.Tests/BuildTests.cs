using Xunit;

namespace ZenreRo.Tests
{
    public class BuildTests
    {
        [Fact]
        public void ToolsAssemblyLoads()
        {
            Assert.Equal("Tools", typeof(Tools.IniFile).Assembly.GetName().Name);
        }
    }
}
