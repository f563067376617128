/*
 * Drives a 2D player's horizontal run, double jump, variable jump height and a short timed dodge
 * from Input System callbacks. Start subscribes handlers to the Player action map of
 * pc.inputSystem, and OnDestroy removes them. The move callbacks write pc.moveInput, which
 * FixedUpdate reads to set velocity, flip facing and set the "isMove" animator flag. Update polls
 * a ground circle and, on landing, resets the jump count and the air-dodge allowance. While
 * DodgeCoroutine runs, isDodging suspends ground checks, horizontal control and jumps; the state
 * shared with other code sits on PlayerController as moveInput, facingDir and lastDodgeTime.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class Player_Move : MonoBehaviour
{
    PlayerController pc;
    Rigidbody2D rb;
    public Animator animator;
    /// <summary>
    /// Extra capsule collider that is enabled only while a dodge runs.
    /// </summary>
    CapsuleCollider2D capsuleCollider;
    [SerializeField] float speed = 5f;
    public float jumpForce = 20f;
    [SerializeField] float dodgeDistance = 3f;
    [SerializeField] float dodgeDuration = 0.5f;
    /// <summary>
    /// Allows one dodge per airborne stretch; an air dodge clears it and landing restores it.
    /// </summary>
    bool canAirDodge = true;


    [SerializeField]
    public bool isDodging;

    [SerializeField] float groundCheckRadius;
    [SerializeField] Transform groundCheck;
    [SerializeField] LayerMask groundLayer;

    [SerializeField] public bool isGrounded;
    [SerializeField] bool wasGrounded;
    /// <summary>
    /// Jumps used since the last landing; OnJumpPerformed allows two of them, which gives a double
    /// jump.
    /// </summary>
    [SerializeField] int jumpCount;
    /// <summary>
    /// Gates horizontal velocity and flipping in FixedUpdate; landing sets it back to true.
    /// </summary>
    [SerializeField] private bool canTurn = true;

    [Header("Sound")]
    [SerializeField] private AudioSource dashSound;
    [SerializeField] private AudioSource runSound;
    [SerializeField] private AudioSource jumpStartSound;
    [SerializeField] private AudioSource jumpLandSound;

    void Awake()
    {
        pc = GetComponent<PlayerController>();
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();

        if (capsuleCollider == null)
        {
            capsuleCollider = GetComponent<CapsuleCollider2D>();
        }
        // Starts disabled so the capsule only takes part in physics while DodgeCoroutine runs.
        capsuleCollider.enabled = false;
    }

    void Start()
    {
        // Without a PlayerController or its input system, no handlers are subscribed and the
        // running loop never starts.
        if (pc == null || pc.inputSystem == null)
        {
            return;
        }
        InitializeRunningSound();
        // Seeds wasGrounded so that a player who starts on the ground is not treated as landing on
        // the first Update.
        wasGrounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);
        var playerActions = pc.inputSystem.Player;
        playerActions.Move.performed += OnMovePerformed;
        playerActions.Move.canceled += OnMoveCanceled;
        playerActions.Dash.performed += OnDodgePerformed;
        playerActions.Jump.performed += OnJumpPerformed;
        playerActions.Jump.canceled += OnJumpCanceled;
    }

    void OnDestroy()
    {
        // Removes the same five handlers so the input actions stop calling into a destroyed
        // component.
        if (pc == null || pc.inputSystem == null)
        {
            return;
        }

        var playerActions = pc.inputSystem.Player;
        playerActions.Move.performed -= OnMovePerformed;
        playerActions.Move.canceled -= OnMoveCanceled;
        playerActions.Dash.performed -= OnDodgePerformed;
        playerActions.Jump.performed -= OnJumpPerformed;
        playerActions.Jump.canceled -= OnJumpCanceled;
    }

    void Update()
    {
        // Ground state is frozen during a dodge, so a landing is only detected after the dodge
        // ends.
        if (!isDodging)
        {
            isGrounded = Physics2D.OverlapCircle(groundCheck.position, groundCheckRadius, groundLayer);

            // Landing edge means grounded now but not on the last check; it resets the double jump
            // and the air dodge and plays the landing sound once.
            if (isGrounded && !wasGrounded)
            {
                jumpCount = 0;
                canAirDodge = true;
                canTurn = true;
                jumpLandSound.Play();
            }

            wasGrounded = isGrounded;
        }
    }

    void FixedUpdate()
    {
        HandleMovingSound();
        if (!isDodging && canTurn)
        {
            // Vertical velocity is kept, so gravity and jumps are unaffected; for example,
            // moveInput.x of 0.5 with speed 5 gives an x velocity of 2.5.
            rb.linearVelocity = new Vector2(pc.moveInput.x * speed, rb.linearVelocity.y);
        }

        if (canTurn)
        {
            // Flips only when the input points opposite to facingDir; zero input leaves facing as
            // it is.
            if (pc.moveInput.x > 0 && pc.facingDir < 0)
            {
                Flip();
            }
            else if (pc.moveInput.x < 0 && pc.facingDir > 0)
            {
                Flip();
            }
        }

        if (pc.moveInput.x != 0)
        {
            animator.SetBool("isMove", true);
        }
        else if (pc.moveInput.x == 0)
        {
            animator.SetBool("isMove", false);
        }

    }

    void OnJumpPerformed(InputAction.CallbackContext ctx)
    {
        if (isDodging)
        {
            return;
        }
        // jumpCount is 0 after landing, so jumps at counts 0 and 1 go through and a third is
        // refused until the next landing; walking off a ledge does not use up a jump.
        if (jumpCount < 2)
        {
            rb.linearVelocity = new Vector2(rb.linearVelocity.x, jumpForce);
            jumpStartSound.Play();
            jumpCount++;
        }
    }

    void OnJumpCanceled(InputAction.CallbackContext ctx)
    {
        // Releasing jump while rising halves the upward speed, so a short press gives a lower
        // jump; for example, 20 becomes 10.
        if (rb.linearVelocity.y > 0)
        {
            rb.linearVelocity = new Vector2(rb.linearVelocity.x, rb.linearVelocity.y * 0.5f);
        }
    }

    void OnMovePerformed(InputAction.CallbackContext ctx)
    {
        pc.moveInput = ctx.ReadValue<Vector2>();
    }

    void OnMoveCanceled(InputAction.CallbackContext ctx)
    {
        pc.moveInput = Vector2.zero;
    }

    void OnDodgePerformed(InputAction.CallbackContext ctx)
    {

        // Refused during a dodge or within 0.5 seconds of the last dodge's start, because
        // lastDodgeTime is stamped when a dodge begins.
        if (isDodging || Time.time - pc.lastDodgeTime < 0.5f)
        {
            return;
        }

        // Grounded dodges are limited only by the cooldown; in the air only one is allowed until
        // landing.
        if (isGrounded || canAirDodge)
        {
            if (!isGrounded)
            {
                canAirDodge = false;
            }
            pc.lastDodgeTime = Time.time;
            dashSound.PlayOneShot(dashSound.clip);

            StartCoroutine(DodgeCoroutine());
        }
    }

    private IEnumerator DodgeCoroutine()
    {
        capsuleCollider.enabled = true;
        isDodging = true;

        // Gravity and velocity are zeroed so the dodge is a straight horizontal move; the original
        // gravity scale is restored at the end.
        float originalGravity = rb.gravityScale;
        rb.gravityScale = 0f;
        rb.linearVelocity = Vector2.zero;

        float elapsed = 0f;
        Vector2 startPos = rb.position;
        // Direction is the stick's sign if it is pushed, otherwise facingDir; for example,
        // facingDir 1 with input -0.3 gives dir -1, and with dodgeDistance 3 the target is 3 units
        // to the left.
        float dir = pc.facingDir;

        if (pc.moveInput.x != 0)
        {
            dir = Mathf.Sign(pc.moveInput.x);
        }

        Vector2 targetPos = startPos + new Vector2(dir * dodgeDistance, 0f);

        while (elapsed < dodgeDuration)
        {
            // Progress t reaches 1 after dodgeDuration seconds; Vector2.Lerp clamps t, so a last
            // step that overshoots stays on the target, and each step waits for the next physics
            // update.
            elapsed += Time.deltaTime;
            float t = elapsed / dodgeDuration;
            rb.MovePosition(Vector2.Lerp(startPos, targetPos, t));
            yield return new WaitForFixedUpdate();
        }

        // Ends exactly on the target before gravity, the collider state and control are handed
        // back.
        rb.MovePosition(targetPos);

        rb.gravityScale = originalGravity;
        capsuleCollider.enabled = false;
        isDodging = false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
    }

    protected virtual void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(groundCheck.position, groundCheckRadius);
    }

    /// <summary>
    /// Negates facingDir and mirrors the object by inverting its x scale; these two must stay in
    /// step.
    /// </summary>
    void Flip()
    {
        pc.facingDir *= -1;
        transform.localScale = new Vector3(transform.localScale.x * -1, transform.localScale.y, transform.localScale.z);
    }

    void InitializeRunningSound()
    {
        // The run loop plays muted from Start, and HandleMovingSound only changes its volume.
        runSound.loop = true;
        runSound.volume = 0.0f;
        runSound.Play();
    }

    void HandleMovingSound()
    {
        // Audible at 0.1 when horizontal speed is above 0.01, and silent otherwise.
        if (Mathf.Abs(rb.linearVelocity.x) > 0.01f)
        {
            runSound.volume = 0.1f;
        }
        else
        {
            runSound.volume = 0.0f;
        }
    }
}
