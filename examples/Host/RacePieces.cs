// The race scene's pieces, added by the race scene's AddRacePieces hook: pickups, a stunt trigger,
// a car trigger with its waiting car, the rivals' riders, a cop, a pedestrian with its waypoints, a crash barrier,
// a tunnel, quality-tagged objects and the scene pieces. Most stand along the first side of the circuit (x = 0, +z),
// where the rider starts.
using System;
using UnityEngine;

namespace Host
{
	public static partial class Scenes
	{
		/// Where the first side's pieces stand (z along the side).
		public const float CrateZ = 10f, HeartZ = 20f, InvincibleZ = 28f, LifeZ = 36f, NitroZ = 44f, TunnelZ = 60f, StuntZ = 75f, CarTriggerZ = 85f,
			PedestrianZ = 118f;

		static partial void AddRacePieces(int index, GameObject road, GameObject waypoints)
		{
			// A crate the rider smashes through (a hit point off), then the pickups on the riding line
			GameObject crate = Make("Smash Crate", null, typeof(BoxCollider));
			crate.transform.position = new Vector3(0f, 1f, CrateZ);
			Add<ACAudioTrigger>(crate, a => { a.IsTrigger = false; a.soundEffect = new AudioClip("smash"); });
			Pickup("Heart", typeof(ACItemHeartTrigger), new Vector3(0f, 1f, HeartZ));
			Pickup("Invincibility", typeof(ACItemInvincibleTrigger), new Vector3(0f, 1f, InvincibleZ));
			Pickup("Extra Life", typeof(ACItemLifeTrigger), new Vector3(0f, 1f, LifeZ));
			Pickup("Nitro", typeof(ACItemNitroTrigger), new Vector3(0f, 1f, NitroZ));

			// A stunt trigger across the road that puts a nitro beside the line on lap 1
			GameObject stunt = Trigger("Stunt Trigger", new Vector3(0f, 1f, StuntZ), new Vector3(4 * RoadMargin, 4f, 2f));
			GameObject stuntPickup = Pickup("Stunt Nitro", typeof(ACItemNitroTrigger), Vector3.zero);
			Add<ACStuntTrigger>(stunt, s => { s.pickupPrefab = UnityHost.MakePrefab(stuntPickup); s.lapToSpawnPickup = 1; s.localSpawnPoint = new Vector3(5f, 0f, 0f); });

			// A car waiting beside the road until the rider crosses its trigger
			GameObject car = Make("Traffic Car", null, typeof(Rigidbody), typeof(BoxCollider));
			car.layer = LayerMask.NameToLayer("Computer");
			car.transform.position = new Vector3(7f, 0.6f, CarTriggerZ + 5f);
			((BoxCollider)car.collider).size = new Vector3(2f, 1.5f, 4f);
			var carControl = Add<ACComputerControl>(car, c => { c.isCar = true; c.waypointContainer = waypoints; c.startingWaypoint = 3; c.waypointOffset = 0f; });
			Add<ACCarTrigger>(Trigger("Car Trigger", new Vector3(0f, 1f, CarTriggerZ), new Vector3(4 * RoadMargin, 4f, 2f)), t => t.cars = new[] { carControl });

			// The race's rival rides with an ACEnemy rider; a cop waits beside the road
			GameObject rival = GameObject.Find("Rival");
			rival.GetComponent<ACComputerControl>().isCar = false;
			EnemyRider(rival, false);
			GameObject rival2 = Make("Rival 2", null, typeof(Rigidbody), typeof(BoxCollider));
			rival2.tag = "Enemy";
			rival2.layer = LayerMask.NameToLayer("Computer");
			rival2.transform.position = new Vector3(-8f, 0.6f, 13f);
			Add<ACComputerControl>(rival2, c => { c.waypointContainer = waypoints; RivalPace(c); c.ragdollRider = RiderRagdollPrefab(); c.ragdollBike = BikeRagdollPrefab(); });
			EnemyRider(rival2, false);
			GameObject cop = Make("Cop", null, typeof(Rigidbody), typeof(BoxCollider));
			cop.layer = LayerMask.NameToLayer("Computer");
			cop.transform.position = new Vector3(-7f, 0.6f, 30f);
			((BoxCollider)cop.collider).size = new Vector3(1f, 0.8f, 2f);
			Add<ACComputerControl>(cop, c =>
			{
				c.isCop = true; c.waypointContainer = waypoints;
				c.ragdollRider = RiderRagdollPrefab(); c.ragdollBike = BikeRagdollPrefab();
			});
			EnemyRider(cop, true);

			// A pedestrian walking down the riding line towards the rider
			GameObject pedWays = Make("Pedestrian Waypoints");
			for (int i = 0; i < 2; i++)
			{
				GameObject w = Part("Pedestrian Waypoint " + i, pedWays);
				w.AddComponent<BoxCollider>().isTrigger = true;
				w.transform.position = new Vector3(0f, 1f, PedestrianZ - 10f * (i + 1));
			}
			GameObject ped = Make("Pedestrian", null, typeof(Rigidbody), typeof(BoxCollider));
			ped.layer = LayerMask.NameToLayer("Pedestrian");
			ped.transform.position = new Vector3(0f, 1f, PedestrianZ);
			ped.transform.rotation = Quaternion.LookRotation(Vector3.back);
			((BoxCollider)ped.collider).size = new Vector3(0.5f, 1.8f, 0.5f);
			GameObject model = Make("Pedestrian Model", null, typeof(Animation), typeof(SkinnedMeshRenderer));
			GameObject pedRagdoll = Make("Pedestrian Ragdoll", null, typeof(Rigidbody), typeof(SkinnedMeshRenderer));
			Add<ACPedestrian>(ped, p =>
			{
				p.waypointContainer = pedWays; p.modelMaterial = Blank();
				p.modelPrefab = UnityHost.MakePrefab(model); p.ragdollPrefab = UnityHost.MakePrefab(pedRagdoll);
			});

			// A ragdoll obstacle off the riding line
			GameObject barrier = Make("Crash Barrier", null, typeof(BoxCollider));
			barrier.transform.position = new Vector3(-7f, 1f, 50f);
			((BoxCollider)barrier.collider).size = new Vector3(4f, 2f, 1f);
			Add<ACRagdollTrigger>(barrier, r => { r.IsTrigger = false; r.MinSpeed = 15f; });

			// A tunnel (tunnel sound inside, its roof hidden while something is under it)
			GameObject roof = Part("Tunnel Roof", null);
			roof.transform.position = new Vector3(0f, 6f, TunnelZ);
			Add<ACTunnelAudioTrigger>(Trigger("Tunnel", new Vector3(0f, 2f, TunnelZ), new Vector3(4 * RoadMargin, 4f, 20f)));
			Add<DisableObjects>(Trigger("Tunnel Roof Hider", new Vector3(0f, 2f, TunnelZ), new Vector3(4 * RoadMargin, 4f, 20f)), d => d.theObject = roof);

			// Sparks where the bike meets the pedestrian
			ped.tag = "collision";
			GameObject cam = GameObject.Find("Main Camera");
			GameObject riderPrefab = cam.GetComponent<SpawnAndFollow>().playerBike;
			Add<cSparks>(riderPrefab, s => s.explosionPrefab = Effect("Sparks"));
			// The gatling gun's bullets fly for a second and crash the rivals they hit
			ACAttack attack = riderPrefab.GetComponentInChildren<ACAttack>();
			attack.bulletSpeed = 100f; attack.bulletLifeSpan = 1f; attack.bulletDelay = 0.1f;
			attack.bulletPrefab.tag = "Bullet";
			// The thrown rider slows down, so a slow crash settles before the respawner's 4 s are up
			riderPrefab.GetComponent<ACPlayer>().ragdollRider.GetComponentInChildren<Rigidbody>().drag = 0.5f;

			// Scenery
			Add<Billboard>(Part("Tree Billboard", null), b => b.transform.position = new Vector3(-15f, 3f, 40f));
			GameObject screen = Part("Director Screen", null);
			screen.transform.position = new Vector3(-15f, 5f, 60f);
			Add<directorAnim>(screen);
			Add<ACLevel>(Make("Sky"), l => l.parent = cam.transform);
			Add<ACPlayerFollower>(Make("Rider Light", null, typeof(Light)), f => f.offset = new Vector3(0f, 5f, 0f));

			// Objects for each quality level, and the scripts that follow it
			Add<DeactivateForQuality>(Make("Quality Control"));
			Part("Mid Detail", null).tag = "midQ";
			Part("High Detail", null).tag = "highQ";
			Add<DestroyForQuality>(Part("Extra Props", null), d => d.qualityLevels = new[] { false, true, true });
			Add<RenderForQuality>(Make("Effects Camera", cam, typeof(Camera)));
			GameObject shaded = Make("Shaded Props");
			Part("Shaded Prop", shaded).renderer.material.shader = Shader.Find("Mobile/Bumped Specular");
			Add<ShaderForQuality>(shaded, s => { s.changeAutomatically = true; s.checkForQualityChange = true; s.changeForLowQuality = true; });
			GameObject scenery = Make("Scenery");
			Part("Scenery Prop", scenery);
			Add<SimpleShaderForQuality>(scenery);
			GameObject sparkle = Part("Sparkle", null, false);
			Add<EffectsActivation>(Make("Effects"), e => e.allEffects = new[] { sparkle });
		}

		static GameObject Trigger(string name, Vector3 at, Vector3 size)
		{
			GameObject go = Make(name, null, typeof(BoxCollider));
			go.transform.position = at;
			((BoxCollider)go.collider).size = size;
			go.collider.isTrigger = true;
			return go;
		}

		/// A pickup: a trigger box with its item script, its sound, a spinning model and a glow facing the camera.
		static GameObject Pickup(string name, Type item, Vector3 at)
		{
			GameObject go = Trigger(name, at, new Vector3(1.5f, 2f, 1.5f));
			go.AddComponent(item);
			Add<ACAudioTrigger>(go, a => a.soundEffect = new AudioClip(name + " Sound"));
			Add<ObjectRotator>(Part(name + " Model", go));
			Add<FuelCellGlowLookAt>(Part(name + " Glow", go));
			return go;
		}

		/// The ACEnemy rider of a rival or cop (a child, as ACEnemy reads its ACComputerControl from its parent), with the
		/// parts it shows, its health bar and a danger zone around the bike that notices the player.
		static void EnemyRider(GameObject bike, bool cop)
		{
			GameObject zone = Make("Danger Zone", bike, typeof(BoxCollider));
			((BoxCollider)zone.collider).size = cop ? new Vector3(20f, 4f, 10f) : new Vector3(10f, 4f, 10f);
			zone.collider.isTrigger = true;
			GameObject rider = Make("Rider", bike, typeof(Animation), typeof(AudioSource), typeof(AudioSource));
			AudioSource[] sources = rider.GetComponents<AudioSource>();
			GameObject mesh = Make("Mesh", rider);
			GameObject bikeModel = Part("Bike", rider);
			if (cop) Make("Cop Light", bikeModel, typeof(Light)).SetActive(false);
			GameObject bar = Make("Health Bar", rider);
			Add<UISlider>(Make("Health Slider", bar));
			GameObject helmetGroup = Make("Helmet Group", mesh);
			Add<ACEnemy>(rider, e =>
			{
				Clips(e);
				e.m_AudioSource = sources[0]; e.m_EngineSource = sources[1];
				e.m_HealthBar = bar;
				e.bikeObjects = new[] { bikeModel };
				e.riderBodyObjects = new[] { Part("Body", mesh) };
				e.riderBodyRenderers = new[] { e.riderBodyObjects[0].renderer };
				e.riderHeadObjects = new[] { Part("Head", mesh) };
				e.riderHeadRenderers = new[] { e.riderHeadObjects[0].renderer };
				e.riderHairObjects = new[] { Part("Hair", mesh, false) };
				e.totalRiderMesh = mesh;
				e.riderHelmetGroup = helmetGroup;
				e.riderHelmet = Part("Helmet", helmetGroup);
				e.riderHeadStuffGroup = Make("Head Stuff", mesh);
				e.totalLeatherColors = 1;
				e.riderBodyTextures = Textures("Leather", 2);
				e.riderHelmetTextures = Textures("Enemy Helmet", 1);
				e.weaponObjects = new[] { Part("Enemy Weapon", rider, false) };
				e.tricksGSX = e.tricksMUZ = e.tricksCBR = e.tricksCHP = new[] { "trick" };
			});
		}
	}
}
