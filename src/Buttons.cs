using UnityEngine;
using UnityEngine.UI;

public class Buttons : MonoBehaviour
{
    public Image theButton;
    // Start is called before the first frame update
    void Start()
    {
        // Taps on pixels with alpha below 0.5 are ignored, so only the visible shape of the button
        // is clickable.
        theButton.alphaHitTestMinimumThreshold = 0.5f;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
