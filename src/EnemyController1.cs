/*
 * Walks an enemy sideways once the player comes within range and turns it at walls. It counts
 * bullet hits, and on death plays a sound, leaves a blood prop, removes itself and adds 250 to the
 * shared score. Physics steps drive movement and the death check; trigger callbacks only change
 * speed and life.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyController1 : MonoBehaviour
{
    bool GoRight;
    bool IsDead;
    public float speedX = 0.1f;
    public int life = 2;
    bool ReadyToBlood = true;
    public GameObject Enemy;
    public GameObject blood;
    public GameObject BloofOfTheWall;
    public int dst = 15;

    Animator animator;

    bool StartTranslate;
    Transform player;
    Vector2 Distn;
    
    // Start is called before the first frame update
    void Start()
    {
        // With int arguments Range returns 0 to 9, so 0 to 4 flip the start direction: an even
        // chance of walking left.
        if (Random.Range(0, 10) < 5)
        {
            speedX = speedX * (-1);
        }


        animator = GetComponent<Animator>();
        player = GameObject.FindGameObjectWithTag("Player").transform;

    }

    void FixedUpdate()
    {
        // StartTranslate is never reset, so once the player comes within dst units the enemy keeps
        // walking even after the player leaves.
        if(Vector2.Distance(player.position, transform.position) < dst)
        {
            StartTranslate = true;
        }

        if (StartTranslate == true)
        {

            transform.Translate(speedX, 0, 0);

            if (speedX > 0)
            {
                GoRight = true;
            }
            if (speedX < 0)
            {
                GoRight = false;
            }

            // GoRight keeps its last value while speedX is zero, so after death the animator holds
            // the last facing.
            animator.SetBool("GoRight", GoRight);

            // Checked every physics step; IsDead lets DestroyEnemy start only once, so a kill
            // scores once.
            if (life <= 0 && IsDead == false)
            {
                speedX = 0;
                IsDead = true;
                animator.SetBool("IsDead", IsDead);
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
            // Death comes at 0 or below, so two hits in one physics step still kill.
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
    /// Hides the hit effect half a second after a hit; each hit starts its own timer.
    /// </summary>
    IEnumerator Blood()
    {        
        yield return new WaitForSeconds(0.5f);
        blood.SetActive(false);
    }
}
