/*
 * On a valid click, raises the clickedProf achievement event and opens an icon-and-text popup with
 * a random localized tip.
 */
using UnityEngine;

/// <summary>
/// A Professor that can offer tipps when he's clicked.
/// </summary>
public class Professor : ClickTarget {
    public Sprite icon;
    public int numRandomTexts = 17;

    public override bool OnClick(IClickable _clickable) {
        bool valid = base.OnClick(_clickable);
        if (valid) {
            Achievements.OnEvent(AchievementType.clickedProf);
            // The integer Random.Range excludes its maximum, so with 17 texts the keys run from
            // PROF_0 to PROF_16.
            UISystem.ShowPopup(PopupType.iconText,
                               LocalizationController.Instance.GetLocalizedValue("PROF_" + Random.Range(0, numRandomTexts).ToString()),
                               icon, null);
        }
        return valid;
    }
}
