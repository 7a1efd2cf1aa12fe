using UnityEngine;

namespace Dravetro.Unity
{
    /// <summary>
    /// Marks a flags enum field so the inspector shows it as a mask.
    /// </summary>
    public class EnumFlagAttribute : PropertyAttribute
    {
    }
}
