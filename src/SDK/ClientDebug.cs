using UnityEngine;

namespace com.bribevex.SDK
{
    /// <summary>
    /// The in-game debug panel's holder on the root object. Nothing asks it for anything in a
    /// release build.
    /// </summary>
    public class ClientDebug : MonoBehaviour
    {
    }
}
