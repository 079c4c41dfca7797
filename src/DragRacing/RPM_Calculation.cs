/*
 * Holds the rider's RPM figures as plain state that each call steps once. Manual_RPM serves the
 * manual steps and Auto_RPM the automatic ones. RPM_drop is the target that RPM_Drop sets after a
 * gear change and that Auto_Deacceleration lowers Auto_RPM toward.
 */
namespace DragRacing {
    using UnityEngine;
    
    /// <summary>
    /// ///////// RPM CALCULATION //////////////////
    /// ///////// Gameplay speed progression //////
    /// </summary>
    public class RPM_Calculation {
        
        public float Manual_RPM;
        
        public float Auto_RPM;
        
        public float RPM = 1000; 
        
        public float RPM_drop;
        
        public float Manual_Acceleration(float change_rate, float limit) {
            // Adds only while a full step still fits, so the result never passes limit. With limit
            // 9000 and step 200, 8800 rises to 9000, but 8850 stays put.
            if ((this.Manual_RPM <= (limit - change_rate))) {
                this.Manual_RPM = (this.Manual_RPM + change_rate);
            }
            return this.Manual_RPM;
        }
        
        public float Manual_Acceleration(float change_rate, float limit, float zone_rpm) {
            // Compares against zone_rpm rather than limit, and can end up to one step above
            // zone_rpm.
            if ((this.Manual_RPM <= zone_rpm)) {
                this.Manual_RPM = (this.Manual_RPM + change_rate);
            }
            return this.Manual_RPM;
        }
        
        public float Manual_Deacceleration(float change_rate) {
            // Stops once at or below 1000, but the last step can end below it: 1100 minus a step
            // of 200 gives 900.
            if ((this.Manual_RPM > 1000)) {
                this.Manual_RPM = (this.Manual_RPM - change_rate);
            }
            return this.Manual_RPM;
        }
        
        public float Auto_Acceleration(float change_rate, float limit, float overheat, float overheat_rate) {
            if ((this.Auto_RPM <= (limit - change_rate))) {
                if ((this.Auto_RPM < overheat)) {
                    this.Auto_RPM = (this.Auto_RPM + change_rate);
                }
                else {
                    this.Auto_RPM = (this.Auto_RPM + overheat_rate);
                }
            }
            // Past overheat the step is overheat_rate instead of change_rate. The returned value
            // is scaled by frame time, but the stored Auto_RPM is not.
            return (this.Auto_RPM * Time.deltaTime);
        }
        
        public bool Auto_Deacceleration(float change_rate) {
                  // Returns true when a step was taken, so a caller can repeat until RPM_drop is
                  // reached. The last step may undershoot it.
                  bool loop = false;
            if ((this.Auto_RPM > this.RPM_drop)) {
                this.Auto_RPM = (this.Auto_RPM - change_rate);
                loop = true;
            }
            else if ((this.Auto_RPM <= this.RPM_drop)) {
                 loop = false;
            }
            return loop;
        }
        
        public void RPM_Drop(float previous_gear, float present_gear, float s, float rpm) {
            // Scales the current RPM by the ratio of the new gear to the old: 8000 RPM going from
            // 2.0 to 1.5 gives 6000.
            RPM_drop = ((present_gear / previous_gear) * Auto_RPM);
        }
    }
}
