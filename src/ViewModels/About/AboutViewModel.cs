/*
 * Backs the about screen. OnAppearing reports the screen view to analytics. Two commands take a
 * phone number or an email address as their parameter and pass it to the Xamarin.Essentials dialer
 * or email composer. Failures are caught and shown as localized alerts on the main page instead of
 * propagating.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using CyreDor.Resources;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.ViewModels.Base;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyreDor.ViewModels.About
{
    public class AboutViewModel : ViewModelBase
    {
        private readonly IGoogleAnalyticsService _googleAnalyticsService;

        public ICommand OpenWithPhoneCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }

        public AboutViewModel(IGoogleAnalyticsService googleAnalyticsService)
        {
            _googleAnalyticsService = googleAnalyticsService;

            // A parameter that is not a string becomes null through the as cast and is still
            // passed on to the dialer.
            OpenWithPhoneCommand = new Command(phone =>
            {
                OpenWithPhone(phone as string);
            });
            SendEmailCommand = new Command(async email =>
            {
                await SendEmail(email as string);
            });
        }

        public void OnAppearing()
        {
            _googleAnalyticsService.TrackScreen(ScreenName.AboutUs);
        }

        private async Task OpenWithPhone(string number)
        {
            // The catches go from specific to general: a null number, a device without a dialer,
            // then any other failure.
            try
            {
                PhoneDialer.Open(number);
            }
            catch (ArgumentNullException)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.ContactNoAvailableNumber, "OK");
            }
            catch (FeatureNotSupportedException)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.ContactNoPhoneDevice, "OK");
            }
            catch (Exception)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.ContactCallNotAvailable, "OK");
            }
        }

        public async Task SendEmail(string email)
        {
            // The composer gets a single recipient; a null address still makes a one-item list.
            var recipient = new List<string>
            {
                email
            };

            // Subject and body are empty, so the composer opens with only the recipient filled in.
            var subject = "";
            var body = "";

            try
            {
                await Email.ComposeAsync(new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipient
                });
            }
            catch (FeatureNotSupportedException)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.FunctionNotAvailable, "OK");
            }
            catch (Exception)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.FunctionNotAvailable, "OK");
            }
        }
    }
}
