// called by AlphaFader when an overlay fade passes its middle and its end
public delegate void FadeDelegateOv(bool finished);
