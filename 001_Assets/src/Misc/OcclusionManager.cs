/*
 * Turns occlusion culling on the main camera on or off. It also closes the listed portals when
 * culling is on and opens them when it is off. Awake stores the latest instance. Missing instance,
 * list or camera logs an error and stops. A null portal entry is logged and skipped while the rest
 * are still set.
 */
using System.Collections.Generic;
using Renvefen.Framework;
using UnityEngine;

public class OcclusionManager : MonoBehaviour, IVerify
{
	[SerializeField]
	private List<OcclusionPortal> _portals;

	private static OcclusionManager _instance;

	private void Awake()
	{
		OcclusionManager._instance = this;
	}

	public static void SetOcclusion(bool state)
	{
		if (OcclusionManager._instance == null)
		{
			Debug.LogError("OcclusionManager._instance is null");
			return;
		}
		if (OcclusionManager._instance._portals == null)
		{
			Debug.LogError("OcclusionManager._instance._portals is null");
			return;
		}
		Camera main = Camera.main;
		if (main == null)
		{
			Debug.LogError("Camera.main is null");
			return;
		}
		for (int i = 0; i < OcclusionManager._instance._portals.Count; i++)
		{
			if (OcclusionManager._instance._portals[i] == null)
			{
				Debug.LogErrorFormat("_instance._portals[{0}]  is null", new object[]
				{
					i
				});
			}
			else
			{
				// Portals are set to the opposite of state.
				OcclusionManager._instance._portals[i].open = !state;
			}
		}
		main.useOcclusionCulling = state;
	}

	public void Verify(VerifyArgs args)
	{
	}
}
