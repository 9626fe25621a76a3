/*
 * Walks the player toward its current Bother each physics step, faces the sprite along the move,
 * and sets the walking animation flag. It also scales the visual up below scaleOriginY and down
 * above it. Entering a Bother's trigger reports it to the Player and turns the sprite as that
 * Bother specifies. Everything in FixedUpdate is skipped while Game.BreakDown is set.
 */
using UnityEngine;
using UnityEngine.Audio;

public class PlayerMovement : MonoBehaviour {
	public enum MoveDirection {
		Unset = 0,
		Left = 1,
		Right = 2
	}
	
	public Transform visualWraper;
	public SpriteRenderer visual;
	public Animator animator;
	public Rigidbody2D rb;
	[Space]
	public float movementSpeed;
	public Vector2 movementAxisRatio;
	public string walkingAnimParam = "walking";

	[Space]
	public float scaleOriginY = -2.5f;
	public float scaleAdjustRatio = 0.334f;

	private Player player;

	private void Awake() {
		player = GetComponent<Player>();
	}

	private void OnDrawGizmosSelected() {
		Gizmos.color = Color.magenta;
		// Marks the height at which the visual scale is exactly 1.
		Gizmos.DrawLine(transform.position, transform.position.WithY(scaleOriginY));
		Gizmos.DrawSphere(transform.position.WithY(scaleOriginY), 0.1f);
	}

	private void FixedUpdate() {
		// Returning here also leaves the walking flag and visual scale at their last values.
		if (Game.BreakDown) {
			return;
		}

		if (player.CurrentObjective) {
			MoveDirection direction = ApproachObjective(player.CurrentObjective);
			PlayerOrientation(direction);
			animator.SetBool(walkingAnimParam, true);
		} else {
			animator.SetBool(walkingAnimParam, false);
		}

		AdjustVisualScale();
	}

	private void OnTriggerEnter2D(Collider2D collision) {
		if (collision.CompareTag("Bother")) {
			var bother = collision.GetComponent<Bother>();
			player.ReachedObjective(bother);
			// An Unset orientation leaves the current facing unchanged.
			PlayerOrientation(bother.orientPlayerOnReach);
		}
	}

	private MoveDirection ApproachObjective(Bother target)  {
		Vector2 moveDirVec = (Vector2)target.transform.position - rb.position;
		moveDirVec.Normalize();
		// movementAxisRatio scales each axis separately; with speed 2 and ratio (1, 0.5), a purely
		// diagonal-free horizontal move covers 2 units/s, a vertical one 1 unit/s.
		rb.MovePosition(rb.position + moveDirVec * movementSpeed * movementAxisRatio * Time.fixedDeltaTime);
		// A purely vertical move (x == 0) counts as Right.
		return moveDirVec.x < 0 ? MoveDirection.Left : MoveDirection.Right;
	}

	private void PlayerOrientation(MoveDirection direction) {
		if (direction == MoveDirection.Unset) {
			return;
		}
		// flipX is set only for Right, so Left shows the sprite unflipped.
		visual.flipX = direction == MoveDirection.Right;
	}

	private void AdjustVisualScale() {
		float amount = 1;

		// With origin -2.5 and ratio 0.334, y = -3.5 gives delta 1 and scale 1.334, while y = -1.5
		// gives 0.666.
		float delta = Mathf.Abs(scaleOriginY - transform.position.y);
		if (transform.position.y < scaleOriginY) {
			amount = 1 + delta * scaleAdjustRatio;
		} else {
			amount = 1 - delta * scaleAdjustRatio;
		}

		visualWraper.localScale = Vector3.one * amount;
	}
}
