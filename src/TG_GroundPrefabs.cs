using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One set of building pieces of a theme; a building and the floor over it are made from one set.
/// The pieces are tiles one unit wide, each with a MeshRenderer.
/// </summary>
[System.Serializable]
public class TG_GroundPrefabs
{
    public GameObject roof;
    public GameObject frontTop;
    public GameObject frontMid;
    public GameObject frontLeft;
    public GameObject sideTopLeft;
    public GameObject sideTopRight;
    public GameObject sideLeft;
    public GameObject sideRight;
    public List<GameObject> insideWalls;
}
