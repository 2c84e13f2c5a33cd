// Stand-in for the ads SDK: always ready; showing an ad only logs it and records the placement.
using System;
using System.Collections.Generic;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        // Placements shown so far (host/tests read it).
        public static List<string> Shown = new List<string>();

        public static bool IsReady()
        {
            return true;
        }

        public static void Show(string placementId)
        {
            Debug.Log("[Ads stand-in] showing \"" + placementId + "\"");
            Shown.Add(placementId);
        }

        public static void Reset()
        {
            Shown.Clear();
        }
    }
}
