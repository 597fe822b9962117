/*
 * Holds a public, inspector-assigned list of map icon sprites and has no logic of its own.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapIconList : MonoBehaviour
{
    public List<Sprite> mapIcons;

    public MapIconList()
    {
    }
}
