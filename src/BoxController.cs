using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BoxController : MonoBehaviour
{
    /// <summary>
    /// Cleared on the first bullet hit so later hits during the break animation do not restart it.
    /// </summary>
    bool breakingBox = true;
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
        if (collider.tag == "Bullet" && breakingBox == true)
        {
            breakingBox = false;
            // The Animator stays disabled until the first hit, which starts the break animation.
            gameObject.GetComponent<Animator>().enabled = true;
            StartCoroutine(DestroyBox());
        }
    }
    IEnumerator DestroyBox()
    {
        SoundManager.instance.PlaySound(Clip.boxbreak);
        // The one-second delay lets the break animation and sound play before the box is removed.
        yield return new WaitForSeconds(1f);
        Destroy(gameObject);
    }
}
