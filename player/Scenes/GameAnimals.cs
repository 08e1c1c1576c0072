using System.Collections.Generic;
using UnityEngine;
using UnityEngine.StandIn;
using static Player.Scenes.Build;

namespace Player.Scenes
{
	// The shelter's animals, boxes and shelf. Two animal types: dogs (free) and goats (behind the store id "goat"),
	// the AnimalFactory's type infos and prefab variations (0 Rex, 1 Bella: dogs, 2 Billy: a goat); a row of boxes
	// linked for swiping, Shelter/Boxes/Box0 and Box1 for dogs, Box2 for goats, each with its camera targets, a
	// Custom drop zone (AnimalBox.OnItemDropped), the inspection board (Board), a start position and the
	// AnimalTargets under Targets (ids 0..6: Pose, Touched, Food, Drink, Clean, SpecialFood, StrokeBrush);
	// the shelf (Shelter/Shelf) with its items (Shelf/Items/<name>, picked up by their Collider child) and the bin.
	public static partial class GameScene
	{
		static void Animals(Game _game, GameObject _shelter)
		{
			AnimalFactory factory = _game.managerObjects[0].GetComponent<AnimalFactory>();
			Animal dog = AnimalPrefab("Dog", Clip("bark", 1f));
			Animal goat = AnimalPrefab("Goat", Clip("bleat", 1f));
			Set(factory, "animalPrefabs", new[]
			{
				Variation("Rex", dog, 3, AnimalIllness.none, new Properties { animalType = AnimalType.Dog, weight = 4, furcare = 3, activity = 5, attitude = 5, health = 10 }),
				Variation("Bella", dog, 2, AnimalIllness.allergy, new Properties { animalType = AnimalType.Dog, weight = 5, furcare = 4, activity = 4, attitude = 6, health = 0 }),
				Variation("Billy", goat, 4, AnimalIllness.none, new Properties { animalType = AnimalType.Goat, weight = 5, furcare = 5, activity = 5, attitude = 5, health = 10 }),
			});
			factory.typeInfos = new List<AnimalTypeInfo>
			{
				new AnimalTypeInfo { name = "Dog", type = AnimalType.Dog, iapID = "", free = true, prefabIndices = new[] { new Indices { first = 0, last = 1 } } },
				new AnimalTypeInfo { name = "Goat", type = AnimalType.Goat, iapID = "goat", free = false, prefabIndices = new[] { new Indices { first = 2, last = 2 } } },
			};

			GameObject row = Obj(_shelter, "Boxes");
			factory.boxes = new[] { Box(row, 0, AnimalType.Dog), Box(row, 1, AnimalType.Dog), Box(row, 2, AnimalType.Goat) };
			// Box0's Door with its Out/In/Door/Outdoor targets (ids 7..10) and the OutdoorArea: GameCare.cs
			Outdoors(factory.boxes[0]);
			for (int i = 0; i < factory.boxes.Length; i++)
			{
				GameObjectLinkedList link = factory.boxes[i].GetComponent<GameObjectLinkedList>();
				link.prev = i > 0 ? factory.boxes[i - 1].gameObject : null;
				link.next = i + 1 < factory.boxes.Length ? factory.boxes[i + 1].gameObject : null;
			}

			Shelf(_shelter);
			Obj(_shelter, "Occlusion", typeof(OcclusionManager));
		}

		// an animal prefab: follows its box's targets with its animation sets (the sound of "happy" through
		// AudioControl), takes dropped items (DropZone, AnimalDropHandler) and is tapped through its Collider child
		static Animal AnimalPrefab(string _name, AudioClip _sound)
		{
			GameObject go = PlayerLoop.CreatePrefab(_name);
			Animation animation = go.AddComponent<Animation>();
			AnimationQueue queue = go.AddComponent<AnimationQueue>();
			queue.sets = new[]
			{
				new AnimationSet { id = "walk", clips = new[] { "walk" } },
				new AnimationSet { id = "idle", clips = new[] { "idle" } },
				new AnimationSet { id = "happy", clips = new[] { "happy" }, sound = _sound },
			};
			foreach (AnimationSet set in queue.sets)
				animation.AddClip(new AnimationClip { name = set.id, length = set.id == "walk" ? 1f : 2f }, set.id);
			// the animal picks its next target before its follower moves on (the ball game sees the follower idle first)
			Animal animal = go.AddComponent<Animal>();
			go.AddComponent<TargetFollower>();
			animal.clickTargetType = ClickTargetType.animal;
			animal.props = new AnimalProperties { walkSpeed = 0.1f, runSpeed = 0.2f, properties = new Properties() };
			go.AddComponent<AnimalDropHandler>();
			animal.dropzone = Zone(go, DropZoneType.Animal, AnimalTargetType.Food, AnimalTargetType.Drink, AnimalTargetType.Clean, AnimalTargetType.SpecialFood);
			GameObject sound = PlayerLoop.CreatePrefab(_name + "Sound");
			Source(sound, null, false);
			go.AddComponent<AudioControl>().prefabSource = sound;
			GameObject collider = Obj(go, "Collider", typeof(BoxCollider), typeof(Clickable));
			collider.layer = SceneInput.layerClickable;
			collider.GetComponent<Clickable>().target = animal;
			return animal;
		}

		static AnimalVariation Variation(string _name, Animal _prefab, int _age, AnimalIllness _illness, Properties _properties)
		{
			AnimalVariation variation = PlayerLoop.CreatePrefab(_name).AddComponent<AnimalVariation>();
			variation.basePrefab = _prefab;
			variation.icon = Art(_name.ToLower());
			variation.nameLocaId = "NAME_" + _name.ToUpper();
			variation.age = _age;
			variation.illness = _illness;
			variation.properties = _properties;
			return variation;
		}

		static DropZone Zone(GameObject _go, DropZoneType _type, params AnimalTargetType[] _allowed)
		{
			DropZone zone = _go.AddComponent<DropZone>();
			zone.dropZoneType = _type;
			zone.allowedTypes = _allowed;
			return zone;
		}

		static AnimalBox Box(GameObject _row, int _index, AnimalType _type)
		{
			Vector3 pos = new Vector3(-6f + 6f * _index, 0f, 6f);
			AnimalBox box = Clickable<AnimalBox>(_row, "Box" + _index, ClickTargetType.box, pos);
			GameObject go = box.gameObject;
			box.type = _type;
			box.locaEmpty = "BOX_EMPTY";
			box.nameHeight = 2f;
			box.dropzone = Zone(go, DropZoneType.Custom);
			box.camTargetEnter = Target(go, "CamEnter", CameraTargetType.pet_screen, pos + new Vector3(0f, 3f, -4f), 35f);
			box.camTargetStroke = Target(go, "CamStroke", CameraTargetType.pet_screen, pos + new Vector3(0f, 2f, -2.5f), 35f);
			Obj(go, "StartPos", typeof(StartPos)).transform.position = pos + new Vector3(0f, 0f, -2f);
			Clickable<InspectionBoard>(go, "Board", ClickTargetType.clipboard, pos + new Vector3(2.5f, 1f, -1.5f)).GetComponent<Clickable>().type = ClickableType.clipboard;
			GameObject targets = Obj(go, "Targets");
			Spot(targets, AnimalTargetType.Pose, new Vector3(0f, 0f, 1f), "idle", false);
			Spot(targets, AnimalTargetType.Touched, new Vector3(0f, 0f, -1.5f), "happy", false);
			Spot(targets, AnimalTargetType.Food, new Vector3(-2f, 0f, 1f), "idle", true);
			Spot(targets, AnimalTargetType.Drink, new Vector3(-1.2f, 0f, 1.8f), "idle", true);
			Spot(targets, AnimalTargetType.Clean, new Vector3(2f, 0f, 1f), "idle", true);
			Spot(targets, AnimalTargetType.SpecialFood, new Vector3(1f, 0f, 0f), "happy", false);
			Spot(targets, AnimalTargetType.StrokeBrush, new Vector3(0f, 0f, 0f), "idle", false);
			go.AddComponent<GameObjectLinkedList>();
			return box;
		}

		// an AnimalTarget of the box whose Targets object is _targets; its id is its index there
		static AnimalTarget Spot(GameObject _targets, AnimalTargetType _type, Vector3 _local, string _loop, bool _receiveDrop)
		{
			AnimalTarget target = Obj<AnimalTarget>(_targets, _type.ToString());
			target.id = _targets.transform.childCount - 1;
			target.type = _type;
			target.receiveDropFromBox = _receiveDrop;
			target.stopDistance = 0.1f;
			target.animQueueSetIdApproach = "walk";
			target.animQueueSetIdLoop = _loop;
			target.transform.position = _targets.transform.position + _local;
			return target;
		}

		// the shelf, entered like a box: its items, the types it takes back, and the bin for dirt
		static void Shelf(GameObject _shelter)
		{
			Vector3 pos = new Vector3(4f, 0f, -3f);
			Shelf shelf = Clickable<Shelf>(_shelter, "Shelf", ClickTargetType.shelf, pos);
			GameObject go = shelf.gameObject;
			shelf.camTargetEnter = Target(go, "CamEnter", CameraTargetType.pet_screen, pos + new Vector3(0f, 2f, -4f), 20f);
			shelf.dropzone = Zone(go, DropZoneType.Shelf, AnimalTargetType.Food, AnimalTargetType.Drink, AnimalTargetType.Clean, AnimalTargetType.SpecialFood, AnimalTargetType.StrokeBrush, AnimalTargetType.Play);
			shelf.items = go.AddComponent<Items>();
			shelf.items.clickTargetType = ClickTargetType.shelf;
			shelf.items.locaID = "SHELF";
			GameObject items = shelf.items.itemsObject = Obj(go, "Items");
			ClickTarget bin = Clickable<ClickTarget>(go, "Bin", ClickTargetType.shelf, pos + new Vector3(3f, 0f, 0f));
			bin.dropzone = Zone(bin.gameObject, DropZoneType.Shelf, AnimalTargetType.Dirt);

			ShelfItem(items, "Food", AnimalTargetType.Food, new Properties { animalType = AnimalType.Dog, weight = 3 });
			ShelfItem(items, "Water", AnimalTargetType.Drink, new Properties { animalType = AnimalType.All, activity = 2 });
			ShelfItem(items, "Sponge", AnimalTargetType.Clean, new Properties { animalType = AnimalType.All, attitude = 1 });
			ShelfItem(items, "Treat", AnimalTargetType.SpecialFood, new Properties { animalType = AnimalType.Dog, attitude = 2 });
			ShelfItem(items, "Brush", AnimalTargetType.StrokeBrush, new Properties { animalType = AnimalType.Dog, furcare = 3 });
			ShelfItem(items, "Ball", AnimalTargetType.Play, new Properties { animalType = AnimalType.Dog, activity = 3 });
			ShelfItem(items, "GoatFood", AnimalTargetType.Food, new Properties { animalType = AnimalType.Goat, weight = 3 });
			ShelfItem(items, "GoatTreat", AnimalTargetType.SpecialFood, new Properties { animalType = AnimalType.Goat, attitude = 2 });
			// the dirt waits in the bin
			ShelfItem(items, "Dirt", AnimalTargetType.Dirt, new Properties { animalType = AnimalType.All }).transform.position = bin.transform.position;
		}

		// an item (its id is its index on the shelf): its model, and its collider the player picks it up by
		static Item ShelfItem(GameObject _items, string _name, AnimalTargetType _type, Properties _properties)
		{
			Item item = Obj<Item>(_items, _name);
			int id = _items.transform.childCount - 1;
			item.transform.position = _items.transform.position + new Vector3(-2f + 0.5f * id, 1f, 0f);
			item.clickTargetType = ClickTargetType.shelf;
			item.template = new ItemTemplate { id = id, image = Art(_name.ToLower()), loca = "ITEM_" + _name.ToUpper(), activeInTutorial = true, targetType = _type, properties = _properties };
			Obj(item.gameObject, "Model", typeof(MeshFilter), typeof(MeshRenderer)).GetComponent<MeshFilter>().mesh = new Mesh { name = _name.ToLower() };
			GameObject collider = Obj(item.gameObject, "Collider", typeof(BoxCollider), typeof(Clickable));
			collider.layer = SceneInput.layerClickable;
			collider.GetComponent<Clickable>().target = item;
			return item;
		}
	}
}
