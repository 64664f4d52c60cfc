using System;

namespace Advanced.Progress
{
    /// <summary>
    /// A counter that a download moves on and a Progress sums. It reads as an int wherever one is
    /// wanted; ++ changes the same instance, so every list that holds it sees the step.
    /// </summary>
    public class ProgressObject
    {
        private int value;

        public int Value
        {
            get { return value; }
            set { this.value = value; }
        }

        public ProgressObject(int value)
        {
            this.value = value;
        }

        public static implicit operator int(ProgressObject progressObject)
        {
            return progressObject.value;
        }

        public static ProgressObject operator ++(ProgressObject progressObject)
        {
            progressObject.value++;
            return progressObject;
        }
    }
}
