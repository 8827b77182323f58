// The host's part of the game, as the engine's scene files and prefabs would give it: registers the
// game's scenes and resources with the engine stand-in and builds their objects in code, setting the
// serialized fields the scripts read. Art and sound are blank placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Market;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Scenes
{
	/// <summary>
	/// Obstacles go on layer 8 and items on layer 9. Masks are built from these: 1 &lt;&lt; 8 is
	/// 256, and both together give 768.
	/// </summary>
	public const int ObstacleLayer = 8, ItemLayer = 9;
	/// <summary>
	/// GUI screens sit 1000 units along x, far from the street near x 0. Host.Show's 9-unit test
	/// relies on this gap to tell them apart.
	/// </summary>
	public static readonly Vector3 GuiOrigin = new Vector3(1000, 0, 0);
	public const float StreetWidth = 6;

	/// <summary>Registers the resources and the seven scenes; resetGame is Main's Reset setting.</summary>
	public static void Register(bool resetGame)
	{
		AudioClip menu = Clip("Music/menu"), ingame1 = Clip("Music/ingame1"), ingame2 = Clip("Music/ingame2");

		// The same array, in this order, fills PrefabsList.Gui and the LoadGuis loader.
		GameObject[] guis =
		{
			Gui<GuiMainMenu>("GuiMainMenu"), Options(), SkaterSelection(), Store(),
			Hud(), Gui<GuiGameOver>("GuiGameOver"), Gui<GuiContinue>("GuiContinue"), HudTutorial()
		};
		GameObject[] streets = { Street() };
		// Index i names Skater0 to Skater6 and sets each one's type and speeds. The tutorial
		// skater is made with type 0.
		GameObject[] skaters = Enumerable.Range(0, 7).Select(i => Skater("Skater" + i, typeof(Skater), typeof(AnimationEvents), typeof(SkaterCollider), i)).ToArray();
		GameObject tutorialSkater = Skater("SkaterTutorial", typeof(SkaterTutorial), typeof(AnimationEventsTutorial), typeof(SkaterColliderTutorial), 0);
		// Lane obstacles are 1 wide, at x -2, 0 and 2. The hard ones are 3.8 wide, at x -1 and 1,
		// so the left one spans -2.9 to 0.9.
		GameObject[] obstacles = { Obstacle("ObstacleLeft", "Obstacle", -2, 1, 1), Obstacle("ObstacleCenter", "Obstacle", 0, 1, 1), Obstacle("ObstacleRight", "Obstacle", 2, 1, 1) };
		GameObject[] hard = { Obstacle("ObstacleLeftCenter", "CollisionBack", -1, 3.8f, 1), Obstacle("ObstacleCenterRight", "CollisionBack", 1, 3.8f, 1) };
		GameObject[] cars = { Car() };
		GameObject coin = Item<CoinController>("Coin", "Coin"), iman = Item<PowerUpController>("Iman", "Iman"), multiplicador = Item<PowerUpController>("Multiplicador", "Multiplicador");
		// Full width: the low one is passed by jumping, the high one by crouching.
		GameObject toJump = Obstacle("ObstacleToJump", "Obstacle", 0, StreetWidth + 2, 0.8f);
		GameObject toDuck = Obstacle("ObstacleToDuck", "Obstacle", 0, StreetWidth + 2, 1);
		// Obstacle centres the box at half its height, 0.5; raising the centre to 1.6 makes the
		// box span 1.1 to 2.1. The skater's collider spans 0 to 1.6, and the crouch moves it to
		// -0.8 to 0.8, under this box. The jump moves it to 1 to 2.6, over ObstacleToJump's 0 to
		// 0.8.
		toDuck.GetComponent<BoxCollider>().center = new Vector3(0, 1.6f, 0);

		GameObject list = Resources.NewPrefab("PrefabsList");
		// ObstaclesTutorial reuses the three lane obstacles.
		Set(list.AddComponent<PrefabsList>(), new
		{
			Street = streets, Skater = skaters, SkaterTutorial = tutorialSkater, Gui = guis, Obstacles = obstacles, ObstaclesHard = hard,
			Cars = cars, Coin = coin, Iman = iman, Multiplicador = multiplicador, ObstacleToJump = toJump, ObstacleToDuck = toDuck,
			ObstaclesTutorial = obstacles
		});
		Loader("LoadGuis", guis);
		Loader("LoadStreets", streets);
		// LoadObjects holds the lane obstacles, the hard ones, the car and the three items, in
		// that order.
		Loader("LoadObjects", obstacles.Concat(hard).Concat(cars).Concat(new[] { coin, iman, multiplicador }).ToArray());
		Loader("LoadSkaters", skaters.Append(tutorialSkater).ToArray());
		GameObject music = Resources.NewPrefab("MusicManager");
		music.AddComponent<AudioSource>();
		Set(music.AddComponent<MusicManager>(), new { MenuMusic = menu, IngameMusic = new[] { ingame1, ingame2 } });

		// Host.Start loads scene 0 as the splash scene, so this one is added first.
		AddScene("SceneSplash", () =>
		{
			GuiCamera();
			Set(Make("Splash").AddComponent<NextScene>(), new { time = 1f });
		});
		// The closure carries resetGame into Main's Reset field when the loading scene is built.
		AddScene("SceneLoading", () => Loading(resetGame));
		AddScene("SceneMainMenu", Menu<MainMenuLoader>);
		AddScene("SceneSkaterSelection", Menu<SkaterSelectionLoader>);
		AddScene("SceneStore", Menu<StoreLoader>);
		AddScene("SceneIngame", Ingame);
		AddScene("SceneTutorial", Tutorial);
	}

	// The scene's objects wake in the order they were made, once all their fields are set.
	static void AddScene(string name, Action build) => SceneManager.AddScene(name, () =>
	{
		// Clearing the shared list makes each build activate only the objects it made itself.
		s_made.Clear();
		build();
		foreach (GameObject g in s_made) g.SetActive(true);
	});

	#region scenes

	static void Loading(bool resetGame)
	{
		GuiCamera();
		Make("NotificationsAdapter").AddComponent<NotificationsAdapter>();
		Set(Make("Main").AddComponent<Main>(), new { Reset = resetGame });
		Make("CaldalinSDK").AddComponent<CaldalinSDK>();
		Store store = Make("Store").AddComponent<Store>();
		// Set fills the Store's private fields directly. Skater i costs the i-th price, from 0 to
		// 10000, and only skater 0 starts with a quantity of 1. Each power-up gets five upgrade
		// prices, with quantity 0.
		Set(store, new
		{
			m_filePath = "store.json", m_key = "skater-store-1",
			m_currencies = new[] { new Currency("coin", 0, "Coins") },
			m_items = new[] { "removeads", "unlockall", "coins1", "coins2", "coins3", "coins4" }.Select(id => new Ticket(id, id, id, id, 0)).ToArray(),
			m_skaters = new[] { 0, 500, 1000, 2000, 3000, 5000, 10000 }.Select((price, i) => Set(new TicketSkater((eSkaterType)i) { Quantity = i == 0 ? 1 : 0 }, new { m_price = price })).ToArray(),
			m_powerUps = new[] { "iman", "multiplicador" }.Select(id => Set(new TicketPowerUpUpgrade(id) { Quantity = 0 }, new { m_price = new[] { 100, 250, 500, 1000, 2000 } })).ToArray()
		});
		Make("LeaderBoard").AddComponent<LeaderBoard>();
		GameObject loading = Make("Loading");
		// The loading text is a TextMesh on a child named "text"; the progress bar gets a blank
		// material.
		Set(loading.AddComponent<ResourcesLoader>(), new { text = Child(loading, "text").AddComponent<TextMesh>(), _progressBar = new Material() });
		loading.AddComponent<ShowAd>();
	}

	static void Menu<T>() where T : Component
	{
		GuiCamera();
		// A menu scene is the GUI camera plus one object, named after the loader type, that
		// carries that loader.
		Make(typeof(T).Name).AddComponent<T>();
	}

	static void Ingame()
	{
		MainCamera();
		GuiCamera();
		GameObject game = Make("Game");
		SoundManager sound = Sound();
		GameObject streets = Make("StreetSpawner"), objects = Make("ObjectSpawner"), coins = Make("CoinSpawner"), powerUps = Make("PowerUpsSpawner");
		// The anonymous property StreetWidth takes the constant's name, so it fills Game's field
		// of that name. Each spawner sits on its own object. The coin and power-up spawners get a
		// mask of the obstacle layer only, 256.
		Set(game.AddComponent<Game>(), new
		{
			StreetWidth, _imanMaxTime = 5f, _imanLevelIncrement = 1f, _multiplierLevelIncrement = 1, _soundmanager = sound,
			_streetSpawner = streets.AddComponent<StreetSpawner>(),
			_objectSpawner = Set(objects.AddComponent<ObjectSpawner>(), new { _distance = 40, _maxObjects = 4 }),
			_coinSpawner = Set(coins.AddComponent<CoinSpawner>(), new { _layer = (LayerMask)(1 << ObstacleLayer), _distance = 40, _maxCoins = 8 }),
			_powerUpsSpawner = Set(powerUps.AddComponent<PowerUpsSpawner>(), new { _layer = (LayerMask)(1 << ObstacleLayer), _distance = 150 })
		});
	}

	static void Tutorial()
	{
		MainCamera();
		GuiCamera();
		Sound();
		Set(Make("Tutorial").AddComponent<Tutorial>(), new { StreetWidth });
		Make("StreetSpawner").AddComponent<StreetSpawnerTutorial>();
	}

	static void GuiCamera()
	{
		GameObject camera = Make("Gui Camera");
		// The camera stands 10 units back along z from GuiOrigin, where Gui places every screen.
		camera.transform.position = GuiOrigin + new Vector3(0, 0, -10);
		camera.AddComponent<Camera>().orthographic = true;
		Set(camera.AddComponent<FitViewport>(), new { virtualAspectRatio = 16f / 9f, scaleMode = ScaleMode.ScaleToFit });
	}

	static void MainCamera()
	{
		GameObject camera = Make("Main Camera");
		camera.AddComponent<Camera>();
		Set(camera.AddComponent<CameraController>(), new
		{
			_camaras = new[]
			{
				new cCamara { Altura = 3, DesplazamientoZ = 6, AnguloX = 15 },
				new cCamara { Altura = 5, DesplazamientoZ = 8, AnguloX = 25 },
				new cCamara { Altura = 2, DesplazamientoZ = 4, AnguloX = 10, PosisionFija = true },
				new cCamara { Altura = 4, DesplazamientoZ = 7, AnguloX = 20, DesplazamientoX = 2, Gira = true }
			}
		});
	}

	static SoundManager Sound()
	{
		GameObject sound = Make("SoundManager");
		// The sounds are blank clips. The coin and skater sources sit on two children of the
		// manager.
		SoundManager manager = Set(sound.AddComponent<SoundManager>(), new
		{
			_idle = new AudioClip(), _jumpPre = new AudioClip(), _jumpPost = new AudioClip(), _caida = new AudioClip(),
			_coin = new AudioClip(), _powerup = new AudioClip(),
			_coinsSource = Child(sound, "_coinsSource").AddComponent<AudioSource>(), _skaterSource = Child(sound, "_skaterSource").AddComponent<AudioSource>()
		});
		return manager;
	}

	#endregion

	#region prefabs

	static GameObject Options()
	{
		GameObject options = Gui<GuiOptions>("GuiOptions");
		GameObject popup = Find(options, "popup");
		Wire(popup.AddComponent<RevokeConsent>());
		// The popup is hidden only after Wire has given its fields their children.
		popup.SetActive(false);
		return options;
	}

	// The price and the buy button sit on the padlock: hidden with it for owned and blocked skaters.
	static GameObject SkaterSelection()
	{
		GameObject selection = Gui<GuiSkaterSelection>("GuiSkaterSelection");
		foreach (string name in new[] { "_valor", "btn_buy" }) Find(selection, name).transform.parent = Find(selection, "_candado").transform;
		return selection;
	}

	static GameObject Store()
	{
		GameObject store = Gui<GuiStore>("GuiStore");
		Wire(Find(store, "btn_buyIman").AddComponent<UpgradeLevelBar>());
		Wire(Find(store, "btn_buyMultiplicador").AddComponent<UpgradeLevelBar>());
		return store;
	}

	static GameObject Hud()
	{
		GameObject hud = Gui<GuiHud>("GuiHud");
		hud.tag = "GuiHud";
		Wire(hud.AddComponent<LabelsHud>());
		Wire(hud.AddComponent<IndicadorIman>());
		DirectionButtons(hud);
		return hud;
	}

	static GameObject HudTutorial()
	{
		GameObject hud = Gui<GuiHudTutorial>("GuiHudTutorial");
		DirectionButtons(hud);
		// Only parts whose names start with _indicador get an Animation; all six parts are hidden.
		foreach (string name in new[] { "_indicadorDrag", "_indicadorIcons", "_indicadorTilt", "_icons", "_iman", "_bgRespawn" })
		{
			GameObject part = Find(hud, name);
			if (name.StartsWith("_indicador")) part.AddComponent<Animation>();
			part.SetActive(false);
		}
		return hud;
	}

	static void DirectionButtons(GameObject hud)
	{
		Transform group = Find(hud, "_directionButtons").transform;
		foreach (string name in new[] { "btn_up", "btn_down", "btn_left", "btn_right" }) Find(hud, name).transform.parent = group;
	}

	/// <summary>A GUI screen: its fields' buttons, labels and parts as children named like the fields.</summary>
	static GameObject Gui<T>(string name) where T : Component
	{
		GameObject gui = Resources.NewPrefab(name);
		gui.transform.position = GuiOrigin;
		Wire(gui.AddComponent<T>());
		// Only the CountDownNumber parts that Wire just made are found here, and each gets a
		// Renderer.
		foreach (CountDownNumber number in gui.GetComponentsInChildren<CountDownNumber>()) number.gameObject.AddComponent<Renderer>();
		return gui;
	}

	/// <summary>Gives each GameObject, TextMesh and script field of the component a child of its own, in a grid cell the GUI camera sees.</summary>
	static void Wire(Component component)
	{
		// Only public and [SerializeField] fields are taken. A GameObject field gets a button, and
		// a GameObject[] field gets five buttons named after the field with 0 to 4 appended. A
		// TextMesh or MonoBehaviour field gets a child carrying that component, and MonoBehaviour
		// parts are then wired in turn. Fields of other types are left unset.
		foreach (FieldInfo field in Fields(component.GetType()))
		{
			Type type = field.FieldType;
			if (type == typeof(GameObject))
				field.SetValue(component, Button(component.gameObject, field.Name));
			else if (type == typeof(GameObject[]))
				field.SetValue(component, Enumerable.Range(0, 5).Select(i => Button(component.gameObject, field.Name + i)).ToArray());
			else if (type == typeof(TextMesh) || type.IsSubclassOf(typeof(MonoBehaviour)))
			{
				Component part = Cell(component.gameObject, field.Name).AddComponent(type);
				field.SetValue(component, part);
				if (type != typeof(TextMesh)) Wire(part);
			}
		}
	}

	static GameObject Cell(GameObject parent, string name)
	{
		GameObject gui = Root(parent);
		// The cell number counts every transform under the root except the root itself, before the
		// new child is added. Rows hold eight cells, 2 apart from x -7 to 7, and rows step down
		// 1.25 from y 4.2. Cell 10 lies at x -7 + 2 * 2 = -3, y 4.2 - 1.25 = 2.95 from the root,
		// so parts of nested components share the screen's grid.
		int cell = gui.GetComponentsInChildren<Transform>().Length - 1;
		GameObject child = Child(parent, name);
		child.transform.position = gui.transform.position + new Vector3(-7 + cell % 8 * 2, 4.2f - cell / 8 * 1.25f, 0);
		return child;
	}

	static GameObject Button(GameObject parent, string name)
	{
		GameObject button = Cell(parent, name);
		// This box is what Host's tap and show commands look for.
		button.AddComponent<BoxCollider>().size = new Vector3(1.5f, 1, 1);
		return button;
	}

	static GameObject Street()
	{
		GameObject street = Resources.NewPrefab("Street");
		// The Limit child sits 50 units ahead along z.
		Child(street, "Limit").transform.localPosition = new Vector3(0, 0, 50);
		return street;
	}

	static GameObject Skater(string name, Type skaterType, Type eventsType, Type colliderType, int type)
	{
		GameObject skater = Resources.NewPrefab(name);
		skater.AddComponent<Rigidbody>();
		GameObject model = Child(skater, "Model"), collider = Child(skater, "Collider");
		Animator animator = model.AddComponent<Animator>();
		// The jump lifts the collider over low obstacles, the crouch lowers it under high ones.
		animator.AddClip("jump", 0.7f, "JumpEnd", "Collider", new Vector3(0, 1, 0));
		animator.AddClip("crouch", 0.7f, "CrouchEnd", "Collider", new Vector3(0, -0.8f, 0));
		Component component = skater.AddComponent(skaterType);
		// The events component sits on Model next to the Animator, whose clips send their messages
		// to Model. _skater links it to the skater component on the parent.
		Set(model.AddComponent(eventsType), new { _skater = component });
		collider.tag = "Skater";
		collider.AddComponent<BoxCollider>().isTrigger = true;
		collider.GetComponent<BoxCollider>().size = new Vector3(0.8f, 1.6f, 0.8f);
		// The box is 1.6 high with its centre at 0.8, so it spans y 0 to 1.6.
		collider.GetComponent<BoxCollider>().center = new Vector3(0, 0.8f, 0);
		// The skater's collider masks both the obstacle and the item layers: 256 | 512 = 768.
		Set(collider.AddComponent(colliderType), new { _layer = (LayerMask)(1 << ObstacleLayer | 1 << ItemLayer) });
		// type indexes the seven-entry _nombre2 array, so it must be 0 to 6; _nombre runs "Rider
		// 1" to "Rider 7". Speeds rise with type: Skater3 gets 13 to 23.
		Set(component, new
		{
			_nombre = "Rider " + (type + 1), _nombre2 = new[] { "Street", "Park", "Vert", "Bowl", "Downhill", "Freestyle", "Legend" }[type],
			_animation = animator, _trackF = Child(skater, "WheelF").AddComponent<WheelCollider>(), _trackR = Child(skater, "WheelR").AddComponent<WheelCollider>(),
			_collider = collider.transform, _accelerationX = 40f, _minVeloxityZ = 10f + type, _maxVeloxityZ = 20f + type, _maxWheelAngle = 30f,
			_skaterType = (eSkaterType)type
		});
		return skater;
	}

	static GameObject Obstacle(string name, string tag, float x, float width, float height)
	{
		GameObject obstacle = Resources.NewPrefab(name);
		obstacle.tag = tag;
		obstacle.layer = ObstacleLayer;
		BoxCollider box = obstacle.AddComponent<BoxCollider>();
		// Lifting the centre by half the height puts the box's bottom at y 0; x moves it sideways
		// into a lane.
		box.center = new Vector3(x, height / 2, 0);
		box.size = new Vector3(width, height, 0.5f);
		return obstacle;
	}

	static GameObject Car()
	{
		GameObject car = Obstacle("Car", "Car", 0, 1.8f, 1.5f);
		// The car is built as an Obstacle, on the obstacle layer, then lengthened to 4 along z.
		car.GetComponent<BoxCollider>().size = new Vector3(1.8f, 1.5f, 4);
		car.AddComponent<Rigidbody>();
		car.AddComponent<CarController>();
		return car;
	}

	static GameObject Item<T>(string name, string tag) where T : Component
	{
		GameObject item = Resources.NewPrefab(name);
		item.tag = tag;
		item.layer = ItemLayer;
		BoxCollider box = item.AddComponent<BoxCollider>();
		// Items are triggers on the item layer, 0.8 on each side.
		box.isTrigger = true;
		box.size = new Vector3(0.8f, 0.8f, 0.8f);
		item.AddComponent<T>();
		return item;
	}

	static void Loader(string name, GameObject[] list) => Set(Resources.NewPrefab(name).AddComponent<PrefabsLoader>(), new { List = list });

	static AudioClip Clip(string path)
	{
		// A clip's name is its resource path.
		AudioClip clip = new AudioClip { name = path };
		Resources.Add(path, clip);
		return clip;
	}

	#endregion

	#region helpers

	/// <summary>
	/// Make adds to this list and AddScene clears and activates it, so it holds only the scene
	/// being built.
	/// </summary>
	static readonly List<GameObject> s_made = new List<GameObject>();

	/// <summary>A scene object, inactive until its scene is built.</summary>
	static GameObject Make(string name)
	{
		GameObject g = new GameObject(name);
		g.SetActive(false);
		s_made.Add(g);
		return g;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject child = new GameObject(name);
		child.transform.parent = parent.transform;
		child.transform.localPosition = Vector3.zero;
		return child;
	}

	/// <summary>
	/// The search covers the root and all its descendants. First throws InvalidOperationException
	/// when no object has the name.
	/// </summary>
	static GameObject Find(GameObject root, string name) => root.GetComponentsInChildren<Transform>().First(t => t.name == name).gameObject;

	/// <summary>
	/// Climbs parents until it reaches one that has none.
	/// </summary>
	static GameObject Root(GameObject g) => g.transform.parent == null ? g : Root(g.transform.parent.gameObject);

	/// <summary>
	/// With NonPublic, GetFields returns the private fields of this type only, not of its base
	/// classes; inherited public fields are included.
	/// </summary>
	static IEnumerable<FieldInfo> Fields(Type type) =>
		type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
			.Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField)));

	/// <summary>Sets serialized fields by name, as the engine does when it loads a scene or prefab.</summary>
	public static T Set<T>(T target, object values)
	{
		// Each property of the anonymous object names a field, and the search climbs base types so
		// that inherited private fields are found. A name with no field leaves field null, and
		// SetValue then throws NullReferenceException. Returning target lets Set be used inside
		// other initializers.
		foreach (PropertyInfo value in values.GetType().GetProperties())
		{
			FieldInfo field = null;
			for (Type t = target.GetType(); field == null && t != null; t = t.BaseType)
				field = t.GetField(value.Name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			field.SetValue(target, value.GetValue(values));
		}
		return target;
	}

	#endregion
}
