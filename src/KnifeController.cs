/*
 * Moves an enemy's knife sideways and removes it after two seconds or when it touches the player
 * or a wall. Start copies the static knifeSpeed, so the thrower sets it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class KnifeController : MonoBehaviour
{
    public static float knifeSpeed;
    public float speedX;
    // Start is called before the first frame update
    void Start()
    {
        speedX = knifeSpeed;
        StartCoroutine(DestroyKnifeTime());
    }

    // Update is called once per frame
    void Update()
    {
       
    }

    void FixedUpdate()
    {
        // Speed is in units per physics step, not per second.
        transform.Translate(new Vector3(speedX, 0, 0));
    }

    IEnumerator DestroyKnifeTime()
    {
        yield return new WaitForSeconds(2f);
        DestroyKnife();
    }

    public void DestroyKnife()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player" || collider.tag == "Wall")
        {
            DestroyKnife();
        }
    }

}
