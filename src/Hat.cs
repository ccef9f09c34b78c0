/*
 * Hides the listed hair sprites while enabled and shows them again when disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class Hat : MonoBehaviour
{
    public List<SpriteRenderer> hair = new List<SpriteRenderer>();

    private void OnEnable()
	{
		for (int i = 0; i < hair.Count; i++)
		{
			hair[i].color = new Color(1f, 1f, 1f, 0f);
		}
	}

	private void OnDisable()
	{
		for (int i = 0; i < hair.Count; i++)
		{
			// Resets to opaque white, discarding any tint set before.
			hair[i].color = new Color(1f, 1f, 1f, 1f);
		}
	}
}
