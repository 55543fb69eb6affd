/*
 * Backs a sell screen built around a WebView: OnAppearing logs the screen view and points SellUrl
 * at the resource string, and SellWebView_Navigating intercepts phone and mail links before the
 * web view follows them. Those links go to the dialer or mail composer from Xamarin.Essentials,
 * and each caught failure ends in an alert on the main page instead of an exception.
 */
using CyreDor.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using CyreDor.Services.GoogleAnalytics;
using CyreDor.Services.Listing;
using CyreDor.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace CyreDor.ViewModels.Sell
{
    public class SellViewModel : ViewModelBase
    {
        private readonly IGoogleAnalyticsService _googleAnalyticsService;

        private string _sellUrl;
        public string SellUrl
        {
            get { return _sellUrl; }
            set { RaiseAndSetIfChanged(ref _sellUrl, value); }
        }
        private WebView _sellWebView;
        public WebView SellWebView
        {
            get { return _sellWebView; }
            set { RaiseAndSetIfChanged(ref _sellWebView, value); }
        }

        public SellViewModel(IGoogleAnalyticsService googleAnalyticsService)
        {
            _googleAnalyticsService = googleAnalyticsService;

            SellWebView = new WebView();
        }

        public void OnAppearing()
        {
            _googleAnalyticsService.TrackScreen(ScreenName.Sell);
            SellUrl = "https://homes-for-sale.example";

            SellUrl = Strings.SellUrl;
        }
        /// <summary>
        /// Setting e.Cancel keeps the web view from loading the link itself. Only links starting
        /// with "tel:+" are intercepted; Substring(4) drops "tel:" and keeps the plus, so
        /// "tel:+123" dials "+123". Any other URL, including tel: without a plus, loads normally.
        /// </summary>
        public async void SellWebView_Navigating(object sender, WebNavigatingEventArgs e)
        {
            if (e.Url.StartsWith("tel:+", StringComparison.CurrentCulture))
            {
                e.Cancel = true;
                await OpenWithPhone(e.Url.Substring(4));
                return;
            }

            if (e.Url.StartsWith("mailto:", StringComparison.CurrentCulture))
            {
                e.Cancel = true;
                await SendEmail(e.Url.Substring(7));
            }
        }

        /// <summary>
        /// The specific exceptions are caught first so a missing number and a device without a
        /// dialer get their own messages; any other failure falls to the generic one.
        /// </summary>
        private async Task OpenWithPhone(string number)
        {
            try
            {
                PhoneDialer.Open(number);
            }
            catch (ArgumentNullException)
            {
                await Application.Current.MainPage.DisplayAlert(
                    string.Empty,
                    Strings.ContactNoAvailableNumber,
                    "OK");
            }
            catch (FeatureNotSupportedException)
            {
                await Application.Current.MainPage.DisplayAlert(
                    string.Empty,
                    Strings.ContactNoPhoneDevice,
                    "OK");
            }
            catch (Exception)
            {
                await Application.Current.MainPage.DisplayAlert(
                    string.Empty,
                    Strings.ContactCallNotAvailable,
                    "OK");
            }
        }

        /// <summary>
        /// Opens the mail composer addressed to a single recipient with empty subject and body;
        /// both catch blocks show the same message.
        /// </summary>
        public async Task SendEmail(string email)
        {
            var to = new List<string>
                {
                    email
                };
            var subject = "";
            var body = "";

            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = to,
                };
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                await Application.Current.MainPage.DisplayAlert(
                    string.Empty,
                    Strings.FunctionNotAvailable,
                    "OK");
            }
            catch (Exception)
            {
                await Application.Current.MainPage.DisplayAlert(
                    string.Empty,
                    Strings.FunctionNotAvailable,
                    "OK");
            }
        }
    }
}
