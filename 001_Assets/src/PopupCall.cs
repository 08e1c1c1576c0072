/*
 * Queue entry for one pending popup: its type, texts, sprites and result callback, plus the Popup
 * that displays it once the manager has applied it.
 */
using UnityEngine;
using System;

public class PopupCall
{
    public PopupType    type        = PopupType.undef;
    public Sprite[]     sprites     = new Sprite[0];
    public string[]     texts       = new string[0];
    public Action<PopupRetval>     callback    = (a) => { return; };
    
    public Popup        instance    = null;

    public PopupCall(PopupType _type, string[] _texts, Sprite[] _sprites, Action<PopupRetval> _callback)
    {
        type    = _type;
        texts   = _texts;
        sprites = _sprites;
        // The no-op default stays in the chain, so invoking still works when null is passed.
        callback += _callback;
    }
}
