/*
 * MonoBehaviour whose only member, Awake, has an empty body.
 */
using UnityEngine;

public class DebugLogDisable : MonoBehaviour
{
    private void Awake()
    {
    }
}
