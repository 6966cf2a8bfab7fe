/*
 * Each builder here fills one scene. Register maps every Navigation.LEVEL index to its builder.
 * Gameplay, Purchase, Language and FortuneWheelScene each call Managers first for the camera and
 * shared managers, then add their own objects and set their fields directly, or through Set for
 * non-public ones. Each builder ends with Placeholders, which fills only fields that are still
 * null, so every reference a builder sets by hand must be set before that call. UIButton and
 * AfterVideo build the click handlers: the first chains the popup's button sound ahead of the
 * action, the second holds a reward back until the video reports it was watched.
 */
using System;
using System.Reflection;
using com.ralvetro.services.AdManager;
using Soomla.Store;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The four scenes, built out of the game's classes with the objects and links a Unity scene would
/// hold. No game rule lives here.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The enum value cast to int is the scene index, so a LoadScene with that number runs the
	/// builder paired with it here.
	/// </summary>
	public static void Register () {
		Engine.RegisterScene ((int)Navigation.LEVEL.GAMEPLAY, Gameplay);
		Engine.RegisterScene ((int)Navigation.LEVEL.PURCHASE, Purchase);
		Engine.RegisterScene ((int)Navigation.LEVEL.LANGUAGE, Language);
		Engine.RegisterScene ((int)Navigation.LEVEL.FORTUNE_WHEEL, FortuneWheelScene);
	}

	/// <summary>
	/// With worldPositionStays false the new object keeps an identity local transform under its
	/// parent. An object made inactive is missed by GameObject.Find, which Program's commands use
	/// to look objects up, until the game activates it.
	/// </summary>
	static GameObject Make (string name, Transform parent = null, bool active = true) {
		GameObject g = new GameObject (name);
		g.transform.SetParent (parent, false);
		g.SetActive (active);
		return g;
	}

	/// <summary>
	/// The object is always created active, under the given parent or at the root when parent is
	/// null.
	/// </summary>
	static T Add<T> (string name, Transform parent = null) where T : Component {
		return Make (name, parent).AddComponent<T> ();
	}

	/// <summary>
	/// A UI button with the press effect, linked as the scene would link it.
	/// </summary>
	static GameObject UIButton (string name, Transform parent, UnityAction onClick) {
		GameObject g = Make (name, parent);
		g.AddComponent<Image> ();
		Button button = g.AddComponent<Button> ();
		// This listener is added before the caller's action, so onClick.Invoke plays the button
		// sound first and then runs the action.
		button.onClick.AddListener (() => Notification.Instance.ButtonSound ());
		button.onClick.AddListener (onClick);
		g.AddComponent<ButtonEffect> ();
		return g;
	}

	/// <summary>
	/// A watch-ad button: plays the rewarded video and gives the reward only when it reports rewarded.
	/// </summary>
	static UnityAction AfterVideo (UnityAction reward) {
		// The returned action is the click handler, so each click asks for a new video, and a
		// video that is not rewarded gives nothing.
		return () => AdManager.ShowRewardedVideo (rewarded => {
			if (rewarded) reward ();
		});
	}

	static void Set (object target, string field, object value) {
		// This reaches private fields by name. A name the type does not declare makes GetField
		// return null, and SetValue then throws.
		target.GetType ().GetField (field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).SetValue (target, value);
	}

	/// <summary>
	/// What every scene holds: camera, navigation, popup, sound, language, menu, store events and ads.
	/// </summary>
	static Camera Managers (Transform cameraParent) {
		// Gameplay passes its shaking rig as the parent so the camera moves with it. The other
		// scenes pass null, which puts the camera at the root.
		Camera camera = Add<Camera> ("Main Camera", cameraParent);

		Navigation navigation = Add<Navigation> ("Navigation");
		navigation.canvas = Add<Canvas> ("NavigationCanvas", navigation.transform);
		// While this canvas is inactive GameObject.Find cannot see it, so Program.Clickable does
		// not treat it as covering the buttons.
		navigation.canvas.gameObject.SetActive (false);
		navigation.loadingPanel = Add<Image> ("loadingPanel", navigation.canvas.transform);

		Notification notification = Add<Notification> ("Notification");
		// Created inactive for the same reason: Program treats NotificationCanvas as a cover only
		// while it is active.
		notification.canvas = Make ("NotificationCanvas", notification.transform, false);
		notification.NotificationPanel = Add<Image> ("NotificationPanel", notification.canvas.transform);
		notification.UIParentPopUp = Make ("UIParentPopUp", notification.canvas.transform);
		Transform popup = notification.UIParentPopUp.transform;
		// At zero scale Program.Visible counts the popup's texts and buttons as hidden, so they
		// are neither shown nor clickable until the popup is scaled up.
		popup.localScale = Vector3.zero;
		notification.UIPopUpTitle = Add<Text> ("UIPopUpTitle", popup);
		notification.UIPopUpDescription = Add<Text> ("UIPopUpDescription", popup);
		notification.UIRateImage = Make ("UIRateImage", popup);
		notification.UIRevivalImage = Make ("UIRevivalImage", popup);
		notification.UIRevivalImage.AddComponent<Revival> ().full = Add<Image> ("full", notification.UIRevivalImage.transform);
		notification.UISuccessImage = Make ("UISuccessImage", popup);
		notification.UIErrorImage = Make ("UIErrorImage", popup);
		notification.UIPAUSEImage = Make ("UIPAUSEImage", popup);
		notification.UISound = Add<Image> ("UISound", popup);
		string[] names = { "Accept", "Decline", "Confirm", "ToMenu", "PopupSound" };
		// These match names by index: Accept and Confirm both call Submit(), ToMenu calls
		// Submit(true), Decline closes the popup and PopupSound toggles sound. Both arrays hold
		// five entries, which matches the sizes below.
		UnityAction[] links = { () => notification.Submit (), notification.ClosePopUp, () => notification.Submit (), () => notification.Submit (true), notification.ToggleSound };
		notification.buttons = new GameObject[5];
		notification.buttonTexts = new Text[5];
		for (int i = 0; i < 5; i++) {
			notification.buttons [i] = UIButton (names [i], popup, links [i]);
			notification.buttonTexts [i] = Add<Text> (names [i] + "Text", notification.buttons [i].transform);
		}
		notification.UIParentProgressBar = Make ("UIParentProgressBar", notification.canvas.transform, false);
		notification.UIProgressBarLoading = Make ("UIProgressBarLoading", notification.UIParentProgressBar.transform);
		notification.UIProgressBarPanel = Add<Image> ("UIProgressBarPanel", notification.UIParentProgressBar.transform);

		SoundManager sound = Add<SoundManager> ("SoundManager");
		// Each public AudioSource field gets its own child source named after the field, so a new
		// field of that type is filled here without further code.
		foreach (FieldInfo field in typeof (SoundManager).GetFields ())
			if (field.FieldType == typeof (AudioSource)) field.SetValue (sound, Add<AudioSource> (field.Name, sound.transform));

		Add<Localize> ("Localize");
		Add<IStoreEvents> ("IStoreEvents");
		// Gameplay later looks this object up by the name "ContextMenu", so the name must stay as
		// it is and the object must stay active.
		Add<ContextMenu> ("ContextMenu");
		Add<AdExpert> ("AdExpert");
		return camera;
	}

	/// <summary>
	/// The fifteen shop characters under PurchaseManager, with the children PlayerData reads.
	/// </summary>
	static void Characters () {
		PurchaseManager manager = Add<PurchaseManager> ("PurchaseManager");
		manager.purchaseableItems = new GameObject[15];
		for (int i = 0; i < 15; i++) {
			// The fifteen items start inactive, so neither Show nor GameObject.Find reports them
			// until the game activates one.
			GameObject item = Make ("char" + i, manager.transform, false);
			item.AddComponent<Image> ();
			item.AddComponent<Button> ();
			PlayerData data = item.AddComponent<PlayerData> ();
			// The store id is the object's name, from "char0" to "char14", and index i matches the
			// item's slot in purchaseableItems.
			data.storeId = item.name;
			data.index = i;
			data.itemName = "Character " + i;
			data.price = GlobalData.ItemPrice;
			data.touchArea = item.GetComponent<Image> ();
			data.nameHolder = Add<Text> ("NameHolder", item.transform).gameObject;
			data.priceHolder = Make ("priceHolder", item.transform);
			// Program.Show names any text called "Text" after its grandparent plus " price". For
			// item 3 that text path is char3/priceHolder/Text, which prints as "char3 price".
			Add<Text> ("Text", data.priceHolder.transform);
			data.locker = Make ("locker", item.transform);
			data.characterView = Make ("characterView", item.transform);
			data.characterMeshFilter = new Mesh { name = "char" + i + "Mesh" };
			manager.purchaseableItems [i] = item;
		}
	}

	static void Gameplay () {
		GameObject rig = Make ("CameraRig");
		// CameraShake moves the object it lives on, so the shake reaches the camera only because
		// the camera is a child of this rig.
		rig.AddComponent<CameraShake> ();
		Camera camera = Managers (rig.transform);
		camera.gameObject.AddComponent<CameraMove> ().mainCamera = camera;

		Add<Difficulty> ("Difficulty");
		Characters ();
		CupManager cups = Add<CupManager> ("CupManager");
		LOCATIONS[] locations = { LOCATIONS.LEFT, LOCATIONS.MIDDLE, LOCATIONS.RIGHT, LOCATIONS.FAR_LEFT, LOCATIONS.FAR_RIGHT };
		// Cups 0 to 2 sit at x = -0.5, 0 and 0.5. The FAR_LEFT and FAR_RIGHT cups start at 0 and
		// inactive through the i < 3 test. Program prints cups ordered by x, so the shown order
		// begins Cup0 Cup1 Cup2.
		float[] x = { -0.5f, 0, 0.5f, 0, 0 };
		cups.cups = new Cup[5];
		for (int i = 0; i < 5; i++) {
			Cup cup = Add<Cup> ("Cup" + i, cups.transform);
			cup.transform.localPosition = new Vector3 (x [i], 0, 0);
			cup.location = locations [i];
			cup.cupMeshFilter = cup.gameObject.AddComponent<MeshFilter> ();
			cup.gameObject.AddComponent<BoxCollider> ().size = new Vector3 (0.3f, 0.4f, 0.3f);
			cup.gameObject.SetActive (i < 3);
			cups.cups [i] = cup;
		}
		// The middle cup, Cup1, starts as the cup holding the ball.
		cups.cups [1].ballHolderCup = cups.cups [1].gameOverManageCup = true;

		// The ball is a child of Cup1 and moves with it. Program reports the ball under whichever
		// cup lies nearest in x, which is Cup1 at x = 0 at start.
		Ball ball = Add<Ball> ("Ball", cups.cups [1].transform);
		ball.ballMesh = Make ("ballMesh", ball.transform);
		ball.ballMeshFilter = ball.ballMesh.AddComponent<MeshFilter> ();
		ball.ballMeshRenderer = ball.ballMesh.AddComponent<MeshRenderer> ();

		GamePlay gamePlay = Add<GamePlay> ("GamePlay");
		gamePlay.middleCup = cups.cups [1];
		gamePlay.tutorialHand = Make ("tutorialHand", gamePlay.transform, false);
		Add<Manage> ("Manage");
		ScoreManager score = Add<ScoreManager> ("ScoreManager");
		score.starObj = Add<SpriteRenderer> ("starObj", score.transform).transform;
		score.starObj.gameObject.SetActive (false);
		score.starTarget = Make ("starTarget", score.transform).transform;

		EnvironmentManager environment = Add<EnvironmentManager> ("EnvironmentManager");
		environment.environments = new EnvironmentManager.Environments[2];
		Color[] colors = { new Color (0.2f, 0.5f, 0.8f), new Color (0.8f, 0.4f, 0.2f) };
		for (int i = 0; i < 2; i++) {
			environment.environments [i] = new EnvironmentManager.Environments {
				rightSprite = new Sprite { name = "rightSprite" + i }, middleSprite = new Sprite { name = "middleSprite" + i },
				tableTopMaterial = new Material { name = "tableTop" + i }, ballMesh = new Mesh { name = "ball" + i },
				tableSideColor = colors [i], tableShadowColor = Color.black, tableButtomColor = colors [i], cameraColor = colors [1 - i]
			};
		}

		IncentiveService incentive = Add<IncentiveService> ("IncentiveService");
		Add<RateApp> ("RateApp");
		Add<SocialService> ("SocialService");
		NewUpdateInfo updateInfo = Add<NewUpdateInfo> ("NewUpdateInfo");
		// Program.Clickable finds "UpdateInfo" by name and treats it as a cover while it is
		// active.
		updateInfo.UpdateInfo = Make ("UpdateInfo", updateInfo.transform);
		updateInfo.UpdatePanel = Make ("UpdatePanel", updateInfo.UpdateInfo.transform);
		UIButton ("CloseUpdate", updateInfo.UpdatePanel.transform, updateInfo.CloseUpdateInfo);
		Add<CurrencyManager> ("CurrencyManager");
		Add<NativeActivity> ("NativeActivity");

		// This lookup depends on Managers having already created an active ContextMenu in this
		// scene.
		ContextMenu context = GameObject.Find ("ContextMenu").GetComponent<ContextMenu> ();
		Transform menu = (context.menu = Make ("Menu", context.transform)).transform;
		ButtonSprite play = Add<ButtonSprite> ("Play", menu);
		// Rotating (0, -0.5, 3) by 40 degrees about x gives about (0, -2.31, 1.98), so the button
		// sits near (0, 1.69, -2.02). Program.Click presses the point that Camera.main projects
		// from this position, so the button has to stay on screen.
		play.transform.position = new Vector3 (0, 4, -4) + Quaternion.Euler (40, 0, 0) * new Vector3 (0, -0.5f, 3);
		play.transform.rotation = Quaternion.Euler (40, 0, 0);
		play.boxCollider = play.gameObject.AddComponent<BoxCollider> ();
		play.boxCollider.size = new Vector3 (1, 0.4f, 0.1f);
		// The event is created here before a listener is added to it. Its listener starts play
		// with argument 0.
		play.onClick = new UnityEvent ();
		play.onClick.AddListener (() => Manage.Instance.DoPlay (0));
		UIButton ("Shop", menu, () => Navigation.Instance.LoadLevel (Navigation.LEVEL.PURCHASE));
		UIButton ("Language", menu, () => Navigation.Instance.LoadLevel (Navigation.LEVEL.LANGUAGE));
		UIButton ("Wheel", menu, () => Navigation.Instance.LoadLevel (Navigation.LEVEL.FORTUNE_WHEEL));
		context.UISound = UIButton ("Sound", menu, () => SoundManager.Instance.ToggleSound ()).GetComponent<Image> ();
		UIButton ("Leaderboard", menu, SocialService.ShowLeaderBoard);
		UIButton ("Achievements", menu, SocialService.ShowAchievement);
		UIButton ("Share", menu, () => SocialService.Instance.Share (Localize.Instance.GetTextValue ("shared_title"), Localize.Instance.GetTextValue ("download_this_amazing_game")));
		// WatchAdOffer celebrates only after a rewarded video. FreeOffer runs the same celebration
		// straight away.
		incentive.watchAdButton = UIButton ("WatchAdOffer", menu, AfterVideo (incentive.DoCelebration));
		incentive.freeOfferButton = UIButton ("FreeOffer", menu, incentive.DoCelebration);
		incentive.characterOfferButton = UIButton ("CharacterOffer", menu, incentive.UnlockCharacter);
		incentive.characterOfferButton.SetActive (false);
		incentive.success = Make ("success", menu);
		incentive.success80 = Make ("success80", menu);
		incentive.characterUnlockCelebrationButton = Make ("characterUnlockCelebration", menu, false);
		context.menuRubyBalance = Add<Text> ("menuRubyBalance", menu);
		context.menuScoreValue = Add<Text> ("menuScoreValue", menu);
		context.menuHighScoreValue = Add<Text> ("menuHighScoreValue", menu);
		context.hsHolder = Make ("hsHolder", menu, false);
		context.hsParticle = Make ("hsParticle", menu, false);
		Add<UILocalization> ("more", menu).gameObject.AddComponent<Text> ();
		TextMeshLocalization title = Add<TextMeshLocalization> ("share_anyway", menu);
		title.isNewLineInstadeOfSpace = true;
		title.gameObject.AddComponent<MeshRenderer> ();
		title.gameObject.AddComponent<TextMesh> ();

		// The HUD starts inactive and is turned on by ContextMenu.HideMenu once the menu has
		// shrunk away.
		Transform hud = (context.hud = Make ("Hud", context.transform, false)).transform;
		context.gamePlayScore = Add<Text> ("gamePlayScore", hud);
		context.gameRubyBalance = Add<Text> ("gameRubyBalance", hud);
		context.UIRuby = Add<Image> ("UIRuby", hud);
		context.gameRubyInfo = Make ("gameRubyInfo", hud);
		context.pause = UIButton ("Pause", hud, () => Manage.Instance.DoPause ());
		context.tutorial = Make ("tutorial", hud, false);

		Add<AllignScreenEdge> ("EdgeDecoration").se = AllignScreenEdge.ScreenEdge.Left;
		Add<Billboard> ("BillboardDecoration");
		Add<RandomRotate> ("RotatingDecoration");
		// Must stay last so that only fields still unset after the wiring above receive
		// placeholders.
		Placeholders ();
	}

	static void Purchase () {
		Camera camera = Managers (null);
		Characters ();
		PurchaseSceneManager shop = Add<PurchaseSceneManager> ("PurchaseSceneManager");
		// currencyInfo and restorePurchaseButton are written through Set because they are not
		// public on PurchaseSceneManager.
		Set (shop, "currencyInfo", Add<Text> ("currencyInfo", shop.transform));
		Set (shop, "restorePurchaseButton", UIButton ("Restore", shop.transform, () => {
			// The restore events on IStoreEvents are set up before the restore request starts.
			GameObject.Find ("IStoreEvents").GetComponent<IStoreEvents> ().InitializeRestoreTransactionEvents ();
			SoomlaStore.RestoreTransactions ();
		}));
		shop.removeAdButton = UIButton ("RemoveAd", shop.transform, () => IStore.Buy (IStoreIDS.REMOVE_AD));
		shop.watchAdButton = UIButton ("WatchAd", shop.transform, AfterVideo (shop.DoCelebration));
		shop.itemHolder = Make ("itemHolder", shop.transform);
		shop.itemHolder.AddComponent<Canvas> ().worldCamera = camera;
		shop.notEnoughCurrencyEffect = Add<Animator> ("notEnoughCurrencyEffect", shop.transform);
		Add<CharacterRotation> ("CharacterRotation");
		Placeholders ();
	}

	static void Language () {
		Managers (null);
		LanguagePage page = Add<LanguagePage> ("LanguagePage");
		page.languageTitle = Add<UILocalization> ("language", page.transform).gameObject.AddComponent<Text> ();
		// One button is made per Localize.Languages name, in enum order, and each button is named
		// after its language.
		string[] languages = Enum.GetNames (typeof (Localize.Languages));
		page.buttons = new GameObject[languages.Length];
		for (int i = 0; i < languages.Length; i++) {
			// The variable is declared inside the loop, so each lambda captures its own button. It
			// is read at click time, after the assignment on the same line has completed.
			GameObject button = null;
			button = UIButton (languages [i], page.transform, () => page.ChangeLanguage (button));
			Add<Image> ("BG", button.transform);
			page.buttons [i] = button;
		}
		Placeholders ();
	}

	static void FortuneWheelScene () {
		Camera camera = Managers (null);
		FortuneWheel wheel = Add<FortuneWheel> ("FortuneWheel");
		wheel.rb = Add<Rigidbody2D> ("Wheel");
		wheel.rb.inertia = 1;
		wheel.rb.angularDrag = 1.4f;
		// Eight parts are spaced 45 degrees apart on a unit circle. Part10 sits at the top (0, 1),
		// Part20 at (1, 0) and Part30 at the bottom.
		int[] values = { 10, 50, 20, 100, 30, 200, 40, 150 };
		for (int i = 0; i < values.Length; i++) {
			WheelPart part = Add<WheelPart> ("Part" + values [i], wheel.rb.transform);
			float angle = i * 2 * Mathf.PI / values.Length;
			part.transform.localPosition = new Vector3 (Mathf.Sin (angle), (float)Math.Cos (angle), 0);
			part.gameObject.layer = Layers.WHEEL;
			part.value = values [i];
			// Even parts come out as (0, 0.5, 1) and odd parts as (1, 0.5, 0), so the colours
			// alternate around the wheel.
			part.color = new Color (i % 2, 0.5f, 1 - i % 2);
			part.sprite = part.gameObject.AddComponent<SpriteRenderer> ();
			part.sprite.color = part.color;
			CircleCollider2D collider = part.gameObject.AddComponent<CircleCollider2D> ();
			collider.isTrigger = true;
			// Neighbouring centres are 2·sin(22.5°) ≈ 0.765 apart, which exceeds two radii of
			// 0.345 (0.69), so the triggers leave gaps between parts.
			collider.radius = 0.345f;
		}
		wheel.hook = Add<WheelHook> ("Hook").gameObject;
		// The hook sits at (0, 1), over Part10 while the wheel is unrotated.
		wheel.hook.transform.localPosition = new Vector3 (0, 1, 0);
		wheel.hook.layer = Layers.HOOK;
		CircleCollider2D hook = wheel.hook.AddComponent<CircleCollider2D> ();
		hook.isTrigger = true;
		hook.radius = 0.05f;
		wheel.spinButton = UIButton ("Spin", wheel.transform, wheel.RotateWheel).GetComponent<Button> ();
		wheel.UIResult = Make ("UIResult", wheel.transform);
		// At zero scale the result panel counts as hidden to Program.Visible until it is scaled
		// up.
		wheel.UIResult.transform.localScale = Vector3.zero;
		wheel.UIResultPanel = Add<Image> ("UIResultPanel", wheel.UIResult.transform);
		wheel.UIResultValue = Add<Text> ("UIResultValue", wheel.UIResult.transform);
		UIButton ("CloseResult", wheel.UIResult.transform, wheel.CloseResult);
		wheel.UIBalance = Add<Text> ("UIBalance", wheel.transform);
		wheel.insufficientMessage = Make ("insufficientMessage", wheel.transform);
		wheel.selectedColor = Color.white;

		FortuneWheelPage page = Add<FortuneWheelPage> ("FortuneWheelPage");
		page.mainCamera = camera;
		page.canvas = page.gameObject.AddComponent<Canvas> ();
		page.watchAdButton = UIButton ("WatchAd", page.transform, AfterVideo (page.DoCelebration));
		Placeholders ();
	}

	/// <summary>
	/// Every reference left unset becomes a blank placeholder named after its field, kept under an
	/// inactive object, before Awake.
	/// </summary>
	static void Placeholders () {
		// The holder is inactive, so every placeholder under it is inactive in the hierarchy and
		// never appears in Show or GameObject.Find.
		Transform holder = Make ("Placeholders", null, false).transform;
		foreach (GameObject g in Engine.Objects)
			foreach (MonoBehaviour behaviour in g.GetComponents<MonoBehaviour> ()) {
				foreach (FieldInfo field in behaviour.GetType ().GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					Type type = field.FieldType;
					// A field is treated as serialized when it is public or marked SerializeField,
					// which is the same test Unity uses for inspector fields.
					bool serialized = field.IsPublic || field.IsDefined (typeof (SerializeField));
					// The cast to UnityEngine.Object makes the null check use Unity's equality.
					// Only references to Unity objects that are still null get filled.
					if (!serialized || field.IsDefined (typeof (HideInInspector)) || !typeof (UnityEngine.Object).IsAssignableFrom (type) || (UnityEngine.Object)field.GetValue (behaviour) != null) {
						continue;
					}
					UnityEngine.Object placeholder;
					// A GameObject field gets an empty object. A Component field gets an object
					// carrying that component. Any other Unity object type, such as Sprite, Mesh
					// or Material, is created directly. In every case the placeholder is named
					// after the field.
					if (type == typeof (GameObject)) {
						placeholder = Make (field.Name, holder);
					} else if (typeof (Component).IsAssignableFrom (type)) {
						placeholder = Make (field.Name, holder).AddComponent (type);
					} else {
						placeholder = (UnityEngine.Object)Activator.CreateInstance (type);
						placeholder.name = field.Name;
					}
					field.SetValue (behaviour, placeholder);
				}
			}
	}
}
