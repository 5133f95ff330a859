// Stand-in for the Unity project's scenes and prefabs: which objects, tags and scripts each holds,
// in the order their scripts run. The inspector's public fields get blank placeholders named after
// the field; meshes, materials and sounds are art and are left out.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// build turns a scene name, with case ignored, into new objects: one per manager or UI script,
/// named after its type, then the cameras and tagged objects that scene needs; an unknown name
/// throws ArgumentException. Every object goes through create, which sets the tag and adds each
/// component. Straight after adding a component, create fills its public instance fields by
/// reflection when they are of a texture, clip or button-style type; fields of any other type keep
/// their defaults. prefab builds each Resources path once through PlayerLoop.buildPrefab and caches
/// the result by path, including a null result, so a path outside prefabs/ or with an unknown name
/// is also built only once.
/// </summary>
public static class Scenes
{
    private static readonly Dictionary<string, GameObject> s_Prefabs = new Dictionary<string, GameObject>();

    private static readonly Type[] c_Managers =
    {
        typeof(Console), typeof(DataManager), typeof(StatesManager), typeof(PreferencesManager),
        typeof(GroupsManager), typeof(ScoreManager), typeof(TranslationsManager), typeof(StylesManager),
        typeof(CameraManager), typeof(AudioManager), typeof(AchievementsManager)
    };

    private static readonly Type[] c_LevelManagers =
    {
        typeof(LevelsManager), typeof(ImportManager), typeof(PrefabsManager), typeof(TargetsManager),
        typeof(HintsManager), typeof(BlocksManager)
    };

    #region scenes

    /// <summary>
    /// Builds the scene of that name (case ignored) and returns its name.
    /// </summary>
    public static string build(string name)
    {
        switch (name.ToLower())
        {
            case "menu":
                objects(c_Managers);
                objects(typeof(PlayServicesManager), typeof(DialogQuitConfirmation), typeof(UIMenuGroups), typeof(UIMenuLevels),
                        typeof(UIToast), typeof(UILoading), typeof(UIDebug));
                create("Main Camera", Tags.MainCamera, typeof(Camera), typeof(Skybox));
                return "Menu";
            case "game":
                objects(c_Managers);
                objects(c_LevelManagers);
                objects(typeof(UILevelPause), typeof(UIGame), typeof(UIScore), typeof(UIPlayer), typeof(DialogHint),
                        typeof(UILevelObserving), typeof(UILevelCompleted), typeof(UILevelFailed));
                create("Root", Tags.Root);
                observer(false);
                create("Satellite Camera", Tags.Satellite, typeof(Camera), typeof(Skybox)).camera.enabled = false;
                create("Fireworks", Tags.Fireworks, typeof(Renderer)).renderer.enabled = false;
                create("Sun", null, typeof(Sun));
                create(Tags.Hider.ToString(), null);
                return "Game";
            case "editor":
                objects(c_Managers);
                objects(c_LevelManagers);
                objects(typeof(ExportManager), typeof(UILoading), typeof(UILevelObserving), typeof(UILevelEditor), typeof(LevelEditor));
                create("Root", Tags.Root);
                observer(true);
                return "Editor";
            default:
                throw new ArgumentException("No scene " + name);
        }
    }

    private static void objects(params Type[] scripts)
    {
        foreach (Type script in scripts)
        {
            create(script.Name, null, script);
        }
    }

    private static void observer(bool isEnabled)
    {
        GameObject observer = create("Observer Camera", Tags.Observer, typeof(Camera), typeof(ObserveCamera), typeof(AudioListener), typeof(Skybox));
        observer.camera.enabled = isEnabled;
    }

    /// <summary>
    /// An object with its tag and components, the inspector's fields filled with placeholders.
    /// </summary>
    private static GameObject create(string name, Tags? tag, params Type[] components)
    {
        GameObject go = new GameObject(name);
        if (tag != null)
        {
            go.tag = tag.ToString();
        }
        foreach (Type type in components)
        {
            fill(go.AddComponent(type));
        }
        return go;
    }

    private static void fill(Component component)
    {
        foreach (FieldInfo field in component.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
        {
            object value = placeholder(field.FieldType, field.Name);
            if (value != null)
            {
                field.SetValue(component, value);
            }
        }
    }

    /// <summary>
    /// A blank texture or clip, or a button style of blank textures, named after the field; nine
    /// styles for an array (the nine levels of a group).
    /// </summary>
    private static object placeholder(Type type, string name)
    {
        if (type == typeof(Texture) || type == typeof(Texture2D))
        {
            return texture(name);
        }
        if (type == typeof(AudioClip))
        {
            AudioClip clip = new AudioClip();
            clip.name = name;
            return clip;
        }
        if (type == typeof(PushButtonStyle))
        {
            PushButtonStyle style = new PushButtonStyle();
            style.normalButton = texture(name);
            style.pressedButton = texture(name + "Pressed");
            return style;
        }
        if (type == typeof(ToggleButtonStyle))
        {
            ToggleButtonStyle style = new ToggleButtonStyle();
            style.onButton = texture(name + "On");
            style.offButton = texture(name + "Off");
            style.onButtonPressed = texture(name + "OnPressed");
            style.offButtonPressed = texture(name + "OffPressed");
            return style;
        }
        if (type == typeof(PushButtonStyle[]))
        {
            PushButtonStyle[] styles = new PushButtonStyle[9];
            for (int i = 0; i < styles.Length; i++)
            {
                styles[i] = (PushButtonStyle)placeholder(typeof(PushButtonStyle), name + "[" + i + "]");
            }
            return styles;
        }
        return null;
    }

    private static Texture2D texture(string name)
    {
        Texture2D texture = new Texture2D(1, 1);
        texture.name = name;
        return texture;
    }

    #endregion

    #region prefabs

    /// <summary>
    /// The prefab at a Resources path under "prefabs/", built once; null for any other path.
    /// </summary>
    public static GameObject prefab(string path)
    {
        GameObject prefab;
        if (!s_Prefabs.TryGetValue(path, out prefab))
        {
            prefab = PlayerLoop.buildPrefab(() => buildPrefab(path));
            s_Prefabs[path] = prefab;
        }
        return prefab;
    }

    private static GameObject buildPrefab(string path)
    {
        if (!path.StartsWith("prefabs/"))
        {
            return null;
        }
        string name = path.Substring(path.LastIndexOf('/') + 1);
        switch (name)
        {
            case "Player":
                GameObject player = create(name, Tags.Player, typeof(Player), typeof(Rigidbody));
                player.rigidbody.isKinematic = true;
                trigger(player.AddComponent<SphereCollider>()).radius = 0.3f;
                create("Shadow", Tags.Shadow, typeof(Renderer)).transform.parent = player.transform;
                create("Sphere", Tags.Ball, typeof(Renderer)).transform.parent = player.transform;
                return player;
            case "Camera":
                return create(name, Tags.MainCamera, typeof(Camera), typeof(Skybox), typeof(AudioListener));
            case "Finish":
                GameObject finish = item(Tags.Finish);
                GameObject rays = create("Rays", Tags.FinishRays, typeof(Renderer));
                rays.renderer.enabled = false;
                rays.transform.parent = finish.transform;
                return finish;
            case "Booster":
            case "Portal":
            case "Capsule":
            case "Coin":
            case "Key":
            case "ShortCircuit":
            case "Spikes":
                return item((Tags)Enum.Parse(typeof(Tags), name));
            case "Cursor":
                return create(name, Tags.Cursor);
            case "Emergence":
            case "Landing":
            case "Explode":
                return create(name, (Tags)Enum.Parse(typeof(Tags), "FX" + name));
            case "AudioSource":
                GameObject audio = create(name, Tags.MainTheme, typeof(AudioSource));
                AudioClip theme = new AudioClip();
                theme.name = "MainTheme";
                audio.GetComponent<AudioSource>().clip = theme;
                return audio;
            default:
                if (name.StartsWith("Block") || name.StartsWith("BrokenBlock"))
                {
                    GameObject block = create(name, Tags.Block, typeof(BoxCollider));
                    if (name.StartsWith("BrokenBlock"))
                    {
                        block.AddComponent<WhenBrokenBlockActivated>();
                    }
                    return block;
                }
                return null;
        }
    }

    /// <summary>
    /// An item: its tag, a trigger filling its cell, and WhenItemFelt.
    /// </summary>
    private static GameObject item(Tags tag)
    {
        GameObject item = create(tag.ToString(), tag, typeof(WhenItemFelt));
        trigger(item.AddComponent<BoxCollider>());
        return item;
    }

    private static T trigger<T>(T collider) where T : Collider
    {
        collider.isTrigger = true;
        return collider;
    }

    #endregion
}
