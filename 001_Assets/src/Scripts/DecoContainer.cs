/*
 * Gathers every DecoObject below it, inactive ones too, in Init, then finds them by id or resets
 * all of them to standard; Init must run first.
 */
using UnityEngine;

public class DecoContainer : MonoBehaviour
{
	DecoObject[] objects;

	public void Init()
	{
		objects = GetComponentsInChildren<DecoObject>(true);
	}

	public DecoObject FindDeco(string _id)
	{
		for (int i = 0; i < objects.Length; i++)
		{
			if (objects[i].id.Equals(_id))
			{
				// Returns the first match when ids repeat.
				return objects[i];
			}
		}

		return null;
	}

	public void HideAll()
	{
		for (int i = 0; i < objects.Length; i++)
		{
			objects[i].SetState(DecoState.standard);
		}
	}

}
