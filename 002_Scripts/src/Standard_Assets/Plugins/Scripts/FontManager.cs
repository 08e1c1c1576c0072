/*
 * Picks the fonts for the current language from the inspector fontsets and pre-renders the needed
 * glyphs. Init needs both an instance (set in Awake) and the characters (given to SetLocaChars).
 * Whichever of the two arrives second triggers it, so their order does not matter. A matching set
 * supplies three fonts, but a Resources font named fontID replaces the standard and bold ones.
 * GetFont returns bold or counter by type and the standard font for every other type.
 */
using UnityEngine;

public class FontManager : MonoBehaviour
{ 
    private static FontManager instance = null;

    public FontSet[] fontsets;
    static string locaChars = null;
    static string fontID = null;

    public static UnityEngine.Font fontStd { get; protected set; }
    public static UnityEngine.Font fontBold { get; protected set; }
    public static UnityEngine.Font fontCounter { get; protected set; }

    /// <summary>
    /// True once any instance has run Awake, even if Init has not run yet.
    /// </summary>
    public static bool initialized { get { return instance != null; } }

    void Awake()
    { 
        instance = this;

        if ( !string.IsNullOrEmpty( locaChars ) ) 
        {
            Init();
        }
    }

    public static void SetLocaChars( string _chars, string _fontID ) 
    { 
        locaChars = _chars;
        fontID = _fontID;

        if ( instance != null )
        {
            Init();
        }
    }

    static void Init()
    {
        // Only logs: Init continues with an empty fontID, and then no set matches.
        if ( string.IsNullOrEmpty( fontID ) ) 
        {
            Debug.LogError( "FontManager Init(): fontID empty!" );
        }

        if ( instance.fontsets == null || instance.fontsets.Length < 1 ) 
        {
            Debug.LogError( "FontManager Init(): no fontsets!");
            return;
        }

        for ( int i = 0; i < instance.fontsets.Length; i++ ) 
        {
            // The first set with a matching id wins; if none match, the fonts keep their earlier
            // values.
            if ( instance.fontsets[i].id.Equals( fontID ) ) 
            {
                fontStd = instance.fontsets[i].fontStd;
                fontBold = instance.fontsets[i].fontBold;
                fontCounter = instance.fontsets[i].fontCounter;

                Font f = Resources.Load<Font>( fontID );

                if ( f != null ) 
                    fontStd = fontBold = f;

                break;
            }
        }

        // Asks each font to put these characters in its texture ahead of time. The counter font
        // gets digits only.
        fontStd.RequestCharactersInTexture( locaChars + "0123456789" ); 
        fontBold.RequestCharactersInTexture( locaChars + "0123456789" ); 
        fontCounter.RequestCharactersInTexture( "0123456789" ); 
    }

    public static UnityEngine.Font GetFont( FontType _type )
    {
        switch ( _type ) 
        {
            case FontType.bold:
                return fontBold;
            case FontType.counter:
                return fontCounter;
            default:
                return fontStd;
        }
    }

}
