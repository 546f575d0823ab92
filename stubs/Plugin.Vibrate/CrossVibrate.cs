// Stand-in for Plugin.Vibrate, the vibration motor: it records that the phone vibrated, and the
// screen of the phone's stand-in shows it.
using System;
using Plugin.Vibrate.Abstractions;

namespace Plugin.Vibrate.Abstractions
{
    public interface IVibrate
    {
        void Vibration(TimeSpan? vibrateSpan = null);
    }
}

namespace Plugin.Vibrate
{
    public class CrossVibrate : IVibrate
    {
        public static IVibrate Current { get; } = new CrossVibrate();

        /// <summary>Length of the latest vibration not yet shown, or null.</summary>
        public static TimeSpan? LastVibration { get; set; }

        public void Vibration(TimeSpan? vibrateSpan = null) => LastVibration = vibrateSpan ?? TimeSpan.FromMilliseconds(500);
    }
}
