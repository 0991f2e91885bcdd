// Stand-in for the uTools tween library (plain, for running the game without Unity): the game imports the namespace but calls nothing in it, so only its tween base is here.
using UnityEngine;

namespace uTools
{
    /// <summary>The base of uTools' tween components; nothing in the game uses one.</summary>
    public abstract class uTweener : MonoBehaviour
    {
    }
}
