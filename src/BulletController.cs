/*
 * Moves a fired bullet a fixed step each physics tick and removes it after a short life or on
 * contact. Start copies the static speeds, so they must be set before the bullet's first frame,
 * and later changes don't steer bullets already flying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BulletController : MonoBehaviour
{
    public static float bulletSpeedX;
    public static float bulletSpeedY;

    float SpeedX;
    float SpeedY;

    // Start is called before the first frame update
    void Start()
    {
        SpeedX = bulletSpeedX;
        SpeedY = bulletSpeedY;
        StartCoroutine(DestroyBulletTime());
        // Hands the horizontal speed's sign to enemy blood effects: negative shows the right-side
        // blood, positive the left.
        EnemyBlood.bulletSpeed = bulletSpeedX;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void FixedUpdate()
    {
        transform.Translate(new Vector3(SpeedX, SpeedY, 0));
    }

    IEnumerator DestroyBulletTime()
    {
        yield return new WaitForSeconds(0.35f);
        DestroyBullet();
    }

    public void DestroyBullet()
    {
        Destroy(gameObject);
    }

    void OnTriggerEnter2D (Collider2D collider)
    {
        if (collider.tag == "Enemy" || collider.tag == "KnifeEnemy" || collider.tag == "Ground")
        {
            DestroyBullet();           
        }
    } 

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "BulletEnd")
        {
            DestroyBullet();

        }

    }
}
