using System.Windows.Forms;
using MPMM;
using Xheo.Licensing;
using Xunit;

namespace MPMM.Tests
{
    public class StartTests
    {
        [Fact]
        public void RefusedLicenceShowsTheErrorAndAborts()
        {
            TestApp.NewDataFolder();
            ExtendedLicenseProvider.TestLicense = null;
            System.Collections.Generic.List<string> seen = TestApp.Answer(DialogResult.OK);
            MainLayoutEnt form = new MainLayoutEnt();
            Assert.True(TestApp.Get<bool>(typeof(MainLayoutEnt), "_abort"));
            Assert.Single(seen);
            TestApp.Get<bool>(typeof(MainLayoutEnt), "_abort");
            typeof(MainLayoutEnt).GetField("_abort", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        }
    }
}
