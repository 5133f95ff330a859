using System;
using UnityEngine;

/// <summary>
/// On the level's items: what happens when the player touches one, by the item's tag.
/// </summary>
public sealed class WhenItemFelt : MonoBehaviour
{
    /// <summary>
    /// Tags of everything a level places, which destroy() removes.
    /// </summary>
    private static readonly Tags[] c_LevelTags =
    {
        Tags.Block, Tags.Key, Tags.Coin, Tags.Capsule, Tags.Portal, Tags.Booster, Tags.Spikes,
        Tags.ShortCircuit, Tags.Player, Tags.Finish
    };

    private void OnTriggerEnter(Collider other)
    {
        if (!other.gameObject.CompareTag(Tags.Player.ToString()))
        {
            return;
        }

        switch ((Tags)Enum.Parse(typeof(Tags), gameObject.tag))
        {
            case Tags.Key:
                Singleton<TargetsManager>.Instance.collectKey();
                Destroy(gameObject);
                break;
            case Tags.Coin:
                Singleton<TargetsManager>.Instance.collectCoin();
                Destroy(gameObject);
                break;
            case Tags.Capsule:
                Singleton<TargetsManager>.Instance.collectCapsule();
                Destroy(gameObject);
                break;
            case Tags.Finish:
                // win() completes the level only once every key is taken.
                if (Singleton<StatesManager>.Instance.win())
                {
                    Singleton<PreferencesManager>.Instance.unlockNextLevel(Singleton<TargetsManager>.Instance.getStars());
                    Singleton<AudioManager>.Instance.finishReachedSound();
                }
                break;
            case Tags.Portal:
                enterPortal();
                break;
            case Tags.Booster:
                Singleton<DataManager>.Instance.getPlayer().jump(true);
                break;
            case Tags.Spikes:
            case Tags.ShortCircuit:
                Singleton<StatesManager>.Instance.lose(gameObject.tag);
                break;
        }
    }

    /// <summary>
    /// A player sent here by the other portal rests; any other is sent to the other portal.
    /// </summary>
    private void enterPortal()
    {
        Player player = Singleton<DataManager>.Instance.getPlayer();
        if (player.isTransferring())
        {
            player.rest();
            return;
        }

        foreach (GameObject portal in GameObject.FindGameObjectsWithTag(Tags.Portal.ToString()))
        {
            if (portal != gameObject)
            {
                Singleton<DataManager>.Instance.setPortal(portal);
                player.transfer();
                Singleton<AudioManager>.Instance.portalSound();
                return;
            }
        }
    }

    /// <summary>
    /// Removes the level from the scene: blocks, objects, player and finish.
    /// </summary>
    public static void destroy()
    {
        foreach (Tags tag in c_LevelTags)
        {
            foreach (GameObject levelObject in GameObject.FindGameObjectsWithTag(tag.ToString()))
            {
                Destroy(levelObject);
            }
        }
    }
}
