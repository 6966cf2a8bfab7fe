/*
 * Drives one character tile in the purchase scene. Start fills the name and price labels, hooks
 * the tile's own Button to Buy, and hides the lock and price if IStore already reports the item
 * owned. Buy then does one of three things. It selects an owned character, buys and selects one
 * the "vc" balance covers, or plays the not-enough feedback. Selection always goes through
 * PurchaseManager.
 */
using UnityEngine;
using UnityEngine.UI;
using Soomla.Store;

public class PlayerData : MonoBehaviour {

    [Header("For Purchase Scene")]
    public string storeId;
    public int index;
    public string itemName;
    public int price;
    public Image touchArea;
    public GameObject characterView;
    public GameObject priceHolder;
    public GameObject nameHolder;
    public GameObject locker;
    
    [Header("For Instantiation in Gameplay")]
    public Mesh characterMeshFilter;

    void Start()
    {
        // transform.Find looks for a child named NameHolder here, and for one named Text under
        // priceHolder; if either is missing, Find returns null and this line throws.
        transform.Find("NameHolder").GetComponent<Text>().text = itemName;

        priceHolder.transform.Find("Text").gameObject.GetComponent<Text>().text = price.ToString();

        // Added in Start, so Buy is registered once each time this component starts.
        transform.GetComponent<Button>().onClick.AddListener(Buy);

        if(IStore.IsPurchased(storeId))
        {
            locker.SetActive(false);
            priceHolder.SetActive(false);
        }
    }

    public void Buy()
    {
        
        // An owned item only needs selecting; Start has already hidden its price.
        if (IStore.IsPurchased(storeId))
        {
            PurchaseManager.Instance.SelectPlayer(this);

            locker.SetActive(false);
        }
        else if (IsCurrencyAvailable())
        {
            // The lock and price are hidden and the celebrate sound plays right after IStore.Buy
            // returns, with the balance already checked by IsCurrencyAvailable.
            IStore.Buy(storeId);

            PurchaseManager.Instance.SelectPlayer(this);

            locker.SetActive(false);
            priceHolder.SetActive(false);

            SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
        }
        else
        {
            NotEnoughCurrency();
        }
        
    }

    private void NotEnoughCurrency()
    {
        SoundManager.Instance.PlaySound(SoundManager.Instance.notEnoughRuby);
        // Sets the isTrigger trigger on PurchaseSceneManager's notEnoughCurrencyEffect, so
        // PurchaseSceneManager.Instance must exist in this scene.
        PurchaseSceneManager.Instance.notEnoughCurrencyEffect.SetTrigger("isTrigger");
    }

    private bool IsCurrencyAvailable()
    {
        // A balance equal to the price is enough. With a balance of 100 and a price of 100 the
        // purchase goes ahead; with 99 the not-enough feedback plays.
        return (IStore.GetBalance("vc") >= price) ? true : false;
    }

    private bool IsVideoAdAvailable()
    {
        // True only when a video is ready and ".removead" is not owned.
        return (AdExpert.Instance.IsVideoAvailable() && !IStore.IsPurchased(".removead")) ? true : false;

    }

    public void SelectPlayer()
    {
        PurchaseManager.Instance.SelectPlayer(this);
    }

}
