/*
 * Swaps the material on m_Target instead of toggling visibility. Any other season, or a missing
 * renderer, leaves the material as it is.
 */
using UnityEngine;

/// <summary>
/// Seasonal material swap class
/// </summary>
public class SeasonalMaterial : SeasonalObject {
    [SerializeField] protected Material m_Material;
    [SerializeField] protected Renderer m_Target;

    public override void SetSeason(Season _season) {
        if (m_Target == null || _season != activeInSeason) { return; }

        m_Target.material = m_Material;
    }
}
