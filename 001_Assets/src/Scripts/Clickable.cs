/* implements the abstract base class IClickable */
using UnityEngine;

/// <summary>
/// Concrete clickable that only adds a ClickableType tag to the base.
/// </summary>
public class Clickable : IClickable
{
    public ClickableType type;
}
