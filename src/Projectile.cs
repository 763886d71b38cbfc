/*
 * Moves a spawned body at the velocity its launcher gives it, and reloads the active scene one
 * second after it hits a Target.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Projectile : MonoBehaviour
{
    private Rigidbody2D rb;
    public Vector3 _velocity;

    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        // Start runs after Instantiate returns, so the _velocity set by the launcher is already in
        // place here.
        rb.velocity = _velocity;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Target"))
        {
            StartCoroutine(ResetAfterDelay());
        }
    }

    IEnumerator ResetAfterDelay()
    {
        yield return new WaitForSeconds(1f);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
