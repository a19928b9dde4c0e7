using UnityEngine;

/// <summary>
/// Chooses which blood effect to show from the direction of the last bullet fired.
/// </summary>
public class EnemyBlood : MonoBehaviour
{
    public GameObject bloodL;
    public GameObject bloodR;
    public static bool blood;
    public static float bulletSpeed;
    public float speed;
    
    // Start is called before the first frame update
    void Start()
    {
        // Read once at spawn, so it reflects the bullet fired most recently before this object
        // appeared.
        speed = bulletSpeed;
    }

    // Update is called once per frame
    void Update()
    {
        // A zero speed shows neither side.
        if (speed < 0)
        {
            bloodR.SetActive(true);
        }

        if (speed > 0)
        {
            bloodL.SetActive(true);
        }
    }

}
