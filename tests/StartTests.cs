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
            typeof(MainLayoutEnt).GetField("_abort", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic).SetValue(null, false);
        }
    
        [Fact]
        public void ExitSavesTheLayout()
        {
            MainLayoutEnt form = TestApp.Start(false, true);
            form.WindowState = FormWindowState.Normal;
            form.Size = new System.Drawing.Size(900, 700);
            TestApp.Close(form);
            Assert.Equal(900, Ixbeto.MPMM.Config.Settings.AppWidth);
        }
    }
}
