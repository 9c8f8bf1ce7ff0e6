/*
 * Stand-in for the GameAnalytics SDK (not the SDK; nothing is sent): it logs each event.
 */
using UnityEngine;

namespace GameAnalyticsSDK
{
    public enum GAProgressionStatus { Undefined, Start, Complete, Fail }

    public static class GameAnalytics
    {
        public static void NewProgressionEvent(GAProgressionStatus progressionStatus, string progression01, int score)
        {
            Debug.Log("GameAnalytics: " + progressionStatus + " " + progression01 + " " + score);
        }
    }
}
