using UnityEngine;

  /// <summary>
  /// Simple Mute Button that uses empty game objects as SoundOn and SoundOff feedbacks.
  /// </summary>
  public class MuteButton3D : ClickTarget {
    public UnityEngine.GameObject gfxSoundOn; // object to use for gfx when sound is on (optional)
    public UnityEngine.GameObject gfxSoundOff; // object to use for gfx when sound is off (optional)

    // Sound object with looping ambient sound for app
    public UnityEngine.AudioSource sound; // sound to be mute/ unmuted when pressing the mute button (optional)

    // Is mute button enabled?
    bool soundOn;

    /// <summary>
    /// Every enable starts with sound off, so a button never keeps the state it had before.
    /// </summary>
    public void OnEnable() {
      // start with sound off
      SetEnabled(false);
    }

    public void OnDisable() {
      // reset sound on disable
      SetEnabled(false);
      // SetEnabled(false) has just activated the off graphic. It is hidden again here, so a
      // disabled button shows neither graphic.
      if(gfxSoundOff != null) {
        FranksUtils.SetActiveRecursively(gfxSoundOff.gameObject, false);
      }
    }

    public override bool OnClick(IClickable _clickable) {
      if (base.OnClick(_clickable)) {
        // Only one button may have sound on, so every other button is switched off first.
        DisalbeAllOthers();
        SetEnabled(!soundOn);
        SoundPlayer.Instance.Play(ESound.noise);
      }
      return true;
    }

    public void SetEnabled(bool _enabled) {
      soundOn = _enabled;
      if(_enabled) { if (sound != null) sound.Play(); }
      else if (sound != null) sound.Stop();
      if(gfxSoundOn != null) FranksUtils.SetActiveRecursively(gfxSoundOn.gameObject, _enabled);
      if(gfxSoundOff != null) FranksUtils.SetActiveRecursively(gfxSoundOff.gameObject, !_enabled);
    }

    void DisalbeAllOthers() 
    {
        // FindObjectsOfType returns only active objects. Inactive buttons were already switched
        // off by OnDisable.
        MuteButton3D[] muteButtons = GameObject.FindObjectsOfType(typeof( MuteButton3D )) as MuteButton3D[];
        foreach (MuteButton3D muteButton in muteButtons) {
            if (muteButton == this) continue;
            muteButton.SetEnabled(false);
        }
    }
  }  // class MuteButton3D implements ClickTarget
