/*
 * Counts calls to IncrementCounter and reports the limit as reached once the count is at least
 * maxLimit. A maxLimit of zero or less counts as reached at once.
 */
using UnityEngine;

public class PrivadorAdsLimiter
{
    private int limitcounter;
    private int maxLimit;

    public PrivadorAdsLimiter(int maxLimit)
    {
        limitcounter = 0;
        this.maxLimit = maxLimit;
    }
    public bool IsMaxLimitReached
    {
        get
        {
            if (limitcounter < maxLimit)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
    }

    public void IncrementCounter()
    {
        limitcounter++;
    }


}
