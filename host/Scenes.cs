// The scenes, built in code with just the objects that the scripts' public fields name (no scene
// files and no art), as the Unity player would load them.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Scenes
{
	/// <summary>The names of the current scene's button objects, for the screen and `tap NAME`.</summary>
	public static readonly HashSet<string> buttons = new HashSet<string>();

	public static void Register()
	{
		Register("homePage", HomePage);
		Register("waySelect", WaySelect);
		Register("garage", Garage);
		Register("playScene", PlayScene);
		Register("iapScene", () => { });
	}

	/// <summary>Each scene starts with no button objects of its own.</summary>
	static void Register(string name, System.Action build) => Engine.Register(name, () =>
	{
		buttons.Clear();
		build();
	});

	static GameObject Obj(string name, float x, float y, float z, GameObject parent = null)
	{
		var g = new GameObject(name);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		return g;
	}

	static GameObject Button(string name, float x, float y, float z, float width, float height, GameObject parent = null)
	{
		GameObject g = Obj(name, x, y, z, parent);
		g.AddComponent<Collider>().size = new Vector3(width, height, width);
		buttons.Add(name);
		return g;
	}

	static Camera Cam(float x, float y, float z, Quaternion rotation, float size, GameObject parent = null)
	{
		GameObject g = Obj("Main Camera", x, y, z, parent);
		g.transform.localRotation = rotation;
		Camera camera = g.AddComponent<Camera>();
		camera.orthographicSize = size;
		return camera;
	}

	static GUIText Text(string name, float x, float y) => Obj(name, x, y, 0).AddComponent<GUIText>();
	static GameObject Mesh(string name, float y, GameObject parent) => Obj(name, 0, y, 0, parent).AddComponent<TextMesh>().gameObject;

	static GameObject Prefab(GameObject g)
	{
		Engine.MakePrefab(g);
		return g;
	}

	/// <summary>A car body with four wheel colliders and four wheel meshes, in the order FL, FR, RL, RR.</summary>
	static GameObject Car(string name, out WheelCollider[] wheels, out Transform[] meshes)
	{
		GameObject car = Obj(name, 0, 0, 0);
		car.AddComponent<Rigidbody>().mass = 20;
		car.AddComponent<Collider>().size = new Vector3(1.8f, 1.5f, 4);
		float[] x = { -0.8f, 0.8f, -0.8f, 0.8f }, z = { 1.3f, 1.3f, -1.3f, -1.3f };
		wheels = x.Select((_, i) => Obj("Wheel" + i, x[i], -0.5f, z[i], car).AddComponent<WheelCollider>()).ToArray();
		meshes = x.Select((_, i) => Obj("WheelMesh" + i, x[i], -0.5f, z[i], car).transform).ToArray();
		return car;
	}

	static GameObject[] PlayerCars() => Enumerable.Range(0, 15).Select(i =>
	{
		GameObject car = Car("car" + i, out WheelCollider[] w, out _);
		CarControllerScript c = car.AddComponent<CarControllerScript>();
		(c.WheelFL, c.WheelFR, c.WheelRL, c.WheelRR) = (w[0], w[1], w[2], w[3]);
		car.AddComponent<onCarCollide>();
		return Prefab(car);
	}).ToArray();

	static GameObject Effect(string name, bool sound)
	{
		GameObject g = Obj(name, 0, 0, 0);
		g.AddComponent<DestroyTimerScript>();
		if (sound)
			g.AddComponent<AudioSource>();
		return Prefab(g);
	}

	static GameObject[] TrafficCars() => Enumerable.Range(0, 3).Select(i =>
	{
		GameObject car = Car("traffic" + i, out WheelCollider[] w, out Transform[] m);
		car.tag = "enemy";
		car.AddComponent<AudioSource>();
		CarControllerScriptenemy c = car.AddComponent<CarControllerScriptenemy>();
		(c.WheelFL, c.WheelFR, c.WheelRL, c.WheelRR) = (w[0], w[1], w[2], w[3]);
		(c.WheelFLTrans, c.WheelFRTrans, c.WheelRLTrans, c.WheelRRTrans) = (m[0], m[1], m[2], m[3]);
		// The last ratio is above any speed a traffic car reaches, so EngineSound always finds a gear.
		c.gearRatio = new[] { 25, 50, 75, 100, 150, 1000 };
		c.Spark = Effect("Spark", false);
		c.collisionSound = Effect("collisionSound", true);
		return Prefab(car);
	}).ToArray();

	static void HomePage()
	{
		Cam(0, 0, -10, Quaternion.identity, 5);
		homePageScript s = Obj("homePage", 0, 0, 0).AddComponent<homePageScript>();
		s.arcadeBtn = Button("arcadeBtn", 0, 2, 0, 3, 1);
		s.normalBtn = Button("normalBtn", 0, 0.5f, 0, 3, 1);
		s.garageBtn = Button("garageBtn", 0, -1, 0, 3, 1);
		s.storeBtn = Button("storeBtn", 0, -2.5f, 0, 3, 1);
	}

	/// <summary>The slider runs along world z, so the camera looks along -x (its right is +z).</summary>
	static void WaySelect()
	{
		Cam(10, 0, 70.875f, Quaternion.Euler(0, -90, 0), 5);
		waySelectScript s = Obj("waySelect", 0, 0, 0).AddComponent<waySelectScript>();
		s.oneWayBtn = Button("oneWayBtn", 0, 1.5f, 69.8f, 1.6f, 0.8f);
		s.twoWayBtn = Button("twoWayBtn", 0, 1.5f, 71.95f, 1.6f, 0.8f);
		s.menuBtn = Button("menuBtn", 0, 3.5f, 70.875f, 1.6f, 0.8f);
		s.mySlider = Button("mySlider", 0, -1.5f, 70.875f, 3.5f, 0.5f);
		s.mySliderBtn = Button("mySliderBtn", 0, -1.5f, 70.875f, 0.3f, 0.5f);
	}

	static void Garage()
	{
		Cam(251, 0, 240, Quaternion.identity, 2.5f);
		garageScript s = Obj("garage", 0, 0, 0).AddComponent<garageScript>();
		s.homeBtn = Button("homeBtn", 249.5f, 2, 245, 0.8f, 0.4f);
		s.nextBtn = Button("nextBtn", 252.5f, -0.8131399f, 245, 0.8f, 0.4f);
		s.prevBtn = Button("prevBtn", 249.5f, -0.8131399f, 245, 0.8f, 0.4f);
		s.buyBtn = Button("buyBtn", 251, 0.86f, 245, 1.2f, 0.4f);
		s.selectBtn = Button("selectBtn", 251, 110.86f, 245, 1.2f, 0.4f);
		s.myCube = Obj("myCube", 251, -2, 250);
		// Yes, No and the confirm texts sit on the box, which is out of view until Buy opens it.
		s.myGarageConfirmBox = Obj("myGarageConfirmBox", 251, 110.47894f, 244);
		s.yesBtn = Button("yesBtn", -0.7f, -0.5f, 0, 0.8f, 0.4f, s.myGarageConfirmBox);
		s.noBtn = Button("noBtn", 0.7f, -0.5f, 0, 0.8f, 0.4f, s.myGarageConfirmBox);
		s.myConfirmText1 = Mesh("myConfirmText1", 0.5f, s.myGarageConfirmBox);
		s.myConfirmText2 = Mesh("myConfirmText2", 0.2f, s.myGarageConfirmBox);
		s.myCoinsText = Text("myCoinsText", 0.05f, 0.95f);
		s.myPriceText = Text("myPriceText", 0.5f, 0.71f);
		s.myCars = PlayerCars();
	}

	static void PlayScene()
	{
		GameObject holder = Obj("myCameraObject", 230, 1, 20);
		Camera camera = Cam(0, 8, -14, Quaternion.identity, 6, holder);
		playScene s = Obj("playScene", 0, 0, 0).AddComponent<playScene>();
		(s.myCameraObject, s.myCamera) = (holder, camera);
		// The results layer waits below the view, on the camera, until game over slides it up.
		s.uiLayer = Obj("uiLayer", 0, -10, 10, camera.gameObject);
		s.uiScoreTally = Mesh("uiScoreTally", 3, s.uiLayer);
		s.uiCloseOT = Mesh("uiCloseOT", 2, s.uiLayer);
		s.uiCoinMission = Mesh("uiCoinMission", 1, s.uiLayer);
		s.uiCoinTotal = Mesh("uiCoinTotal", 0, s.uiLayer);
		s.uiMenuBtn = Button("uiMenuBtn", -2, -2, 0, 3, 1, s.uiLayer);
		s.uiReplayBtn = Button("uiReplayBtn", 2, -2, 0, 3, 1, s.uiLayer);
		s.myScoreText = Text("myScoreText", 0.02f, 0.95f);
		s.myLifeText = Text("myLifeText", 0.02f, 0.9f);
		s.myCoinText = Text("myCoinText", 0.02f, 0.85f);
		s.mySpeedText = Text("mySpeedText", 0.02f, 0.8f);
		s.myCloseCallText = Text("myCloseCallText", 0.5f, 2);
		s.myInstruction = Obj("myInstruction", 0.5f, 0.5f, 0).AddComponent<GUITexture>();
		s.myTerrain = Obj("myTerrain", 230, -0.5f, 0);
		s.myTerrain.AddComponent<Collider>().size = new Vector3(40, 2, 500);
		Prefab(s.myTerrain);
		s.myCar = PlayerCars();
		s.myEnemyArr = TrafficCars();
		(s.pauseBtnTexture, s.resumeBtnTexture, s.menuBtnTexture) = (new Texture(), new Texture(), new Texture());
		// The touch pedals, drawn in this order: a press on the accelerator is the accelerator's.
		GameObject pedals = Obj("carInputs", 0, 0, 0);
		pedals.AddComponent<CarInputsAcceleration>().up = new Texture();
		pedals.AddComponent<CarInputsBreaks>().breaks = new Texture();
		pedals.AddComponent<CarInputsReverse>().down = new Texture();
	}
}
