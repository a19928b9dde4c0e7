/*
 * Runs the same patrol, hit and death flow as the first enemy type and adds knife throws. While
 * the enemy is alive and moving, KnifeRun waits 3.2 seconds, then spawns a knife on the side the
 * enemy faces and sets the shared knife speed. ReadyToKnife stays false for the whole wait, so
 * only one throw is pending at a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController2 : MonoBehaviour
{
    bool GoRight;
    bool IsDead2;
    public float speedX = 0.1f;
    public float knifeSpeed = 0.5f;
    public int life = 2;
    bool ReadyToKnife = true;
    bool ReadyToBlood = true;
    public GameObject Enemy;
    public GameObject blood;
    public GameObject knifeR;
    public GameObject knifeL;
    public GameObject BloofOfTheWall;
    public int dst = 15;

    Animator animator;

    bool StartTranslate;
    Transform player;
    Vector2 Distn;

    // Start is called before the first frame update
    void Start()
    {
        if (Random.Range(0, 10) < 5)
        {
            speedX = speedX * (-1);
        }
        player = GameObject.FindGameObjectWithTag("Player").transform;
        animator = GetComponent<Animator>();
    }

    void FixedUpdate()
    {
        if(Vector2.Distance(player.position, transform.position) < dst)
        {
            StartTranslate = true;
        }

        if (StartTranslate == true)
        {
            // StartCoroutine runs KnifeRun up to its first yield at once, so ReadyToKnife is
            // already false on the next physics step and no second throw is queued.
            if (ReadyToKnife == true && life > 0)
            {
                StartCoroutine(KnifeRun());
            }

            transform.Translate(speedX, 0, 0);

            if (speedX > 0)
            {
                GoRight = true;
            }
            if (speedX < 0)
            {
                GoRight = false;
            }

            animator.SetBool("GoRight", GoRight);

            // The animator parameter set on death is IsDead2, not the IsDead used by the first
            // enemy type.
            if (life <= 0 && IsDead2 == false)
            {
                speedX = 0;
                IsDead2 = true;
                animator.SetBool("IsDead2", IsDead2);
                StartCoroutine(DestroyEnemy());
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Wall")
        {
            speedX = speedX * (-1);
        }
        if (collider.tag == "Bullet")
        {
            blood.SetActive(true);
            StartCoroutine(Blood());
            life--;
        }
    }

    IEnumerator DestroyEnemy()
    {
        if (ReadyToBlood)
        {
            SoundManager.instance.PlaySound(Clip.enemyDead3);
            ReadyToBlood = false;
            Instantiate(BloofOfTheWall, new Vector2(transform.position.x, transform.position.y), transform.rotation);
        }
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
        PanelController.score = PanelController.score + 250;
    }

    /// <summary>
    /// The hit effect stays on for 4.5 seconds; when hits overlap, the first timer to finish hides
    /// it.
    /// </summary>
    IEnumerator Blood()
    {      
        yield return new WaitForSeconds(4.5f);
        blood.SetActive(false);
    }

    IEnumerator KnifeRun()
    {
        ReadyToKnife = false;
 
            yield return new WaitForSeconds(3.2f);
            // Facing and life are read after the wait, so the knife goes the way the enemy walks
            // at throw time, and an enemy killed during the wait throws none.
            if (GoRight && life > 0)
            {
                // The right-hand knife spawns 0.2 units right and slightly below the enemy.
                // Setting the static speed after Instantiate still works because the knife's
                // Start, which copies it, runs later, before its first frame.
                Instantiate(knifeR, new Vector2(transform.position.x + 0.2f, transform.position.y - 0.02f), transform.rotation);
                KnifeController.knifeSpeed = 0.2f;
            }

            else if (GoRight == false && life > 0)
            {                
                // Mirrors the right throw: 0.2 units left, slightly above, with a negative speed
                // so Translate carries it left.
                Instantiate(knifeL, new Vector2(transform.position.x - 0.2f, transform.position.y + 0.02f), transform.rotation);
                KnifeController.knifeSpeed = -0.2f;
            }
                        
        ReadyToKnife = true;
    }
}
