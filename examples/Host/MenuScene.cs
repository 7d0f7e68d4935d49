// Scene 0: the NGUI main menu, wired the way the menu scripts expect it.
// Screens: Main → (Play / Online) Track → Start: Single Player (Race → Loading, Customize → Rider → Weapons → back)
// (with a random tip), or, online, Wi-Fi Lobby ⇄ Bluetooth Lobby; Main → Options, Store. Buttons carry a sprite child (the scripts tint it).
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the whole scene in a fixed order: the root and camera, the store and alert
		/// listeners, then the shared menu model, then every screen. Each screen is created before
		/// any button is wired, because buttons point at screens that are filled in further down.
		/// For example, Main's Play button targets the track screen before the track screen has any
		/// buttons.
		/// </summary>
		static void BuildMenu()
		{
			GameObject root = Make("UI Root");
			Add<UICamera>(Make("Camera", root, typeof(Camera)));
			Add<MainMenuInit>(Make("Menu Init"));
			GameObject store = Make("Store Listener");
			Add<ACIABAndroidEventListener>(store);
			Add<ACAmazonIAPEventListener>(store);
			Add<ACEtceteraAndroidEventListener>(Make("Alert Listener"));
			// The model is made before the screens because three screens hold it. The rider screen
			// shows it on enable, the weapons confirm gets it as bikerObject, and the store hides
			// it on enable.
			GameObject model = MenuModel();

			// Main is the only screen created with true as the third argument. The other nine get
			// false.
			GameObject main = MenuScreen("Main Screen", root, true), track = MenuScreen("Track Screen", root, false),
				single = MenuScreen("Single Player Screen", root, false), rider = MenuScreen("Rider Screen", root, false),
				weapons = MenuScreen("Weapons Screen", root, false), options = MenuScreen("Options Screen", root, false),
				loading = MenuScreen("Loading Screen", root, false), wifi = MenuScreen("Wi-Fi Lobby Screen", root, false),
				bluetooth = MenuScreen("Bluetooth Lobby Screen", root, false), shop = MenuScreen("Store Screen", root, false);

			// Main
			Add<ShowAdsOnEnable>(main);
			// Play and Online both switch from main to the same track screen. The only difference
			// between them is the isMultiplayer value set on the MenuMultiplayerSetter that is
			// added on top. Switch returns the button, so Add can attach this second component to
			// it.
			Add<MenuMultiplayerSetter>(Switch<SwitchMenus>(Button("Play Button", main, "PLAY"), main, track), s => s.isMultiplayer = false);
			Add<MenuMultiplayerSetter>(Switch<SwitchMenus>(Button("Online Button", main, "ONLINE"), main, track), s => s.isMultiplayer = true);
			Switch<SwitchMenus>(Button("Options Button", main, "OPTIONS"), main, options);
			Switch<SwitchMenus>(Button("Store Button", main, "STORE"), main, shop);
			GameObject unlock = Button("Unlock Button", main, "BUY GAME");
			Add<OnClickBuyFullVersion>(unlock, b => b.GooglePlayURL = "market://details?id=game.full");
			// The label that FullVersionLabel uses is the one Button made under unlock. In finds
			// it even if it is inactive.
			Add<FullVersionLabel>(unlock, f => f.buttonLabel = In<UILabel>(unlock));
			Add<ScoreLabel>(Label("Score Label", main).gameObject);
			Add<OnClickQuit>(Button("Quit Button", main, "QUIT"));
			Add<OnClickGameCenter>(Button("Game Center Button", main, "GAME CENTER"));
			Add<OnClickURLBasic>(Button("Rate Button", main, "RATE US"), u =>
				{ u.GooglePlayURL = "market://details?id=game"; u.AmazonURL = "amzn://apps/android?p=game"; u.DefaultURL = "http://127.0.0.1/game"; });
			GameObject site = Button("Website Button", main, "WEBSITE");
			Add<OnClickURL>(site, u => u.URL = "http://127.0.0.1/website");
			Add<DisableOnAmazon>(site);
			GameObject news = Label("News", main, "NEW TRACKS EVERY MONTH!").gameObject;
			// The news label is created first so that the News button's component can be pointed
			// at it.
			Add<SetActiveOnEnableInactiveOnClick>(Button("News Button", main, "NEWS"), s => s.gameObj = news);

			// Track choice
			UITexture preview = Add<UITexture>(Make("Preview", track));
			UILabel trackLabel = Label("Track Label", track);
			LevelScoreLabel best = Add<LevelScoreLabel>(Label("Best Score Label", track).gameObject);
			GameObject start = Button("Start Button", track, "PLAY");
			// The LoadMultiplayer component is kept in play because SelectNextLevel below needs it
			// as selectLevel. It is given both the single-player screen and the Wi-Fi lobby, so
			// one Start button serves both the Play path and the Online path.
			LoadMultiplayer play = Add<LoadMultiplayer>(start, l =>
			{
				l.currentObject = track; l.singleplayerScreen = single; l.wifiLobbyScreen = wifi;
				l.buttonLabel = In<UILabel>(start); l.background = In<UISprite>(start);
				// The locked text and the padlock are created inside the setup lambda as children
				// of the Start button itself.
				l.hoverText = Label("Start Locked Text", start, "BUY FULL VERSION TO UNLOCK").gameObject; l.padlock = Make("Start Padlock", start);
			});
			Add<HideAdsOnClick>(start);
			// Every object handed over here (play, preview, trackLabel, best) must already exist,
			// which is why this button is wired after them.
			Add<SelectNextLevel>(Button("Next Track Button", track, "NEXT TRACK"), s =>
				{ s.selectLevel = play; s.levelPreview = preview; s.levelLabel = trackLabel; s.levelScoreLabel = best; });
			// The tutorial text is built directly from a literal string through TextAsset.
			Add<TutorialButton>(Button("Track Help Button", track, "?"), t =>
				{ t.Key = "TrackTutorial"; t.Header = "CHOOSE A TRACK"; t.Content = new TextAsset("Tap NEXT TRACK to see the next track, then PLAY."); });
			// Switch requires T to be a SwitchMenus, so SwitchBuckMenus can be used here as the
			// kind of switch that every Back button gets.
			Switch<SwitchBuckMenus>(Button("Track Back Button", track, "BACK"), track, main);

			// Single player
			GameObject race = Button("Race Button", single, "RACE");
			// Race uses SelectLevel instead of a plain switch. It moves from the single-player
			// screen to the loading screen, where LoadSelectedLevel sits on the Loader.
			Add<SelectLevel>(race, l =>
			{
				l.currentObject = single; l.nextObject = loading; l.buttonLabel = In<UILabel>(race);
				l.hoverText = Label("Race Locked Text", race, "BUY FULL VERSION TO UNLOCK").gameObject; l.padlock = Make("Race Padlock", race);
			});
			Switch<SwitchMenus>(Button("Customize Button", single, "CUSTOMIZE"), single, rider);
			Switch<SwitchBuckMenus>(Button("Single Player Back Button", single, "BACK"), single, track);
			GameObject tips = Make("Tips", single);
			// Each of the three tips is a label under tips. RandomOnEnable is handed all three of
			// them.
			Add<RandomOnEnable>(tips, r => r.gameObjs = new[] {
				Label("Tip 1", tips, "TIP: TAP NITRO ON A STRAIGHT").gameObject,
				Label("Tip 2", tips, "TIP: HIT RIVALS BESIDE YOU").gameObject,
				Label("Tip 3", tips, "TIP: CHECKPOINTS ADD TIME").gameObject });

			// Rider look
			Add<SetActiveOnEnable>(rider, s => s.gameObj = model);
			GameObject skinNext = Button("Rider Next Button", rider, "NEXT");
			// One ConfirmSkin sits on the Next button, and it is passed to each of the four skin
			// buttons below as their confirm. It must therefore be created before them.
			ConfirmSkin confirmSkin = Add<ConfirmSkin>(skinNext, c =>
			{
				c.currentObject = rider; c.nextObject = weapons; c.effects = new[] { Make("Skin Lock Sparkle", rider) };
				c.buttonLabel = Label("Skin Lock Label", rider); c.specificLabel = Label("Skin Part Label", rider);
			});
			// The four ints act as one-hot flags in the order brain bucket, colour, rider, bike.
			// Here 1,0,0,0 means this button changes only the brain bucket. This is the only
			// button with a second unlock name, and both names go to its padlock.
			SkinButton("Helmet Button", rider, "BRAIN BUCKET", confirmSkin, 1, 0, 0, 0, "Hairdo", "HelmetColor");
			SkinButton("Gear Button", rider, "CHANGE GEAR", confirmSkin, 0, 1, 0, 0, "RiderColor");
			SkinButton("Rider Button", rider, "CHANGE RIDER", confirmSkin, 0, 0, 1, 0, "RiderSkin");
			// The bike button is kept because the BikeDescriptionManager is attached to it.
			GameObject bike = SkinButton("Bike Button", rider, "CHANGE BIKE", confirmSkin, 0, 0, 0, 1, "BikeSkin");
			UITexture description = Add<UITexture>(Make("Bike Description", rider));
			Add<BikeDescriptionManager>(bike, d =>
			{
				d.descriptionBox = description; d.totalBikeSkins = 4;
				// Four description textures, one per name. This count matches totalBikeSkins here,
				// as well as MenuModel's totalBikeSkins and its four Bike parts.
				d.bikeDescriptions = Array.ConvertAll(new[] { "GSX", "MUZ", "CBR", "CHP" }, n => (Texture)new Texture2D(n + " Description"));
			});
			Switch<SwitchBuckMenus>(Button("Rider Back Button", rider, "BACK"), rider, single);

			// Weapons
			GameObject weaponNext = Button("Weapons Next Button", weapons, "NEXT");
			// The weapons Next button leads back to the single-player screen. This closes the
			// customize loop: single, then rider, then weapons, then single again.
			ConfirmWeapon confirmWeapon = Add<ConfirmWeapon>(weaponNext, c =>
			{
				c.currentObject = weapons; c.nextObject = single; c.bikerObject = model; c.effects = new[] { Make("Weapon Lock Sparkle", weapons) };
				c.buttonLabel = Label("Weapon Lock Label", weapons); c.specificLabel = Label("Weapon Part Label", weapons);
			});
			Add<ForceWeaponsVisible>(weaponNext);
			// The flags work the same way as the skin flags: 1,0 changes the rider weapon and 0,1
			// changes the bike weapon.
			WeaponButton("Rider Weapon Button", weapons, "RIDER WEAPON", confirmWeapon, 1, 0, "PlayerWeapon");
			WeaponButton("Bike Weapon Button", weapons, "BIKE WEAPON", confirmWeapon, 0, 1, "BikeWeapon");
			Switch<SwitchBuckMenus>(Button("Weapons Back Button", weapons, "BACK"), weapons, rider);

			// Options
			Add<FullAdOnEnable>(options);
			// The text is "" rather than null, so Button still creates a label child. In then
			// finds that label for SetQuality and SetFX. With null there would be no UILabel, and
			// In's [0] index would throw.
			GameObject quality = Button("Quality Button", options, "");
			Add<SetQuality>(quality, q => q.qualityLabel = In<UILabel>(quality));
			GameObject fx = Button("FX Button", options, "");
			Add<SetFX>(fx, f => f.label = In<UILabel>(fx));
			Add<MusicButton>(Button("Music Button", options, "MUSIC"));
			GameObject credits = Label("Credits", options, "A GAME BY THE STUDIO").gameObject;
			Add<SetInactiveOnEnableActiveOnClick>(Button("Credits Button", options, "CREDITS"), s => s.gameObj = credits);
			Switch<SwitchBuckMenus>(Button("Options Back Button", options, "BACK"), options, main);

			// Store (the menu model is hidden while it is up)
			Add<SetInactiveOnlyOnEnable>(shop, s => s.gameObj = model);
			// A purchase is given the store as its current screen and main as its next screen.
			Add<OnClickBuy>(Button("Buy Button", shop, "BUY FULL VERSION"), b => { b.productString = "rsf3fullversion"; b.currentObject = shop; b.nextObject = main; });
			Add<OnClickRestorePurchases>(Button("Restore Purchases Button", shop, "RESTORE PURCHASES"));
			Switch<SwitchBuckMenus>(Button("Store Back Button", shop, "BACK"), shop, main);

			// Loading
			GameObject loader = Make("Loader", loading);
			// The returned label is not kept. Its only job is to exist as a child of the loader.
			Label("Loading Label", loader);
			Add<LoadSelectedLevel>(loader);

			// Wi-Fi lobby: PhotonInit hides the room controls and shows "Status" while waiting or joining
			GameObject status = Make("Status", wifi);
			Label("Status Label", status);
			// init is kept because the create and join buttons below both reference it.
			PhotonInit init = Add<PhotonInit>(wifi, p => p.labelObject = status);
			UIInput roomName = Add<UIInput>(Make("Room Name Input", wifi, typeof(BoxCollider)));
			UIPopupList rooms = Add<UIPopupList>(Make("Room List", wifi, typeof(BoxCollider)));
			Add<PhotonRoomList>(rooms.gameObject, r => r.roomList = rooms);
			GameObject create = Button("Create Room Button", wifi, "CREATE ROOM");
			Add<PhotonCreateRoom>(create, c => { c.photonInit = init; c.roomToCreateInput = roomName; });
			GameObject join = Button("Join Room Button", wifi, "JOIN ROOM");
			Add<PhotonJoinRoom>(join, j => { j.photonInit = init; j.roomList = rooms; });
			// hideObjects is assigned only after create and join exist, which is why it is set
			// here and not in the PhotonInit setup lambda.
			init.hideObjects = new[] { roomName.gameObject, rooms.gameObject, create, join };
			Add<LoadMultiplayerBluetooth>(Button("Bluetooth Button", wifi, "BLUETOOTH"), l => { l.currentObject = wifi; l.bluetoothLobbyScreen = bluetooth; });
			// Switch returns the Back button, so PhotonLeaveRoom goes on that same button as its
			// switch back to the track screen.
			GameObject leave = Switch<SwitchBuckMenus>(Button("Wi-Fi Back Button", wifi, "BACK"), wifi, track);
			Add<PhotonLeaveRoom>(leave);

			// Bluetooth lobby
			Add<OnClickDisconnectBluetooth>(Button("Disconnect Bluetooth Button", bluetooth, "DISCONNECT"));
			// This mirrors the Wi-Fi lobby's Bluetooth button, switching from the Bluetooth lobby
			// to the Wi-Fi lobby.
			Add<LoadMultiplayerWifi>(Button("Wi-Fi Button", bluetooth, "WI-FI"), l => { l.currentObject = bluetooth; l.wifiLobbyScreen = wifi; });
			Switch<SwitchBuckMenus>(Button("Bluetooth Back Button", bluetooth, "BACK"), bluetooth, track);
		}

		/// The rider on the bike shown behind the menus: PlayerSkinManager picks the parts, ACAnimLoop plays the bike's clips.
		static GameObject MenuModel()
		{
			GameObject model = Make("Menu Model");
			// The rider parts go under Biker, while the bikes and bike weapons go under the Bike
			// Rig, which carries the Animation that ACAnimLoop uses.
			GameObject biker = Make("Biker", model), rig = Make("Bike Rig", model, typeof(Animation));
			Add<ACAnimLoop>(rig);
			// Makes n children named from 1 upward, each with a MeshRenderer. For example,
			// ("Body", 4, biker) gives Body 1 to Body 4 under biker.
			Func<string, int, GameObject, GameObject[]> parts = (name, n, parent) =>
			{
				var list = new GameObject[n];
				for (int i = 0; i < n; i++) list[i] = Make(name + " " + (i + 1), parent, typeof(MeshRenderer));
				return list;
			};
			// Makes n textures named the same way, so ("Helmet", 6) gives Helmet 1 to Helmet 6.
			Func<string, int, Texture[]> textures = (name, n) =>
			{
				var list = new Texture[n];
				for (int i = 0; i < n; i++) list[i] = new Texture2D(name + " " + (i + 1));
				return list;
			};
			GameObject helmet = Make("Helmet", biker, typeof(MeshRenderer));
			GameObject[] bodies = parts("Body", 4, biker);
			// Only the helmet and the four bodies get a Diffuse material. The other parts keep
			// whatever MeshRenderer gives them.
			helmet.renderer.material = new Material(Shader.Find("Diffuse"));
			foreach (GameObject b in bodies) b.renderer.material = new Material(Shader.Find("Diffuse"));
			// Totals follow UnlockDetails.csv: hairdos 1..4 and helmets 1..6 (0 = none), 6 colours, 4 riders, 4 bikes, 4 rider weapons.
			Add<PlayerSkinManager>(model, p =>
			{
				p.isMenuModel = true;
				// The texture counts below follow these totals: 6 helmet textures for 6 helmet
				// colours and 6 gear textures for 6 rider colours. The hairdos, heads, bikes and
				// rider weapons are 4 parts each.
				p.totalHairdos = 4; p.totalHelmetColors = 6; p.totalRiderColors = 6; p.totalRiderSkins = 4; p.totalBikeSkins = 4;
				p.riderHelmetTextures = textures("Helmet", 6); p.riderBodyTextures = textures("Gear", 6);
				p.riderHairdos = parts("Hairdo", 4, biker); p.riderVisor = Make("Visor", biker); p.riderHelmet = helmet;
				p.riderHeads = parts("Head", 4, biker); p.riderBodies = bodies; p.bikes = parts("Bike", 4, rig);
				p.playerWeapons = parts("Rider Weapon", 4, biker);
				// Each bike weapon is a one-element array placed on the rig, not on the biker.
				p.bikeWeapon1 = parts("Bike Guns", 1, rig); p.bikeWeapon2 = parts("Bike Rockets", 1, rig);
			});
			return model;
		}

		/// A menu button: collider, sprite and (with a text) a label child.
		static GameObject Button(string name, GameObject parent, string text)
		{
			GameObject go = ButtonObject(name, parent);
			Add<UISprite>(Make(name + " Background", go));
			// The label is skipped only for null. An empty text still gets a label.
			if (text != null) Label(name + " Label", go, text);
			return go;
		}

		/// The first T under go, active or not.
		static T In<T>(GameObject go) where T : Component { return go.GetComponentsInChildren<T>(true)[0]; }

		/// <summary>
		/// Returns the button unchanged, so callers can add more components to it or keep it, as
		/// the Wi-Fi Back button does.
		/// </summary>
		static GameObject Switch<T>(GameObject button, GameObject current, GameObject next) where T : SwitchMenus
		{
			Add<T>(button, s => { s.currentObject = current; s.nextObject = next; });
			return button;
		}

		static GameObject SkinButton(string name, GameObject screen, string text, ConfirmSkin confirm, int brainBucket, int color, int riderSkin, int bikeSkin,
			string unlock, string secondUnlock = null)
		{
			GameObject go = Button(name, screen, text);
			// The padlock's name comes from replacing "Button" with "Padlock" in the button's
			// name, so "Helmet Button" becomes "Helmet Padlock". secondUnlock stays null unless it
			// is given.
			Add<PadlockToggle>(Make(name.Replace("Button", "Padlock"), go), p => { p.VariableName = unlock; p.SecondVariableName = secondUnlock; });
			Add<SelectSkin>(go, s => { s.confirmSkin = confirm; s.brainBucketChange = brainBucket; s.colorChange = color; s.riderChange = riderSkin; s.bikeChange = bikeSkin; });
			return go;
		}

		/// <summary>
		/// Unlike SkinButton, this returns nothing and takes a single unlock name.
		/// </summary>
		static void WeaponButton(string name, GameObject screen, string text, ConfirmWeapon confirm, int riderWeapon, int bikeWeapon, string unlock)
		{
			GameObject go = Button(name, screen, text);
			Add<PadlockToggle>(Make(name.Replace("Button", "Padlock"), go), p => p.VariableName = unlock);
			Add<SelectWeapon>(go, s => { s.confirmWeapon = confirm; s.playerWeaponChange = riderWeapon; s.bikeWeaponChange = bikeWeapon; });
		}
	}
}
