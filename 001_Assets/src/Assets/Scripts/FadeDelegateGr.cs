using UnityEngine;

// called by AlphaFader when a fade between two canvas groups passes its middle and its end
public delegate void FadeDelegateGr(CanvasGroup from, CanvasGroup to, bool finished);
