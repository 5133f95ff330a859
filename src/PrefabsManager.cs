/*
 * Loads prefabs from Resources under "prefabs/" once in Awake and creates instances of them. Every
 * loaded prefab is indexed by its own tag in m_Prefabs, so instantiate(Tags) finds it by tag name.
 * Block prefabs are also kept in the numbered fields, from which instantiateBlock picks by block
 * type and broken state. Instance rotations map world up onto the given normal.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class PrefabsManager : Singleton<PrefabsManager>
{
	private const string c_PathPrefabs = "prefabs/";

	private GameObject m_Block1;
	private GameObject m_Block2;
	private GameObject m_Block3;
	private GameObject m_Block4;
	private GameObject m_Block5;
	private GameObject m_Block6;
	private GameObject m_Block7;
	private GameObject m_Block8;
	private GameObject m_Block9;
	private GameObject m_BlockBroken1;
	private GameObject m_BlockBroken2;
	private GameObject m_BlockBroken3;
	private GameObject m_BlockBroken4;
	private GameObject m_BlockBroken5;
	private GameObject m_BlockBroken6;
	private GameObject m_BlockBroken7;
	private GameObject m_BlockBroken8;
	private GameObject m_BlockBroken9;
	/// <summary>
	/// Keyed by each prefab's tag string, matching Tags.ToString() in the lookups below.
	/// </summary>
	private Dictionary<string, GameObject> m_Prefabs;

	private PrefabsManager() {}

	/// <summary>
	/// Every public method reads m_Prefabs, so Awake must have run before any instantiate call.
	/// </summary>
	private void Awake()
	{
		m_Prefabs = new Dictionary<string, GameObject>();

		// Special
		loadPrefab("special/Player/Player");
		loadPrefab("special/Finish/Finish");
		loadPrefab("special/Booster/Booster");
		loadPrefab("special/Portal/Portal");

		// Items
		loadPrefab("items/Capsule/Capsule");
		loadPrefab("items/Coin/Coin");
		loadPrefab("items/Key/Key");

		// Traps
		loadPrefab("traps/ShortCircuit/ShortCircuit");
		loadPrefab("traps/Spikes/Spikes");

		// Blocks
		m_Block1 = loadPrefab("blocks/Block01/Block01");
		m_Block2 = loadPrefab("blocks/Block02/Block02");
		m_Block3 = loadPrefab("blocks/Block03/Block03");
		m_Block4 = loadPrefab("blocks/Block04/Block04");
		m_Block5 = loadPrefab("blocks/Block05/Block05");
		m_Block6 = loadPrefab("blocks/Block06/Block06");
		m_Block7 = loadPrefab("blocks/Block07/Block07");
		m_Block8 = loadPrefab("blocks/Block08/Block08");
		m_Block9 = loadPrefab("blocks/Block09/Block09");
		m_BlockBroken1 = loadPrefab("blocks/Block01/BrokenBlock01");
		m_BlockBroken2 = loadPrefab("blocks/Block02/BrokenBlock02");
		m_BlockBroken3 = loadPrefab("blocks/Block03/BrokenBlock03");
		m_BlockBroken4 = loadPrefab("blocks/Block04/BrokenBlock04");
		m_BlockBroken5 = loadPrefab("blocks/Block05/BrokenBlock05");
		m_BlockBroken6 = loadPrefab("blocks/Block06/BrokenBlock06");
		m_BlockBroken7 = loadPrefab("blocks/Block07/BrokenBlock07");
		m_BlockBroken8 = loadPrefab("blocks/Block08/BrokenBlock08");
		m_BlockBroken9 = loadPrefab("blocks/Block09/BrokenBlock09");

		// Misc
		loadPrefab("special/Player/Camera");
		loadPrefab("cursor/Cursor");
		loadPrefab("particles/Emergence");
		loadPrefab("particles/Landing");
		loadPrefab("particles/Explode");
		loadPrefab("special/Audio/AudioSource");
	}

	private GameObject loadPrefab(string path)
	{
		GameObject prefab = Resources.Load<GameObject>(c_PathPrefabs + path);
		
		// A missing resource logs an error and returns null; nothing is registered, and a block
		// field assigned from it stays null.
		if (prefab == null)
		{
			Console.error("Can't load prefab: "+path);
			return null;
		}

		// When several prefabs share a tag, only the first one loaded is registered, though later
		// ones are still returned to the caller.
		if (!m_Prefabs.ContainsKey(prefab.tag))
			m_Prefabs.Add(prefab.tag, prefab);
		return prefab;
	}

	public GameObject instantiate(Tags tag, Vector3 position, Vector3 normal)
	{
		if (!m_Prefabs.ContainsKey(tag.ToString()))
		{
			Console.warning("Can't instantiate prefab: "+tag.ToString());
			return null;
		}

		// FromToRotation turns the prefab's up axis onto the normal: with normal (1,0,0), the
		// object lies on its side facing +x.
		return Instantiate(m_Prefabs[tag.ToString()], position, Quaternion.FromToRotation(Vector3.up, normal)) as GameObject;
	}

	public GameObject instantiate(Tags tag)
	{
		if (!m_Prefabs.ContainsKey(tag.ToString()))
		{
			Console.warning("Can't instantiate prefab: "+tag.ToString());
			return null;
		}

		return Instantiate(m_Prefabs[tag.ToString()]) as GameObject;
	}

	public void instantiatePlayer(Start start)
	{
		// Outside edit mode the player is moved a quarter unit against the start normal: start
		// (0,1,0) with normal (0,1,0) gives (0,0.75,0); in edit mode it stays at the start
		// position.
		GameObject player = Instantiate(m_Prefabs[Tags.Player.ToString()],
			                              start.getPosition() - (!Singleton<StatesManager>.Instance.isEdit() ? 1.0f : 0.0f) * start.getNormal() * 0.25f,
			                              Quaternion.FromToRotation(Vector3.up, start.getNormal())) as GameObject;
		Singleton<DataManager>.Instance.setPlayer(player);
	}

	public GameObject instantiateBlock(Block block)
	{
		// Stone uses set 2, Ancient set 3, Wood set 4, and Block5 to Block9 their own numbers; any
		// other type falls to set 1. Blocks are never rotated.
		switch (block.getType())
		{
		case BlockType.Stone:
			return Instantiate(block.isBroken() ? m_BlockBroken2 : m_Block2, block.getPosition(), Quaternion.identity) as GameObject;
		case BlockType.Ancient:
			return Instantiate(block.isBroken() ? m_BlockBroken3 : m_Block3, block.getPosition(), Quaternion.identity) as GameObject;
		case BlockType.Wood:
			return Instantiate(block.isBroken() ? m_BlockBroken4 : m_Block4, block.getPosition(), Quaternion.identity) as GameObject;
		case BlockType.Block5:
			return Instantiate(block.isBroken() ? m_BlockBroken5 : m_Block5, block.getPosition(), Quaternion.identity) as GameObject;
		case BlockType.Block6:
			return Instantiate(block.isBroken() ? m_BlockBroken6 : m_Block6, block.getPosition(), Quaternion.identity) as GameObject;
		case BlockType.Block7:
			return Instantiate(block.isBroken() ? m_BlockBroken7 : m_Block7, block.getPosition(), Quaternion.identity) as GameObject;
		case BlockType.Block8:
			return Instantiate(block.isBroken() ? m_BlockBroken8 : m_Block8, block.getPosition(), Quaternion.identity) as GameObject;
		case BlockType.Block9:
			return Instantiate(block.isBroken() ? m_BlockBroken9 : m_Block9, block.getPosition(), Quaternion.identity) as GameObject;
		default:
			return Instantiate(block.isBroken() ? m_BlockBroken1 : m_Block1, block.getPosition(), Quaternion.identity) as GameObject;
		}
	}
}
