using UnityEngine;

public class ParticleSortingLayerFixEnemy : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Draws enemy particles on the Enemy layer, just in front of sprites of order 0.
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingLayerName = "Enemy";
        GetComponent<ParticleSystem>().GetComponent<Renderer>().sortingOrder = 1;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
