using UnityEngine;

namespace GGJ25.Controllers.Result
{
    /// <summary>
    /// The result scene's controller.
    /// </summary>
    public class Result : MonoBehaviour
    {
        public class Context
        {
        }
    }
}
