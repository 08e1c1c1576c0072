/*
 * Sets the text to the localized string for id after the base font setup; an empty id leaves the
 * text unchanged.
 */
using UnityEngine.UI;
using UnityEngine;

public class LocaText : IText
{
    public string id;

    public override void Init()
    {
        base.Init();

        if ( text != null && !string.IsNullOrEmpty( id ) )
        {
           text.text = LocalizationController.Instance.GetLocalizedValue( id );
        }   
    }
   
}
