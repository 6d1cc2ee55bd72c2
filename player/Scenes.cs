// The start's scene builders: the project's settings (layers, collisions, tags) and the two scenes,
// Home and Location, built in code from the game's own classes and wired as the editor would wire
// them (serialized fields, button clicks). The art is blank placeholders.
using System.IO;
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Core.Audio;
using Core.BehaviorDesigner;
using Core.UI;
using Core.UI.Controllers;
using Core.UI.Effects;
using FenneRa;
using Game;
using Game.Field;
using Game.Foods;
using Game.Ships;
using Game.Ships.NPC;
using Game.Ships.NPC.Behaviors;
using Game.Ships.NPC.Behaviors.Actions;
using Game.Ships.User;
using Game.Simulation;
using Game.Simulation.Behaviors.Actions;
using Game.Simulation.Events;
using UI;
using UI.HUD;
using UI.Home;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Action = System.Action;

namespace Player
{
	/// <summary>
	/// Holds no state but the layer names; Register runs once at start, and each builder runs when
	/// EngineHost loads its scene.
	/// </summary>
	public static class Scenes
	{
		/// <summary>
		/// Indexed by layer number: Ship is 8, Weapon 9 and so on up to NewShip at 16; the empty
		/// strings leave slots 3, 6 and 7 unnamed.
		/// </summary>
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
			"Ship", "Weapon", "Food", "Obstacle", "Border", "CameraViewport", "Radar", "InactiveRadar", "NewShip" };

		/// <summary>Applies the project's settings and registers the two scenes by the names the game loads.</summary>
		public static void Register()
		{
			// Copied first, since NameToLayer and GetMask in Collide, Obj and Mask look names up
			// here.
			layers.CopyTo(LayerMask.names, 0);
			// Default plus the game's layers 8 to 16.
			int[] all = { 0, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
			// Every pair among them, each layer with itself included, starts out not colliding;
			// only the pairs named below are switched back on.
			foreach (var a in all) foreach (var b in all) Physics2D.IgnoreLayerCollision(a, b, true);
			void Collide(string a, params string[] others) { foreach (var b in others) Physics2D.IgnoreLayerCollision(LayerMask.NameToLayer(a), LayerMask.NameToLayer(b), false); }
			// Weapons hit ships, other weapons, food, obstacles, borders and the camera viewport;
			// ship with ship and ship with food stay ignored.
			Collide("Weapon", "Ship", "Weapon", "Food", "Obstacle", "Border", "CameraViewport");
			Collide("Ship", "Obstacle", "Border", "CameraViewport");
			// NewShip meets only obstacles and borders.
			Collide("NewShip", "Obstacle", "Border");
			// Each builder is passed as a delegate under the scene name the game loads.
			EngineHost.RegisterScene("Home", BuildHome);
			EngineHost.RegisterScene("Location", BuildLocation);
		}

		static int Mask(params string[] names) { return LayerMask.GetMask(names); }

		/// <summary>
		/// A root object when parent is null; layer and tag are set by name, so the layer must be
		/// one of the names copied in Register.
		/// </summary>
		static GameObject Obj(string name, Transform parent = null, string layer = "Default", string tag = "Untagged", bool active = true)
		{
			var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer), tag = tag };
			go.transform.parent = parent;
			go.SetActive(active);
			return go;
		}

		static T WithSprite<T>(T component, string name) where T : Component
		{
			// The sprite sits on a new child named after it, holding a blank Sprite of that name;
			// the component itself is returned so calls can be chained.
			Obj(name, component.transform).AddComponent<SpriteRenderer>().sprite = new Sprite { name = name };
			return component;
		}

		#region UI helpers

		static GameObject Panel(string name, Transform parent, float x = 0, float y = 0, bool active = true)
		{
			// RectTransform from the start, since Program.Pointer casts the stars panel's
			// transform to one; SetParent with false keeps the local position set next.
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(parent, false);
			go.transform.localPosition = new Vector3(x, y);
			go.SetActive(active);
			return go;
		}

		static Text Label(string name, Transform parent, string text = "", float x = 0, float y = 0)
		{
			var label = Panel(name, parent, x, y).AddComponent<Text>();
			label.text = text;
			return label;
		}

		static Button Btn(string name, Transform parent, UnityAction onClick, float x = 0, float y = 0)
		{
			// Each button carries an Image on the same object plus its click listener;
			// Program.Click matches the Button by its object's name.
			var go = Panel(name, parent, x, y);
			go.AddComponent<Image>();
			var button = go.AddComponent<Button>();
			button.onClick.AddListener(onClick);
			return button;
		}

		#endregion

		#region Home

		static void BuildHome()
		{
			Obj("WidgetManager").AddComponent<WidgetManager>();
			Obj("FenneRa").AddComponent<FenneRaInstance>();
			// A second Home load makes another SoundPlayer, but SimpleSoundPlayer's Awake destroys
			// any copy once main is set, so the first one and its clips stay.
			var sounds = Obj("SoundPlayer").AddComponent<SimpleSoundPlayer>();
			// PlaySound finds clips by these names; the clips themselves are empty placeholders.
			sounds.sounds = new[] { "shoot", "weapon_back", "rotation", "alarm" }.Select(n => new AudioClip { name = n }).ToArray();

			// The canvas sits at the screen's centre and the widgets at its origin.
			var canvas = Panel("Canvas", null, Screen.width / 2f, Screen.height / 2f).transform;
			// Only Home starts active; Settings, Ships, Coins, Help and the confirm popup are
			// built inactive.
			var home = Panel("Home", canvas).AddComponent<HomeWidget>();
			var settings = Panel("Settings", canvas, active: false).AddComponent<SettingsWidget>();
			var ships = Panel("Ships", canvas, active: false).AddComponent<ShipsWidget>();
			var coins = Panel("Coins", canvas, active: false).AddComponent<CoinsWidget>();
			var help = Panel("Help", canvas, active: false).AddComponent<HelpWidget>();
			var confirm = Panel("ConfirmPopup", canvas, active: false).AddComponent<ConfirmPopup>();

			home.settingsWidget = settings;
			home.shipsWidget = ships;
			home.coinsWidget = coins;
			home.helpWidget = help;
			home.nickname = Panel("Nickname", home.transform).AddComponent<InputField>();
			// Program.Type invokes onEndEdit after setting the text, which reaches
			// OnNickNameEndEdit through this listener.
			home.nickname.onEndEdit.AddListener(home.OnNickNameEndEdit);
			home.coins = Label("Coins", home.transform);
			home.startBiggerButton = Btn("StartBiggerButton", home.transform, home.OnStartBiggerButtonClick).gameObject;
			// SoundButton shares the Button's object and gets four named sprites: sound on or off,
			// normal or pressed.
			home.soundButton = Btn("SoundButton", home.transform, home.OnSoundButtonClicked).gameObject.AddComponent<SoundButton>();
			home.soundButton.normalSoundOnSprite = new Sprite { name = "SoundOn" };
			home.soundButton.pressedSoundOnSprite = new Sprite { name = "SoundOnPressed" };
			home.soundButton.normalSoundOffSprite = new Sprite { name = "SoundOff" };
			home.soundButton.pressedSoundOffSprite = new Sprite { name = "SoundOffPressed" };
			// Buttons not kept in a field can be reached only by their names.
			Btn("PlayButton", home.transform, home.OnPlayButtonClick);
			Btn("SettingsButton", home.transform, home.OnSettingsButtonClick);
			Btn("StoreButton", home.transform, home.OnStoreButtonClick);
			Btn("CoinsPanel", home.transform, home.OnCoinsPanelClick);
			Btn("HelpButton", home.transform, home.OnHelpButtonClick);
			Btn("LeaderboardButton", home.transform, home.OnLeaderboardButtonClick);

			settings.homeWidget = home;
			settings.fixedControls = ControlSettingButton("FixedControls", settings.transform, settings.OnFixedControlsButtonClick);
			settings.flexibleControls = ControlSettingButton("FlexibleControls", settings.transform, settings.OnFlexibleControlsButtonClick);
			Btn("OkButton", settings.transform, settings.OnOKButtonClicked);
			Btn("CloseButton", settings.transform, settings.OnCloseButtonClicked);

			ships.homeWidget = home;
			ships.coinsWidget = coins;
			ships.confirmPopup = confirm;
			ships.coins = Label("Coins", ships.transform);
			ships.shipScrollView = ScrollView("ShipsScroll", ships.transform);
			ships.weaponsScrollView = ScrollView("WeaponsScroll", ships.transform);
			// One store element per ship price, named Ship0, Ship1 and so on, with its index as
			// elementIndex and placed in the scroll view's Content.
			ships.shipElements = Config.main.shipPrices.Select((p, i) => StoreElement<ShipStoreElement>("Ship" + i, ships.shipScrollView.content, i)).ToArray();
			ships.weaponElements = Config.main.weaponPrices.Select((p, i) => StoreElement<WeaponStoreElement>("Weapon" + i, ships.weaponsScrollView.content, i)).ToArray();
			ships.buyPanel = Panel("BuyPanel", ships.transform);
			ships.totalPrice = Label("TotalPrice", ships.buyPanel.transform);
			// BuyButton is a child of BuyPanel, so deactivating the panel also hides the button.
			Btn("BuyButton", ships.buyPanel.transform, ships.OnBuyButtonClick);
			Btn("CloseButton", ships.transform, ships.OnCloseButtonClicked);
			Btn("CoinsButton", ships.transform, ships.OnCoinsButtonClicked);
			Btn("ShipsLeftButton", ships.transform, ships.OnScrollShipsLeftButtonClick);
			Btn("ShipsRightButton", ships.transform, ships.OnScrollShipsRightButtonClick);
			Btn("WeaponsLeftButton", ships.transform, ships.OnScrollWeaponsLeftButtonClick);
			Btn("WeaponsRightButton", ships.transform, ships.OnScrollWeaponsRightButtonClick);
			Btn("ColorButton", ships.transform, ships.OnColorButtonClick);

			Label("Question", confirm.transform, "Buy the selected items?");
			Btn("ConfirmButton", confirm.transform, confirm.OnOKButtonClick);
			Btn("CancelButton", confirm.transform, confirm.OnCancelButtonClick);

			coins.homeWidget = home;
			coins.shipsWidget = ships;
			coins.coins = Label("Coins", coins.transform);
			// Product 0 goes to the remove-ads button; products 1 to 3 go to the BuyCoins buttons
			// below.
			coins.removeAdsItem = Btn("RemoveAdsButton", coins.transform, () => coins.BuyProduct(0)).gameObject;
			for (int i = 1; i <= 3; i++)
			{
				// A copy per iteration: the lambda would otherwise capture the one loop variable,
				// which ends at 4, and every button would buy product 4.
				int product = i;
				Btn("BuyCoins" + i + "Button", coins.transform, () => coins.BuyProduct(product));
			}
			coins.restorePurchasesButton = Btn("RestorePurchasesButton", coins.transform, coins.RestorePurchases).gameObject;
			Btn("CloseButton", coins.transform, coins.OnCloseButtonClicked);
			Btn("ShipsButton", coins.transform, coins.OnShipsButtonClicked);

			help.homeWidget = home;
			Label("HowToPlay", help.transform, "Steer with the left half of the screen; touch the right half to fire the weapon and again to pull it back.");
			Btn("CloseButton", help.transform, help.OnCloseButtonClick);
		}

		static ControlSetting ControlSettingButton(string name, Transform parent, UnityAction onClick)
		{
			var setting = Btn(name, parent, onClick).gameObject.AddComponent<ControlSetting>();
			// Both sprites are blank and told apart only by name.
			setting.selectedSprite = new Sprite { name = "Selected" };
			setting.unselectedSprite = new Sprite { name = "Unselected" };
			return setting;
		}

		static FishEyeScrollViewEffect ScrollView(string name, Transform parent)
		{
			var view = Panel(name, parent).AddComponent<FishEyeScrollViewEffect>();
			// Store elements go under Content, not under the view itself.
			view.content = Panel("Content", view.transform).transform;
			return view;
		}

		static T StoreElement<T>(string name, Transform content, int index) where T : StoreElement
		{
			// Offset of 200 per index along x: element 3 sits at x = 600 inside Content.
			var element = Panel(name, content, index * 200).AddComponent<T>();
			element.elementIndex = index;
			element.priceText = Label("Price", element.transform);
			element.lockIcon = Panel("Lock", element.transform).AddComponent<Image>();
			element.imageIcon = Panel("Icon", element.transform).AddComponent<Image>();
			return element;
		}

		#endregion

		#region Location

		static void BuildLocation()
		{
			var environment = Obj("Environment").AddComponent<Game.Environment>();
			environment.pointsConverter = environment.gameObject.AddComponent<PointsToWeaponScaleConverter>();
			// The food prefabs differ in points: static 1, moving 5, ship food 0.
			environment.staticFoodPrefab = FoodPrefab<StaticFood>("StaticFood", 1);
			environment.movingFoodPrefab = FoodPrefab<MovingFood>("MovingFood", 5);
			environment.shipFoodPrefab = FoodPrefab<ShipFood>("ShipFood", 0);

			var viewport = Obj("CameraViewport", layer: "CameraViewport").AddComponent<CameraViewport>();
			// The BoxCollider2D is fetched, not added, so it comes with CameraViewport; 40 by 22.5
			// is a 16:9 box.
			var viewportBox = viewport.GetComponent<BoxCollider2D>();
			viewportBox.size = new Vector2(40, 22.5f);
			viewportBox.isTrigger = true;
			// The NPC viewport is 3 units bigger on each axis, 1.5 on every side; it stays on the
			// Default layer with its collider disabled.
			var npcViewportBox = Obj("NPCViewport").AddComponent<CameraViewport>().GetComponent<BoxCollider2D>();
			npcViewportBox.size = new Vector2(43, 25.5f);
			npcViewportBox.enabled = false;

			// Borders are 4 thick just outside the moving area and 8 longer than it, so they close
			// the corners: with an area of 100, the top one is centred at y = 52 and spans y 50 to
			// 54 and x −54 to 54.
			float half = Config.main.levelMovingAreaSize / 2;
			Border(0, half + 2, Config.main.levelMovingAreaSize + 8, 4);
			Border(0, -half - 2, Config.main.levelMovingAreaSize + 8, 4);
			Border(half + 2, 0, 4, Config.main.levelMovingAreaSize + 8);
			Border(-half - 2, 0, 4, Config.main.levelMovingAreaSize + 8);
			// Five fixed 6 by 6 obstacles on the Obstacle layer, which weapons, ships and new
			// ships collide with.
			foreach (var p in new[] { new Vector2(30, 30), new Vector2(-40, 25), new Vector2(35, -45), new Vector2(-30, -30), new Vector2(0, 60) })
			{
				var obstacle = Obj("Obstacle", layer: "Obstacle");
				obstacle.transform.position = p;
				obstacle.AddComponent<BoxCollider2D>().size = new Vector2(6, 6);
				obstacle.AddComponent<Obstacle>();
			}

			var simulator = Obj("Simulator").AddComponent<Simulator>();
			environment.simulator = simulator;
			simulator.npcShipsPrefabs = new[] { ShipPrefab<NPCShip>("NPCShip0"), ShipPrefab<NPCShip>("NPCShip1") };
			simulator.npcWeaponPrefabs = new[] { WeaponPrefab<Weapon>("NPCWeapon0"), WeaponPrefab<Weapon>("NPCWeapon1") };
			// Ship names are read from Resources/ShipNames.txt under the program's base directory
			// each time Location is built; File.ReadAllText throws if the file is absent.
			simulator.namesSource = new TextAsset(File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "Resources", "ShipNames.txt")));
			simulator.shipBehaviorTreePrefab = ShipTreePrefab();
			// The random events live on the simulator's own object; their probabilities, 40, 20,
			// 10 and 30, add up to 100.
			var events = simulator.gameObject;
			var addPoints = events.AddComponent<AddPointsToShipsEvent>();
			addPoints.probability = 40;
			events.AddComponent<KillRandomShipEvent>().probability = 20;
			events.AddComponent<KillLeaderShipEvent>().probability = 10;
			var shoot = events.AddComponent<ShootInUserEvent>();
			shoot.probability = 30;
			shoot.obstaclesLayers = Mask("Obstacle", "Border");
			// The tree is fetched from the simulator, not added; with startWhenEnabled off it does
			// not start by itself on being enabled.
			var tree = simulator.GetComponent<BehaviorTree>();
			tree.startWhenEnabled = false;
			tree.rootTask = new Sequence
			{
				tasks =
				{
					new ShowBotsNearUser { obstaclesLayers = (LayerMask)Mask("Obstacle", "Border", "Ship") },
					new HideInvisibleBots { cameraViewportLayer = (LayerMask)Mask("CameraViewport") },
					new PerformRandomEvent { events = events.GetComponents<RandomEvent>() },
				}
			};

			var spawner = Obj("UserShipSpawner").AddComponent<UserShipSpawner>();
			spawner.obstaclesLayers = Mask("Obstacle", "Border");
			spawner.shipLayers = Mask("Ship");
			// One user ship and one user weapon prefab per price entry, so spawner prefabs and
			// store elements share indices.
			spawner.userShipsPrefabs = Config.main.shipPrices.Select((p, i) => ShipPrefab<UserShip>("UserShip" + i)).ToArray();
			spawner.userWeaponPrefabs = Config.main.weaponPrices.Select((p, i) => WeaponPrefab<UserWeapon>("UserWeapon" + i)).ToArray();

			BuildHud();
		}

		static void Border(float x, float y, float width, float height)
		{
			var border = Obj("Border", layer: "Border");
			border.transform.position = new Vector3(x, y);
			border.AddComponent<BoxCollider2D>().size = new Vector2(width, height);
		}

		static T FoodPrefab<T>(string name, int points) where T : Food
		{
			var food = Obj(name, layer: "Food").AddComponent<T>();
			food.points = points;
			// The circle collider is fetched, so it comes with the Food component; it becomes a
			// trigger of radius 0.3.
			food.GetComponent<CircleCollider2D>().radius = 0.3f;
			food.GetComponent<CircleCollider2D>().isTrigger = true;
			food.gameObject.AddComponent<SpriteRenderer>();
			return EngineHost.MakePrefab(food);
		}

		static T ShipPrefab<T>(string name) where T : Ship
		{
			// Ship layer and tag; the collider is added before the ship component, while the body,
			// hinge and birth state are fetched after it, so they come with it.
			var go = Obj(name, layer: "Ship", tag: "Ship");
			go.AddComponent<SpriteRenderer>();
			go.AddComponent<CircleCollider2D>().radius = 1;
			var ship = go.AddComponent<T>();
			go.GetComponent<Rigidbody2D>().mass = 5;
			// Anchor at local (−1, 0), on the edge of the radius-1 circle on its −x side.
			go.GetComponent<HingeJoint2D>().anchor = new Vector2(-1, 0);
			// The birth state starts disabled in the prefab.
			go.GetComponent<ShipBirthState>().enabled = false;
			go.AddComponent<ShipPartLayer>();
			var label = Obj("Name", go.transform);
			// The name label floats 2.5 units above the ship.
			label.transform.localPosition = new Vector3(0, 2.5f);
			label.AddComponent<TextMesh>();
			label.AddComponent<MeshRenderer>();
			label.AddComponent<ShipNameText>();
			Obj("Bolt1", go.transform).AddComponent<_2dxFX_LightningBolt>();
			Obj("Bolt2", go.transform).AddComponent<_2dxFX_LightningBolt>();

			// The tail and its two section prefabs are separate root objects, each turned into a
			// prefab; the ship keeps only the tail prefab.
			var tail = Obj("Tail").AddComponent<Tail>();
			tail.tailSectionPrefab = EngineHost.MakePrefab(Obj("TailSection").AddComponent<Rigidbody2D>().gameObject.AddComponent<TailSection>());
			tail.lastTailSectionPrefab = EngineHost.MakePrefab(Obj("LastTailSection").AddComponent<Rigidbody2D>().gameObject.AddComponent<LastTailSection>());
			ship.tailPrefab = EngineHost.MakePrefab(tail);

			// The radar starts on InactiveRadar, which Register leaves colliding with none of the
			// game's layers; its fetched circle collider is made a trigger.
			var radar = WithSprite(Obj("Radar", layer: "InactiveRadar").AddComponent<Radar>(), "RadarSprite");
			radar.GetComponent<CircleCollider2D>().isTrigger = true;
			ship.radarPrefab = EngineHost.MakePrefab(radar);
			return EngineHost.MakePrefab(ship);
		}

		static T WeaponPrefab<T>(string name) where T : Weapon
		{
			var go = Obj(name, layer: "Weapon", tag: "Weapon");
			go.AddComponent<CircleCollider2D>().radius = 0.5f;
			var weapon = go.AddComponent<T>();
			go.GetComponent<Rigidbody2D>().drag = 1;
			go.AddComponent<ShipPartLayer>();
			// Only user weapons get a marker prefab, the WeaponMarker that Program.Show reports,
			// and the camera viewport mask.
			if (weapon is UserWeapon user)
			{
				user.markerPrefab = EngineHost.MakePrefab(WithSprite(Obj("WeaponMarker").AddComponent<WeaponMarker>(), "Arrow"));
				user.cameraViewportLayer = Mask("CameraViewport");
			}
			return EngineHost.MakePrefab(weapon);
		}

		// The pooled tree that drives an NPC ship in view.
		static BehaviorTree ShipTreePrefab()
		{
			var tree = Obj("ShipBehavior").AddComponent<BehaviorTree>();
			// Shared variables by name; the tasks below refer to them by the same names, as
			// SelectAvoidDangerTarget and MoveToPosition both use TargetPosition.
			tree.variables.Add(new Game.Ships.NPC.BehaviorDesigner.SharedNPCShip { Name = "Ship" });
			tree.variables.Add(new SharedVector3 { Name = "TargetPosition" });
			tree.variables.Add(new SharedVector3 { Name = "KilledShipFoodPosition" });
			tree.variables.Add(new SharedBool { Name = "HasFoodToEat" });
			// Four repeating branches run side by side: wander, steer away from danger, go to
			// killed-ship food, and return the weapon to the tail.
			tree.rootTask = new Parallel
			{
				tasks =
				{
					new Repeater { tasks = { new TimeLimitWander() } },
					new Repeater
					{
						tasks =
						{
							new Sequence
							{
								// A target is picked against dangers on the Ship layer, then the
								// ship moves to it, yielding to killed-ship food.
								tasks =
								{
									new SelectAvoidDangerTarget { targetPosition = new SharedVector3 { Name = "TargetPosition" }, dangerLayer = (LayerMask)Mask("Ship") },
									new MoveToPosition { targetPosition = new SharedVector3 { Name = "TargetPosition" }, yieldToKilledShipFood = true }
								}
							}
						}
					},
					new Repeater
					{
						tasks =
						{
							new Sequence
							{
								// Waits for killed-ship food, moves to its position with
								// maxMoveDuration 8, then stops the search.
								tasks =
								{
									new WaitForKilledShipFood
									{
										killedShipFoodPosition = new SharedVector3 { Name = "KilledShipFoodPosition" },
										hasFoodToEat = new SharedBool { Name = "HasFoodToEat" }
									},
									new MoveToPosition { targetPosition = new SharedVector3 { Name = "KilledShipFoodPosition" }, maxMoveDuration = 8 },
									new StopSearchingKilledShipFood()
								}
							}
						}
					},
					new Repeater { tasks = { new ReturnWeaponToTail() } }
				}
			};
			return EngineHost.MakePrefab(tree);
		}

		static void BuildHud()
		{
			// Unlike Home's canvas, this one stays at the origin.
			var canvas = Panel("HUDCanvas", null).transform;
			var hud = Panel("HUD", canvas).AddComponent<HeadUpDisplay>();
			hud.stick = Panel("Stick", canvas, 160, 160).AddComponent<Stick>();
			hud.fireButton = Panel("FireButton", canvas).AddComponent<FireButton>().gameObject;
			hud.scoresPanel = Panel("ScoresPanel", canvas);
			// Program.Show finds this label by the name Score.
			Label("Score", hud.scoresPanel.transform).gameObject.AddComponent<ScoreField>();
			var board = Panel("LeaderBoard", hud.scoresPanel.transform).AddComponent<LeaderBoard>();
			board.leaderRecords = new LeaderBoardRecord[Config.main.leaderboardSize];
			// Leader1 to LeaderN, each showing its position: with a leaderboard size of 5, Leader3
			// shows "3".
			for (int i = 0; i < board.leaderRecords.Length; i++) board.leaderRecords[i] = Record("Leader" + (i + 1), board.transform, (i + 1).ToString());
			// The user's record starts with an empty position.
			board.userRecord = Record("UserRecord", board.transform, "");
			hud.losingPointsWarning = Label("LosingPointsWarning", canvas, "Too far from your weapon!").gameObject;
			hud.losingPointsWarning.AddComponent<LosingPointsWarning>();
			hud.losingPointsWarning.SetActive(false);
			hud.coinsPanel = Panel("CoinsPanel", canvas, active: false);

			var gameOver = Panel("GameOver", canvas, active: false).AddComponent<GameOverWidget>();
			hud.gameOverWidget = gameOver;
			gameOver.totalPoints = Label("TotalPoints", gameOver.transform);
			gameOver.totalKilled = Label("TotalKilled", gameOver.transform);
			gameOver.totalMass = Label("TotalMass", gameOver.transform);
			gameOver.coinsForKilled = Label("CoinsForKilled", gameOver.transform).gameObject.AddComponent<CountUpText>();
			gameOver.coinsForMass = Label("CoinsForMass", gameOver.transform).gameObject.AddComponent<CountUpText>();
			gameOver.totalCoinsForLevel = Label("CoinsForLevel", gameOver.transform).gameObject.AddComponent<CountUpText>();
			// The game's total coins are shown in the coins panel at 500, 300, not in GameOver;
			// the flying coin's target is this label.
			gameOver.totalCoinsForGame = Label("Coins", hud.coinsPanel.transform, "", 500, 300).gameObject.AddComponent<CountUpText>();
			gameOver.flyingCoin = Panel("FlyingCoin", gameOver.transform, active: false).AddComponent<FlyingCoin>();
			gameOver.flyingCoin.target = gameOver.totalCoinsForGame.transform;
			Btn("RestartButton", gameOver.transform, gameOver.OnRestartButtonClicked);
			Btn("CloseButton", gameOver.transform, gameOver.OnCloseButtonClick);

			var rateMe = Panel("RateMePopup", canvas, Screen.width / 2f, Screen.height / 2f, active: false).AddComponent<RateMePopup>();
			hud.rateMePopup = rateMe;
			rateMe.parent = hud;
			rateMe.rateMeText = Label("RateMeText", rateMe.transform);
			rateMe.thanksText = Label("ThanksText", rateMe.transform, "Thank you!");
			// Program.Pointer looks this panel up by the name StarsPanel; its 300 by 60 rect
			// decides which touches reach the popup.
			rateMe.ratingPanel = Panel("StarsPanel", rateMe.transform).AddComponent<Image>();
			rateMe.ratingPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 60);
			rateMe.stars = new RateMeStar[5];
			for (int i = 0; i < 5; i++)
			{
				// Stars at x = (i − 2) × 60: −120, −60, 0, 60, 120; each 50 wide, they span −145
				// to 145, inside the panel's ±150.
				var star = Panel("Star" + (i + 1), rateMe.ratingPanel.transform, (i - 2) * 60).AddComponent<RateMeStar>();
				star.GetComponent<RectTransform>().sizeDelta = new Vector2(50, 50);
				star.starImage = Panel("Image", star.transform).AddComponent<Image>();
				rateMe.stars[i] = star;
			}
			rateMe.rateButton = Btn("RateButton", rateMe.transform, rateMe.OnRateButtonClick);
			rateMe.okButton = Btn("OkButton", rateMe.transform, rateMe.OnOkButtonClicked);
		}

		static LeaderBoardRecord Record(string name, Transform parent, string position)
		{
			// Position, Name and Scores are the labels Program.Show reads from each record.
			var record = Panel(name, parent).AddComponent<LeaderBoardRecord>();
			record.position = Label("Position", record.transform, position);
			record.shipName = Label("Name", record.transform);
			record.scores = Label("Scores", record.transform);
			return record;
		}

		#endregion
	}
}
