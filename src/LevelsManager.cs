/*
 * Turns a level name into a running scene: ImportManager builds the Location, setup instantiates
 * its contents, and only then is the Location handed to DataManager. The order in setup matters
 * because setupCamera parents the camera to the player from setupPlayer, and setupAudio attaches
 * to that camera. Level changes store the target group and level in DataManager before reloading
 * the game scene. Levels run 1 to 9 within a group, and after 9 comes level 1 of the next group.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class LevelsManager : Singleton<LevelsManager>
{
	private LevelsManager() {}

	public void load(string name)
	{
		Console.info("Loading level "+name+"...");
		Location location = Singleton<ImportManager>.Instance.import(name);
		if (location == null)
		{
			Debug.LogError("Can't parse level "+name);
			return;
		}
		setup(location);
		Singleton<DataManager>.Instance.setLocation(location);
	}

	private void setup(Location location)
	{
		setupGeometry(location.getBlocks());
		setupObserver(location);
		setupObjects(location);
		setupPhysics(location);
		setupTargets(location);
		setupPlayer(location);
		setupFinish(location);
		setupCamera();
		setupAudio();
	}

	private void setupGeometry(List<Block> blocks)
	{
		foreach (Block block in blocks)
		{
			Singleton<PrefabsManager>.Instance.instantiateBlock(block);
		}
	}

	private void setupObjects(Location location)
	{
		foreach (CommonObject sceneObject in location.getObjects())
		{
			Singleton<PrefabsManager>.Instance.instantiate(sceneObject.getTag(), sceneObject.getPosition(), sceneObject.getNormal());
		}
	}

	private void setupPhysics(Location location)
	{
		// Direction is scaled by 9, so an imported (0,-1,0) becomes (0,-9,0).
		Physics.gravity = location.getGravity() * 9.0f;
	}

	private void setupTargets(Location location)
	{
		Singleton<TargetsManager>.Instance.setTargetCollectCoins(new TargetCollect(location.getCoinsCount()));
		Singleton<TargetsManager>.Instance.setTargetCollectKeys(location.getTargetCollect());
		Singleton<TargetsManager>.Instance.setTargetTime(location.getTargetTime());
	}

	private void setupPlayer(Location location)
	{
		Singleton<PrefabsManager>.Instance.instantiatePlayer(location.getStart());
		// This replaces the value set by setupPhysics: gravity now points against the player's up
		// axis, so a player standing on a wall is pulled toward that wall.
		Physics.gravity = -Singleton<DataManager>.Instance.getPlayer().gameObject.transform.up * 9.0f;
	}

	private void setupFinish(Location location)
	{
		Finish finish = location.getFinish();
		Singleton<PrefabsManager>.Instance.instantiate(Tags.Finish, finish.getPosition(), finish.getNormal());
	}

	private void setupObserver(Location location)
	{
		GameObject root = GameObject.FindGameObjectWithTag(Tags.Root.ToString());
		// The root is moved to the centre of the location's bounding sphere when it exists;
		// without it this step is skipped.
		if (root != null)
			root.transform.position = location.getBoundSphere().getPosition();
	}

	private void setupCamera()
	{
		Singleton<PrefabsManager>.Instance.instantiate(Tags.MainCamera);
		Transform cameraTransform = Camera.main.transform;
		// Parenting makes the camera follow the player; it sits 1.5 up and 3 back in the player's
		// local space, aimed at the player and then pitched by -16 degrees about its own x axis.
		cameraTransform.parent = Singleton<DataManager>.Instance.getPlayer().gameObject.transform;
		cameraTransform.localPosition = new Vector3(0, 1.5f, -3);
		cameraTransform.LookAt(Singleton<DataManager>.Instance.getPlayer().gameObject.transform);
		cameraTransform.transform.Rotate(-16, 0, 0);
		Singleton<DataManager>.Instance.setCamera(Camera.main);
	}

	public void setupAudio()
	{
		GameObject audioObject = Singleton<PrefabsManager>.Instance.instantiate(Tags.MainTheme);
		// The theme's audio source is attached to the camera at zero offset, so it moves with the
		// listener.
		audioObject.transform.parent = Camera.main.transform;
		audioObject.transform.localPosition = Vector3.zero;
		Singleton<AudioManager>.Instance.setMainTheme(audioObject.GetComponent<AudioSource>());
		Singleton<AudioManager>.Instance.startMainTheme();
	}

	public bool hasNextLevel()
	{
		// True while the level is below 9, or at level 9 when a following group exists.
		return Singleton<DataManager>.Instance.getLevelID() < 9 || Singleton<GroupsManager>.Instance.getNextGroup(Singleton<DataManager>.Instance.getLevelGroup().getName()).HasValue;
	}

	public void loadNextLevel()
	{
		LevelGroupName currentGroupName = Singleton<DataManager>.Instance.getLevelGroup().getName();
		int currentLevelID = Singleton<DataManager>.Instance.getLevelID();
		
		if (currentLevelID < 9)
			loadLevel(currentGroupName, currentLevelID + 1);
		else
			loadNextGroup(currentGroupName);
	}

	public void restartLevel()
	{
		loadLevel(Singleton<DataManager>.Instance.getLevelGroup().getName(), Singleton<DataManager>.Instance.getLevelID());
	}

	private void loadLevel(LevelGroupName groupName, int levelID)
	{
		Singleton<DataManager>.Instance.setLevel(Singleton<GroupsManager>.Instance.getGroupByName(groupName.ToString()), levelID);
		// DataManager is updated before the scene load, and the scene name is the lowercased
		// SceneName.Game value.
		Application.LoadLevel(SceneName.Game.ToString().ToLower());
	}

	private void loadNextGroup(LevelGroupName groupName)
	{
		LevelGroupName? nextGroup = Singleton<GroupsManager>.Instance.getNextGroup(groupName);
		// At the last group nothing is loaded and the call returns silently.
		if (nextGroup != null)
			loadLevel(nextGroup.Value, 1);
	}
}
