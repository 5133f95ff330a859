using UnityEngine;

/// <summary>
/// On the broken blocks: once the player has rolled onto the block and off it again, the block
/// explodes and its cell is free.
/// </summary>
public sealed class WhenBrokenBlockActivated : MonoBehaviour
{
    private bool m_IsActivated;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag(Tags.Player.ToString()))
        {
            m_IsActivated = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (!m_IsActivated || !other.gameObject.CompareTag(Tags.Player.ToString()))
        {
            return;
        }

        Singleton<PrefabsManager>.Instance.instantiate(Tags.FXExplode, transform.position, Vector3.up);
        Singleton<DataManager>.Instance.getLocation().removeBlock(transform.position);
        Destroy(gameObject);
    }
}
