/*
 * Component holding a public, serialized list of ShotData entries, empty by default.
 */
using System.Collections.Generic;
using UnityEngine;

public class HorseShots : MonoBehaviour
{
    public List<ShotData> horseShots = new List<ShotData>();
}
