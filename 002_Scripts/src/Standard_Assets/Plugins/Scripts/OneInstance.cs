/*
 * Keeps the first instance and destroys the whole GameObject of any later copy in its Start.
 */
using UnityEngine;

public class OneInstance : MonoBehaviour
{
    static OneInstance instance;

    void Start()
    {   
        if ( instance != null ) 
            Destroy( gameObject );
        else 
            instance = this;
    }

}
