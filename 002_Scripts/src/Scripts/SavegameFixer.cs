/*
 * Holds an inspector list of save game names; Start does nothing.
 */
using UnityEngine;

public class SavegameFixer : MonoBehaviour 
{
    public string[] savegames;

    void Start ()
    {
    }

}
