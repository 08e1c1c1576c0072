/*
 * Serializable group of a standard, bold and counter font under an id.
 */
using UnityEngine;

[System.Serializable]
public class FontSet
{
    public string id;
    public Font fontStd;
    public Font fontBold;
    public Font fontCounter;
}
