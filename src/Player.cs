/*
 * Drives the rolling player on the block world by queuing one action at a time and starting it
 * only from Rest. The public move, jump, rotate and transfer methods store an action only when its
 * enum value ranks at least as high as the one already waiting. Update runs the stored action once
 * the player is at rest. Motion combines per-frame translation in rollBall, iTween tweens whose
 * oncomplete callbacks return to Rest, and rigidbody physics for jumps, with landings detected in
 * OnTriggerEnter. Climbing, lowering and teleporting rewrite the global Physics.gravity, so down
 * always follows the surface the player is on. The shadow is re-placed by a raycast every frame.
 */
using UnityEngine;


public sealed class Player: MonoBehaviour
{
   /// <summary>
   /// m_Player is this object; the shadow is found by tag and the ball by name in Start.
   /// </summary>
   private GameObject m_Player;
   private GameObject m_Shadow;
   private GameObject m_Ball;

   /// <summary>
   /// The state selects which steps Update runs; the stored action holds at most one pending
   /// command.
   /// </summary>
   private PlayerState m_PlayerState;
   private PlayerAction m_StoredAction;

   /// <summary>
   /// The point rollBall steers toward; when idle it equals the current position.
   /// </summary>
   private Vector3 m_TargetPosition;
   private Vector3 m_JumpInitialPosition;

   /// <summary>
   /// Selects the jump destination distance, 3 units for a long jump and 2 otherwise.
   /// </summary>
   private bool m_IsLongJump;

   private void Start()
   {
      m_Player = this.gameObject;
      m_Shadow = GameObject.FindGameObjectWithTag(Tags.Shadow.ToString());
      m_Ball = GameObject.Find("Sphere");

      iTween.Init(m_Player);
      iTween.Init(m_Shadow);
      iTween.Init(m_Ball);

      m_PlayerState = PlayerState.Rest;
      // Setting the target to the current position makes rollBall settle at once instead of
      // moving.
      m_TargetPosition = m_Player.transform.position;
      m_StoredAction = PlayerAction.None;
   }

   private void Update()
   {
      updateShadow();

      // Actions start only from Rest; while the player is busy, the stored action waits for a
      // later frame.
      if (m_PlayerState == PlayerState.Rest && isActionStored()) {
         switch (m_StoredAction) {
            case PlayerAction.Move:
               doMove();
               break;
            case PlayerAction.Jump:
               doJump(false);
               break;
            case PlayerAction.LongJump:
               doJump(true);
               break;
            case PlayerAction.Transfer:
               doTransfer();
               break;
            case PlayerAction.RotateLeft:
               doRotate(-90);
               break;
            case PlayerAction.RotateRight:
               doRotate(90);
               break;
         }

         m_StoredAction = PlayerAction.None;
      }

      // rollBall also runs at Rest so it keeps snapping to the target and drops stale Move
      // requests.
      if (m_PlayerState == PlayerState.Moving || m_PlayerState == PlayerState.Rest) {
         rollBall();
      }

      if (m_PlayerState == PlayerState.FreeFalling) {
         adjustPath();
      }
   }

   private void updateShadow()
   {
      RaycastHit hit;
      // Casts straight down, up to 1 unit, to find the block under the player.
      bool isHit = Physics.Raycast(m_Player.transform.position, -m_Player.transform.up, out hit, 1);
      if (isHit == false) {
         m_Shadow.renderer.enabled = false;
         return;
      }

      if (hit.transform.gameObject.CompareTag(Tags.Block.ToString()) == false) {
         m_Shadow.renderer.enabled = false;
         return;
      }
      
      // Sets the shadow just above the surface. At a hit distance of 0.75 it sits at -0.74
      // locally, with scale 1.33*0.25*0.25 + 0.5*0.2 ≈ 0.18.
      m_Shadow.transform.localPosition = Vector3.up * (0.01f - hit.distance);
      float scale = 1.33f * (1 - hit.distance) * 0.25f + (hit.distance - 0.25f) * 0.2f;
      m_Shadow.transform.localScale = Vector3.one * scale;
      m_Shadow.renderer.enabled = true;
   }

   private bool isMoreImportant(PlayerAction action)
   {
      // Actions rank by enum order. An equal action replaces the waiting one, and a lower one is
      // ignored.
      return action >= m_StoredAction;
   }

   private RaycastHit? getBlockInFront(float distance)
   {
      RaycastHit hit;
      // Hits on anything that is not a block count as no hit.
      bool isHit = Physics.Raycast(m_Player.transform.position, m_Player.transform.forward, out hit, distance);

      if (isHit == false) {
         return null;
      }

      if (hit.transform.gameObject.CompareTag(Tags.Block.ToString()) == false) {
         return null;
      }

      return hit;
   }

   private void rollBall()
   {
      // The player keeps moving until it is within 0.05 of the target; after that it snaps into
      // place.
      if (Vector3.Distance(m_TargetPosition, m_Player.transform.position) > 0.05f) {

         // A block within 0.25 ahead is a wall. Gravity turns forward, the target moves 0.75 in
         // front of that block, and the player turns -90° about its right axis over 0.3 s to climb
         // it. onMoveComplete then sets Rest.
         RaycastHit? hit = getBlockInFront(0.25f);
         if (hit != null) {
            Vector3 gravityDirection = m_Player.transform.forward;
            Physics.gravity = gravityDirection.normalized * 9;
            m_TargetPosition = hit.Value.transform.position - m_Player.transform.forward * 0.75f;
            m_PlayerState = PlayerState.Rotation;
            iTween.MoveTo(m_Player, iTween.Hash(
               "position", m_TargetPosition, "time", 0.3f, "easeType", "linear"));
            iTween.RotateAdd(m_Player, iTween.Hash(
               "amount", m_Player.transform.right * -90, "space", Space.World,
               "time", 0.3f, "oncomplete", "onMoveComplete", "easeType", "linear"));
            iTween.RotateAdd(m_Ball, iTween.Hash(
               "amount", m_Player.transform.right * 90, "space", Space.World,
               "time", 0.3f, "easeType", "linear"));
         }

         Vector3 moveDirection = (m_TargetPosition - m_Player.transform.position).normalized;
         Vector3 position = m_Player.transform.position;
         // Moves at 5 units per second. The ball spins 216*d/π degrees about the axis across the
         // motion, so a step of d = 0.1 turns it about 6.9°.
         m_Player.transform.Translate(moveDirection * 5 * Time.deltaTime, Space.World);
         Vector3 deltaPosition = position - m_Player.transform.position;
         m_Ball.transform.Rotate(Vector3.Cross(deltaPosition, m_Player.transform.up), 216 * deltaPosition.magnitude / Mathf.PI, Space.World);
      }
      else {
         // Snaps exactly onto the target and stops any running tweens.
         m_PlayerState = PlayerState.Rest;
         m_Player.transform.position = m_TargetPosition;
         stopAnimation();
      }

      // Because this runs after the dispatch in Update, a Move queued while the player is already
      // moving is dropped.
      if (m_StoredAction == PlayerAction.Move) {
         m_StoredAction = PlayerAction.None;
      }
   }

   public void move()
   {
      if (isMoreImportant(PlayerAction.Move)) {
         m_StoredAction = PlayerAction.Move;
      }
   }

   private void doMove()
   {
      // The target cell is one block forward, raised 0.75 along up from the current block's
      // center.
      Vector3 targetCube = BlocksManager.Instance.getCurrentBlockPosition(m_Player).toVector3() + m_Player.transform.up * 0.75f + m_Player.transform.forward;
      m_StoredAction = PlayerAction.None;
      m_PlayerState = PlayerState.Moving;

      // The player moves when a block is below or inside the target cell. Otherwise it rolls over
      // the edge, but only if getLRCount is 0 and lowering is allowed. If neither applies, the
      // target is unchanged, so rollBall returns to Rest on the next frame.
      if (isMovingAllowed(targetCube)) {
         m_TargetPosition = getTargetPosition(targetCube);  
      }
      else if (BlocksManager.Instance.getLRCount(m_Player) == 0 && isLoweringAllowed()) {
         lowering();
      }
   }

   public void transfer()
   {
      if (isMoreImportant(PlayerAction.Transfer)) {
         m_StoredAction = PlayerAction.Transfer;
      }
   }

   private void doTransfer()
   {
      GameObject portal = DataManager.Instance.getPortal();
      // Places the player 0.25 below the portal along the portal's up axis.
      Vector3 position = portal.transform.position  - 0.25f * portal.transform.up;

      m_PlayerState = PlayerState.Teleportation;
      gameObject.transform.position = position;
      m_TargetPosition = position;

      // If the up vectors already agree (dot within 0.05 of 1), the rotation and gravity stay as
      // they are.
      if (Mathf.Abs(1 - Vector3.Dot(gameObject.transform.up, portal.transform.up)) < 0.05f) {
         return;
      }

      gameObject.transform.rotation = portal.transform.rotation;
      // Otherwise the player takes the portal's rotation, and gravity points along the new down.
      Physics.gravity = -gameObject.transform.up.normalized * 9;
   }

   public void rotateLeft()
   {
      // Both rotation directions rank as PlayerAction.Rotate but are stored as left or right.
      if (isMoreImportant(PlayerAction.Rotate)) {
         m_StoredAction = PlayerAction.RotateLeft;
      }
   }

   public void rotateRight()
   {
      if (isMoreImportant(PlayerAction.Rotate)) {
         m_StoredAction = PlayerAction.RotateRight;
      }
   }

   private void doRotate(float angle)
   {
      // Stops earlier tweens so they don't fight the turn; onRotateComplete sets Rest after 0.5 s.
      stopAnimation();
      m_PlayerState = PlayerState.Rotation;
      iTween.RotateAdd(m_Player, iTween.Hash(
         "amount", m_Player.transform.up * angle, "space", Space.World, 
         "time", 0.5f, "oncomplete", "onRotateComplete", "easetype", "linear"));
   }

   public void jump(bool isLong)
   {
      if (isMoreImportant(isLong ? PlayerAction.LongJump : PlayerAction.Jump)) {
         m_StoredAction = isLong ? PlayerAction.LongJump : PlayerAction.Jump;
      }
   }

   private void doJump(bool isLong)
   {
      m_IsLongJump = isLong;
      m_JumpInitialPosition = transform.position;

      m_PlayerState = PlayerState.FreeFalling;
      m_Player.rigidbody.isKinematic = false;
      // The launch speed is 3 up plus 3 forward, or 4.5 forward for a long jump; after that,
      // physics takes over because the body is no longer kinematic.
      m_Player.rigidbody.velocity = (isLong ? 4.5f : 3) * m_Player.transform.forward + 3 * m_Player.transform.up;
      // Gives the ball a long spin that stopAnimation cuts short on landing.
      iTween.RotateAdd(m_Ball, iTween.Hash(
         "amount", m_Player.transform.right * 360 * 10, "space", Space.World, 
         "speed", 420, "easeType", "linear"));

      AchievementsManager.Instance.addValue(AchievementName.Jumper, 1);

      AudioManager.Instance.jumpSound();

      m_Shadow.renderer.enabled = false;
   }

   private void adjustPath()
   {
      // Within 0.05 of the planned landing point, all velocity is cleared. A downward impulse of
      // 3√2 ≈ 4.24 then drops the player onto the cell instead of letting it drift past.
      if (Vector3.Distance(m_Player.transform.position, getJumpDestination()) < 0.05f) {
         m_Player.transform.rigidbody.velocity = Vector3.zero;
         m_Player.transform.rigidbody.AddForce(-m_Player.transform.up * 3 * Mathf.Sqrt(2), ForceMode.Impulse);
      }
   }

   private Vector3 getJumpDestination()
   {
      // The landing point is 2 units ahead of the jump start, or 3 for a long jump.
      return m_JumpInitialPosition + m_Player.transform.forward * (m_IsLongJump ? 3 : 2);
   }

   private bool isMovingAllowed(Vector3 targetPosition)
   {
      // Tests the cell below the target and the target cell itself.
      return DataManager.Instance.getLocation().hasBlock(targetPosition - m_Player.transform.up) || DataManager.Instance.getLocation().hasBlock(targetPosition);
   }

   private bool isActionStored()
   {
      return m_StoredAction != PlayerAction.None;
   }

   private bool isLoweringAllowed()
   {
      RaycastHit hit;
      bool isHit = Physics.Raycast(m_Player.transform.position, -m_Player.transform.up, out hit, 1);
      // A block with WhenBrokenBlockActivated underneath forbids rolling over its edge.
      if(isHit && hit.transform.gameObject.GetComponent<WhenBrokenBlockActivated>() != null) {
         return false;
      }
      return true;
   }

   private Vector3[] buildLoweringPath()
   {
      Vector3[] targetPositions = new Vector3[2];
      // This is a two-point path. The first point is diagonal at 1/√2 along up plus forward, and
      // the last is 0.75 forward of the block's center, on its front face.
      targetPositions[0] = BlocksManager.Instance.getCurrentBlockPosition(m_Player).toVector3() + (m_Player.transform.up + m_Player.transform.forward) * (1 / Mathf.Sqrt(2));
      targetPositions[1] = BlocksManager.Instance.getCurrentBlockPosition(m_Player).toVector3() + m_Player.transform.forward * 0.75f;
      return targetPositions;
   }

   private void lowering()
   {
      m_PlayerState = PlayerState.Lowering;
      Vector3[] targetPositions = buildLoweringPath();
      // The final path point becomes the target, so rollBall holds the player there once at rest.
      m_TargetPosition = targetPositions[1];
      iTween.MoveTo(m_Player, iTween.Hash(
         "path", targetPositions, "time", 0.5f, "oncomplete", "onLoweringComplete", "easeType", "linear"));
      iTween.RotateAdd(m_Player, iTween.Hash(
         "amount", m_Player.transform.right * 90, "space", Space.World,
         "time", 0.5f, "easeType", "linear"));
      iTween.RotateAdd(m_Ball, iTween.Hash(
         "amount", m_Player.transform.right * 90, "space", Space.World,
         "time", 0.5f, "easeType", "linear"));

      // Gravity points back toward the block, taken from forward before the tweened rotation
      // changes it.
      Physics.gravity = -m_Player.transform.forward.normalized * 9;

      AchievementsManager.Instance.addValue(AchievementName.GravityLord, 1);
   }

   public bool isFalling()
   {
      return m_PlayerState == PlayerState.FreeFalling;
   }

   public bool isLowering()
   {
      return m_PlayerState == PlayerState.Lowering;
   }

   public bool isTransferring()
   {
      return m_PlayerState == PlayerState.Teleportation;
   }

   public void rest()
   {
      stopAnimation();
      // Returns control from physics to scripts and drops any pending action.
      m_Player.rigidbody.isKinematic = true;
      m_StoredAction = PlayerAction.None;
      m_PlayerState = PlayerState.Rest;
   }

   public void fall()
   {
      m_PlayerState = PlayerState.FreeFalling;
      // Hands the player to physics; landing is then detected in OnTriggerEnter.
      m_Player.rigidbody.isKinematic = false;
   }

   private Vector3 getTargetPosition(Vector3 targetCube)
   {
      // Rounds the cell under the target to whole coordinates, then raises the result 0.75 along
      // up.
      Vector3i position = new Vector3i(targetCube - m_Player.transform.up);
      return position.toVector3() + m_Player.transform.up * 0.75f;
   }

   private void onRotateComplete()
   {
      m_StoredAction = PlayerAction.None;
      // A turn that ends during a fall must not overwrite the fall state.
      if (m_PlayerState != PlayerState.FreeFalling) {
         m_PlayerState = PlayerState.Rest;
      }
   }

   private void onMoveComplete()
   {
      m_StoredAction = PlayerAction.None;
      m_PlayerState = PlayerState.Rest;
   }

   private void onLoweringComplete()
   {
      // Drops only a Jump or Move queued during lowering; other actions still run afterwards.
      if (m_StoredAction == PlayerAction.Jump || m_StoredAction == PlayerAction.Move) {
         m_StoredAction = PlayerAction.None;
      }
      m_PlayerState = PlayerState.Rest;
   }

   private void OnTriggerEnter(Collider other)
   {
      // Counts each block trigger entered while moving.
      if (m_PlayerState == PlayerState.Moving && other.gameObject.CompareTag(Tags.Block.ToString())) {
         AchievementsManager.Instance.addValue(AchievementName.Runner, 1);
      }

      if (m_PlayerState != PlayerState.FreeFalling) {
         return;
      }

      if (other.gameObject.CompareTag(Tags.Block.ToString()) == false) {
         return;
      }

      // A landing needs free fall, a block, and a contact that is not purely sideways.
      if (isLanded(other) == false) {
         return;
      }

      stopAnimation();
      m_Shadow.renderer.enabled = true;
      m_Player.transform.rigidbody.velocity = Vector3.zero;
      // Moves the jump start far away, so a later getJumpDestination check cannot match the old
      // jump.
      m_JumpInitialPosition = new Vector3(1000, 1000, 1000);

      if (m_StoredAction == PlayerAction.Move) {
         m_StoredAction = PlayerAction.None;
      }

      m_PlayerState = PlayerState.Rest;
      m_Player.rigidbody.isKinematic = true;
      // Snaps onto the block, 0.75 along up from its center.
      m_TargetPosition = other.gameObject.transform.position + m_Player.transform.up * 0.75f;
      gameObject.transform.position = m_TargetPosition;

      PrefabsManager.Instance.instantiate(Tags.FXLanding, other.gameObject.transform.position + m_Player.transform.up * 0.5f, m_Player.transform.up);
      AudioManager.Instance.landedSound();
   }

   private bool isLanded(Collider other)
   {
      // This is the direction to the collider's closest point. A side hit gives a dot product with
      // up near 0 and is not treated as a landing.
      Vector3 direction = (other.ClosestPointOnBounds(m_Player.transform.position) - m_Player.transform.position).normalized;
      return Mathf.Abs(Vector3.Dot(direction, m_Player.transform.up)) >= 0.05f;
   }

   private void stopAnimation()
   {
      iTween.Stop(m_Player);
      iTween.Stop(m_Ball);
   }

   public PlayerState getState()
   {
      return m_PlayerState;
   }

   public PlayerAction getAction()
   {
      return m_StoredAction;
   }
}
