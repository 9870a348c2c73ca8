/*
 * Holds the roof piece; TG_CreateGrounds takes a building's right edge from its mesh width.
 */
using UnityEngine;

public class TG_BuildingOrganizer : MonoBehaviour
{
    public GameObject roof;
}
