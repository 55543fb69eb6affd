/*
 * Backs a contact view for one listing: OnAppearing stores the listing, and two commands either
 * open the phone dialer with a number given as the command parameter or compose an email whose
 * subject is the listing title. Errors thrown by the platform phone and email APIs are caught and
 * shown as alerts with localized text, so they do not propagate to the command.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using CyreDor.Models.Api.Listing;
using CyreDor.Resources;
using CyreDor.ViewModels.Base;

namespace CyreDor.ViewModels.Listing
{
    public class ContactViewModel : ViewModelBase
    {
        private ListingDetailModel _listing;
        public ListingDetailModel Listing
        {
            get => _listing;
            set => this.RaiseAndSetIfChanged(ref _listing, value);
        }

        /// <summary>
        /// Must run before SendEmail, which reads Listing.Title to build the subject.
        /// </summary>
        public async Task OnAppearing(ListingDetailModel model)
        {
            Listing = model;
        }

        public ICommand OpenWithPhoneCommand { get; set; }
        public ICommand SendEmailCommand { get; set; }

        public ContactViewModel()
        {
            // The parameter is cast with as, so a non-string parameter reaches OpenWithPhone as
            // null. The returned Task is not awaited by the command.
            OpenWithPhoneCommand = new Command(phone => OpenWithPhone(phone as string));
            SendEmailCommand = new Command(async () => await SendEmail());
        }

        /// <summary>
        /// The catch order sets the message: a null number and an unsupported device each get their
        /// own text, and any other exception gets the generic call message.
        /// </summary>
        async Task OpenWithPhone(string number)
        {
            try
            {
                PhoneDialer.Open(number);
            }
            catch (System.ArgumentNullException)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.ContactNoAvailableNumber, "OK");
            }
            catch (FeatureNotSupportedException)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.ContactNoPhoneDevice, "OK");
            }
            catch (System.Exception)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.ContactCallNotAvailable, "OK");
            }
        }

        public async Task SendEmail()
        {
            // The recipient list holds one fixed address, and the body is left empty.
            var recipients = new List<string>();
            recipients.Add("seller@mail.example");

            var subject = this.Listing.Title;
            var body = "";

            try
            {
                var message = new EmailMessage
                {
                    Subject = subject,
                    Body = body,
                    To = recipients,
                };
                // Both catch branches show the same message, so an unsupported platform and any
                // other failure look identical to the user.
                await Email.ComposeAsync(message);
            }
            catch (FeatureNotSupportedException)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.FunctionNotAvailable, "OK");
            }
            catch (System.Exception)
            {
                await Application.Current.MainPage.DisplayAlert("", Strings.FunctionNotAvailable, "OK");
            }
        }
    }
}
