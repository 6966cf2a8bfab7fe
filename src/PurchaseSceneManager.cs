/*
 * Drives the character shop screen. It shows the currency balance, builds a snapping scroll list
 * from PurchaseManager's item prefabs, and keeps lock icons, price labels and name labels in step
 * with ownership. Start runs the setup steps in order, and after that the list's initialised,
 * select and deselect events drive the display of each item.
 */
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using UnityEngine.UI;
using ScrollRectSnapSpace;

public class PurchaseSceneManager : MonoBehaviour
{
	public static PurchaseSceneManager Instance;

	[SerializeField]
	private Text currencyInfo;

	[SerializeField]
	private GameObject restorePurchaseButton;

	public GameObject removeAdButton;

	public GameObject watchAdButton;

	public GameObject itemHolder;

	public Animator notEnoughCurrencyEffect;

	public ParticleSystem starParticle;

	private ScrollRectSnap scrollRectSnap_Character;

	private GameObject lastItem;

	public List<GameObject> characterList = new List<GameObject>();

	List<GameObject> characterPrefabList = new List<GameObject>();

	void Awake()
	{
		Instance = Instance == null ? this : Instance;
	}

	void OnEnable()
	{
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}

	void OnDisable()
	{
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
	}
	/// <summary>
	/// The handler ignores its arguments and rereads the vc balance, so a change in any currency
	/// refreshes the label.
	/// </summary>
	void OnCurrencyBalanceChanged(VirtualCurrency currency, int balance, int amountAdded)
	{
		currencyInfo.text = IStore.GetBalance("vc").ToString();
	}

	void Start()
	{
		currencyInfo.text = IStore.GetBalance("vc").ToString();

		// InitItems must run before LoadItems, because LoadItems builds the list from
		// characterPrefabList.
		CheckToHideRemoveAdButton();
		InitItems();
		LoadItems();
		CheckToShowOffer();
	}
	public void CheckToHideRemoveAdButton()
	{
		if(IStore.IsPurchased(".removead"))
			removeAdButton.SetActive(false);
	}

	public void DeSelectAllPlayer()
	{
		int characterListCount = characterList.Count;
		for (int i = 0; i < characterListCount; i++)
		{
			PlayerData infoData = characterList[i].GetComponent<PlayerData>();

			infoData.priceHolder.SetActive(false);
			infoData.nameHolder.SetActive(false);
		}		
	}

	#region Character
	private void InitItems()
	{
		for (int i = 0; i < PurchaseManager.Instance.purchaseableItems.Length; i++)
		{
			characterPrefabList.Add(PurchaseManager.Instance.purchaseableItems[i]);
		}
	}

	private void LoadItems() 
	{
		// ScrollRectSnap.Create fills characterList, and DeSelectAllPlayer later reads it.
		ScrollRectSnap list = ScrollRectSnap.Create(characterPrefabList, itemHolder.GetComponent<Canvas>(), PV.V_1_P5_1, ref characterList);

		list.padding.x = 320;
		list.selectedItemZposition = 400;

		list.itemHolderRectTransform.transform.localPosition = PV.V_0_50_0;

		list.OnInitialized += OnInitializedCharacterTableView;
		list.OnSelect += OnCharacterSelect;
		list.OnPanelSelect += OnCharacterPanelSelect;
		list.OnDeselect += OnCharacterDeselect;

		scrollRectSnap_Character = list;
	}

	void OnInitializedCharacterTableView()
	{
		for (int i = 0; i < scrollRectSnap_Character.items.Length; i++)
		{
			GameObject itemObj = scrollRectSnap_Character.items[i];
			PlayerData infoData = itemObj.GetComponent<PlayerData>();

			itemObj.GetComponent<Button>().enabled = false;

			// Each item is locked first and unlocked only if owned, so the locker shows only on
			// unowned items.
			Lock(infoData);
			if(IStore.IsPurchased(itemObj.name))
				Unlock(infoData);
			
			if(infoData.index == PurchaseManager.Instance.GetLastPlayerIndex())
			{
				// Offsetting the panel by the negated item position centres the last selected
				// character.
				scrollRectSnap_Character.scrollPanel.transform.localPosition = -itemObj.transform.localPosition;

				infoData.SelectPlayer();
			}
		}
	}

	void OnCharacterPanelSelect()
	{
	}

	void OnCharacterSelect(GameObject item)
	{
		Button button = item.GetComponent<Button>();
		// Only the centred item's button is enabled; OnCharacterDeselect disables it again.
		button.enabled = true;

		// The hook sound plays only when the selection moves to a different item, not when the
		// same item is selected again.
		bool isDifferentItem = lastItem != item;
		if (isDifferentItem)
		{
			lastItem = item;

				SoundManager.Instance.PlaySound(SoundManager.Instance.wheelRotationHook);
		}

		PlayerData infoData = item.GetComponent<PlayerData>();

		if (CharacterRotation.Instance != null)
		{
			CharacterRotation.Instance.characterTransform = infoData.characterView.transform;
		}

		// Labels on every item are hidden first, so only the current item shows its name, plus its
		// price when it is unowned.
		DeSelectAllPlayer();

		if (IStore.IsPurchased(infoData.storeId))
		{
			infoData.SelectPlayer();
		}
		else
		{
			infoData.priceHolder.SetActive(true);
		}

		infoData.nameHolder.SetActive(true);
	}

	void OnCharacterDeselect(GameObject item)
	{
		PlayerData infoData = item.GetComponent<PlayerData>();

		// An enabled button marks the item that was selected, so only that item is rotated toward
		// PV.V_0_M90_0 over 0.5 seconds.
		if(item.GetComponent<Button>().enabled)
		{
			item.GetComponent<Button>().enabled = false;

			TransformService.Rotate(infoData.characterView.transform, Quaternion.Euler(PV.V_0_M90_0), 0.5f, null);
		}
	}

	#region Purchase

	void Unlock(PlayerData info)
	{
		info.locker.SetActive(false);
	}

	void Lock(PlayerData info)
	{
		info.locker.SetActive(true);
	}

	/// <summary>
	/// Checks to show video ad offer.
	/// </summary>
	public void CheckToShowOffer()
	{
		// Example: if ItemPrice were 100, a video is ready and the balance is 10, the button
		// shows. Once the balance reaches 100, the button hides.
		if((AdExpert.Instance.IsVideoAvailable() && IStore.GetBalance("vc") < GlobalData.ItemPrice))
		{
			watchAdButton.SetActive(true);
		}
		else
		{
			watchAdButton.SetActive(false);		
		}
	}

	/// <summary>
	/// Determines whether this instance is to show video ad offer.
	/// </summary>
	/// <returns><c>true</c> if this instance is to show video ad offer; otherwise, <c>false</c>.</returns>
	bool IsToShowVideoAdOffer()
	{
		return AdExpert.Instance.IsVideoAvailable();
	}

	public void DoCelebration()
	{
		// After 25 vc are granted, the offer is checked again, since the new balance may now cover
		// a price.
		IStore.Give("vc",25);
		CheckToShowOffer();
		ShowParticleEffect();
	}

	public void ShowParticleEffect()
	{
		// Calling Stop before Play restarts the particles even while an earlier burst is still
		// running.
		starParticle.Stop();
		starParticle.Play();
		SoundManager.Instance.PlaySound(SoundManager.Instance.celebrate);
	}

	#endregion

	#endregion
}
