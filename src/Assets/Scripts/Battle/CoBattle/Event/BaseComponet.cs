using UnityEngine;

namespace Assets.Scripts.Battle.CoBattle.Event
{
    /// <summary>
    /// Base of the co-battle components (the views and controllers put in the co-battle scene).
    /// </summary>
    public class BaseComponet : MonoBehaviour
    {
    }
}
