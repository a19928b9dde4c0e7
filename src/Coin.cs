using UnityEngine;

/// <summary>
/// Pickup worth 500 points on player contact.
/// </summary>
public class Coin : MonoBehaviour
{
    public GameObject coin;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if(collider.tag == "Player")
        {
            // Hides the object instead of destroying it; the coin field can point to another
            // object than this one.
            coin.SetActive(false);
            SoundManager.instance.PlaySound(Clip.coin_collect);
            PanelController.score = PanelController.score + 500;
        }
    }
}
