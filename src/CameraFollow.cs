/*
 * Keeps the camera a fixed offset ahead of and above the player, on the side chosen by the static
 * faceLeft flag. FindPlayer jumps straight to that spot; FixedUpdate then eases toward the same
 * target every physics step.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{    
    public static bool faceLeft;
    public float damping = 1.5f;
    public Vector2 offset = new Vector2(2.0f,1.0f);    
    public float timeslow = 1;   

    private Transform player;    
    private int lastX;
    public GameObject Player;

    // Start is called before the first frame update
    void Start()
    {
        // Only the magnitude of x is kept because faceLeft supplies the side: with offset (-2, 1)
        // facing right, the camera still sits 2 units right.
        offset = new Vector2(Mathf.Abs(offset.x), offset.y);
        FindPlayer(faceLeft);
    }

    public void FindPlayer(bool playerFaceLeft)
    {
        player = Player.transform;
        lastX = Mathf.RoundToInt(player.position.x);
        if (playerFaceLeft)
        {
            transform.position = new Vector3(player.position.x - offset.x, player.position.y + offset.y, transform.position.z);
        }
        else
        {
            transform.position = new Vector3(player.position.x + offset.x, player.position.y + offset.y, transform.position.z);
        }
    }

    void FixedUpdate()
    {
        if(player)
        {
            lastX = Mathf.RoundToInt(player.position.x);
            Vector3 aheadTargetPos;

            if (faceLeft)
            {
                aheadTargetPos = new Vector3(player.position.x - offset.x, player.position.y + offset.y, transform.position.z);
            }
            else
            {
                aheadTargetPos = new Vector3(player.position.x + offset.x, player.position.y + offset.y, transform.position.z);
            }

            // Each step closes damping * deltaTime of the gap; with 1.5 and a 0.02 s physics step
            // that is 3% of the remaining distance.
            transform.position = Vector3.Lerp(transform.position, aheadTargetPos, damping * Time.deltaTime);
        }
    }
  
}
