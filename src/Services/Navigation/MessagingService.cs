/*
 * Thin wrapper over Xamarin.Forms MessagingCenter. Sends pass straight through. Each subscribe
 * first removes any earlier registration for the same subscriber, message and type arguments.
 */
using System;
using Xamarin.Forms;

namespace CyreDor.Services.Navigation
{
    public class MessagingService : Messaging.IMessagingService
    {
        public void Send<TSender>(TSender sender, string message) where TSender : class
        {
            MessagingCenter.Send(sender, message);
        }

        public void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
        {
            MessagingCenter.Send<TSender, TArgs>(sender, message, args);
        }

        public void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
        {
            // Unsubscribing first means that calling Subscribe twice for the same subscriber and
            // message leaves one callback. A send then invokes it once, not twice.
            MessagingCenter.Unsubscribe<TSender>(subscriber, message);
            MessagingCenter.Subscribe(subscriber, message, callback, source);
        }

        public void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
        {
            MessagingCenter.Unsubscribe<TSender, TArgs>(subscriber, message);
            MessagingCenter.Subscribe(subscriber, message, callback, source);
        }
    }
}
