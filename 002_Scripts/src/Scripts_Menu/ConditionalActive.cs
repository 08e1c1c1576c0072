/*
 * Shows or hides a group of objects from OnlineTester.online: online type shows them while online,
 * offline type while offline. Start hides them all; Update polls each frame and toggles only on a
 * change.
 */
using UnityEngine;

public class ConditionalActive : MonoBehaviour
{
    public ConditionalActiveType type;
    public GameObject[] objects;
    
    private bool state;

    void Start()
    {
        SetVisibility( false );
    }

    void Update()
    {
        bool oldState = state;

        switch ( type ) {
            case ConditionalActiveType.online : state = OnlineTester.online; break;
            case ConditionalActiveType.offline : state = !OnlineTester.online; break;
        }
        
        // Because Start sets state to false, an online type that is online on the first frame
        // shows its objects then.
        if ( state != oldState ) {
            SetVisibility( state );
        }
    }

    public void SetVisibility( bool _visible ) 
    {
        for ( int i = 0; i < objects.Length; i++ ) {
            objects[i].SetActive( _visible );
        }

        state = _visible;
    }

}
