/*
 * Loads a level text asset from Resources under "levels/", parses it as JSON, and builds a
 * Location from its "location" section. Gravity, blocks, objects and targets are read in that
 * order. The first malformed part logs an error and makes the whole import return null. Block
 * material comes from the current level group in DataManager rather than the file. The Finish
 * target's count is taken from objects already added, so objects must be parsed before targets.
 */
using System;
using UnityEngine;
using SimpleJSON;

public sealed class ImportManager : Singleton<ImportManager>
{
	private ImportManager() {}

	public Location import(string levelResourceName)
	{
		TextAsset levelResource = Resources.Load("levels/" + levelResourceName, typeof(TextAsset)) as TextAsset;
		if (levelResource == null)
		{
			Console.error("Level "+levelResourceName+" doesn't exists");
			return null;
		}
		
		JSONNode level = JSON.Parse(levelResource.text);
		if (level == null)
		{
			Console.error("Can't parse level file "+levelResourceName);
			return null;
		}
		
		return import(level);
	}

	private Location import(JSONNode level)
	{
		Location location = new Location();

		if (level["location"] == null)
		{
			Console.error("'Location' tag missing");
			return null;
		}

		Vector3? gravity = parseVector3(level["location"]["gravity"]);
		if (gravity == null)
		{
			Console.error("Can't parse gravity value");
			return null;
		}
		location.setGravity(gravity.Value);

		if (!parseGeometry(level["location"]["data"], location))
		{
			Debug.LogError("Can't parse level geometry");
			return null;
		}
		
		if (!parseObjects(level["location"]["objects"], location))
		{
			Console.error("Can't parse level objects");
			return null;
		}

		if (!parseTargets(level["location"]["targets"], location))
		{
			Console.error("Can't parse level objects");
			return null;
		}

		return location;
	}

	private bool parseGeometry(JSONNode blocks, Location location)
	{
		if (blocks == null)
			return false;

		// An empty array passes with no blocks added; only a missing node or a bad entry fails.
		for (int i = 0; i != blocks.Count; i++)
		{
			if (!parseBlock(blocks[i], location))
				return false;
		}
		return true;
	}

	private bool parseBlock(JSONNode block, Location location)
	{
		Vector3? position = parseVector3(block["position"]);
		if (position == null)
		{
			Console.error("Can't parse cube position");
			return false;
		}

		// Every block gets the current group's block type, so the same file renders with whatever
		// material its group defines.
		BlockType blockType = Singleton<DataManager>.Instance.getLevelGroup().getBlockType();
		// A missing or unreadable isBroken value yields false, so such blocks are built intact.
		bool isBroken = parseBool(block["isBroken"]);
		Block newBlock = new Block(position.Value, blockType, isBroken);

		location.addBlock(newBlock);
		return true;
	}

	private bool parseObjects(JSONNode objects, Location location)
	{
		if (objects == null)
			return false;

		for (int i = 0; i != objects.Count; i++)
		{
			if (!parseObject(objects[i], location))
				return false;
		}
		return true;
	}

	private bool parseObject(JSONNode obj, Location location)
	{
		Vector3? position = parseVector3(obj["position"]);
		if (position == null)
		{
			Console.error("Can't parse object's position");
			return false;
		}

		Vector3? normal = parseVector3(obj["normal"]);
		if (normal == null)
		{
			Console.error("Can't parse object's normal");
			return false;
		}

		if (obj["type"] == null)
		{
			Console.error("Can't parse object's type");
			return false;
		}

		// An unknown name reads as null, which the check below refuses.
		Tags parsedType;
		// Matching ignores case, so "key" and "Key" both map to Tags.Key.
		Tags? objectType = Enum.TryParse((string)obj["type"], true, out parsedType) ? parsedType : (Tags?)null;
		if (objectType == null)
		{
			Console.error("Can't parse object's tag");
			return false;
		}

		switch (objectType)
		{
		// Player and Finish entries become the location's start and finish; each further entry of
		// either kind calls the setter again.
		case Tags.Player:
			Start start = new Start(position.Value, normal.Value);
			location.setStart(start);
			break;

		case Tags.Finish:
			Finish finish = new Finish(position.Value, normal.Value);
			location.setFinish(finish);
			break;

		default:
			CommonObject commonObject = new CommonObject(position.Value, normal.Value, objectType.Value);
			location.addObject(commonObject);
			break;
		}
		return true;
	}

	private bool parseTargets(JSONNode targets, Location location)
	{
		if (targets == null)
			return false;

		for (int i = 0; i != targets.Count; i++)
		{
			if (!parseTarget(targets[i], location))
				return false;
		}
		return true;
	}

	private bool parseTarget(JSONNode target, Location location)
	{
		TargetType? targetType = Enum.Parse(typeof(TargetType), (string)target["type"], true) as TargetType?; 
		if (targetType == null)
		{
			Console.error("Can't parse target's type");
			return false;
		}

		switch (targetType)
		{
		case TargetType.Finish:
			// The count comes from location.getKeysCount at this moment, which is why parseObjects
			// has to finish before parseTargets runs.
			TargetCollect targetCollect = new TargetCollect(location.getKeysCount());
			location.setTargetCollect(targetCollect);
			break;

		case TargetType.Timeout:
			TargetTime targetTime = createTimeOutTarget(target);
			if (targetTime == null)
				return false;
			location.setTargetTime(targetTime);
			break;

		default:
			return false;
		}
		return true;
	}

	public TargetTime createTimeOutTarget(JSONNode target)
	{
		// -1 doubles as the failure marker, so a literal time of -1 is treated as unparsable.
		int time = parseInt(target["time"]);
		if (time == -1)
		{
			Console.error("Can't parse target's time");
			return null;
		}
		return new TargetTime(time);
	}

	private int parseInt(JSONNode node)
	{
		int value = 0;
		if (!int.TryParse(node, out value))
			return -1;
		return value;
	}

	private bool parseBool(JSONNode node)
	{
		bool value = false;
		if (!bool.TryParse(node, out value))
			return false;
		return value;
	}

	private Vector3? parseVector3(JSONNode node)
	{
		float x = 0.0f;
		float y = 0.0f;
		float z = 0.0f;

		// At least three elements are required; any beyond the third are ignored.
		if (node.Count < 3)
			return null;
		if (!float.TryParse(node[0], out x) || !float.TryParse(node[1], out y) || !float.TryParse(node[2], out z))
			return null;

		return new Vector3(x, y, z);
	}
}
