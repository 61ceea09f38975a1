// Stand-in for the GameAnalytics SDK, not the SDK: an event is written to the log, nothing is sent.
using UnityEngine;

public static class GA
{
    public static class API
    {
        public static class Design
        {
            public static void NewEvent(string eventName) { Debug.Log("GA event: " + eventName); }
        }
    }
}
