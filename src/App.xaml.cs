/*
 * Sets up the Xamarin.Forms application. The constructor registers the Syncfusion license, loads
 * the XAML, picks the culture for resource strings from the device UI language, and shows
 * MainPage. On start, a background task refreshes the REST token and then prepares and migrates
 * starred-listing data. It does this through services resolved from the IoC container, awaiting
 * each call in turn.
 */
using Autofac;
using CyreDor.Core;
using CyreDor.Services.RestService;
using CyreDor.Services.StarredListing;
using CyreDor.Views;
using System;
using System.Threading.Tasks;
using CyreDor.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
namespace CyreDor
{
    public partial class App : Application
    {
        public App()
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            InitializeComponent();

            // Only French and English are matched, and any other language, such as "de", falls
            // back to fr-CA, so Strings always gets a Canadian culture.
            switch (System.Globalization.CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
            {
                case "fr":
                    Strings.Culture = new System.Globalization.CultureInfo("fr-CA");
                    break;
                case "en":
                    Strings.Culture = new System.Globalization.CultureInfo("en-CA");
                    break;
                default:
                    Strings.Culture = new System.Globalization.CultureInfo("fr-CA");
                    break;
            }

            MainPage = new MainPage();
        }

        protected override async void OnStart()
        {
            // OnStart is async void, so nothing awaits it, and an exception from the background
            // work surfaces here rather than to any caller.
            await Task.Run(async () => await OnStartTask());
        }

        public async Task OnStartTask()
        {
            if(Device.RuntimePlatform == Device.iOS)
            {
                Session.Instance.StarredTabFirstClickDone = true;
            }

            await IoC.Container.Resolve<IRestService>().RefreshToken();
            await IoC.Container.Resolve<IStarredListingService>().CreateAppProperty();

            // The migrator creates its app property before Migrate runs, and only after the
            // starred listing service has created its own.
            var starredListingMigrator = IoC.Container.Resolve<IStarredListingMigrator>();
            await starredListingMigrator.CreateAppProperty();
            await starredListingMigrator.Migrate();
        }

        protected override void OnSleep()
        {
        }

        protected override void OnResume()
        {
        }
    }
}
