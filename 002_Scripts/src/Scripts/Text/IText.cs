/*
 * Base for text components: on Awake it finds the Text on the same object, applies FontManager's
 * font for fontType unless it is undef, then disables itself. Subclasses override Init and call
 * the base first.
 */
using UnityEngine;
using UnityEngine.UI;

public class IText : MonoBehaviour
{
    public FontType fontType;

    protected Text text;

    void Awake()
    {
        Init();
    }

    public virtual void Init()
    {
        if ( text == null )
        {
            text = GetComponent<Text>();
            if ( text == null )
            {
                Debug.LogError( "LocaText: no text component found in " + gameObject.name );
                return;
            }            
        }
        
        if ( fontType != FontType.undef ) {
            text.font = FontManager.GetFont( fontType );
        }
        enabled = false;
    }
}
