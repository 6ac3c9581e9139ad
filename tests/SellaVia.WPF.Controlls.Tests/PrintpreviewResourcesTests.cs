/*
 * Checks that the Page01 format string, filled with 2 and 5, reads "Page 2 of 5".
 */
using SellaVia.WPF.Controlls.Ressource;
using Xunit;

namespace SellaVia.WPF.Controlls.Tests
{
    public class PrintpreviewResourcesTests
    {
        [Fact]
        public void StatusLineIsReadFromTheAssemblysResources()
        {
            Assert.Equal("Page 2 of 5", string.Format(PrintpreviewResources.Page01, 2, 5));
        }
    }
}
