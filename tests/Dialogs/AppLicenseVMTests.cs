using System.Globalization;
using WindowsPartitionManager.Dialogs;
using Xunit;

namespace Tests.Dialogs
{
    public class AppLicenseVMTests
    {
        [Theory]
        [InlineData("fr-FR", "34,95 €/Semaine", "€")]
        [InlineData("de-DE", "189,95 €/Jahr", "€")]
        [InlineData("en-US", "$199.95/Year", "$")]
        [InlineData("ko-KR", "$199.95/Year", "$")]
        public void TheLicenceWindowShowsThePricesOfTheInterfaceLanguage(string culture, string price, string unit)
        {
            CultureInfo before = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            try
            {
                AppLicenseVM vm = new AppLicenseVM(isShowWeek: true);
                vm.ExecutePageLoaded.Execute();

                Assert.Contains(price, new[] { vm.WeekLicense, vm.YearLicense });
                Assert.Equal(unit, vm.Unit);
                Assert.True(vm.IsShowWeekView);
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }
    }
}
