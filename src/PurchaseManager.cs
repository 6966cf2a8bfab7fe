/*
 * Keeps the list of purchasable characters, remembers which one the player last chose, and unlocks
 * a random unowned one through IStore. Awake gathers each item's PlayerData into playerData, and
 * later lookups index that array by PlayerData.index. Start restores the saved choice, and a
 * store-initialised event grants the starter item once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Soomla;
using Soomla.Store;

public class PurchaseManager : MonoBehaviour
{
	#region Default
	/// <summary>
	/// The first instance to wake keeps this slot; later instances leave it unchanged.
	/// </summary>
	public static PurchaseManager Instance;

	private const string KEY_LAST_PLAYER_INDEX = "keyLastPlayerIndex";
	private const string KEY_GIVEN_FIRST_ITEM = "keyGivenFirstItem";

	#endregion

	#region Public

	public static Action OnPlayerPurchased = delegate { };

	public GameObject[] purchaseableItems;

	[HideInInspector]
	public PlayerData[] playerData;

	public Mesh lastPlayerMesh;
	public string lastPlayerStoreId;
	public bool debug = false;

	public int price = 100;

	#endregion

	#region MonoBehaviour Callbacks

	void Awake()
	{
		Instance = Instance == null ? this : Instance;

		StorePlayerData();
	}

	void Start()
	{
		InitLastSelectedCharacter();
	}

	void OnEnable()
	{
		StoreEvents.OnSoomlaStoreInitialized += GiveDefaultCharacter;
	}

	void OnDisable()
	{
		StoreEvents.OnSoomlaStoreInitialized -= GiveDefaultCharacter;
	}

	#endregion

	#region Helper methods

	void StorePlayerData()
	{
		// This array runs parallel to purchaseableItems. SelectPlayer reads
		// playerData[data.index], so each item's index must equal its position here.
		playerData = new PlayerData[purchaseableItems.Length];
		for (int i=0; i < purchaseableItems.Length; i++)
		{
			playerData[i] = purchaseableItems[i].GetComponent<PlayerData>();
		}
	}

	void GiveDefaultCharacter()
	{
		if(!PlayerPrefs.HasKey(KEY_GIVEN_FIRST_ITEM))
		{
			// The flag is written before the grant, so later store initialisations skip the grant.
			PlayerPrefs.SetInt(KEY_GIVEN_FIRST_ITEM,1);
			IStore.Give("char0",1);
		}
	}

	/// <summary>
	/// Initializes last selected character.
	/// </summary>
	void InitLastSelectedCharacter()
	{
		int lastPlayerIndex = GetLastPlayerIndex();
		
		SelectPlayer(playerData[lastPlayerIndex]);
	}

	public bool IsToShowPlayer()
	{
		return IsCurrencyAvailable() && IsPlayerAvailable();
	}

	bool IsCurrencyAvailable()
	{
		return IStore.GetBalance("vc") >= GlobalData.ItemPrice;
	}

	bool IsPlayerAvailable()
	{
		for (int i = 0; i < playerData.Length; i++)
		{
			if(!IStore.IsPurchased(playerData[i].storeId))
			{
				return true;
			}
		}
		
		return false;
	}

	public int GetLastPlayerIndex()
	{
		// This returns 0 when nothing has been saved, so a first run selects entry 0.
		return PlayerPrefs.GetInt(KEY_LAST_PLAYER_INDEX);
	}

	/// <summary>
	/// Unlocks the random unique player.
	/// </summary>
	public Mesh UnlockRandomUniquePlayer()
	{
		List<PlayerData> playerDataList = new List<PlayerData>();

		for (int i = 0; i < playerData.Length; i++)
		{
			if(!IStore.IsPurchased(playerData[i].storeId))
			{
				playerDataList.Add(playerData[i]);
			}
		}

		// At least one unowned entry is needed, which IsPlayerAvailable checks. With three unowned
		// entries, the exclusive integer range gives 0, 1 or 2.
		int randomId = UnityEngine.Random.Range(0,playerDataList.Count);

		IStore.Buy(playerDataList[randomId].storeId);

		SelectPlayer(playerDataList[randomId].GetComponent<PlayerData>());

		OnPlayerPurchased();

		return playerDataList[randomId].characterMeshFilter;
	}

	public void SelectPlayer(PlayerData data)
	{
		// Saving the index lets InitLastSelectedCharacter restore this choice on the next Start.
		PlayerPrefs.SetInt(KEY_LAST_PLAYER_INDEX,data.index);

		lastPlayerMesh = playerData[data.index].characterMeshFilter;
		lastPlayerStoreId = playerData[data.index].storeId;
	}
	#endregion
}
