/*
 * Drives a 2D player character from on-screen button callbacks. The press handlers set a speed and
 * direction or pose flags, and the matching release handlers (Stop, StopFiere, UpStairStrop,
 * OnBottomReLoadUp) clear them. FixedUpdate moves the transform by those speeds and copies the
 * flags into the Animator and the camera's facing. Update redraws the six shell icons and starts a
 * reload attempt on every frame the reload button is held. Collisions and triggers keep the
 * grounded, stair and door state. Enemy contact freezes time and, after a real-time delay, raises
 * PanelController.gameover.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Units moved per physics step, not per second: FixedUpdate passes speedX to Translate with no
    /// deltaTime.
    /// </summary>
    public float horizontalSpeed;
    private float speedX;
    private float speedY;
    public float verticalImpuls;
    /// <summary>
    /// Overwritten from PlayerPrefs on every shot by Vibro, so an Inspector value does not last.
    /// </summary>
    public int vibro;
   

    public bool gameOwer;

    /// <summary>
    /// Kept in 0..6: firing only subtracts when above 0, and ReLoad only adds when below 6. The
    /// icon code in Update assumes this range.
    /// </summary>
    public int bullets = 6; //кол-во патронов в обойме(в начале игры 6)
    public GameObject Bullet; // игровой объект - пуля
    public float bulletSpeedX;
    public float bulletSpeedY;
    /// <summary>
    /// False only while a ReLoad coroutine waits out its 0.45 s. Moving, shooting, jumping and
    /// starting another reload all require it to be true.
    /// </summary>
    private bool readyToReLoad = true;// готовность к перезарядке - заздесь и подконтрольно (либо готов и ждет - true, либо в процессе перезарядки - false)
    /// <summary>
    /// True when no move button is held. The left and right handlers clear it and Stop sets it
    /// again; firing and reloading need it.
    /// </summary>
    private bool ruhe = true;
    private Rigidbody2D rg;

    //проверка вхождения персонажа на землю, в лестницу:
    public bool isGrounded;
    public bool Stair;

    //для аниматора (анимирование персонажа):
    private Animator animator;
    private bool runright;
    private bool DownRight;
    private bool UpRight;
    private bool FireRight;
    /// <summary>
    /// Holds the facing. Stop leaves it unchanged, so after a move the aim keeps the last
    /// direction.
    /// </summary>
    private bool stayLeft;
    private bool runLeft;
    private bool DownLeft;
    private bool UpLeft;
    private bool FireLeft;
    private bool reLoad;
    private bool UpToStair;
    private bool StartReload;
    /// <summary>
    /// True during the timed climb in StairUp. It blocks both a new climb and a jump.
    /// </summary>
    private bool GoStair;

    /// <summary>
    /// True only while the player is inside a "Door" trigger.
    /// </summary>
    public bool ReadyToOpen; //  ключ от дверей

    //звук шагов персонажа:
    public AudioSource stepAudio;

    // выстрелы (направления, огонь пистолета...):
    public GameObject fRight;
    public GameObject fUpRight;
    public GameObject fDownRight;
    public GameObject fLeft;
    public GameObject fUpLeft;
    public GameObject fDownLeft;

    //индикация патронов в обойме:
    public GameObject gilse1;
    public GameObject gilse2;
    public GameObject gilse3;
    public GameObject gilse4;
    public GameObject gilse5;
    public GameObject gilse6;

    public GameObject deadFromKnife;
    public GameObject deadFromSaw;
    void Start()
    {
        rg = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        // Resets the time scale, because a death sets it to 0 and it stays 0 otherwise.
        Time.timeScale = 1;

    }

    //управление интерфейсом:
    public void LeftBottonDown()
    {
        if (readyToReLoad == true)
        {
            speedX = -horizontalSpeed;
            stayLeft = true;
            runLeft = true;
            ruhe = false;
        }
    }
    public void RightBottonDown()
    {
        if (readyToReLoad == true)
        {
            speedX = horizontalSpeed;
            runright = true;
            stayLeft = false;
            ruhe = false;
        }
    }
    public void UpBottomDown()
    {
        UpRight = true;
        UpLeft = true;
        // Sets the static open flags on DoorController and ExitDoor; only Stop clears them again.
        DoorController.open = true;
        ExitDoor.open = true;
    }
    public void DownBottomDown()
    {
        DownRight = true;
        DownLeft = true;
    }


    // выстрелы (6 направлений):
    public void FireBottomDown()
    {
        // A shot needs ammo, ground contact, no move button held, and no reload in progress.
        if (bullets > 0 && isGrounded == true && ruhe == true && readyToReLoad == true)
        {
            Vibro();
            // Branches are tested in order. For example, facing right with Down held: DownRight is
            // true, so branch 1 fails; branch 2 needs stayLeft, so it fails; branch 3 fires at
            // x+0.1 with speeds (1, -1). If Up and Down are both held, the down branch wins.
            if (stayLeft == false && DownRight == false && UpRight == false) //огнь вправо
            {
                SoundManager.instance.PlaySound(Clip.shot);
                FireRight = true;
                fRight.SetActive(true);
                // The bullet spawns 0.5 ahead and 0.28 up. The impulse on the next line pushes the
                // player the opposite way as recoil.
                Instantiate(Bullet, new Vector2(transform.position.x + 0.5f, transform.position.y + 0.28f), transform.rotation);
                rg.AddForce(new Vector2(-1f, 0f), ForceMode2D.Impulse);
                // Written just after Instantiate into static fields, so every reader shares one
                // value and it is not stored per bullet.
                BulletController.bulletSpeedX = 1f;
                BulletController.bulletSpeedY = 0;
                bullets -= 1;
            }
            else if (stayLeft == true && DownLeft == false && UpLeft == false) //огонь влево
            {
                SoundManager.instance.PlaySound(Clip.shot);
                FireLeft = true;
                fLeft.SetActive(true);
                Instantiate(Bullet, new Vector2(transform.position.x - 0.5f, transform.position.y + 0.28f), transform.rotation);
                rg.AddForce(new Vector2(1f, 0f), ForceMode2D.Impulse);
                BulletController.bulletSpeedX = -1f;
                BulletController.bulletSpeedY = 0;
                bullets -= 1;
            }
            else if(DownRight == true && stayLeft == false) // огонь вправо-вниз
            {
                SoundManager.instance.PlaySound(Clip.shot);
                fDownRight.SetActive(true);
                Instantiate(Bullet, new Vector2(transform.position.x + 0.1f, transform.position.y + 0.28f), transform.rotation);
                rg.AddForce(new Vector2(-1f, 0f), ForceMode2D.Impulse);
                BulletController.bulletSpeedX = 1f;
                BulletController.bulletSpeedY = -1;
                bullets -= 1;
            }
            else if (UpRight == true && stayLeft == false) // огонь вправо-вверх
            {
                SoundManager.instance.PlaySound(Clip.shot);
                fUpRight.SetActive(true);
                Instantiate(Bullet, new Vector2(transform.position.x + 0.1f, transform.position.y + 0.28f), transform.rotation);
                rg.AddForce(new Vector2(-1f, 0f), ForceMode2D.Impulse);
                BulletController.bulletSpeedX = 1f;
                BulletController.bulletSpeedY = 1;
                bullets -= 1;
            }
            else if (DownLeft == true && stayLeft == true) // огонь влево-вниз
            {
                SoundManager.instance.PlaySound(Clip.shot);
                fDownLeft.SetActive(true);
                Instantiate(Bullet, new Vector2(transform.position.x - 0.1f, transform.position.y + 0.28f), transform.rotation);
                rg.AddForce(new Vector2(1f, 0f), ForceMode2D.Impulse);
                BulletController.bulletSpeedX = -1f;
                BulletController.bulletSpeedY = -1;
                bullets -= 1;
            }
            else if (UpLeft == true && stayLeft == true) // огонь влево-вверх
            {
                SoundManager.instance.PlaySound(Clip.shot);
                fUpLeft.SetActive(true);
                Instantiate(Bullet, new Vector2(transform.position.x - 0.1f, transform.position.y + 0.28f), transform.rotation);
                rg.AddForce(new Vector2(1f, 0f), ForceMode2D.Impulse);
                BulletController.bulletSpeedX = -1f;
                BulletController.bulletSpeedY = 1;
                bullets -= 1;
            }
        }
        // выстрел без патрона (изиграется звук отстествия патронов в обойме):
        else if (bullets == 0 && isGrounded == true && ruhe == true && readyToReLoad == true)
        {
            if (stayLeft == false && DownRight == false && UpRight == false) //огнь вправо
            {
                FireRight = true;
            }
            if (stayLeft == true && DownLeft == false && UpLeft == false) //огонь влево
            {
                FireLeft = true;
            }
            SoundManager.instance.PlaySound(Clip.nobullets);
        }
    }



    //обнуление стрельбы (анимации) и остановка передвижения (правая кнопка передвижения):
    public void StopFiere()
    {
        // The flashes hide at once, while the fire animation flags clear 0.5 s later in FireStop.
        StartCoroutine(FireStop());
        fRight.SetActive(false);
        fLeft.SetActive(false);
        fUpLeft.SetActive(false);
        fDownLeft.SetActive(false);
        fUpRight.SetActive(false);
        fDownRight.SetActive(false);
    }
    public void Stop()
    {
        // Clears movement and aim flags and sets ruhe so the player can fire again. Facing is
        // kept.
        speedX = 0;
        stepAudio.Stop();
        runright = false;
        UpRight = false;
        DownRight = false;
        runLeft = false;
        UpLeft = false;
        DownLeft = false;
        ruhe = true;
        DoorController.open = false;
        ExitDoor.open = false;
        
    }

    //анимация и звук перезарядки:
    public void OnBottomReLoad()
    {
        StartReload = true;
    }
    public void OnBottomReLoadUp()
    {
        StartReload = false;
    }

    //обработка нажатия кнопки "прыжок" (вертикальный прыжок или подъем по лестнице):
    public void OnClickJump()
    {
        // Jumps only off a stair zone. Inside a "ReadyToStair" contact the same button climbs
        // instead.
        if (isGrounded == true && readyToReLoad == true && Stair == false && GoStair == false)
        {
            rg.AddForce(new Vector2(0f, verticalImpuls), ForceMode2D.Impulse);
            SoundManager.instance.PlaySound(Clip.jump);
        }
        else if(Stair == true && GoStair == false)
        {
            StartCoroutine(StairUp());
        } 
    }

    //остановка подъема по лестнице
    public void UpStairStrop()
    {
        // Ends the climb early. The running StairUp coroutine still zeroes both values when its
        // wait ends.
        speedY = 0;
        GoStair = false;
    }

    //частота обновления полжения объекта, переключения анимации и положения взгляда скрипта для камеры 
    private void FixedUpdate()
    {
        // Moves in local space each fixed step. For example, horizontalSpeed 0.1 at a 0.02 s step
        // gives 5 units per second.
        transform.Translate(speedX, speedY, 0); //movement

        //Animators
        animator.SetBool("isGrounded", isGrounded); //jump animation
        animator.SetBool("runright", runright); //run
        animator.SetBool("UpRight", UpRight); //UpRight
        animator.SetBool("DownRight", DownRight); //DownRight
        animator.SetBool("FireRight", FireRight); //FireRight
        animator.SetBool("stayLeft", stayLeft); //looking left
        animator.SetBool("runLeft", runLeft); //run left
        animator.SetBool("DownLeft", DownLeft); //DownLeft
        animator.SetBool("UpLeft", UpLeft); //UpLeft
        animator.SetBool("FireLeft", FireLeft); //FireLeft
        animator.SetBool("GoStair", GoStair);

        if (stayLeft == true)
        {
            CameraFollow.faceLeft = true;
        }
        if (stayLeft == false)
        {
            CameraFollow.faceLeft = false;
        }
    }

    //проверка вхождения в тригеры земли, лестниц и дверей:
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            isGrounded = false;
        }
        // A stair contact also counts as ground, so standing on it allows shooting and reloading.
        if (collision.gameObject.tag == "ReadyToStair")
        {
            Stair = false;
            isGrounded = false;
        }
    }
    /// <summary>
    /// Runs on every physics step of contact, so the flags are set again until OnCollisionExit2D
    /// clears them.
    /// </summary>
    public void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Ground")
        {
            isGrounded = true;
        }
        if (collision.gameObject.tag == "ReadyToStair")
        {
            Stair = true;
            isGrounded = true;
        }
    }

    //перезарядка:
    IEnumerator ReLoad()
    {
        // Adds one round per run. Update starts this every frame while the button is held, but
        // readyToReLoad turns false at once, so later calls during the wait do nothing. For
        // example, going from 3 to 6 rounds takes three cycles of at least 0.45 s each.
        if (bullets < 6 && ruhe == true && readyToReLoad == true && DownLeft == false && DownRight == false && UpLeft == false && UpRight == false && isGrounded == true)
        {
            readyToReLoad = false;
            reLoad = true;
            animator.SetBool("reLoad", reLoad);
            SoundManager.instance.PlaySound(Clip.reload1);
            yield return new WaitForSeconds(0.45f);
            bullets += 1;
            // reLoad is still true here, so the animation keeps playing. It receives false only
            // after the next 0.1 s wait.
            animator.SetBool("reLoad", reLoad);
            readyToReLoad = true;
            reLoad = false;
            yield return new WaitForSeconds(0.1f);
            animator.SetBool("reLoad", reLoad);
        }
        
    }

    //проверка входа в двери и столкновений с врагами
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Door")
        {
            ReadyToOpen = true;
        }

        if (collider.tag == "Enemy")
        {
            deadFromSaw.SetActive(true);
            StartCoroutine(Dead());
            // A time scale of 0 stops scaled waits and physics. Dead therefore waits in real time.
            Time.timeScale = 0f;
        }
        if (collider.tag == "KnifeEnemy" || collider.tag == "Knife")
        {
            // Only the knife death sets this animator flag. The saw death shows its own object
            // instead.
            animator.SetBool("KnifeMurder", true);
            deadFromKnife.SetActive(true);
            StartCoroutine(Dead());
            Time.timeScale = 0f;
        }
    }
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Door")
        {
            ReadyToOpen = false;
        }
    }


    //сброс огня и анимации:
    IEnumerator FireStop()
    {
        // Scaled wait. With a time scale of 0 after a death, it does not finish.
        yield return new WaitForSeconds(0.5f);
        FireRight = false;
       FireLeft = false;

    }

    void Update()
    {
        //ui display bullets:
        PanelController.bullets = bullets;
        // An icon turns on only when the count equals its index, and turns off when the count
        // falls below it. For example, at 4 rounds, icons 6 and 5 turn off and icon 4 turns on.
        // Icons 1 to 3 keep their earlier state.
        if (bullets == 6)
        {
            gilse6.SetActive(true);
        }
        if (bullets < 6)
        {
            gilse6.SetActive(false);
        }
        if (bullets == 5)
        {
            gilse5.SetActive(true);
        }
        if (bullets < 5)
        {
            gilse5.SetActive(false);
        }
        if (bullets == 4)
        {
            gilse4.SetActive(true);
        }
        if (bullets < 4)
        {
            gilse4.SetActive(false);
        }
        if (bullets == 3)
        {
            gilse3.SetActive(true);
        }
        if (bullets < 3)
        {
            gilse3.SetActive(false);
        }
        if (bullets == 2)
        {
            gilse2.SetActive(true);
        }
        if (bullets < 2)
        {
            gilse2.SetActive(false);
        }
        if (bullets == 1)
        {
            gilse1.SetActive(true);
        }
        if (bullets < 1)
        {
            gilse1.SetActive(false);
        }

       

        // StartReload stays true while the button is held, so reloading continues round by round
        // until the clip holds 6.
        if (StartReload == true)
        {
            StartCoroutine(ReLoad());
        }
    }

    //подъем по лестнице
    IEnumerator StairUp()
    {
        // Climbs 0.15 per fixed step for 0.5 s, about 25 steps or 3.75 units at a 0.02 s step.
        speedY = 0.15f;
        GoStair = true;

        yield return new WaitForSeconds(0.5f);
        speedY = 0;
        GoStair = false;
    }

    //"Дрожь" стандартной вибрации
    public void Vibro()
    {
        // The SFXController toggle stores 1 or 0 here. A missing key reads as 0, so there is no
        // vibration.
        vibro = PlayerPrefs.GetInt("Vibro");
        if (vibro == 1)
        {
            Handheld.Vibrate();
        }
    }

    

     IEnumerator Dead()//реакция персонажа на смерть
    {
        // Real-time wait, because the death has already set the time scale to 0.
        yield return new WaitForSecondsRealtime(1.5f);
        PanelController.gameover = true;
    }
}
