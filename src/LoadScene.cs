/*
 * Loads level "2" one second after this object starts.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
    void Start()
    {
        Invoke("Go", 1f);
    }

    void Go()
    {
        Application.LoadLevel("2");
    }
}
