/*
 * Counts how many of the two blocks beside the player's current block, one step each way along the
 * player's right axis, exist in the current Location. The current block is taken just below the
 * player along its up axis.
 */
using UnityEngine;

public sealed class BlocksManager : Singleton<BlocksManager>
{
    private BlocksManager() {}


    public int getLRCount(GameObject player)
    {
        return getNeighboursAlongAxisCount(DataManager.Instance.getLocation(), getCurrentBlockPosition(player), player.transform.up, player.transform.right);
    }


    public Vector3i getCurrentBlockPosition(GameObject player)
    {
        // With the player at (2, 1.75, 0) and up (0, 1, 0), the point is (2, 1, 0) before
        // conversion to Vector3i.
        return new Vector3i(player.transform.position - 0.75f*player.transform.up);
    }


    private int getNeighboursAlongAxisCount(Location location, Vector3i position, Vector3 normal, Vector3 direction)
    {
        // The result is 0 to 2, and it is 0 whenever right is not perpendicular to up.
        if (!areOrthogonal(direction, normal))
            return 0;
        return hasBlock(location, position.toVector3() + direction) + hasBlock(location, position.toVector3() - direction);
    }


    private bool areOrthogonal(Vector3 v1, Vector3 v2)
    {
        // A small tolerance lets rotated transforms with float error still count as perpendicular.
        return Mathf.Abs(Vector3.Dot(v1, v2)) < 0.000001f;
    }


    private int hasBlock(Location location, Vector3 position)
    {
        return location.hasBlock(position) ? 1 : 0;
    }
}
