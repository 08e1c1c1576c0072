/*
 * Two inspector flags for stroking and brushing on an AnimalBox object.
 */
using UnityEngine;

[RequireComponent(typeof(AnimalBox))]
public class StrokeStartTracker : MonoBehaviour
{
	public bool enableStroke = true;

	public bool enableBrush = true;
}
