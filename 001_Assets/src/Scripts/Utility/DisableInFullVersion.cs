/*
 * Deactivates its own GameObject in Awake, hiding it from the start.
 */
using UnityEngine;

public class DisableInFullVersion : MonoBehaviour
{
	private void Awake()
	{
		base.gameObject.SetActive(false);
	}
}
