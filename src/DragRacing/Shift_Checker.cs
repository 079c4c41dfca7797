using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// Judges a launch or a gear shift by the RPM against the green zone and returns the new
    /// acceleration. Within half the zone length of the target is perfect, within the whole
    /// length good; further below is early, further above late. The launch is the check made
    /// against the RPM peak (the first green zone).
    /// </summary>
    public class Shift_Checker
    {
        public bool perfect_launch;
        public bool Good_launch;

        float _rpmPeak;
        float _earlyRate;
        float _goodRate;
        float _perfectRate;
        float _lateRate;

        public Shift_Checker(float rpmPeak)
        {
            _rpmPeak = rpmPeak;
        }

        public void change_rates(float early, float good, float perfect, float late)
        {
            _earlyRate = early;
            _goodRate = good;
            _perfectRate = perfect;
            _lateRate = late;
        }

        public float Checker(float rpm, float greenZone, float acceleration, float greenZoneLength)
        {
            float difference = rpm - greenZone;
            bool perfect = Mathf.Abs(difference) < greenZoneLength / 2;
            bool good = !perfect && Mathf.Abs(difference) < greenZoneLength;

            if (greenZone == _rpmPeak)
            {
                perfect_launch = perfect;
                Good_launch = good;
            }

            if (perfect)
            {
                return acceleration + _perfectRate;
            }
            if (good)
            {
                return acceleration + _goodRate;
            }
            return acceleration + (difference < 0 ? _earlyRate : _lateRate);
        }
    }
}
