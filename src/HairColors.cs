/*
 * Component holding a public, serialized list of colors, empty by default.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class HairColors : MonoBehaviour
{
    public List<Color> Colors = new List<Color>();
}
