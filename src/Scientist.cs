/*
 * Makes an enemy that runs from the player once it sees it along a horizontal raycast. Update
 * raycasts left and right until a player is found and then keeps that reference. From then on,
 * each frame sets the "IsPlayerClose" flag, plays the aware sound once, sets the x scale from the
 * side the player is on, and starts a coroutine that, half a second later, sets the velocity away
 * from the player.
 */
using System.Collections;
using UnityEngine;

public class Scientist : MonoBehaviour
{
    [SerializeField] float playerCheckDistance = 10f;
    public float battleMoveSpeed = 3f;
    public float attackDistance = 2f;
    [SerializeField] private LayerMask whatIsPlayer;
    [SerializeField] private Transform playerCheck;
    Animator animator;
    Transform player;
    SpriteRenderer sr;
    Rigidbody2D rb;
    [SerializeField] private AudioSource awareSound;
    /// <summary>
    /// Makes the aware sound play only on the first frame that has a player.
    /// </summary>
    private bool hasPlayedAwareSound = false;

    private void Awake()
    {
        sr = GetComponent<SpriteRenderer>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Detection stops once a player is found, and nothing here clears the reference again.
        if (player == null)
        {
            RaycastHit2D hit = PlayerDetection();

            if (hit.collider != null)
            {
                player = hit.transform;
            }
        }

        if (player)
        {
            animator.SetBool("IsPlayerClose", true);

            if (!hasPlayedAwareSound)
            {
                awareSound.Play();
                hasPlayedAwareSound = true;
            }

            // dir is -1 when the player is to the right and 1 when it is to the left; the sign of
            // the x scale is the opposite of dir, so a player to the right gives a positive x
            // scale.
            float dir = -Mathf.Sign(player.position.x - transform.position.x);
            transform.localScale = new Vector3(
                Mathf.Abs(transform.localScale.x) * -dir,
                transform.localScale.y,
                transform.localScale.z
            );

            // A new coroutine starts every frame, so the run velocity keeps being reapplied, each
            // time half a second after its coroutine started.
            StartCoroutine(RunAwayCoroutine());
        }
    }

    private IEnumerator RunAwayCoroutine()
    {
        yield return new WaitForSeconds(0.5f);
        // Direction is recomputed after the wait, so the run is away from where the player is now.
        float dir = -Mathf.Sign(player.position.x - transform.position.x);
        rb.linearVelocity = new Vector2(battleMoveSpeed * dir, rb.linearVelocity.y);
    }

    private void OnDestroy()
    {
        StopCoroutine(RunAwayCoroutine());
    }

    /// <summary>
    /// The right hit wins when both rays hit; when neither hits, the returned left result has a
    /// null collider.
    /// </summary>
    public RaycastHit2D PlayerDetection()
    {
        RaycastHit2D hitRight = Physics2D.Raycast(playerCheck.position, Vector2.right, playerCheckDistance, whatIsPlayer);
        RaycastHit2D hitLeft = Physics2D.Raycast(playerCheck.position, Vector2.left, playerCheckDistance, whatIsPlayer);

        if (hitRight.collider != null)
            return hitRight;
        else
            return hitLeft;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("Player");
        }
    }

    private void OnDrawGizmos()
    {
        if (playerCheck == null)
            return;

        // Yellow lines show the detection range and blue lines show attackDistance, on both sides.
        Gizmos.color = Color.yellow;
        Gizmos.DrawLine(playerCheck.position, playerCheck.position + Vector3.right * playerCheckDistance);
        Gizmos.DrawLine(playerCheck.position, playerCheck.position + Vector3.left * playerCheckDistance);

        Gizmos.color = Color.blue;
        Gizmos.DrawLine(playerCheck.position, playerCheck.position + Vector3.right * attackDistance);
        Gizmos.DrawLine(playerCheck.position, playerCheck.position + Vector3.left * attackDistance);
    }
}
