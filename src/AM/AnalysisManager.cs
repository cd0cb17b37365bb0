using UnityEngine;

namespace AM
{
    /// <summary>
    /// Reports design events. No analytics service can be had, so each report goes to the log; nothing goes over
    /// the network.
    /// </summary>
    public static class AnalysisManager
    {
        public static void ReportDesign(AnalysisEvent analysisEvent)
        {
            Debug.Log("Design event " + analysisEvent.Id + " = " + analysisEvent.Value);
        }

        public static void ReportDesign(string eventId)
        {
            ReportDesign(new AnalysisEvent(eventId));
        }
    }
}
