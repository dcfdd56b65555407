// The host's part of the engine: the game's scene, built in code where the engine would load it from
// its scene file. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class Scene {
	/// <summary>
	/// These are the components that Program reaches directly: SendMessage targets, the menu's
	/// sounds and panels, and the inventory for drag.
	/// </summary>
	public static GameControl gameControl;
	public static Menu menu;
	public static Inventory inventory;
	/// <summary>The buttons wired to a method other than eButton.Selected.</summary>
	public static Dictionary<GameObject, Action> wired = new Dictionary<GameObject, Action>();

	/// <summary>
	/// Each name becomes an empty child of Menu in this order, which is the order the show command
	/// lists them in.
	/// </summary>
	static readonly string[] Panels = { "Title", "Game", "Main", "Instructs", "TutorialQuestion", "Tutorial", "GameOver", "Settings", "Language", "Credits", "Inventory", "Unlock", "UnlockCoins", "RewardCoins", "RewardTheme", "FadeOut", "Cheat", "FriendCoins", "Crash" };
	/// <summary>
	/// Each language becomes an eButton of that name on the Language panel.
	/// </summary>
	static readonly string[] Languages = { "English", "Italian", "German", "French", "Spanish", "Portuguese", "Russian", "Japanese", "ChineseSimplified", "ChineseTraditional", "Korean" };

	static GameObject Add (Transform parent, string name, params Type[] types) {
		// A RectTransform goes to the constructor so that it becomes the object's transform. For
		// example, "Chest" is given RectTransform and Image, so it gets a RectTransform and then
		// an added Image.
		GameObject go = new GameObject(name, Array.FindAll(types, t => t == typeof(RectTransform)));
		// A null parent leaves the object as a scene root, as for the Main Camera.
		go.transform.parent = parent;
		foreach (Type t in types) {
			if (t != typeof(RectTransform)) go.AddComponent(t);
		}
		return go;
	}

	static T Add<T> (Transform parent, string name, params Type[] types) where T : Component {
		GameObject go = Add(parent, name, types);
		// This returns the T already added from the type list, or adds one. Add<Text>(t, "Scroll",
		// RectTransform, ScrollLockUI) has no Text in its list, so a Text is added.
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}

	/// <summary>
	/// A text showing one of GameControl's values, named after it.
	/// </summary>
	static GameObject Label (Transform parent, string data) {
		// The label is named after its data key, so tap and inspect find it as "score" or "coins".
		GameObject go = Add(parent, data, typeof(Text));
		go.AddComponent<DataUI>().data = data;
		return go;
	}

	static GameObject Caption (Transform parent, string stringID) {
		// Every caption is named "Caption", so Find by name returns the first active one in scene
		// order.
		GameObject go = Add(parent, "Caption", typeof(Text));
		go.AddComponent<TranslateUI>().stringID = stringID;
		return go;
	}

	static GameObject Buttons (Transform parent, params string[] actions) {
		GameObject last = null;
		// Each action name becomes an object of that name with an eButton. The last one made is
		// returned, so Buttons(t, "Back") gives the Back button, and an empty list gives null.
		foreach (string action in actions) last = Add(parent, action, typeof(eButton));
		return last;
	}

	static GameObject Child (Transform parent, string name) {
		foreach (Transform child in parent) {
			// Only direct children are searched, the first match wins, and a missing name gives
			// null.
			if (child.name == name) return child.gameObject;
		}
		return null;
	}

	static Transform Prefab (Transform holder, string name, params Type[] types) {
		return Add(holder, name, types).transform;
	}

	static Transform Obstacle (Transform holder, string name) {
		// Each obstacle is a 1 by 0.5 by 1 box for the engine's overlap test.
		Transform obstacle = Prefab(holder, name, typeof(Scroller), typeof(GameEnder), typeof(Collider), typeof(Wall));
		obstacle.GetComponent<Collider>().size = new Vector3(1, 0.5f, 1);
		return obstacle;
	}

	static Transform Player (Transform holder, string name) {
		Transform player = Prefab(holder, name);
		// Only the body carries the "Player" tag that Coin.OnTriggerEnter checks, and the player
		// root has no collider.
		GameObject body = Add(player, "Body", typeof(Collider));
		body.tag = "Player";
		// Against an obstacle, the reach is (1 + 0.5) / 2 = 0.75 across and (0.5 + 0.5) / 2 = 0.5
		// up.
		body.GetComponent<Collider>().size = new Vector3(0.5f, 0.5f, 1);
		Add(player, "Trail", typeof(ParticleSystem), typeof(Trail));
		return player;
	}

	static Theme AddTheme (Transform holder, Transform prefabs, string id, string title) {
		Theme theme = Add<Theme>(holder, id);
		theme.id = id;
		theme.title = title;
		theme.storeKitID = id;
		// The icon and player are built under the inactive Prefabs holder, so they stay asleep.
		theme.icon = Prefab(prefabs, id + "Icon");
		Add(theme.icon, "Mesh", typeof(MeshRenderer));
		theme.player = Player(prefabs, id + "Player");
		return theme;
	}

	/// <summary>
	/// Builds the first scene under an inactive root, sets its fields, registers the level "Main",
	/// then activates the root, as the engine does when it loads a scene.
	/// </summary>
	public static void Build () {
		GameObject root = new GameObject("GameControl");
		// The root stays inactive while it is built, so no Awake or OnEnable runs before every
		// field below is set.
		root.SetActive(false);
		gameControl = root.AddComponent<GameControl>();
		gameControl.englishFont = new Font { name = "EnglishFont" };
		gameControl.otherFont = new Font { name = "OtherFont" };
		gameControl.sound100 = new[] { new AudioClip { name = "Blank" } };

		Transform prefabs = Add(root.transform, "Prefabs").transform;
		// Everything under Prefabs is inactive in the hierarchy, so these templates never wake.
		prefabs.gameObject.SetActive(false);
		Transform background = Prefab(prefabs, "Background");
		Transform obstacle = Obstacle(prefabs, "Obstacle1");
		Transform obstacle2 = Obstacle(prefabs, "Obstacle2");
		gameControl.coinPrefab = Prefab(prefabs, "Coin", typeof(Scroller), typeof(Coin), typeof(Collider), typeof(Spin));
		gameControl.specials = new[] { Prefab(prefabs, "eggs", typeof(Scroller), typeof(Coin), typeof(Collider)), Prefab(prefabs, "boots", typeof(Scroller), typeof(Coin), typeof(Collider)) };
		// Coin passes its object name to AddSpecial, so the names "eggs" and "boots" are the keys.
		foreach (Transform special in gameControl.specials) special.GetComponent<Coin>().special = true;

		Transform themes = Add(root.transform, "Themes").transform;
		themes.gameObject.SetActive(false);
		List<Theme> list = new List<Theme>();
		// Each theme's title is its id in lower case, and all themes share one background and both
		// obstacles.
		foreach (string id in new[] { "Scuba", "Shark", "Robot", "Monkey", "Centurion", "Bunny" }) {
			Theme theme = AddTheme(themes, prefabs, id, id.ToLower());
			theme.background = background;
			theme.obstacle = obstacle;
			theme.obstacle2 = obstacle2;
			list.Add(theme);
		}
		// Indexes 3 to 5 are Monkey, Centurion and Bunny, in the order of the array above.
		list[3].hidden = list[4].hidden = list[5].hidden = true;
		list[3].hiddenMenu = "FriendInvite";
		list[3].hiddenMessage = "monkey_hint";
		list[4].hiddenMessage = "centurion_hint";
		// This matches the name of the "eggs" special prefab.
		list[5].collect = "eggs";
		gameControl.themes = list.ToArray();

		Camera iconCamera = Add<Camera>(root.transform, "IconCamera");
		Transform icons = Add(iconCamera.transform, "Icons").transform;
		Add(iconCamera.transform, "Upsell", typeof(UpsellIcon));

		menu = Add<Menu>(root.transform, "Menu");
		menu.soundPress = new AudioClip { name = "Press" };
		menu.soundRelease = new AudioClip { name = "Release" };
		Dictionary<string, Transform> panel = new Dictionary<string, Transform>();
		foreach (string name in Panels) panel[name] = Add(menu.transform, name).transform;

		Transform t = panel["Title"];
		Label(t, "top");
		Label(t, "version");
		Label(t, "press_to_dash");
		Label(t, "title");
		Buttons(t, "Start", "Settings", "Inventory", "FreeCoins", "MoreGames", "FriendCoins");
		// Start gets an Image, so inspect prints its colour.
		Child(t, "Start").AddComponent<Image>();
		PulseColor pulseColor = Child(t, "Start").AddComponent<PulseColor>();
		pulseColor.startColor = Color.white;
		pulseColor.endColor = new Color(1, 0.8f, 0.2f);
		pulseColor.duration = 1;
		PlatformImage platform = Add<PlatformImage>(t, "Platform", typeof(Image));
		platform.iosImage = new Sprite { name = "ios" };
		platform.androidImage = new Sprite { name = "android" };
		SocialButtons social = Add<SocialButtons>(t, "SocialButtons");
		Image socialImage = Add<Image>(social.transform, "Social");
		// The Social image has no eButton, so tapping it runs social.Toggle through the wired
		// table.
		wired[socialImage.gameObject] = social.Toggle;
		social.platformImage = socialImage;
		social.apple = new Sprite { name = "apple" };
		social.google = new Sprite { name = "google" };
		Buttons(social.transform, "Leaderboard", "Achievements", "Quests");
		social.buttons = new[] { Child(social.transform, "Leaderboard"), Child(social.transform, "Achievements"), Child(social.transform, "Quests") };
		int slot = 0;
		// The pre-increment places the buttons at 60, 120 and 180.
		foreach (GameObject b in social.buttons) b.transform.localPosition = new Vector3(0, 60 * ++slot, 0);

		t = panel["Game"];
		foreach (string data in new[] { "score", "bonus", "coins", "collectmessage", "tutorialHint" }) Label(t, data);

		t = panel["Main"];
		GameObject hint = Caption(t, "press_to_dash");
		HideTimer hideTimer = t.gameObject.AddComponent<HideTimer>();
		hideTimer.hide = new[] { hint };
		hideTimer.hideAfterSeconds = 3;

		Instructions instructions = Add<Instructions>(panel["Instructs"], "Lines", typeof(Text));
		instructions.lines = new[] { "Hold to dash", "Dodge the walls", "Catch the coins" };

		Caption(panel["TutorialQuestion"], "tutorial_question");
		Buttons(panel["TutorialQuestion"], "TutorialYes", "TutorialNo");
		Buttons(panel["Tutorial"], "TutorialDone");
		Add<PingPong>(panel["Tutorial"], "Finger").endOffset = new Vector3(0, -40, 0);

		t = panel["GameOver"];
		Caption(t, "game_over");
		Label(t, "scoreFinal").AddComponent<SlideIn>();
		Label(t, "top");
		Label(t, "feature");
		Add(t, "Score", typeof(Text), typeof(ScoreUI));
		Buttons(t, "Restart", "Feature", "Inventory", "Settings", "FreeCoins", "Leaderboard", "MoreGames", "FriendCoins");
		Child(t, "Feature").AddComponent<Pulse>();
		// Replay is both an eButton and a label fed by "replay_button".
		Add(t, "Replay", typeof(eButton), typeof(Text)).AddComponent<DataUI>().data = "replay_button";
		Add(t, "Promo", typeof(Image), typeof(PromoImage));

		t = panel["Settings"];
		Caption(t, "settings");
		foreach (string data in new[] { "Sound", "Tutorial", "Battery" }) {
			// The toggle is named "SoundToggle" with data key "sound", and its Text is then set to
			// "Sound".
			Add(t, data + "Toggle", typeof(eButton), typeof(Text)).AddComponent<OnOffUI>().data = data.ToLower();
			Child(t, data + "Toggle").GetComponent<Text>().text = data;
		}
		Buttons(t, "Language", "Restore", "CoinDoubler", "Credits", "Back");
		HideObject hideDoubler = t.gameObject.AddComponent<HideObject>();
		hideDoubler.data = "coinDoubler";
		// The CoinDoubler button must already exist, so this comes after the Buttons call.
		hideDoubler.objectToHide = Child(t, "CoinDoubler");
		hideDoubler.reverse = true;

		Caption(panel["Language"], "language");
		Buttons(panel["Language"], Languages);
		Buttons(panel["Language"], "Back");

		t = panel["Credits"];
		Caption(t, "credits");
		Add<Text>(t, "Scroll", typeof(RectTransform), typeof(ScrollLockUI)).text = "Made with the scripts in src/";
		Buttons(t, "Crash", "Back");

		t = panel["Inventory"];
		// The Inventory sits on the panel itself, so the drag command's active check follows the
		// panel.
		inventory = t.gameObject.AddComponent<Inventory>();
		Caption(t, "characters");
		Label(t, "coins");
		inventory.iconCamera = iconCamera;
		inventory.iconParent = icons;
		inventory.iconOffset = 3;
		inventory.itemName = Add<Text>(t, "Name");
		GameObject buy = Add(t, "Buy");
		// Buy has no eButton, so tapping it calls inventory.Buy through the wired table.
		wired[buy] = inventory.Buy;
		inventory.buyButtonText = Add<Text>(buy.transform, "Price");
		inventory.buyButtonImage = Add<Image>(buy.transform, "Sign");
		inventory.playSprite = new Sprite { name = "play" };
		inventory.buySprite = new Sprite { name = "buy" };
		inventory.chestSprite = new Sprite { name = "chest" };
		inventory.characterCounter = Add<Text>(t, "Counter");
		inventory.adMessage = Add<Text>(t, "Hint");
		inventory.starBurst = Add(t, "StarBurst", typeof(StarBurst));
		inventory.flash = Add(t, "Flash", typeof(Image));
		inventory.unlockedTextures = new[] { new Texture2D { name = "unlockedSelected" }, new Texture2D { name = "unlocked" } };
		inventory.lockedTextures = new[] { new Texture2D { name = "lockedSelected" }, new Texture2D { name = "locked" } };
		Buttons(t, "RewardTheme", "Restart", "Back");
		// The Restart object must already exist for Child to find it.
		t.gameObject.AddComponent<GameOverShow>().objectsToShow = new[] { Child(t, "Restart") };

		foreach (string name in new[] { "Unlock", "UnlockCoins" }) {
			t = panel[name];
			// Unlock and UnlockCoins share one layout and differ in caption, label, and the extras
			// below.
			Caption(t, name == "Unlock" ? "open_chest" : "free_chest");
			Label(t, name == "Unlock" ? "coinsNeeded" : "timeLeft");
			OpenTreasure treasure = t.gameObject.AddComponent<OpenTreasure>();
			GameObject chest = Add(t, "Chest", typeof(RectTransform), typeof(Image));
			// Chest has no eButton, so tapping it runs treasure.Open.
			wired[chest] = treasure.Open;
			Animation box = Add<Animation>(t, "Box");
			box.clip = new AnimationClip { name = "Open" };
			treasure.animationToPlay = new[] { box };
			// Buttons returns the last button made, which here is Back.
			GameObject back = Buttons(t, "Back");
			if (name == "Unlock") {
				chest.AddComponent<Jiggle>();
				// Only Unlock jiggles its chest and lists the chest and Back in buttonsToHide.
				treasure.buttonsToHide = new[] { chest, back };
			}
		}

		Caption(panel["RewardCoins"], "you_got");
		Label(panel["RewardCoins"], "rewardAmount");
		Buttons(panel["RewardCoins"], "Back");

		Caption(panel["RewardTheme"], "new_character");
		Add(panel["RewardTheme"], "RewardIcon", typeof(RewardIcon));
		Label(panel["RewardTheme"], "themeName");
		Buttons(panel["RewardTheme"], "Back");

		Add(panel["FadeOut"], "Wipe", typeof(Image));

		Label(panel["Cheat"], "cheats");
		Label(panel["Cheat"], "freebieCount");
		Buttons(panel["Cheat"], "CheatToggle", "CheatCoins", "CheatFreebie", "CheatReward", "CheatClear", "Back");

		Caption(panel["FriendCoins"], "friend_coins");
		Label(panel["FriendCoins"], "friend_desc1");
		Buttons(panel["FriendCoins"], "Back");

		Add(panel["Crash"], "Message", typeof(Text), typeof(MessageUI));
		Buttons(panel["Crash"], "Back");

		// Level "Main" gets index 0. On load, every root not kept on load is destroyed, and only a
		// camera tagged MainCamera is built.
		Engine.AddScene("Main", () => Add(null, "Main Camera", typeof(Camera)).tag = "MainCamera");
		// Activating the root runs Awake and OnEnable through the tree, and Start waits for the
		// first frame.
		root.SetActive(true);
	}
}
