using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The look of a run: the building pieces of the grounds and the obstacle, cloud, foreground and
/// parallax prefabs. Each hero carries one (TG_CharacterController.theme), which TG_StaticVars
/// hands to TG_ThemeManager at start.
/// </summary>
[System.Serializable]
public class TG_Theme
{
    public string id;
    public List<TG_GroundPrefabs> groundPrefabs;
    public List<GameObject> obstaclePrefabs;
    public List<GameObject> cloudPrefabs;
    public List<GameObject> foregroundPrefabs;
    public List<GameObject> building0ParallaxPrefab;
    public List<GameObject> building1ParallaxPrefab;
    public List<GameObject> building2ParallaxPrefab;
}
