// One run of the game as the host does it: resets the engine and the stand-ins, opens scene 0 and runs typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// Drives one run of the game from typed text commands. The constructor puts the game's static
	/// fields back to their first-launch values, resets UnityHost, UICamera, PhotonServer and the
	/// other shared services, installs the scene list and opens scene 0. Each line passed to Do is
	/// split into words and dispatched on the first one. Most commands change input or objects and
	/// then run one frame so the game's scripts react. Any exception comes back as its message
	/// text, and Show and ShowObject read the game's state back out.
	/// </summary>
	public class Session
	{
		public const string Help =
@"click NAME            click an object (NGUI OnPress/OnClick, and OnMouseDown/Up)
press NAME | release NAME   hold or let go of an object (NGUI OnPress)
drag X Y              move the held pointer to X,Y (world units of the NGUI screen)
hover NAME | leave NAME     move the pointer onto or off an object (OnMouseEnter/Exit)
gui TEXT              click the on-screen (OnGUI) button showing TEXT (an image button: ""image NAME"")
key NAME [down|up]    tap a key, or hold it down / let it go (names as Unity's, e.g. escape, j, k)
button NAME down|up   hold or let go of an input button (e.g. Fire1)
axis NAME VALUE       set an input axis (e.g. Vertical 1)
touch X Y [PHASE] | touch none   one finger at X,Y (Began, Moved: a swipe from the last touch, Stationary, Ended), or no touch
tilt X Y Z            set the accelerometer
frames N | seconds S  run N frames or S seconds (60 frames a second)
load NAME|INDEX       load a scene
background on|off     the app goes to the background or comes back
show                  the loaded scene, quality level, active screens, labels, texts, alert, ads, URL, quit request
show NAME             one object: active or not, position, layer, its renderer's colour, texture, texture offset and shader, animation and sound playing
prefs                 the stored PlayerPrefs
alert BUTTON | alert cancel   press the alert's button or cancel it
type NAME = TEXT      type TEXT into the input field NAME (UIInput), or pick the listed item TEXT in the popup list NAME
remote create ROOM | remote join ROOM | remote leave   the other player (second Photon client) in the lobby
remote rpc METHOD [ARG]   the other player's RPC, delivered to its rider's view (""OpponentPlayer"") while both are in one room
help | quit
";

		public Session()
		{
			// Statics are restored before the resets and Scenes.Install, so the values Install
			// sets afterwards are not rolled back by the restore.
			FreshLaunch();
			UnityHost.Reset();
			Prime31StandIn.Reset();
			UICamera.ResetStandIn();
			PhotonServer.Reset();
			Scenes.Install();
			UnityHost.LoadScene(0);
		}

		/// <summary>
		/// Filled once per process, on the first Session: each captured static field mapped to its
		/// value at that moment.
		/// </summary>
		static Dictionary<FieldInfo, object> launchState;

		/// The build's settings in Globals: a launch keeps what they are set to (a test may pick the demo or Amazon build).
		static readonly string[] BuildFlags = { "isAmazonVersion", "isDemoVersion", "disableHighestQuality", "debug" };

		/// A new launch of the game: the game's static fields, but the build flags, get back their first launch's values.
		static void FreshLaunch()
		{
			// Later sessions only write the captured values back. For a reference-typed field this
			// restores the captured reference, so an object changed in place keeps its changes.
			if (launchState != null) { foreach (var kv in launchState) kv.Key.SetValue(null, kv.Value); return; }
			// Captures statics of global-namespace types in the game's assembly. Names containing
			// '<' are skipped, and so are constants, readonly fields and Globals' build flags, so
			// a flag set by a test survives each new launch.
			launchState = typeof(Globals).Assembly.GetTypes()
				.Where(t => t.Namespace == null && !t.IsGenericTypeDefinition && !t.Name.Contains('<'))
				.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				.Where(f => !f.IsLiteral && !f.IsInitOnly && !f.Name.Contains('<') && !(f.DeclaringType == typeof(Globals) && BuildFlags.Contains(f.Name)))
				.ToDictionary(f => f, f => f.GetValue(null));
		}

		public string Do(string line)
		{
			// The command is the first word. rest is the trimmed text after it, so a name with
			// spaces reaches Find whole: "click  Main Camera" gives rest "Main Camera".
			string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0) return "";
			string rest = line.Trim().Substring(w[0].Length).Trim();
			// Any failure returns its message plus a newline, including index errors from a
			// missing argument such as "axis Vertical" with no value.
			try
			{
				switch (w[0])
				{
					case "help": return Help;
					// The NGUI click, then OnMouseDown and OnMouseUp, all happen before the single
					// frame runs.
					case "click": { GameObject go = Find(rest); UICamera.Click(go); go.SendMessage("OnMouseDown", SendMessageOptions.DontRequireReceiver); go.SendMessage("OnMouseUp", SendMessageOptions.DontRequireReceiver); return Frames(1); }
					case "press": UICamera.Press(Find(rest), true); return Frames(1);
					case "release": UICamera.Press(Find(rest), false); return Frames(1);
					// Only the point of the last raycast hit moves; the rest of that hit is kept.
					case "drag": { RaycastHit hit = UICamera.lastHit; hit.point = new Vector3(F(w[1]), F(w[2]), 0f); UICamera.lastHit = hit; return Frames(1); }
					case "hover": Find(rest).SendMessage("OnMouseEnter", SendMessageOptions.DontRequireReceiver); return Frames(1);
					case "leave": Find(rest).SendMessage("OnMouseExit", SendMessageOptions.DontRequireReceiver); return Frames(1);
					case "gui": return ClickGui(rest);
					case "key":
						// With a third word, "down" holds the key and any other word releases it.
						// Without one, the key is held for one frame and released for another,
						// which is two frames in all.
						if (w.Length > 2) { Input.SetKey(w[1], w[2] == "down"); return Frames(1); }
						Input.SetKey(w[1], true); Frames(1); Input.SetKey(w[1], false); return Frames(1);
					case "button": Input.SetButton(w[1], w[2] == "down"); return Frames(1);
					// The axis, tilt and "touch none" commands run no frame; the value is seen at
					// the next command that does.
					case "axis": Input.SetAxis(w[1], F(w[2])); return "";
					case "touch":
						if (w[1] == "none") { Input.SetTouches(); return ""; }
						// Without a phase the touch is Stationary. For example, "touch 100 200
						// Moved" after a touch at 100,100 reports a delta of (0,100).
						var phase = w.Length > 3 ? (TouchPhase)Enum.Parse(typeof(TouchPhase), w[3], true) : TouchPhase.Stationary;
						var at = new Vector2(F(w[1]), F(w[2]));
						// A moved finger reports how far it went since the last touch; it rests (Stationary) after the frame.
						Vector2 delta = phase == TouchPhase.Moved && Input.touchCount > 0 ? at - Input.GetTouch(0).position : Vector2.zero;
						Input.SetTouches(new Touch { position = at, deltaPosition = delta, phase = phase });
						Frames(1);
						if (phase == TouchPhase.Moved) Input.SetTouches(new Touch { position = at, phase = TouchPhase.Stationary });
						return "";
					case "tilt": Input.acceleration = new Vector3(F(w[1]), F(w[2]), F(w[3])); return "";
					case "frames": return Frames(int.Parse(w[1]));
					// Seconds are rounded to frames at 60 a second, so 0.5 gives 30 frames and
					// 0.01 gives 1.
					case "seconds": return Frames((int)Math.Round(F(w[1]) * 60));
					case "load":
						// Numeric text always loads by index, so a scene whose name is all digits
						// can't be loaded by name.
						if (int.TryParse(rest, out int index)) Application.LoadLevel(index); else Application.LoadLevel(rest);
						return Frames(1);
					case "background": UnityHost.SendToAll("OnApplicationPause", w[1] == "on"); return Frames(1);
					case "show": return rest == "" ? Show() : ShowObject(rest);
					// Keys are sorted so the listing reads the same each time.
					case "prefs": return string.Join("", PlayerPrefs.Keys.OrderBy(k => k).Select(k => k + " = " + PrefValue(k) + "\n"));
					case "alert":
						if (rest == "cancel") EtceteraAndroid.CancelAlert(); else EtceteraAndroid.PressAlertButton(rest);
						return Frames(1);
					case "type":
					{
						// The object must carry a UIPopupList or a UIInput. A popup only accepts
						// text that is already one of its items.
						GameObject go = Find(Before(rest));
						UIPopupList list = go.GetComponent<UIPopupList>();
						if (list == null) go.GetComponent<UIInput>().value = After(rest);
						else if (list.items.Contains(After(rest))) list.value = After(rest);
						else throw new HostError("'" + Before(rest) + "' does not list '" + After(rest) + "'");
						return Frames(1);
					}
					case "remote": return Remote(w[1], rest.Substring(w[1].Length).Trim());
					default: return "unknown command: " + w[0] + " (try help)\n";
				}
			}
			catch (Exception e) { return e.Message + "\n"; }
		}

		class HostError : Exception { public HostError(string m) : base(m) { } }

		/// <summary>
		/// Both helpers split at the first " = ". Without it, Before returns the whole text and
		/// After returns an empty string.
		/// </summary>
		static string Before(string s) { int i = s.IndexOf(" = "); return i < 0 ? s : s.Substring(0, i); }
		static string After(string s) { int i = s.IndexOf(" = "); return i < 0 ? "" : s.Substring(i + 3); }

		/// <summary>
		/// The invariant culture makes "0.5" parse the same under any locale.
		/// </summary>
		static float F(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

		static GameObject Find(string name)
		{
			// GameObject.Find sees only active objects, hence the wording of the error.
			GameObject go = GameObject.Find(name);
			if (go == null) throw new HostError("no active object named '" + name + "'");
			return go;
		}

		static string Remote(string what, string arg)
		{
			// leave counts as done only if the other player was in a room before leaving.
			bool done;
			if (what == "create") done = PhotonRemote.CreateRoom(arg);
			else if (what == "join") done = PhotonRemote.JoinRoom(arg);
			else if (what == "leave") { done = PhotonRemote.room != null; PhotonRemote.LeaveRoom(); }
			else if (what == "rpc")
			{
				// The method name, then at most one argument, always sent as a string. "rpc
				// SetName Red Fox" sends "Red Fox" whole.
				string[] m = arg.Split(new[] { ' ' }, 2);
				PhotonView view = Find("OpponentPlayer").GetComponent<PhotonView>();
				done = PhotonRemote.SendRPC(view, m[0], m.Length > 1 ? new object[] { m[1] } : new object[0]);
			}
			else throw new HostError("remote create|join|leave|rpc");
			// One frame so the local game handles what the other player did before the reply.
			Frames(1);
			return done ? "" : "the other player could not " + what + " " + arg + "\n";
		}

		static string Frames(int n) { UnityHost.RunFrames(n); return ""; }

		static string ClickGui(string text)
		{
			// A frame first so GUI.Drawn lists this frame's OnGUI buttons. "Button [10,20,100,40]
			// PLAY" gives r = 10,20,100,40 and a click at (60,40); a second frame handles the
			// click.
			Frames(1);
			foreach (string drawn in GUI.Drawn)
			{
				// entries read "Button [x,y,w,h] text"
				if (!drawn.StartsWith("Button [") || !drawn.EndsWith("] " + text)) continue;
				float[] r = drawn.Substring(8, drawn.IndexOf(']') - 8).Split(',').Select(F).ToArray();
				GUI.ClickPosition = new Vector2(r[0] + r[2] / 2, r[1] + r[3] / 2);
				return Frames(1);
			}
			throw new HostError("no on-screen button '" + text + "'");
		}

		static string PrefValue(string key)
		{
			// A missing key shows as empty. Otherwise the int value, as text, is passed as
			// GetString's default.
			return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetString(key, PlayerPrefs.GetInt(key, 0).ToString()) : "";
		}

		/// <summary>
		/// Newlines are escaped so each label or text stays on one output line.
		/// </summary>
		static string Escape(string s) { return (s ?? "").Replace("\n", "\\n"); }

		/// <summary>
		/// The path reads from the root down, e.g. "UI Root/GameOverlay/Timer".
		/// </summary>
		static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

		/// What a player sees and hears of one object (by name or path, active or not; an active one first).
		static string ShowObject(string name)
		{
			// Prefixing "/" means only whole trailing names match: "Timer" matches
			// ".../GameOverlay/Timer" but not ".../GameTimer". Sorting on !activeInHierarchy puts
			// active objects first.
			GameObject go = UnityHost.Objects.Where(o => ("/" + Path(o.transform)).EndsWith("/" + name)).OrderBy(o => !o.activeInHierarchy).FirstOrDefault();
			if (go == null) throw new HostError("no object named '" + name + "'");
			var sb = new StringBuilder(Path(go.transform) + ": " + (go.activeInHierarchy ? "active" : "inactive") + ", position " + go.transform.position + ", layer " + LayerMask.LayerToName(go.layer) + "\n");
			Material m = go.renderer != null ? go.renderer.sharedMaterial : null;
			if (m != null) sb.AppendLine("renderer: colour " + m.color + ", texture " + (m.mainTexture != null ? m.mainTexture.name : "none") + ", offset " + m.GetTextureOffset("_MainTex") + ", shader " + (m.shader != null ? m.shader.name : "none"));
			if (go.animation != null) foreach (AnimationState a in go.animation) if (a.enabled) sb.AppendLine("animation: " + a.name);
			foreach (AudioSource a in go.GetComponents<AudioSource>()) if (a.isPlaying) sb.AppendLine("sound: " + a.clip.name);
			return sb.ToString();
		}

		public static string Show()
		{
			var sb = new StringBuilder();
			sb.AppendLine("scene: " + Application.loadedLevelName + " (" + Application.loadedLevel + ")");
			sb.AppendLine("quality: " + QualitySettings.names[QualitySettings.GetQualityLevel()] + " (" + QualitySettings.GetQualityLevel() + ")");
			// Screens is the list Scenes built for the loaded scene. The null check drops
			// destroyed ones, and only screens active in the hierarchy are listed.
			List<GameObject> screens = Scenes.Screens.Where(s => s != null && s.activeInHierarchy).ToList();
			if (screens.Count > 0) sb.AppendLine("screens: " + string.Join(", ", screens.Select(s => s.name)));
			foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>())
				if (label.enabled && !string.IsNullOrEmpty(label.text)) sb.AppendLine("label " + Path(label.transform) + ": " + Escape(label.text));
			foreach (UIPopupList popup in UnityEngine.Object.FindObjectsOfType<UIPopupList>())
				sb.AppendLine("popup " + Path(popup.transform) + ": " + popup.value + " [" + string.Join(" | ", popup.items) + "]");
			foreach (GUIText text in UnityEngine.Object.FindObjectsOfType<GUIText>())
				if (text.enabled && !string.IsNullOrEmpty(text.text)) sb.AppendLine("text " + Path(text.transform) + ": " + Escape(text.text));
			foreach (string drawn in GUI.Drawn) sb.AppendLine("gui " + Escape(drawn));
			if (EtceteraAndroid.CurrentAlert != null) sb.AppendLine("alert: " + EtceteraAndroid.CurrentAlert);
			sb.AppendLine("banner: " + (AdMobAndroid.BannerShown ? "shown" : "hidden") + ", full-screen ads shown: " + AdMobAndroid.InterstitialsDisplayed);
			if (Application.OpenedUrl != null) sb.AppendLine("url: " + Application.OpenedUrl);
			if (Application.QuitRequested) sb.AppendLine("quit requested");
			// Only a scale other than 1 is reported, for example 0 while paused.
			if (Time.timeScale != 1f) sb.AppendLine("time scale: " + Time.timeScale.ToString(CultureInfo.InvariantCulture));
			return sb.ToString();
		}
	}
}
