using HomePage.Util;
using Xunit;

namespace Tests.HomePage
{
    public class CommonOperationsTests
    {
        /// <summary>
        /// The gate address carries the page and the installation's identity, escaped, with the
        /// UI language's gate short name (Portuguese (Brazil) is "BR" there).
        /// </summary>
        [Fact]
        public void FormWzGateURL_CarriesPageIdentityAndLanguage()
        {
            string url = CommonOperations.FormWzGateURL("inappsupport", "subs", "a b&c", "7.2.1", 1046);

            Assert.Equal("https://www.vendor.example/wzgate?pg=inappsupport&vid=subs&xat=a%20b%26c&ver=7.2.1&lang=BR", url);
        }
    }
}
