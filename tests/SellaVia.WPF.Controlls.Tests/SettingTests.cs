/*
 * Tests that Setting stores values by section and key in Setting.ini under the application data
 * folder, reads them back from that file, and returns the given default when the section or key is
 * absent.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;
using Xunit;

namespace SellaVia.WPF.Controlls.Tests
{
    public class SettingTests
    {
        private const string Section = "SettingTests";

        [Fact]
        public void ValuesAreWrittenToTheFileAndReadBackInTheCallersCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE, 12.5 is written as "12,5", so reading it back needs the same culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Setting.SetValue(Section, "MiniPages", false.ToString());
                Setting.SetValue(Section, "Top", 12.5.ToString());
                Setting.SetValue(Section, "WindowState", "first");
                // The second write to WindowState must replace the first.
                Setting.SetValue(Section, "WindowState", "Normal");

                Assert.False(Setting.GetValue(Section, "MiniPages", true));
                Assert.Equal(12.5, Setting.GetValue(Section, "Top", -1.0));
                Assert.Equal("Normal", Setting.GetValue(Section, "WindowState", "Maximized"));

                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SellaVia.WPF.Controlls", "Setting.ini");
                // Editing the file directly shows that GetValue reads the file, not a value kept
                // in memory.
                File.WriteAllText(file, File.ReadAllText(file).Replace("WindowState=Normal", "WindowState=Minimized"));
                Assert.Equal("Minimized", Setting.GetValue(Section, "WindowState", "Maximized"));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MissingSectionOrKeyGivesTheDefault()
        {
            Setting.SetValue(Section, "Present", "1");

            // The key exists only under SettingTests, so another section still yields the default.
            Assert.Equal(-1.0, Setting.GetValue("MissingSection", "Present", -1.0));
            Assert.True(Setting.GetValue(Section, "Missing", true));
        }
    }
}
