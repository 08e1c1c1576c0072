/*
 * Shows Application.version in the text after the base font setup.
 */
using UnityEngine;
using UnityEngine.UI;

//	--------------------------------------------------------------------------------------------

public class VersionText : IText {
    public override void Init()
    {
        base.Init();

        if ( text != null )
        {
           text.text = Application.version;
        }   
    }
}
