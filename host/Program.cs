using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ScrollRectSnapSpace;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does the engine's part. Builds the scenes, loads scene 0, and plays the commands read
/// from standard input, one a line, until the input ends or the game quits.
/// </summary>
public static class Program {
	const float FRAME = 1 / 30f;

	public static void Main (string[] args) {
		Application.persistentDataPath = "save";
		for (int i = 0; i + 1 < args.Length; i += 2) {
			if (args [i] == "--data") {
				Application.persistentDataPath = args [i + 1];
			} else if (args [i] == "--seed") {
				UnityEngine.Random.InitState (int.Parse (args [i + 1]));
			}
		}
		Scenes.Register ();
		Engine.LoadScene (0);
		Engine.Frame (FRAME);
		string line;
		while (!Engine.HasQuit && (line = Console.ReadLine ()) != null) {
			line = line.Split ('#') [0].Trim ();
			if (line.Length > 0) {
				Console.WriteLine ("> " + line);
				Run (line.Split (' ', StringSplitOptions.RemoveEmptyEntries));
			}
		}
	}

	static void Run (string[] words) {
		try {
			switch (words [0]) {
			case "wait":
				Frames ((int)Math.Round (float.Parse (words [1], CultureInfo.InvariantCulture) / FRAME));
				break;
			case "click":
				Click (Active (words [1]));
				break;
			case "tap":
				Engine.Touch (Active (words [1]));
				Frames (1);
				break;
			case "back":
				Engine.PressKey (KeyCode.Escape);
				Frames (1);
				break;
			case "swipe":
				Swipe (Active (words [1]));
				break;
			case "call":
				Call (words [1], words.Skip (2).ToArray ());
				break;
			case "ads":
				com.ralvetro.services.AdManager.AdManager.VideoAvailable = words [1] == "on";
				break;
			case "signin":
				GooglePlayGames.PlayGamesPlatform.Instance.refuseSignIn = words [1] == "off";
				break;
			case "permission":
				com.ralvetro.unitynative.Permission.answer = words [1];
				break;
			case "show":
				Show ();
				break;
			default:
				Console.WriteLine ("unknown command: " + words [0]);
				break;
			}
		} catch (Exception e) {
			Console.WriteLine ("Error: " + (e is TargetInvocationException ? e.InnerException : e).Message);
		}
	}

	static void Frames (int count) {
		for (int i = 0; i < count && !Engine.HasQuit; i++) {
			Engine.Frame (FRAME);
		}
	}

	static GameObject Active (string name) {
		GameObject g = GameObject.Find (name);
		if (g == null) {
			throw new ArgumentException ("no active object named " + name);
		}
		return g;
	}

	static bool Visible (GameObject g) {
		return g.activeInHierarchy && g.transform.lossyScale.x != 0;
	}

	/// <summary>
	/// A sprite button is pressed and released at its screen point; a UI object gets its pointer
	/// handlers and its button's onClick.
	/// </summary>
	static void Click (GameObject g) {
		ButtonSprite sprite = g.GetComponent<ButtonSprite> ();
		if (sprite != null) {
			Vector3 point = Camera.main.WorldToScreenPoint (g.transform.position);
			point.z = 0;
			Engine.Mouse (true, point);
			Frames (1);
			Engine.Mouse (false, point);
			Frames (1);
			return;
		}
		if (!Clickable (g)) {
			Console.WriteLine (g.name + " can't be clicked now");
			return;
		}
		foreach (IPointerDownHandler handler in g.GetComponents<IPointerDownHandler> ()) {
			handler.OnPointerDown (new PointerEventData ());
		}
		foreach (IPointerUpHandler handler in g.GetComponents<IPointerUpHandler> ()) {
			handler.OnPointerUp (new PointerEventData ());
		}
		g.GetComponent<Button> ().onClick.Invoke ();
	}

	/// <summary>
	/// An enabled, interactable button in sight, not behind the loading fade, a popup, the update
	/// notice or the cross-promotion interstitial, which catch the pointer; the first of them that
	/// is open lies on top, as the back key closes them in that order.
	/// </summary>
	static bool Clickable (GameObject g) {
		Button button = g.GetComponent<Button> ();
		if (button == null || !button.enabled || !button.interactable || !Visible (g)) {
			return false;
		}
		foreach (string cover in new[] { "NavigationCanvas", "NotificationCanvas", "UpdateInfo" }) {
			GameObject top = GameObject.Find (cover);
			if (top != null) {
				return g.transform.IsChildOf (top.transform);
			}
		}
		return !CrossPromotion.IsShowingInterstitialAd ();
	}

	/// <summary>
	/// Drags the shop list until the item is centred.
	/// </summary>
	static void Swipe (GameObject item) {
		ScrollRectSnap list = Engine.Objects.Select (o => o.GetComponent<ScrollRectSnap> ()).First (s => s != null);
		list.scrollPanel.transform.localPosition = new Vector3 (-item.transform.localPosition.x, 0, 0);
		Frames (1);
	}

	/// <summary>
	/// Calls a public method of one of the game's behaviours, as a scene link would: on the active
	/// scene's component of that type, or a static one.
	/// </summary>
	static void Call (string target, string[] args) {
		string[] parts = target.Split ('.');
		Type type = typeof (Manage).Assembly.GetTypes ().FirstOrDefault (t => t.Name == parts [0] && typeof (MonoBehaviour).IsAssignableFrom (t));
		MethodInfo method = type?.GetMethods ().FirstOrDefault (m => m.Name == parts [1] && m.GetParameters ().Count (p => !p.IsOptional) <= args.Length && args.Length <= m.GetParameters ().Length);
		if (method == null) {
			throw new ArgumentException ("no public method " + target + " taking " + args.Length + " arguments");
		}
		object instance = null;
		if (!method.IsStatic) {
			instance = Engine.Objects.Where (o => o.activeInHierarchy).Select (o => o.GetComponent (type)).FirstOrDefault (c => c != null);
			if (instance == null) {
				throw new ArgumentException ("no active " + parts [0]);
			}
		}
		ParameterInfo[] parameters = method.GetParameters ();
		object[] values = parameters.Select ((p, i) => i < args.Length ? Parse (args [i], p.ParameterType) : Type.Missing).ToArray ();
		object result = method.Invoke (instance, values);
		if (method.ReturnType != typeof (void)) {
			Console.WriteLine (target + " = " + result);
		}
	}

	static object Parse (string text, Type type) {
		if (type.IsEnum) {
			return Enum.Parse (type, text, true);
		}
		if (type == typeof (GameObject)) {
			return Active (text);
		}
		if (typeof (Component).IsAssignableFrom (type)) {
			return Active (text).GetComponent (type);
		}
		return Convert.ChangeType (text, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Prints what the screen shows: the scene, the open popup or interstitial, each visible text, the
	/// buttons that can be clicked, the cups from left to right, the cup the ball shows under, and
	/// the sounds played since the last show.
	/// </summary>
	static void Show () {
		Console.WriteLine ("scene: " + (Navigation.LEVEL)UnityEngine.SceneManagement.SceneManager.GetActiveScene ().buildIndex);
		if (Notification.isOpened) {
			Console.WriteLine ("popup: " + Notification.Instance.CURRENT_ACTION);
		}
		if (CrossPromotion.IsShowingInterstitialAd ()) {
			Console.WriteLine ("ad: interstitial");
		}
		List<string> buttons = new List<string> ();
		List<Cup> cups = new List<Cup> ();
		Transform ball = null;
		foreach (GameObject g in Engine.Objects.Where (Visible)) {
			Text text = g.GetComponent<Text> ();
			TextMesh mesh = g.GetComponent<TextMesh> ();
			if (text != null || mesh != null) {
				string name = g.name == "Text" ? g.transform.parent.parent.name + " price" : g.name;
				Console.WriteLine (name + ": " + (text != null ? text.text : mesh.text).Replace ("\n", "\\n"));
			}
			// A sprite button takes a press only when no popup, update notice or interstitial is open.
			if (Clickable (g) || (g.GetComponent<ButtonSprite> () != null && !Notification.isOpened && !NewUpdateInfo.isOpen && !CrossPromotion.IsShowingInterstitialAd ())) {
				buttons.Add (g.name);
			}
			if (g.GetComponent<Cup> () != null) {
				cups.Add (g.GetComponent<Cup> ());
			}
			if (g.GetComponent<Ball> () != null && Visible (g.GetComponent<Ball> ().ballMesh)) {
				ball = g.transform;
			}
		}
		Console.WriteLine ("buttons: " + string.Join (", ", buttons));
		if (cups.Count > 0) {
			Console.WriteLine ("cups: " + string.Join (" ", cups.OrderBy (c => c.transform.position.x).Select (c => c.name)));
			if (ball != null) {
				Console.WriteLine ("ball: under " + cups.OrderBy (c => Math.Abs (c.transform.position.x - ball.position.x)).First ().name);
			}
		}
		Console.WriteLine ("sounds: " + string.Join (", ", AudioSource.played));
		AudioSource.played.Clear ();
	}
}
