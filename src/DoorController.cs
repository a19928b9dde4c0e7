/*
 * Swaps the closed door for a revealed coin once the static open flag is set while the player
 * stands in the door's trigger. The takeAcoin latch lets the swap happen only once, even if the
 * player steps out and back.
 */
using UnityEngine;

public class DoorController : MonoBehaviour
{
    public GameObject doorOpen;
    public GameObject coin;
    public static bool open;
    public bool ready;    
    public bool takeAcoin;

    // Start is called before the first frame update
    void Start()
    {
        takeAcoin = false;
    }

    // Update is called once per frame
    void Update()
    {
        if(open == true && ready == true && takeAcoin == false)
        {
            doorOpen.SetActive(false);
            coin.SetActive(true);
            takeAcoin = true;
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
}
