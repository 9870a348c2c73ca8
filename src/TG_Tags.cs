/*
 * A component whose Start and Update bodies are empty, adding no behaviour.
 */
using UnityEngine;

public class TG_Tags : MonoBehaviour
{
    void Start ()
    {
    }
    
    void Update ()
    {
    }
}
