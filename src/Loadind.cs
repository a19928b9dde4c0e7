using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

/// <summary>
/// Splash scene that moves on to the menu after a delay.
/// </summary>
public class Loadind : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // WaitForSeconds uses scaled time, so a timeScale of 0 would stall this.
        StartCoroutine(Co_WaitForSeconds(1.5f));
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    IEnumerator Co_WaitForSeconds(float value)
    {
        yield return new WaitForSeconds(value);

        SceneManager.LoadScene("Menu");
    }
}
