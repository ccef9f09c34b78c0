/*
 * Component storing a single integer hair color preset, starting at one.
 */
using UnityEngine;
using UnityEngine.UI;

public class HairColorPreset : MonoBehaviour
{
    public int hairColorPreset = 1;
}
