/*
 * Counts levels that are finished for the first time without using a hint, keeping the count in
 * PlayerPrefs so it survives restarts, and reports a bonus hint once five such levels add up.
 * Every write to the counter saves PlayerPrefs at once, and a grant sets it back to zero.
 */
using UnityEngine;

public class BonusHintHandler
{
#region private constant members
    private const string BONUS_HINT_CTR_ID  = "bonus_hint_ctr";
    private const int TARGET_FINISH_LVL     = 5;
#endregion
	
#region private read-write members
    private static int hintBonusCtr
    {
        get
        {
            return PlayerPrefs.GetInt(BONUS_HINT_CTR_ID);
        }
        set
        {
            PlayerPrefs.SetInt(BONUS_HINT_CTR_ID, value);
            PlayerPrefs.Save();
        }
    }
#endregion

#region public member methods
    public static void ResetBonusCtr()
    {
        hintBonusCtr = 0;
    }
    /// <summary>
    /// function to add bonus hint and check if user is ready for more hint
    /// </summary>
    public static bool AddBonusHint(bool p_isLvlFinishOnce, bool p_isLvlUseHint)
    {
        bool hintAdded = false;

        if(!p_isLvlFinishOnce && !p_isLvlUseHint)
        {
            hintBonusCtr ++;
        }

        // The check runs even when nothing was added. Example: after four qualifying levels the
        // stored count is 4, a fifth raises it to 5, and the method then returns true and stores
        // 0.
        if(hintBonusCtr >= TARGET_FINISH_LVL)
        {
            hintAdded = true;
            hintBonusCtr = 0;
        }
        
        return hintAdded;
    }
#endregion
}
