/*
 * A singleton holding obstacle settings, including the count range CreateObstacles draws from. A
 * newer instance destroys the previous component and takes its place.
 */
using UnityEngine;
using System.Collections.Generic;
using ArabicSupport;
using DG.Tweening;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class TG_ObstacleManager : MonoBehaviour 
{
    public static TG_ObstacleManager instance;

    public int minTotal;
    public int maxTotal;

    public List<GameObject> prefabs;
    public List<GameObject> prefabsAir;

	void Awake()
    {
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
    }
}
