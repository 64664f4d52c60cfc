using System;
using System.Collections.Generic;

namespace Advanced.Progress
{
    /// <summary>
    /// The progress of a task as a percentage: the sum of the counters reached over the sum of
    /// their maximums, at most 100, and 0 while no maximum is known.
    /// </summary>
    public class Progress
    {
        private List<ProgressObject> progressObjects = new List<ProgressObject>();
        private List<ProgressObject> progressMaximumObjects = new List<ProgressObject>();

        public List<ProgressObject> ProgressObjects
        {
            get { return progressObjects; }
        }

        public List<ProgressObject> ProgressMaximumObjects
        {
            get { return progressMaximumObjects; }
        }

        public int Value
        {
            get
            {
                long reached = 0;
                long maximum = 0;
                progressObjects.ForEach(item => reached += item.Value);
                progressMaximumObjects.ForEach(item => maximum += item.Value);
                return maximum <= 0 ? 0 : (int)Math.Min(100, reached * 100 / maximum);
            }
        }
    }
}
