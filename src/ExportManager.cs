/*
 * Serializes the current scene into a JSON level description and writes it to a text file. The
 * "location" section holds a fixed gravity of [0,-1,0], a truncated position for every
 * Block-tagged object, entries for objects found under a fixed list of tags, and two fixed
 * targets. Each non-block object is placed by casting one-unit rays from its position along
 * Definitions.c_Directions until one meets a Block. The reversed ray direction is stored as the
 * object's normal, and objects touching no block are dropped.
 */
using System;
using UnityEngine;
using SimpleJSON;

public sealed class ExportManager : Singleton<ExportManager>
{
	private ExportManager() {}
	
	public void export(string fileName)
	{
		JSONNode jsonScene = exportScene();
		if (jsonScene == null)
		{
			Console.error("Can't build JSON scene representation");
			return;
		}
		
		jsonScene.SaveToTextFile(fileName);
		Console.info("Level saved to file: "+fileName);
	}

	private JSONClass exportScene()
	{
		JSONClass scene = new JSONClass();
		scene["location"] = exportLocation();
		return scene;
	}

	private JSONClass exportLocation()
	{
		JSONClass location = new JSONClass();
		// Gravity is not read from the scene; -Vector3.up always exports as [0,-1,0].
		location["gravity"] = exportVector(-Vector3.up);
		location["data"] = exportGeometry();
		location["objects"] = exportObjects();
		location["targets"] = exportTargets();
		return location;
	}

	private JSONArray exportGeometry()
	{
		JSONArray data = new JSONArray();
		GameObject[] blocks = GameObject.FindGameObjectsWithTag(Tags.Block.ToString());
		foreach(GameObject block in blocks)
		{
			data.Add(exportBlock(block));
		}
		return data;
	}

	private JSONClass exportBlock(GameObject block)
	{
		JSONClass b = new JSONClass();
		// The stored type is the tag, so every block entry carries the Block tag name;
		// ImportManager.parseBlock reads only position and isBroken and takes the block material
		// from the level group.
		b["type"] = block.tag;
		b["position"] = exportVector(block.transform.position);
		// Written as the string "True" or "False", depending only on whether a
		// WhenBrokenBlockActivated component is attached; ImportManager.parseBool reads it back.
		b["isBroken"] = (block.GetComponent<WhenBrokenBlockActivated>() != null).ToString();
		return b;
	}

	/// <summary>
	/// Each coordinate is cast to int, which truncates toward zero: (2.7, -0.5, 3.0) becomes [2, 0,
	/// 3].
	/// </summary>
	private JSONArray exportVector(Vector3 v)
	{
		JSONArray coordinates = new JSONArray();
		coordinates.Add(new JSONData((int)v.x));
		coordinates.Add(new JSONData((int)v.y));
		coordinates.Add(new JSONData((int)v.z));
		return coordinates;
	}

	private JSONArray exportObjects()
	{
		JSONArray objects = new JSONArray();
		// Entries are appended grouped by tag in this fixed order, so their order in the file
		// follows tag order rather than scene order.
		exportObjects(objects, GameObject.FindGameObjectsWithTag(Tags.Key.ToString()));
		exportObjects(objects, GameObject.FindGameObjectsWithTag(Tags.Capsule.ToString()));
		exportObjects(objects, GameObject.FindGameObjectsWithTag(Tags.Coin.ToString()));
		exportObjects(objects, GameObject.FindGameObjectsWithTag(Tags.Spikes.ToString()));
		exportObjects(objects, GameObject.FindGameObjectsWithTag(Tags.ShortCircuit.ToString()));
		// Player and finish are single objects; a missing one is left out like any other.
		exportObjects(objects, new GameObject[] { GameObject.FindGameObjectWithTag(Tags.Player.ToString()) });
		exportObjects(objects, new GameObject[] { GameObject.FindGameObjectWithTag(Tags.Finish.ToString()) });
		exportObjects(objects, GameObject.FindGameObjectsWithTag(Tags.Booster.ToString()));
		exportObjects(objects, GameObject.FindGameObjectsWithTag(Tags.Portal.ToString()));
		return objects;
	}

	/// <summary>
	/// Entries for which exportObject returns null, meaning a null object or one with no adjacent
	/// block, are skipped without any message.
	/// </summary>
	private void exportObjects(JSONArray objects, GameObject[] objects2Export)
	{
		foreach (GameObject sceneObject in objects2Export)
		{
			JSONClass obj = exportObject(sceneObject);
			if (obj != null)
				objects.Add(obj);
		}
	}

	private JSONClass exportObject(GameObject sceneObject)
	{
		if (sceneObject == null)
			return null;
		
		JSONClass obj = new JSONClass();
		// The normal is not taken from the object's rotation; createObject infers it from the
		// neighbouring block the object rests against.
		CommonObject refObject = createObject(sceneObject.transform.position);
		
		if (refObject == null)
			return null;		
				
		obj["position"] = exportVector(refObject.getPosition());
		obj["normal"] = exportVector(refObject.getNormal());
		obj["type"] = sceneObject.tag;
			
		return obj;
	}
	
	private CommonObject createObject(Vector3 position)
	{
		// Directions are tried in list order, and the first one with a Block within one unit wins,
		// so an object touching several blocks gets the normal of the earliest such direction; a
		// block found along a downward direction yields an upward normal.
		foreach (Vector3 dir in Definitions.c_Directions)
		{
			GameObject block = findObjectsBlock(position, dir);
			if (block != null && block.CompareTag(Tags.Block.ToString()))
				return new CommonObject(position, -dir);
		}
		return null;
	}
	
	private GameObject findObjectsBlock(Vector3 position, Vector3 direction)
	{
		// RaycastAll does not order its hits, so the first Block-tagged hit in the returned array
		// is taken, and colliders of other tags are skipped.
		RaycastHit[] allHits = Physics.RaycastAll(position, direction, 1.0f);
		foreach (RaycastHit hit in allHits)
		{
			if (hit.transform.gameObject.CompareTag(Tags.Block.ToString()))
				return hit.transform.gameObject;
		}
		return null;
	}

	/// <summary>
	/// Targets do not depend on the scene: every export gets one Finish target and one 45-unit
	/// Timeout target.
	/// </summary>
	private JSONArray exportTargets()
	{
		JSONArray targets = new JSONArray();
		targets.Add(exportFinishTarget());
		targets.Add(exportTimeoutTarget());
		return targets;
	}

	private JSONClass exportFinishTarget()
	{
		JSONClass target = new JSONClass();
		target["type"] = TargetType.Finish.ToString();
		return target;
	}

	private JSONClass exportTimeoutTarget()
	{
		JSONClass target = new JSONClass();
		target["type"] = TargetType.Timeout.ToString();
		// Stored as the string "45", which ImportManager.parseInt reads back as an integer.
		target["time"] = 45.ToString();
		return target;
	}
}
