/*
 * Handles the player's sword hits. An Enemy-tagged collider entering the trigger has its collider
 * and physics disabled, gets its "IsDie" trigger and is destroyed after one second. Meanwhile the
 * player gains 10 energy, a restore effect appears at the player, and the hit sound plays.
 */
using System.Collections;
using UnityEngine;

public class SwordHitbox : MonoBehaviour
{
    private AudioSource audioData;
    private PlayerController pc;
    [SerializeField] private Vector3 offset = new Vector3(0f, -1f, 0f);
    [SerializeField] private GameObject restoreEffect;

    private void Awake()
    {
        audioData = GetComponent<AudioSource>();
        // The PlayerController is found on a parent, so the hitbox must sit under the player
        // object.
        pc = GetComponentInParent<PlayerController>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Enemy"))
        {
            Collider2D enemyCollider = other.GetComponent<Collider2D>();

            if (enemyCollider)
            {
                enemyCollider.enabled = false;
            }

            Rigidbody2D enemyRigidbody = other.GetComponent<Rigidbody2D>();

            if (enemyRigidbody)
            {
                enemyRigidbody.simulated = false;
            }

            // The effect goes at the parent's position plus offset, rotated -90 degrees about x,
            // and is parented so it follows the player; it is destroyed after one second.
            Vector3 effectPos = transform.parent.position + offset;
            GameObject effect = Instantiate(restoreEffect, effectPos, Quaternion.Euler(new Vector2(-90, 0)));
            effect.transform.SetParent(transform.parent);
            Destroy(effect, 1.0f);
            audioData.PlayDelayed(0.2f);
            // Energy rises once per enemy entry, since the enemy's collider was disabled above.
            pc.energy += 10f;

            Animator enemyAnimator = other.GetComponent<Animator>();

            if (enemyAnimator)
            {
                enemyAnimator.SetTrigger("IsDie");
            }
            
            StartCoroutine(DeathCoroutine(other, 1f));
        }
    }

    private IEnumerator DeathCoroutine(Collider2D enemy, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (enemy != null)
        {
            Destroy(enemy.gameObject);
        }
    }
}
