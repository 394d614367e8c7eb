// Stand-in for the Umeng analytics SDK (Umeng.Analytics, Umeng.GA). The analytics service is not
// rebuilt: each call prints one line with its name and arguments.
using System;

namespace Umeng
{
    public static class Analytics
    {
        public static void StartWithAppKeyAndChannelId(string appKey, string channelId)
        {
            Console.WriteLine("Umeng Analytics.StartWithAppKeyAndChannelId({0}, {1})", appKey, channelId);
        }

        public static void SetLogEnabled(bool value)
        {
            Console.WriteLine("Umeng Analytics.SetLogEnabled({0})", value);
        }

        /// <summary>
        /// No session is timed here, unlike the SDK: pause and resume keep no state, so calling
        /// them out of order changes nothing.
        /// </summary>
        public static void onPause()
        {
            Console.WriteLine("Umeng Analytics.onPause()");
        }

        public static void onResume()
        {
            Console.WriteLine("Umeng Analytics.onResume()");
        }

        public static void onKillProcess()
        {
            Console.WriteLine("Umeng Analytics.onKillProcess()");
        }

        public static void Event(string eventId, string label)
        {
            Console.WriteLine("Umeng Analytics.Event({0}, {1})", eventId, label);
        }
    }

    public static class GA
    {
        public static void StartLevel(string level)
        {
            Console.WriteLine("Umeng GA.StartLevel({0})", level);
        }

        public static void FinishLevel(string level)
        {
            Console.WriteLine("Umeng GA.FinishLevel({0})", level);
        }
    }
}
