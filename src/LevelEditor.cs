/*
 * Runs the level editor from keyboard and mouse. A cursor object moves in one-unit steps, and keys
 * place objects or blocks at its position. The selected object is held in DataManager and acts as
 * a lock: createObject and createBlock do nothing while a selection exists, and
 * removeCurrentObject destroys it and clears it. A mouse click raycasts from the observer camera,
 * selects what it hits and snaps the cursor there. Non-block objects need an adjacent block, found
 * by short raycasts, and its surface normal is passed to PrefabsManager together with the cursor
 * position.
 */
using UnityEngine;

public sealed class LevelEditor : MonoBehaviour {
    //---------------------------------------
    private GameObject m_Cursor;
    //---------------------------------------
    void Start() {
        // The cursor is created once here; every move, placement and raycast origin depends on it.
        m_Cursor = Singleton<PrefabsManager>.Instance.instantiate(Tags.Cursor);
        // Clears any selection left in DataManager, since a non-null selection would block all
        // placement.
        Singleton<DataManager>.Instance.setObjectSelected(null);
    }
    //---------------------------------------
    void moveCursor(Vector3 direction) {
        // Steps are whole units from the cursor's current position; for example, (2,0,3) plus
        // forward gives (2,0,4).
        m_Cursor.transform.position += direction;
    }
    //-------------------
    void Update () {
        // GetKeyUp fires once per release, so holding a key moves or places only once.
        if (Input.GetKeyUp(KeyCode.UpArrow)) {
            moveCursor(Vector3.forward);
        }
        if (Input.GetKeyUp(KeyCode.DownArrow)) {
            moveCursor(Vector3.back);
        }
        if (Input.GetKeyUp(KeyCode.LeftArrow)) {
            moveCursor(Vector3.left);
        }
        if (Input.GetKeyUp(KeyCode.RightArrow)) {
            moveCursor(Vector3.right);
        }
        if (Input.GetKeyUp(KeyCode.PageUp)) {
            moveCursor(Vector3.up);
        }
        if (Input.GetKeyUp(KeyCode.PageDown)) {
            moveCursor(Vector3.down);
        }

        if (Input.GetMouseButtonDown(0)) {
            // selectObject returns the cursor itself when nothing is hit, so a missed click leaves
            // the cursor where it is.
            m_Cursor.transform.position = selectObject().transform.position;
        }
        
        if (Input.GetKeyUp(KeyCode.Delete)) {
            removeCurrentObject();
        }

        if (Input.GetKeyUp(KeyCode.Escape)) {
            Application.LoadLevel(SceneName.Menu.ToString());
        }
        //-------------------
        if (Input.GetKeyUp(KeyCode.S)) {
            createObject(Tags.Player);
        } 
        if (Input.GetKeyUp(KeyCode.F)) {
            createObject(Tags.Finish);
        }
        if (Input.GetKeyUp(KeyCode.P)) {
            createObject(Tags.Portal);
        }
        if (Input.GetKeyUp(KeyCode.B)) {
            createObject(Tags.Booster);
        }
        if (Input.GetKeyUp(KeyCode.C)) {
            createObject(Tags.Coin);
        }
        if (Input.GetKeyUp(KeyCode.T)) {
            createObject(Tags.Capsule);
        }
        if (Input.GetKeyUp(KeyCode.K)) {
            createObject(Tags.Key);
        }
        if (Input.GetKeyUp(KeyCode.X)) {
            createObject(Tags.Spikes);
        }
        if (Input.GetKeyUp(KeyCode.E)) {
            createObject(Tags.ShortCircuit);
        }
        //-------------------
        if (Input.GetKeyUp(KeyCode.Alpha1)) {
            // Holding either Shift while releasing the number key passes true as isBroken.
            createBlock(BlockType.Portal, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        } 
        if (Input.GetKeyUp(KeyCode.Alpha2)) {
            createBlock(BlockType.Stone, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        } 
        if (Input.GetKeyUp(KeyCode.Alpha3)) {
            createBlock(BlockType.Wood, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        } 
        if (Input.GetKeyUp(KeyCode.Alpha4)) {
            createBlock(BlockType.Ancient, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        }

        if (Input.GetKeyUp(KeyCode.Alpha5)) {
            createBlock(BlockType.Block5, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        }
        if (Input.GetKeyUp(KeyCode.Alpha6)) {
            createBlock(BlockType.Block6, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        }
        if (Input.GetKeyUp(KeyCode.Alpha7)) {
            createBlock(BlockType.Block7, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        }
        if (Input.GetKeyUp(KeyCode.Alpha8)) {
            createBlock(BlockType.Block8, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        }
        if (Input.GetKeyUp(KeyCode.Alpha9)) {
            createBlock(BlockType.Block9, Input.GetKey(KeyCode.RightShift) || Input.GetKey(KeyCode.LeftShift));
        }
    }
    //---------------------------------------
    private void createObject(Tags tag) {
        // Placement is refused while DataManager holds a selection; within this class only
        // removeCurrentObject sets it back to null.
        if (Singleton<DataManager>.Instance.getObjectSelected() != null) {
            return;
        }
        Vector3? normal = getSurfaceNormal();

        // With no block within one unit in any direction there is no surface, so nothing is
        // placed.
        if (normal == null) {
            return;
        }
        // The new object becomes the selection, which blocks further placement until it is
        // removed.
        Singleton<DataManager>.Instance.setObjectSelected(Singleton<PrefabsManager>.Instance.instantiate(tag, m_Cursor.transform.position, normal.Value));
        var scripts = Singleton<DataManager>.Instance.getObjectSelected().GetComponents<MonoBehaviour>();
        foreach (var script in scripts) {
            // Disables every MonoBehaviour on the placed object so its game behaviour does not run
            // while editing.
            script.enabled = false;
        }

        // Destroys every object tagged Trigger in the whole scene after each placement, not only
        // those on the new object.
        var triggers = GameObject.FindGameObjectsWithTag (Tags.Trigger.ToString ());
        foreach (var trigger in triggers) {
            GameObject.Destroy(trigger);
        }
    }
    //-------------------
    private void createBlock(BlockType type, bool isBroken) {
        if (Singleton<DataManager>.Instance.getObjectSelected() != null) {
            return;
        }
        // Blocks skip the surface check and are placed at the cursor position as it stands.
        Singleton<DataManager>.Instance.setObjectSelected(Singleton<PrefabsManager>.Instance.instantiateBlock(new Block(m_Cursor.transform.position, type, isBroken)));
    }
    //---------------------------------------
    private Vector3? getSurfaceNormal() {
        // Directions are tried in Definitions.c_Directions order, and a hit that is not tagged
        // Block moves on to the next direction. The first Block hit wins, and its negated
        // direction points back toward the cursor: a block found along (0,-1,0) gives the normal
        // (0,1,0).
        foreach (var direction in Definitions.c_Directions) {
            var objectFound = findObjectsBlock(m_Cursor.transform.position, direction);

            if (objectFound != null && objectFound.CompareTag(Tags.Block.ToString())) {
                return -direction;
            }
        }
        return null;
    }
    //-------------------
    private GameObject findObjectsBlock(Vector3 position, Vector3 direction) {
        RaycastHit hit;

        // A ray length of 1 reaches only the neighbouring cell, and the hit object is returned
        // whatever its tag.
        if (Physics.Raycast(position, direction, out hit, 1f)) {
            return hit.transform.gameObject;
        }
        return null;
    } 
    //---------------------------------------
    private GameObject selectObject() {
        RaycastHit hit;

        // Casts up to 100 units from the observer camera through the mouse position.
        if (Physics.Raycast(Singleton<CameraManager>.Instance.getObserver().ScreenPointToRay(Input.mousePosition), out hit, 100f)) {
            // Hitting the cursor leaves the selection unchanged, but the cursor is still returned.
            if (!hit.transform.gameObject.CompareTag(Tags.Cursor.ToString())) {
                Singleton<DataManager>.Instance.setObjectSelected(hit.transform.gameObject);
            }
            return hit.transform.gameObject;
        }
        return m_Cursor;
    }
    //-------------------
    private void removeCurrentObject() {
        var currentObject = Singleton<DataManager>.Instance.getObjectSelected();
        if (currentObject == null) {
            return;
        }
        // Unity's Destroy takes effect at the end of the frame, so the selection is cleared here
        // straight away, which re-enables placement.
        Destroy(currentObject);
        Singleton<DataManager>.Instance.setObjectSelected(null);
    }
    //---------------------------------------
}
