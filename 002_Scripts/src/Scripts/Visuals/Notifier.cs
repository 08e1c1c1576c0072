/*
 * Shows a count: writes the number and activates the object, or hides it for zero or negative
 * counts unless hideIfNotPositiv is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class Notifier : MonoBehaviour
{
    public Text text;
    public bool hideIfNotPositiv = true;


    public virtual void SetValue( int _count )
    {
        if ( _count > 0 || hideIfNotPositiv == false )
        {
            text.text = _count.ToString();
            gameObject.SetActive( true );
        }  
        else
        {
            gameObject.SetActive( false );
        }
    }

}
