/*
 * Holds a shared list of ground objects, reached through the static instance and created empty in
 * Awake. Start and Update are empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class TG_Updater : MonoBehaviour
{
    public static TG_Updater instance;
    public List<GameObject> grounds;

    void Awake ()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
        
        grounds = new List<GameObject>();
    }

    void Start ()
    {
    }
    
    void Update ()
    {
    }
}
