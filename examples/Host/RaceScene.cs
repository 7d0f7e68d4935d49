// "Level N": a race scene, wired the way the race scripts expect it. A square circuit on one flat road box:
// waypoints run +z, +x, -z, -x around it (4 a side, the first of each side a checkpoint), walls stand at the
// road's edges and turn the bike onto the next side. The rider is the prefab SpawnAndFollow instantiates at "Respawn".
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// Side of the circuit, and how far the road and walls reach beyond it.
		public const float TrackSide = 120f, RoadMargin = 10f;
		public const int WaypointsPerSide = 4;

		/// Added by the pieces: index is the scene's build index; road is the flat road box
		/// ("Road", RoadSurface, top at y 0); waypoints is the "Waypoints" parent (children in lap order).
		static partial void AddRacePieces(int index, GameObject road, GameObject waypoints);

		static void BuildRace(int index)
		{
			GameObject road = Road();
			GameObject waypoints = Waypoints();
			Spawn("Respawn", new Vector3(0f, 0.55f, 3f));
			Spawn("Respawn1", new Vector3(4f, 0.55f, 3f));
			GameObject bounds = Make("bounds", null, typeof(BoxCollider));
			bounds.collider.isTrigger = true;
			bounds.transform.position = new Vector3(TrackSide / 2, -30f, TrackSide / 2);
			((BoxCollider)bounds.collider).size = new Vector3(1000f, 2f, 1000f);

			Hud();
			LevelControl(RiderPrefab());
			Rival(waypoints);
			AddRacePieces(index, road, waypoints);
		}

		// ---- track ----

		static GameObject Road()
		{
			GameObject road = Make("Road", null, typeof(BoxCollider), typeof(RoadSurface));
			road.transform.position = new Vector3(TrackSide / 2, -0.5f, TrackSide / 2);
			((BoxCollider)road.collider).size = new Vector3(TrackSide + 2 * RoadMargin, 1f, TrackSide + 2 * RoadMargin);
			var wall = new PhysicMaterial("Walls");
			float far = TrackSide + RoadMargin + 1f, mid = TrackSide / 2, len = TrackSide + 2 * RoadMargin + 4f;
			Wall("Wall North", new Vector3(mid, 1.5f, far), new Vector3(len, 3f, 2f), wall);
			Wall("Wall East", new Vector3(far, 1.5f, mid), new Vector3(2f, 3f, len), wall);
			Wall("Wall South", new Vector3(mid, 1.5f, -RoadMargin - 1f), new Vector3(len, 3f, 2f), wall);
			Wall("Wall West", new Vector3(-RoadMargin - 1f, 1.5f, mid), new Vector3(2f, 3f, len), wall);
			return road;
		}

		static void Wall(string name, Vector3 at, Vector3 size, PhysicMaterial material)
		{
			GameObject go = Make(name, null, typeof(BoxCollider));
			go.transform.position = at;
			((BoxCollider)go.collider).size = size;
			go.collider.sharedMaterial = material;
		}

		/// The waypoints in lap order: trigger boxes across the road on the TransparentFX layer (Car's check),
		/// each facing the way of travel; the first of each side is a checkpoint.
		static GameObject Waypoints()
		{
			GameObject parent = Make("Waypoints");
			parent.tag = "Waypoints";
			Vector3[] starts = { Vector3.zero, new Vector3(0f, 0f, TrackSide), new Vector3(TrackSide, 0f, TrackSide), new Vector3(TrackSide, 0f, 0f) };
			Vector3[] ways = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
			int n = 0;
			for (int side = 0; side < 4; side++)
				for (int i = 0; i < WaypointsPerSide; i++)
				{
					GameObject wp = Make("Waypoint " + n++, parent, typeof(BoxCollider));
					wp.layer = LayerMask.NameToLayer("TransparentFX");
					wp.transform.position = starts[side] + ways[side] * (TrackSide * (2 * i + 1) / (2 * WaypointsPerSide)) + Vector3.up;
					wp.transform.rotation = Quaternion.LookRotation(ways[side]);
					// deep along the road, so that a bounce off a wall can't step over it
					((BoxCollider)wp.collider).size = new Vector3(4 * RoadMargin, 4f, 10f);
					wp.collider.isTrigger = true;
					if (i == 0) wp.AddComponent<ACCheckpoint>();
				}
			return parent;
		}

		static void Spawn(string tag, Vector3 at)
		{
			GameObject go = Make(tag);
			go.tag = tag;
			go.transform.position = at;
		}

		// ---- level control: ranking, pause menu, the following camera ----

		static void LevelControl(GameObject rider)
		{
			GameObject lc = Make("LevelControl", null, typeof(AudioSource));
			lc.tag = "level control";
			GameObject countdown = MenuScreen("Countdown", Make("HUD Countdown"), false);
			GameObject text = Make("Position Text", null, typeof(GUIText));
			UnityHost.MakePrefab(text);
			Add<ranking>(lc, r => { r.displayText = text; r.countdownObject = countdown; r.globalSFXSource = lc.audio; r.checkpointClip = new AudioClip("checkpoint"); });
			Add<pauseMenu>(lc, p => { p.m_WinAudio = new AudioClip("win"); p.m_LoseAudio = new AudioClip("lose"); });
			GameObject cam = Make("Main Camera", lc, typeof(Camera), typeof(AudioListener));
			cam.tag = "MainCamera";
			Add<SpawnAndFollow>(cam, f =>
			{
				f.playerBike = rider;
				f.powerupPrefab = PowerupPrefab();
				f.powerupPopulationsLapOne = new[] { 1, 1, 1, 1 };
				f.powerupPopulationsLapTwo = new[] { 1, 1, 1, 1 };
				f.powerupPopulationsLapThree = new[] { 1, 1, 1, 1 };
				f.powerupPopulationsLapFour = new int[0];
				f.wayPointWidth = 2 * RoadMargin;
			});
		}

		/// The pickup SpawnAndFollow places: PowerupSpawner shows one of its four items (heart, invincibility,
		/// extra life, nitro) on its lap.
		static GameObject PowerupPrefab()
		{
			GameObject go = Make("Powerup");
			Type[] items = { typeof(ACItemHeartTrigger), typeof(ACItemInvincibleTrigger), typeof(ACItemLifeTrigger), typeof(ACItemNitroTrigger) };
			var shown = new GameObject[items.Length];
			for (int i = 0; i < items.Length; i++)
			{
				shown[i] = Make(items[i].Name.Replace("ACItem", "").Replace("Trigger", ""), go, typeof(BoxCollider), items[i], typeof(MeshRenderer));
				shown[i].collider.isTrigger = true;
				shown[i].SetActive(false);
			}
			Add<PowerupSpawner>(go, p => { p.availablePowerups = shown; p.allEffects = new GameObject[0]; });
			return UnityHost.MakePrefab(go);
		}

		// ---- the rider ----

		static Material Blank() { return new Material(Shader.Find("Diffuse")); }

		static GameObject Part(string name, GameObject parent, bool active = true)
		{
			GameObject go = Make(name, parent, typeof(MeshRenderer));
			go.renderer.material = Blank();
			if (!active) go.SetActive(false);
			return go;
		}

		static GameObject[] Parts(string name, GameObject parent, int count)
		{
			var all = new GameObject[count];
			for (int i = 0; i < count; i++) all[i] = Part(name + " " + i, parent, false);
			return all;
		}

		static Texture[] Textures(string name, int count)
		{
			var all = new Texture[count];
			for (int i = 0; i < count; i++) all[i] = new Texture2D(name + " " + i);
			return all;
		}

		/// Every clip field of a script gets a blank clip, every clip array one per rider or bike (4).
		static void Clips(MonoBehaviour script)
		{
			foreach (FieldInfo f in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (f.FieldType == typeof(AudioClip)) f.SetValue(script, new AudioClip(f.Name));
				else if (f.FieldType == typeof(AudioClip[])) f.SetValue(script, new[] { 0, 1, 2, 3 }.Select(i => new AudioClip(f.Name + i)).ToArray());
			}
		}

		/// The rider prefab: tag "player", Rigidbody, Car with four wheels, ACPlayer with its camera positions,
		/// PlayerSkinManager, SoundController, NetworkController with its PhotonView, and the child with ACAttack.
		static GameObject RiderPrefab()
		{
			GameObject go = Make("Player", null, typeof(Rigidbody), typeof(BoxCollider), typeof(PhotonView));
			go.tag = "player";
			go.layer = LayerMask.NameToLayer("Player");
			go.rigidbody.mass = 200f;
			((BoxCollider)go.collider).center = new Vector3(0f, 0.2f, 0f);
			((BoxCollider)go.collider).size = new Vector3(1f, 0.8f, 2f);

			var wheels = new WheelCollider[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject w = Make(new[] { "Wheel FL", "Wheel FR", "Wheel RL", "Wheel RR" }[i], go, typeof(WheelCollider));
				w.transform.localPosition = new Vector3(i % 2 == 0 ? -0.3f : 0.3f, 0f, i < 2 ? 0.8f : -0.8f);
				wheels[i] = (WheelCollider)w.collider;
			}
			Add<Car>(go, c => { c.FrontLeftWheel = wheels[0]; c.FrontRightWheel = wheels[1]; c.RearLeftWheel = wheels[2]; c.RearRightWheel = wheels[3]; c.resetTime = 2f; });

			GameObject cameras = Make("Cameras", go);
			string[] views = { "Camera Regular", "Camera High", "Camera Low", "Camera Left", "Camera Right" };
			var cameraPos = new Transform[views.Length];
			for (int i = 0; i < views.Length; i++)
			{
				cameraPos[i] = Make(views[i], cameras).transform;
				cameraPos[i].localPosition = new[] { new Vector3(0f, 2f, -6f), new Vector3(0f, 6f, -8f), new Vector3(0f, 0.5f, -4f), new Vector3(-4f, 2f, -4f), new Vector3(4f, 2f, -4f) }[i];
			}

			// what PlayerSkinManager shows, as many of each as UnlockDetails.csv has choices
			GameObject model = Make("Model", go);
			Add<PlayerSkinManager>(go, s =>
			{
				s.riderHelmetTextures = Textures("Helmet", 6); s.totalHelmetColors = 6;
				s.riderBodyTextures = Textures("Gear", 6); s.totalRiderColors = 6;
				s.riderHairdos = Parts("Hairdo", model, 4); s.totalHairdos = 4;
				s.riderVisor = Part("Visor", model); s.riderHelmet = Part("Helmet", model);
				s.riderHeads = Parts("Head", model, 4); s.riderBodies = Parts("Body", model, 4); s.totalRiderSkins = 4;
				s.bikes = Parts("Bike", model, 4); s.totalBikeSkins = 4;
				s.playerWeapons = Parts("Weapon", model, 4);
				s.bikeWeapon1 = Parts("Gatling", model, 2);
				s.bikeWeapon2 = Parts("Flamethrower", model, 2);
			});
			Add<SoundController>(go);
			Add<NetworkController>(go);
			Add<AerodynamicResistance>(go);

			GameObject riderObject = Make("Rider", go, typeof(Animation), typeof(AudioSource));
			Add<ACAttack>(riderObject, a =>
			{
				Clips(a);
				a.m_AudioSource = riderObject.audio;
				a.tricksGSX = a.tricksMUZ = a.tricksCBR = a.tricksCHP = new[] { "trick" };
				a.leftWeaponAnimations = a.rightWeaponAnimations = new Animation[0];
				a.m_AttackPosition = riderObject.transform;
				a.rearContactPatch = Make("Rear Contact", go);
				a.flameThrowerFlame = Part("Flame", riderObject, false);
				a.nitroFlame = Part("Nitro Flame", riderObject, false);
				a.gunBarrelTip = Make("Gun Barrel Tip", riderObject).transform;
				GameObject bullet = Make("Bullet", null, typeof(Rigidbody), typeof(SphereCollider));
				bullet.layer = LayerMask.NameToLayer("Projectiles");
				a.bulletPrefab = UnityHost.MakePrefab(bullet);
			});

			GameObject lights = Make("Brake Lights", go);
			Add<BrakeLights>(lights, b =>
			{
				b.leftBrakeLight = Make("Left", lights, typeof(Light)).GetComponent<Light>();
				b.rightBrakeLight = Make("Right", lights, typeof(Light)).GetComponent<Light>();
				b.spotLight = Make("Headlight", lights, typeof(Light)).GetComponent<Light>();
			});

			Add<ACPlayer>(go, p =>
			{
				p.cameraPos = cameraPos;
				p.bikeCrashClip = new AudioClip("bikeCrash");
				p.ragdollRider = RiderRagdollPrefab().transform;
				p.ragdollBike = BikeRagdollPrefab().transform;
			});
			return UnityHost.MakePrefab(go);
		}

		/// The rider ragdoll ACPlayer pools: a body to throw, and the skin parts SetSkin shows.
		static GameObject RiderRagdollPrefab()
		{
			GameObject go = Make("Rider Ragdoll");
			GameObject body = Make("Ragdoll Body", go, typeof(Rigidbody), typeof(BoxCollider));
			((BoxCollider)body.collider).size = new Vector3(0.2f, 0.2f, 0.2f);
			Make("Ragdoll Limb", body, typeof(Rigidbody));
			GameObject mesh = Make("Mesh", go);
			Add<ACRagdollController>(go, r =>
			{
				r.totalMesh = mesh;
				r.hairGroup = Make("Hair", mesh);
				r.helmetGroup = Make("Helmet Group", mesh);
				r.helmet = Part("Helmet", r.helmetGroup, false);
				r.theFlame = Part("Flame", go, false);
				r.riderHeads = Parts("Head", mesh, 4);
				r.riderBodies = Parts("Body", mesh, 4);
				r.riderHairs = Parts("Hairdo", r.hairGroup, 4);
			});
			return UnityHost.MakePrefab(go);
		}

		/// The bike ragdoll ACPlayer pools.
		static GameObject BikeRagdollPrefab()
		{
			GameObject go = Make("Bike Ragdoll", null, typeof(Rigidbody), typeof(BoxCollider));
			((BoxCollider)go.collider).size = new Vector3(0.2f, 0.2f, 0.2f);
			Add<ACRagBikeController>(go, b => { b.bikes = Parts("Bike", go, 4); b.theFire = Part("Fire", go, false); });
			return UnityHost.MakePrefab(go);
		}

		/// A rival tagged "Enemy" that ranking ranks against (ACComputerControl tells how far along it is). It waits
		/// as a car (isCar, not active) until the pieces give it an ACEnemy rider.
		static void Rival(GameObject waypoints)
		{
			GameObject go = Make("Rival", null, typeof(Rigidbody), typeof(BoxCollider));
			go.tag = "Enemy";
			go.layer = LayerMask.NameToLayer("Computer");
			go.transform.position = new Vector3(-4f, 0.6f, 3f);
			var wheels = new WheelCollider[4];
			for (int i = 0; i < 4; i++)
			{
				GameObject w = Make("Wheel " + i, go, typeof(WheelCollider));
				w.transform.localPosition = new Vector3(i % 2 == 0 ? -0.3f : 0.3f, 0f, i < 2 ? 0.8f : -0.8f);
				wheels[i] = (WheelCollider)w.collider;
			}
			Add<ACComputerControl>(go, c =>
			{
				c.FrontLeftWheel = wheels[0]; c.FrontRightWheel = wheels[1]; c.RearLeftWheel = wheels[2]; c.RearRightWheel = wheels[3];
				c.waypointContainer = waypoints;
				c.isCar = true;
				RivalPace(c);
				c.ragdollRider = RiderRagdollPrefab();
				c.ragdollBike = BikeRagdollPrefab();
			});
		}

		/// A rival races all three laps, at a pace that a rider holding the gas beats and one who crashes falls behind.
		static void RivalPace(ACComputerControl c)
		{
			c.doLaps = true; c.waypointMaxSpeedAhead = 30f; c.waypointMaxSpeedBehind = 40f;
		}

		// ---- the HUD ----

		static ACInputButton InputButton(string name, GameObject parent, Vector3 localPosition, string text = null)
		{
			GameObject go = ButtonObject(name, parent);
			go.transform.localPosition = localPosition;
			((BoxCollider)go.collider).size = new Vector3(241f, 248f, 1f);
			if (text != null) Label(name + " Label", go, text);
			return Add<ACInputButton>(go);
		}

		static GameObject Effect(string name)
		{
			return UnityHost.MakePrefab(Make(name, null, typeof(ParticleSystem), typeof(MeshRenderer)));
		}

		static GameOverlayObject Hud()
		{
			GameObject root = Make("UI Root");
			// behind the south wall: its buttons' colliders stay out of the riders' way
			root.transform.position = new Vector3(0f, 0f, -100f);
			root.transform.localScale = new Vector3(0.002f, 0.002f, 0.002f);
			GameObject overlayObject = Make("GameOverlay", root);

			// GTInput's buttons, each under an anchor that pause mode hides
			GameObject inputs = Make("Inputs", overlayObject);
			Func<string, Vector3, ACInputButton> anchored = (name, at) =>
			{
				GameObject anchor = Make(name + " Anchor", inputs, typeof(UIAnchor));
				return InputButton(name, anchor, at);
			};
			ACInputButton slider = anchored("SliderButton", new Vector3(400f, -200f, 0f));
			ACInputButton cameraButton = anchored("CameraButton", new Vector3(-400f, -200f, 0f));
			ACInputButton pauseButton = anchored("PauseButton", new Vector3(400f, 200f, 0f));
			ACInputButton attackButton = anchored("AttackButton", new Vector3(-400f, 0f, 0f));
			ACInputButton nitroButton = anchored("NitroButton", new Vector3(400f, 0f, 0f));
			ACInputButton unleashButton = anchored("UnleashButton", new Vector3(-200f, 0f, 0f));
			GameObject sliderParts = Make("Slider Backs", inputs, typeof(UIAnchor));
			Add<GTInput>(Make("GTInput", overlayObject), g =>
			{
				g.sliderButton = slider; g.cameraButton = cameraButton; g.pauseButton = pauseButton;
				g.attackButton = attackButton; g.nitroButton = nitroButton; g.unleashButton = unleashButton;
				g.stuntImage = Add<UISprite>(Make("Stunt Image", sliderParts));
				g.brakeImage = Add<UISprite>(Make("Brake Image", sliderParts));
				g.sliderFlare = Part("Slider Flare", sliderParts);
				g.sliderBackGreen = Make("Slider Green", sliderParts);
				g.sliderBackYellow = Make("Slider Yellow", sliderParts);
				g.sliderBackRed = Make("Slider Red", sliderParts);
				g.stuntSprites = new[] { "stunt" };
			});

			// HUD bars and icons, outside the inputs: pause mode leaves them active, so a rider
			// respawned while paused finds them
			GameObject bars = Make("Bars", overlayObject);
			Add<NitroSetter>(Make("NitroSetter", bars, typeof(UISlider)), n => n.nitros = Parts("Nitro Icon", n.gameObject, 3));
			Add<HealthBarSlider>(Make("HealthBar", bars, typeof(UISlider)));
			Add<BonusBarSlider>(Make("BonusBar", bars, typeof(UISlider)), b => { b.bonus1Effect = Effect("Bonus1"); b.bonus2Effect = Effect("Bonus2"); b.bonus3Effect = Effect("Bonus3"); b.bonus4Effect = Effect("Bonus4"); });
			Add<LifeSetter>(Make("LifeSetter", bars), l => l.lives = Parts("Life Icon", l.gameObject, 5));

			// the pause and end screens: one panel of buttons relabelled for each
			GameObject overlayBG = MenuScreen("OverlayBG", overlayObject, false);
			GameObject panel = MenuScreen("PauseButtons", overlayObject, false);
			var pause = Add<PauseButtonsObject>(panel, p =>
			{
				p.leftButton = InputButton("LeftButton", panel, new Vector3(-300f, -100f, 0f), "");
				p.middleButton = InputButton("MiddleButton", panel, new Vector3(0f, -100f, 0f), "");
				p.rightButton = InputButton("RightButton", panel, new Vector3(300f, -100f, 0f), "");
				p.musicButton = InputButton("MusicButton", panel, new Vector3(-300f, 200f, 0f), "MUSIC");
				p.helpButton = InputButton("HelpButton", panel, new Vector3(300f, 200f, 0f), "HELP");
				p.helpButton.gameObject.AddComponent<HelpButton>();
				p.headerLabel = Label("Header", panel);
				p.scoreLabel = Label("Score", panel);
				p.highScoreLabel = Label("HighScore", panel);
				p.careerScoreLabel = Label("CareerScore", panel);
				p.notificationLabel = Label("Notification", panel);
			});

			GameObject tutorial = MenuScreen("TutorialOverlay", overlayObject, false);
			Label("Tutorial Text", tutorial, "SLIDE UP FOR GAS, DOWN TO BRAKE, TAP FOR STUNTS");
			Add<TutorialScreenExit>(ButtonObject("TutorialExit", tutorial), t => t.tutorialOverlay = tutorial);

			return Add<GameOverlayObject>(overlayObject, o =>
			{
				o.overlayBG = overlayBG; o.tutorialOverlay = tutorial; o.pauseButtons = pause; o.inputs = inputs;
				o.timerLabel = Label("Timer", overlayObject);
				o.scoreLabel = Label("Score", overlayObject);
				o.enemyScoreLabel = Label("EnemyScore", overlayObject);
				o.positionLabel = Label("Position", overlayObject);
				o.bonusLabel = Label("Bonus", overlayObject, "BONUS");
				o.checkpointEffect = Effect("CheckpointEffect"); o.finalCheckpointEffect = Effect("FinalCheckpointEffect");
				o.heartEffect = Effect("HeartEffect"); o.nitroEffect = Effect("NitroEffect");
				o.invincibilityEffect = Effect("InvincibilityEffect"); o.extraLifeEffect = Effect("ExtraLifeEffect");
				o.respawnEffect = Effect("RespawnEffect"); o.invincibilityVision = Effect("InvincibilityVision");
				o.nitroVision = Effect("NitroVision"); o.bonusVision = Effect("BonusVision");
				o.bloodSpatterEffect = Effect("BloodSpatter"); o.smokeEffect = Effect("Smoke");
				o.soulEscapeEffect = Effect("SoulEscape"); o.bloodPoolEffect = Effect("BloodPool");
				o.nitroFlameEffect = Effect("NitroFlame");
			});
		}
	}
}
