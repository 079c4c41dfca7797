using UnityEngine;

namespace DragRacing
{
    /// <summary>
    /// Road speed in km/h from the engine RPM through the gear and sprocket ratios to a wheel of
    /// the given diameter (metres), scaled by grip. Revving past the green zone loses speed in
    /// proportion to how far toward the limit it goes. Example: 9000 rpm, gear 3, sprocket 3,
    /// wheel 0.6, grip 1 give 9000 / 9 * 0.6 * pi * 0.06 = 113.1.
    /// </summary>
    public class SPEED
    {
        public float speed_calculation(float rpm, float wheelDiameter, float gearRatio, float sprocketRatio, float greenZone, float rpmLimit, float acceleration, float grip)
        {
            float wheelRpm = rpm / (gearRatio * sprocketRatio);
            float speed = wheelRpm * wheelDiameter * Mathf.PI * 0.06f * grip;
            if (rpm > greenZone && rpmLimit > greenZone)
            {
                speed *= 1f - 0.5f * Mathf.Clamp01((rpm - greenZone) / (rpmLimit - greenZone));
            }
            return speed;
        }
    }
}
