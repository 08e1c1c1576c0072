/*
 * Holds a Text and an Image reference for inspector wiring and has no behavior.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayReportAnimalImage : MonoBehaviour
{
    public Text Name;
    public Image Icon;
}
