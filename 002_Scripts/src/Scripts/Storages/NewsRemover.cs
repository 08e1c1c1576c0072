/*
 * Deletes an old news save file and the files it lists, then removes this component. The file is
 * read as UTF-16. Its text is split on '*', and the fifth section is used only if its first line
 * is exactly "banner". Each later line with at least four '|' fields names a file in its fourth
 * field, which is deleted. The save file itself is deleted whatever its content.
 */
using UnityEngine;
using System.IO;

public class NewsRemover : MonoBehaviour 
{
    public string saveFileName = "news.sv";

    void Start ()
    {

        if ( File.Exists( GetPath( saveFileName ) ) )
        {
            string tmpString;
            using ( StreamReader streamReader = new StreamReader( GetPath( saveFileName ), System.Text.Encoding.Unicode ) )
            {
                tmpString = streamReader.ReadToEnd();
            }

            // Text shorter than 5 characters skips parsing, but the save file is still deleted
            // below.
            if ( !string.IsNullOrEmpty( tmpString ) && tmpString.Length >= 5 )
            {
                string[] sections = tmpString.Replace( "\r", string.Empty ).Split( '*' );
                if ( sections.Length > 4 )
                {
                    string[] sectionStats = sections[4].Split( '\n' );

                    // The "banner" header line is also visited by the loop below; it has no '|'
                    // fields, so the length check skips it.
                    if ( sectionStats[0].CompareTo( "banner" ) == 0 )
                    {
                        foreach ( string l in sectionStats )
                        {
                            if ( string.IsNullOrEmpty( l ) || l[0] == '/' ) {
                                continue;
                            }
                            string[] args = l.Split('|');
                            if ( args.Length < 4 ) {
                                continue;
                            }
                            // File.Delete does nothing when the named file does not exist.
                            File.Delete( GetPath( args[3] ) );
                        }
                    }
                }
            }

            File.Delete( GetPath( saveFileName ) );
        }

        // Destroys only this component; the GameObject stays.
        Destroy( this );
    }

    string GetPath ( string fileName )
    {
        // The editor keeps saves in a Savegames folder beside the project's Assets folder; builds
        // use persistentDataPath.
        return Application.isEditor ? Application.dataPath + "/../Savegames/" + fileName : Application.persistentDataPath + "/" + fileName;
    }

}
