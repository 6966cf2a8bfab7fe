/*
 * Gives or takes an amount of the store item "vc" in small steps over time instead of all at once.
 * Each public call starts its own coroutine, so overlapping calls run side by side. Each coroutine
 * splits the amount into at most totalSlots steps, one per cached wait of interval seconds, and
 * applies each step through Soomla's StoreInventory.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;

public class CurrencyManager : MonoBehaviour
{
    //The only instance of the class
    public static CurrencyManager instance;

    /// <summary>
    /// totalSlots equals maxTime / interval (2.6 / 0.01 = 260), so the step size below works out to
    /// about amount / 260.
    /// </summary>
    private float maxTime		= 2.6f;
    private float interval		= .01f;
    private float totalSlots	= 260f;
	
	private WaitForSeconds wait = new WaitForSeconds(.01f);

    void Awake()
    {
        //Must set instance at Awake
        instance = (instance == null) ? this : instance;
    }

    public void GiveVirtualCurrency(int amount)
    {
        StartCoroutine(GivingVirtualCurrency(amount));
    }

    public void TakeVirtualCurrency(int amount)
    {
        StartCoroutine(TakingVirtualCurrency(amount));
    }

    private IEnumerator GivingVirtualCurrency(int amount)
    {
        // Rounding up makes each step at least 1 for any positive amount. For example, 10000 gives
        // 39 per step: 256 steps deliver 9984, the next would overshoot, so it sends the remaining
        // 16 and stops. When the steps add up exactly, as 100 does at 1 per step, the loop sends a
        // final step of 0 before it stops.
        int vcToGivePerSlot = (int)Mathf.Ceil(amount / maxTime * interval);
        int totalGiven = 0;
        for (int i = 0; i < (int)totalSlots; i++)
        {
            if (totalGiven + vcToGivePerSlot > amount)
            {
                StoreInventory.GiveItem("vc", amount - totalGiven);
                break;
            }
            else
            {
                StoreInventory.GiveItem("vc", vcToGivePerSlot);
                totalGiven += vcToGivePerSlot;
            }
            // Every yield reuses the one cached WaitForSeconds. A wait lasts at least a frame, so
            // at 60 fps the 260 steps take about 4.3 s rather than 2.6 s.
            yield return wait;
        }
    }

    private IEnumerator TakingVirtualCurrency(int amount)
    {
        // Same step size and final partial step as GivingVirtualCurrency, applied with TakeItem.
        int vcToTakePerSlot = (int)Mathf.Ceil(amount / maxTime * interval);
        int totalTaken = 0;
        for (int i = 0; i < (int)totalSlots; i++)
        {
            if (totalTaken + vcToTakePerSlot > amount)
            {
                StoreInventory.TakeItem("vc", amount - totalTaken);
                break;
            }
            else
            {
                StoreInventory.TakeItem("vc", vcToTakePerSlot);
                totalTaken += vcToTakePerSlot;
            }
            yield return wait;
        }
    }
}
