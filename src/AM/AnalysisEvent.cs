using System.Collections.Generic;

namespace AM
{
    /// <summary>
    /// A design event for analytics: a name, deeper layers added after it, and a value.
    /// </summary>
    public class AnalysisEvent
    {
        public string name;
        public float Value;
        private readonly List<string> layers = new List<string>();

        public AnalysisEvent(string name)
        {
            this.name = name;
        }

        public void AddLayer(string layer)
        {
            layers.Add(layer);
        }

        /// <summary>
        /// The name and the layers joined by ':'.
        /// </summary>
        public string Id
        {
            get { return layers.Count == 0 ? name : name + ":" + string.Join(":", layers.ToArray()); }
        }
    }
}
