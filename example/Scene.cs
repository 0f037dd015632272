using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the scene that the game's scripts look up by name, in place of the engine's scene file.
/// </summary>
public static class Scene
{
	// Sprite parts by index, as the scripts address them (_parts[3], _parts[12], _upper_parts[7], ...).
	// Offsets are for a pig facing left, in sprite units; there is no art, so they are placeholders.
	static readonly string[] _gPARTS = {
		"body", "face", "nose", "head", "nose_top", "shoulder", "back_shoulder", "hip", "tail", "backfoot_r_top",
		"forefoot_r", "forefoot_r_top", "forefoot_l", "forefoot_l_top", "backfoot_l_top", "backfoot_l", "mouth", "backfoot_r" };
	static readonly Vector2[] _gPARTS_POS = {
		new Vector2(0, 0.3f), new Vector2(-0.8f, 0.35f), new Vector2(-1f, 0.2f), new Vector2(-0.7f, 0.6f), new Vector2(-1.1f, 0.25f),
		new Vector2(-0.4f, 0.35f), new Vector2(-0.3f, 0.5f), new Vector2(0.5f, 0.3f), new Vector2(0.8f, 0.4f), new Vector2(0.5f, 0),
		new Vector2(-0.5f, -0.2f), new Vector2(-0.5f, 0), new Vector2(-0.45f, -0.2f), new Vector2(-0.45f, 0), new Vector2(0.45f, 0),
		new Vector2(0.45f, -0.2f), new Vector2(-0.9f, 0.15f), new Vector2(0.5f, -0.2f) };

	public static GameObject View;

	static int _next_no;

	static GameObject Add(GameObject parent, string name)
	{
		var go = new GameObject(name);
		if (parent != null) {
			go.transform.SetParent(parent.transform, false);
		}
		return go;
	}

	// Every on-screen object gets its own no: piglets 0..9, the mother 10 (set by ParentPig.Init), the rest from 11.
	static T Add<T>(GameObject parent, string name) where T : Component, new()
	{
		var c = Add(parent, name).AddComponent<T>();
		if (c is ExObject e && !(c is Pig)) {
			e.no = _next_no++;
		}
		return c;
	}

	static BoxCollider2D Box(GameObject parent, string name, float w, float h, float x = 0, float y = 0)
	{
		var c = Add<BoxCollider2D>(parent, name);
		c.size = new Vector2(w, h);
		c.transform.localPosition = new Vector2(x, y);
		return c;
	}

	static void Sprite(GameObject pig, string path, float size)
	{
		GameObject parent = pig;
		foreach (var name in path.Split('/')) {
			var t = parent.transform.Find(name);
			parent = t != null ? t.gameObject : Add(parent, name);
		}
		parent.AddComponent<Script_SpriteStudio_Root>();
		for (int i = 0; i < _gPARTS.Length; i++) {
			Add(parent, _gPARTS[i]).transform.localPosition = _gPARTS_POS[i] * size;
		}
	}

	// The four sprite layers and the colliders every pig carries; size is the body length.
	static void PigBody(GameObject pig, float size)
	{
		pig.AddComponent<Feelings>();
		pig.AddComponent<AudioSource>();
		pig.AddComponent<AudioSource>();
		pig.AddComponent<Rigidbody2D>();
		Sprite(pig, "lower/parent", size);
		Sprite(pig, "upper/parent", size);
		Sprite(pig, "shadow/shadow_parent", size);
		Sprite(pig, "upper/shadow/shadow_parent", size);
		var collider = Add(pig, "collider");
		// The body box on "collider" itself, on the pig's layer: rays find a pig by it.
		collider.layer = pig.layer;
		var body = collider.AddComponent<BoxCollider2D>();
		body.size = new Vector2(size * 1.6f, size * 0.6f);
		body.offset = new Vector2(0, size * 0.3f);
		Box(collider, "core", size * 1.4f, size * 0.5f, 0, size * 0.3f);
		Box(collider, "flat", size * 1.8f, size * 0.7f, 0, size * 0.3f);
	}

	/// <summary>
	/// Creates every object the scripts find, with its components: ZOrderManager needs all ten piglets.
	/// </summary>
	public static void Build()
	{
		GameObject.DestroyAll();
		_next_no = 11;
		Add<Bgm>(null, "BGM");
		var manager = Add(null, "PigManager");
		manager.AddComponent<PigManager>();
		manager.AddComponent<Opening>();
		manager.AddComponent<ZOrderManager>();

		var camera = Add(Add(null, "Character"), "Camera");
		View = Add(camera, "View");
		// Corners of the area the pigs roam (Pig._AREA_LIMIT_L_TOP / _R_BOTTOM).
		Add(View, "AREA_LIMIT_L_TOP").transform.localPosition = new Vector2(-160, 250);
		Add(View, "AREA_LIMIT_R_BOTTOM").transform.localPosition = new Vector2(160, -130);

		var parent = Add(View, "ParentPig");
		parent.layer = LayerMask.NameToLayer("PIG");
		parent.AddComponent<EventParentPig>();
		PigBody(parent, 40);
		var core = parent.transform.Find("collider/core").gameObject;
		core.AddComponent<PigCoreCollider>();
		for (int i = 1; i <= 4; i++) {
			Box(core, "obstacle_" + i, 10, 10);
		}
		Box(parent, "collider_L", 40, 20, -20, 10).gameObject.AddComponent<PigSideCollider>()._side = ExObject.eSIDE.LEFT;
		Box(parent, "collider_R", 40, 20, 20, 10).gameObject.AddComponent<PigSideCollider>()._side = ExObject.eSIDE.RIGHT;
		Add<Boobs>(parent, "boobs");
		foreach (var foot in new[] { "collider_forefoot_L", "collider_forefoot_R", "collider_backfoot_L", "collider_backfoot_R" }) {
			Box(parent, foot, 6, 4);
		}

		for (int i = 1; i <= 10; i++) {
			var pig = Add(View, "LittlePig_" + i);
			pig.layer = LayerMask.NameToLayer("LITTLE_PIG");
			pig.AddComponent<EventLittlePig>().no = i - 1;
			PigBody(pig, 14);
		}

		Add<GenericTarget>(View, "GenericTarget").gameObject.layer = LayerMask.NameToLayer("TARGET");
		var food = Add<Food>(View, "Food");
		food._collider = Box(food.gameObject, "collider", 12, 8).gameObject;
		// Each in its own place along the edges of the area, away from the mother's spot and the piglets' ring round it.
		var animals = new (string name, int count, Vector2 from, Vector2 step)[] {
			("Flower", 30, new Vector2(-150, 235), new Vector2(10, 0)), ("Duck", 6, new Vector2(-150, -120), new Vector2(12, 0)),
			("Penguin", 7, new Vector2(150, -120), new Vector2(-12, 0)), ("Rabbit", 4, new Vector2(-150, 160), new Vector2(14, 0)),
			("Bambi", 3, new Vector2(150, 160), new Vector2(-14, 0)) };
		foreach (var (name, count, from, step) in animals) {
			for (int i = 1; i <= count; i++) {
				Add<ExObject>(View, name + "_" + i).transform.localPosition = from + step * (i - 1);
			}
		}
		for (int i = 1; i <= 6; i++) {
			// A small box on the ITEM layer: piglets' rays find the chick by it (LittlePig.3.cs).
			var chick = Add<Chick>(View, "Chick_" + i).gameObject;
			chick.layer = LayerMask.NameToLayer("ITEM");
			chick.AddComponent<BoxCollider2D>().size = new Vector2(8, 8);
			chick.transform.localPosition = new Vector2(-160 + i * 10, 200);
		}
		var box = Add<PresentBox>(View, "PresentBox");
		box.transform.localPosition = new Vector2(-120, -60);
		Box(box.gameObject, "collider", 30, 20);
		Add<ExObject>(View, "GiftBox").transform.localPosition = new Vector2(120, -60);

		var item = LayerMask.NameToLayer("ITEM");
		var status = Add(null, "Status");
		// The buttons lie on the panels at the foot of the screen.
		Button<StatusButton>(Add(status, "CharacterArea"), "CharacterButton", item, Table.eBUTTON.CHARACTER, -100, -110);
		Button<StatusButton>(Add(status, "LevelArea"), "Level", item, Table.eBUTTON.LEVEL, 0, -110);
		Button<StatusButton>(Add(status, "NodeArea"), "Node", item, Table.eBUTTON.NODE, 100, -110);
		Button<Table>(Add(null, "MealArea"), "Meal", item, Table.eBUTTON.MEAL, 0, -90);
		var collection = Add(null, "Collection");
		Button<Table>(collection, "Pedestal_1", item, Table.eBUTTON.COLLECTION, -60, -100);
		Button<Table>(collection, "Pedestal_6", item, Table.eBUTTON.COLLECTION, 60, -100);
		var setting = Add(null, "Setting");
		foreach (var (name, type, x) in new[] { ("Volume", SettingButton.eSETTING_TYPE.BACK, -120), ("Review", SettingButton.eSETTING_TYPE.REVIEW, -40),
				("Recommend", SettingButton.eSETTING_TYPE.RECOMMEND, 40), ("LangEn", SettingButton.eSETTING_TYPE.LANG_EN, 120) }) {
			Button<SettingButton>(setting, name, item, Table.eBUTTON.SETTING, x, -125)._setting_type = type;
		}
		// Last, so that the objects ZOrderManager orders keep their no below 84 (its _z_pos size).
		for (int i = 1; i <= 5; i++) {
			Add<Butterfly>(View, "Butterfly_" + i).transform.localPosition = new Vector2(-150 + i * 50, 245);
		}
	}

	// The box sits on the button itself: the mother's core finds the Table on what it touches.
	static T Button<T>(GameObject parent, string name, int layer, Table.eBUTTON type, float x, float y) where T : Table, new()
	{
		var b = Add<T>(parent, name);
		b.transform.localPosition = new Vector2(x, y);
		b.gameObject.layer = layer;
		b._type = type;
		var box = b.gameObject.AddComponent<BoxCollider2D>();
		box.size = new Vector2(30, 12);
		b._box_collider = box;
		b._collider = b.gameObject;
		return b;
	}
}
