/*
 * Declares a publish/subscribe contract keyed by a sender type and a message string, optionally
 * with typed arguments; subscriptions take an optional source sender, null by default.
 */
using System;

namespace CyreDor.Services.Messaging
{
    public interface IMessagingService
    {
        void Send<TSender>(TSender sender, string message) where TSender : class;

        void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;

        void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;

        void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
    }
}
