using System;

namespace HamsterZombies.Model
{
    /// <summary>
    /// A timed multiplier. It waits until started, then counts down remainingTime in seconds.
    /// </summary>
    [Serializable]
    public class BonusModel
    {
        public float value;
        public float remainingTime;
        public bool started;
    }
}
