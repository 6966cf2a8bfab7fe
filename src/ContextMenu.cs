using System;
using DG.Tweening;
using Soomla.Store;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The menu and the game's HUD: gem balances, scores, the sound icon, and the switch from the menu
/// to play.
/// </summary>
public class ContextMenu : MonoBehaviour {
	public static ContextMenu Instance;

	public GameObject menu;
	public GameObject hud;

	public Text gameRubyBalance;
	public Text menuRubyBalance;
	public Text gamePlayScore;
	public Text menuScoreValue;
	public Text menuHighScoreValue;

	public Image UISound;
	public Image UIRuby;

	public GameObject pause;
	public GameObject tutorial;
	public GameObject hsHolder;
	public GameObject hsParticle;
	public GameObject gameRubyInfo;

	void Awake () {
		if (Instance == null) {
			Instance = this;
		}
	}

	/// <summary>
	/// After a scene reload the store is already set up and OnSoomlaStoreInitialized, which fills
	/// the balances at launch, does not run again.
	/// </summary>
	void Start () {
		gameRubyBalance.text = IStore.GetBalance (IStoreIDS.VIRTUAL_CURRENCY).ToString ();
		menuRubyBalance.text = gameRubyBalance.text;
	}

	void OnEnable () {
		StoreEvents.OnCurrencyBalanceChanged += OnCurrencyBalanceChanged;
	}

	void OnDisable () {
		StoreEvents.OnCurrencyBalanceChanged -= OnCurrencyBalanceChanged;
	}

	/// <summary>
	/// Both ruby labels follow the balance, so a reward, a purchase or a roll shows as it lands.
	/// </summary>
	void OnCurrencyBalanceChanged (VirtualCurrency currency, int balance, int amountAdded) {
		gameRubyBalance.text = balance.ToString ();
		menuRubyBalance.text = gameRubyBalance.text;
	}

	/// <summary>
	/// The menu shrinks away before the HUD shows and the caller goes on.
	/// </summary>
	public void HideMenu (Action<bool> isHidden) {
		menu.transform.DOScale (0, 0.2f).OnComplete (() => {
			menu.SetActive (false);
			hud.SetActive (true);
			isHidden (true);
		});
	}
}
