/*
 * Ends the level when the static open flag is set while the player stands in the exit's trigger.
 * It hides the closed door and, one second later, sets the panel controller's static levelComplite
 * flag, which makes that controller show the end panel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExitDoor : MonoBehaviour
{
    public GameObject doorOpen;
    public static bool open;
    public bool ready;    
    public bool takeAcoin;
    public bool ebenina;
    public GameObject levelEndPanel;
    // Start is called before the first frame update
    void Start()
    {
        takeAcoin = false;
    }

    // Update is called once per frame
    void Update()
    {
        if (open == true && ready == true)
        {
            doorOpen.SetActive(false);
            StartCoroutine(LevelComplite());
        }

        if(open == true)
        {
            ebenina = true;
        }
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            ready = true;
        }

    }
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag == "Player")
        {
            ready = false;
        }

    }

    IEnumerator LevelComplite()
    {
        // WaitForSeconds counts scaled time, so while the game is paused the flag is not set.
        yield return new WaitForSeconds(1f);
        PanelController.levelComplite = true;
    }
}
