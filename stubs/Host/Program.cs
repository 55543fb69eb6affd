// Stands in for the phone's launcher: starts the app on the phone stand-in and prints its first screen.
using System;

namespace CyreDor.Host
{
    public static class Program
    {
        public static void Main()
        {
            var phone = Phone.Start();
            Console.Write(phone.Screen());
        }
    }
}
