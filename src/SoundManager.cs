using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public static SoundManager instance;
    private AudioSource[] sound;

    // Start is called before the first frame update
    void Start()
    {
        instance = GetComponent<SoundManager>();
        sound = GetComponents<AudioSource>();
        
    }
    /// <summary>
    /// The enum value indexes this object's AudioSource components in their order, so the two must
    /// stay aligned.
    /// </summary>
    public void PlaySound(Clip audioClip) // проигрывание звука по номеру клипа
    {
        sound[(int)audioClip].Play();
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
