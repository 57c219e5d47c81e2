// Stand-in for the Soomla profile plug-in: no social network. Log-ins are kept in memory and posts
// are printed with their provider.
using System;
using System.Collections.Generic;

namespace Soomla.Profile
{
    public class Provider
    {
        private readonly string _name;
        private Provider(string name) { _name = name; }
        public static readonly Provider FACEBOOK = new Provider("Facebook");
        public static readonly Provider TWITTER = new Provider("Twitter");
        public override string ToString() => _name;
    }

    public class UserProfile
    {
        public Provider provider;
    }

    public static class ProfileEvents
    {
        public static Action<UserProfile, bool, string> OnLoginFinished = delegate { };
    }

    public static class SoomlaProfile
    {
        private static readonly HashSet<Provider> _loggedIn = new HashSet<Provider>();

        public static void Initialize() { }
        public static bool IsLoggedIn(Provider provider) => _loggedIn.Contains(provider);

        public static void Login(Provider provider, string payload, object reward)
        {
            // Login succeeds at once here and raises OnLoginFinished before returning; the Soomla
            // plug-in opens the network's login and reports later.
            _loggedIn.Add(provider);
            Console.WriteLine("Soomla: logged in to " + provider);
            ProfileEvents.OnLoginFinished(new UserProfile { provider = provider }, true, payload);
        }

        public static void UpdateStatus(Provider provider, string status, string payload, object reward, bool showConfirmation) =>
            Console.WriteLine("Soomla: " + provider + " status: " + status);

        public static void UpdateStory(Provider provider, string message, string name, string caption, string description,
            string link, string pictureUrl, string payload, object reward) =>
            Console.WriteLine("Soomla: " + provider + " story: " + name + ": " + description + " " + link);
    }
}
