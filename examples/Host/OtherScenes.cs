// Scenes for classes of other versions of the game: only the host's load command opens them.
// "OnGUI Menu": mainmenu with carselection's camera and loading's GUIText (buttons are GUITextures' images, named
// after what they do: `gui image Play`). "Quality Menu": MainMenuManager's quality buttons. "Other Pieces": ACInput,
// ACComputerCheckpoints with resetcar on a car, newGame, brakes, staticscript, WeaponManager, RiderBikeSelector, MenuItems.
using System;
using System.Linq;
using UnityEngine;

namespace Host
{
	/// Host wiring, as NGUI's UIButtonMessage does in the other versions' menus: a click runs the given call.
	public class OnClickCall : MonoBehaviour
	{
		public Action call;
		void OnClick() { call(); }
	}

	public static partial class Scenes
	{
		static void BuildOtherVersion(string name)
		{
			if (name == "OnGUI Menu") BuildOnGuiMenu();
			else if (name == "Quality Menu") BuildQualityMenu();
			else BuildOtherPieces();
		}

		static void BuildOnGuiMenu()
		{
			GameObject spots = Make("Showcase");
			int n = 0;
			Func<string, Transform> spot = s => { Transform t = Make(s, spots).transform; t.position = new Vector3(20 * n++, 0, 0); return t; };
			int levels = UnityHost.SceneNames.Count(s => s.StartsWith("Level "));
			carselection cam = Add<carselection>(Make("Menu Camera", null, typeof(Camera)), c =>
			{
				c.mainmenu = c.target = spot("Main Spot");
				c.bikeTargets = Enumerable.Range(1, 3).Select(i => spot("Bike " + i)).ToArray();
				c.levelTargets = Enumerable.Range(1, levels).Select(i => spot("Track " + i)).ToArray();
				c.loading = spot("Loading Spot");
			});
			GameObject loadingText = Make("Loading", null, typeof(GUIText));
			loading load = Add<loading>(loadingText, l => l.loadingGUiText = loadingText.GetComponent<GUIText>());

			GameObject menu = Make("Main Menu");
			int slot = 0;
			// Each button its own rect (origin, no scale: the inset is the rect), so one click presses one button.
			Func<string, GUITexture> tex = s => Add<GUITexture>(Make(s, menu), g =>
			{
				g.transform.localScale = Vector3.zero;
				g.texture = new Texture2D(s);
				g.pixelInset = new Rect(100 + 100 * (slot / 10), 50 * (slot++ % 10), 90, 40);
			});
			Add<mainmenu>(menu, m =>
			{
				m.carsel = cam; m.load = load; m.s1 = new GUISkin();
				m.playGameTexture = tex("Play"); m.otherOptionsTexture = tex("More"); m.paidVersionTexture = tex("Paid Version");
				m.quitTexture = tex("Quit"); m.optionsTexture = tex("Options"); m.helpTexture = tex("Help");
				m.websiteTexture = tex("Website"); m.creditsTexture = tex("Credits"); m.linksTexture = tex("Links");
				m.restorePurchasesTexture = tex("Restore Purchases"); m.mainMenuTexture = tex("Main Menu");
				m.backTexture = tex("Back"); m.nextTexture = tex("Next"); m.selectLevelTexture = tex("Select Level");
				m.raceTexture = tex("Race"); m.buyTexture = tex("Buy"); m.levelSelectTitleTexture = tex("Level Select");
				m.highQualityTexture = tex("High"); m.mediumQualityTexture = tex("Medium"); m.lowQualityTexture = tex("Low");
				m.helpTextures = new[] { tex("How To Play") }; m.creditsMenuTexture = tex("Credits Page");
				m.shareTexture = tex("Share"); m.achievementsTexture = tex("Achievements");
				m.links = new[] { new mainmenu.Link { guiTexture = tex("Link 1"), url = "http://127.0.0.1/link1" } };
				m.bikeUnlockXP = new[] { 0, 500, 1000 };
				m.levelUnlockXP = new[] { 0, 1000, 2000, 3000 };
				m.doesResetData = true;
			});
		}

		static void BuildQualityMenu()
		{
			GameObject menu = Make("Quality Menu");
			Add<MainMenuManager>(menu);
			foreach (var b in new[] { new[] { "High", "OnPressedHigh" }, new[] { "Medium", "OnPressMedium" }, new[] { "Low", "OnPressedLow" } })
				Add<OnClickCall>(ButtonObject(b[0], menu), c => c.call = () => menu.SendMessage(b[1]));
		}

		static Renderer Model(string name, GameObject parent, string texture = null)
		{
			var r = Add<MeshRenderer>(Make(name, parent), m => m.material = new Material(Shader.Find("Diffuse")));
			if (texture != null) r.material.mainTexture = new Texture2D(texture);
			return r;
		}

		static void BuildOtherPieces()
		{
			// ACInput with its on-screen buttons (NGUI presses).
			GameObject input = Make("Input");
			Func<string, ACInputButton> button = s => Add<ACInputButton>(ButtonObject(s, input));
			Add<ACInput>(input, i =>
			{
				i.gasButton = button("Gas"); i.brakeButton = button("Brake"); i.attackButton = button("Attack");
				i.trickButton = button("Trick"); i.nitroButton = button("Nitro"); i.pauseButton = button("Pause");
				i.cameraButton = button("Camera"); i.reverseCameraButton = button("Reverse Camera");
			});

			// A car driving up the z axis through 21 checkpoint zones from resetcar's fixed point, where "R" puts it back.
			GameObject car = Make("Car", null, typeof(BoxCollider), typeof(ACComputerCheckpoints), typeof(resetcar));
			car.transform.position = new Vector3(1449, 5, 520);
			Add<Rigidbody>(car, r => r.velocity = new Vector3(0, 0, 60));
			for (int i = 0; i < 21; i++)
			{
				GameObject zone = Make("Cube1", null, typeof(BoxCollider));
				zone.GetComponent<BoxCollider>().isTrigger = true;
				zone.transform.position = new Vector3(1449, 5, 530 + 10 * i);
			}

			Make("New Game", null, typeof(BoxCollider), typeof(newGame));
			Model("Brake Light", null).gameObject.AddComponent<brakes>();
			Make("Static", null, typeof(staticscript));
			Model("Menu Item", null).gameObject.AddComponent<MenuItems>();

			// WeaponManager: the rider screen's button opens the weapon screen, whose button steps the weapons.
			GameObject riderScreen = MenuScreen("Rider Screen", null, true);
			GameObject weaponScreen = MenuScreen("Weapon Screen", null, false);
			Func<string, GameObject> weapon = s => { GameObject w = MenuScreen(s, weaponScreen, false); w.AddComponent<Animation>(); return w; };
			Add<WeaponManager>(Make("Weapon Manager"), w =>
			{
				w.weaponScreen = weaponScreen;
				w.pickWeaponButton = ButtonObject("Pick Weapon", weaponScreen);
				w.streetbikeWeapons = new[] { weapon("Chain"), weapon("Bat"), weapon("Pipe") };
				w.harleyWeapons = new[] { weapon("Shotgun"), weapon("Axe") };
				w.copWeapons = new[] { weapon("Baton"), weapon("Taser") };
				w.streetbikeNumbers = new System.Collections.Generic.List<int> { 1 };
				w.harleyNumbers = new System.Collections.Generic.List<int> { 2 };
				w.copNumbers = new System.Collections.Generic.List<int> { 3 };
			});
			Add<OnClickCall>(ButtonObject("Choose Weapon", riderScreen), c => c.call = () => WeaponManager.SelectWeapon(riderScreen));
			Add<OnClickCall>(ButtonObject("Next Weapon", weaponScreen), c => c.call = () => WeaponManager.SelectWeapon(weaponScreen));

			// RiderBikeSelector: three riders (head and body) and three bikes; ragdolls to take their textures.
			GameObject models = Make("Garage");
			Func<string, Renderer> shown = s => { Renderer r = Model(s, models, s + " Skin"); Screens.Add(r.gameObject); return r; };
			Renderer[] heads = Enumerable.Range(1, 3).Select(i => shown("Rider Head " + i)).ToArray();
			Renderer[] bodies = Enumerable.Range(1, 3).Select(i => shown("Rider Body " + i)).ToArray();
			Renderer[] bikes = Enumerable.Range(1, 3).Select(i => shown("Bike Model " + i)).ToArray();
			Add<RiderBikeSelector>(models, s =>
			{
				s.riderHeadObjects = heads.Select(r => r.gameObject).ToArray(); s.riderHeadRenderers = heads;
				s.riderBodyObjects = bodies.Select(r => r.gameObject).ToArray(); s.riderBodyRenderers = bodies;
				s.bikeObjects = bikes.Select(r => r.gameObject).ToArray(); s.bikeRenderers = bikes;
			});
			foreach (string s in new[] { "Rider Ragdoll", "Head Ragdoll", "Bike Ragdoll" }) Model(s, null);
		}
	}
}
