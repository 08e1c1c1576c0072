/*
 * Keeps screen-space name labels over world objects. Add clones the template Text under this
 * object, fills it with the localized text and records the label's target and height. Each
 * LateUpdate shows a label only while its target is active in the hierarchy, and puts it at the
 * camera's screen point of the target raised by that height. Remove destroys every label of a
 * target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

// floating name labels: a localized text kept above a transform, cloned from the label template
public class Names : MonoBehaviour
{
	public Text label;	// the template, inactive

	class NameLabel
	{
		public Transform	target;
		public float		height;
		public Text			text;
	}

	static Names instance;
	static List<NameLabel> labels = new List<NameLabel>();

	void Awake()
	{
		instance = this;
		labels.Clear();
	}

	void LateUpdate()
	{
		for(int i = 0; i < labels.Count; i++)
		{
			labels[i].text.gameObject.SetActive(labels[i].target.gameObject.activeInHierarchy);
			labels[i].text.transform.position = Camera.main.WorldToScreenPoint(labels[i].target.position + Vector3.up * labels[i].height);
		}
	}

	public static void Add(Transform _target, float _height, string _locaId)
	{
		NameLabel entry = new NameLabel();
		entry.target = _target;
		entry.height = _height;
		// Instantiate copies the template as it is, so the clone starts inactive until LateUpdate
		// turns it on.
		entry.text = (Instantiate(instance.label.gameObject) as GameObject).GetComponent<Text>();
		entry.text.transform.SetParent(instance.transform, false);
		entry.text.text = LocalizationController.Instance.GetLocalizedValue(_locaId);
		labels.Add(entry);
	}

	public static void Remove(Transform _target)
	{
		// Walks backwards so RemoveAt doesn't skip the entry after a removed one.
		for(int i = labels.Count - 1; i >= 0; i--)
		{
			if(labels[i].target == _target)
			{
				Destroy(labels[i].text.gameObject);
				labels.RemoveAt(i);
			}
		}
	}
}
