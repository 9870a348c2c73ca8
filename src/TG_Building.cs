using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// On each ground building made by TG_CreateGrounds. The building's object sits at the middle of
/// its roof top, with the pieces as its children.
/// </summary>
public class TG_Building : MonoBehaviour
{
    public List<GameObject> enemies = new List<GameObject>();
    public List<GameObject> obstacles = new List<GameObject>();

    /// <summary>
    /// Read from the transform, so it stays right after the world shifts back.
    /// </summary>
    public Vector3 posMid { get { return transform.position; } }
}
