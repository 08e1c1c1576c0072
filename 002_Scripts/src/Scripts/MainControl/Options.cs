/*
 * Keeps the music and sound toggles as static flags backed by PlayerPrefs. Init must run before
 * the flags are read: it loads each one and defaults to on when no key is stored. SetMusic and
 * SetSound change a flag and write it back as 1 or 0.
 */
using UnityEngine;

//	--------------------------------------------------------------------------------------------

public class Options : MonoBehaviour 
{

	public static bool playMusic { get; protected set; }
	public static bool playSounds { get; protected set; }

	//	--------------------------------------------------------------------------------------------

	public static void Init() 
	{
		if ( PlayerPrefs.HasKey( "playMusic" ) ) 
		{
			// Any stored value other than 0 counts as on, so 1 and 5 both read as true.
			playMusic = PlayerPrefs.GetInt( "playMusic" ) == 0 ? false : true;
		}
		else {
			playMusic = true;
		}

		if ( PlayerPrefs.HasKey( "playSounds" ) ) 
		{
			playSounds = PlayerPrefs.GetInt( "playSounds" ) == 0 ? false : true;
		}
		else {
			playSounds = true;
		}

	}

	//	--------------------------------------------------------------------------------------------

	public void Start()
    {
	}

	//	--------------------------------------------------------------------------------------------

    public static void SetMusic( bool _on )
    {
        Options.playMusic = _on;
        PlayerPrefs.SetInt( "playMusic", playMusic ? 1 : 0 );
    }
    public static void SetSound( bool _on )
    {
        Options.playSounds = _on;
        PlayerPrefs.SetInt( "playSounds", playSounds ? 1 : 0 );
    }

}
