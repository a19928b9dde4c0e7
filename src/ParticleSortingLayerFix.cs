using UnityEngine;

public class ParticleSortingLayerFix : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Draws player particles on the Player layer, just behind sprites of order 0.
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Player";
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = -1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
