using UnityEngine.SceneManagement;

namespace GGJ25
{
    /// <summary>
    /// Changes the view: each view is the scene named after the controller that holds its Context class.
    /// </summary>
    public class ViewService
    {
        public static ViewService Instance { get; } = new ViewService();

        public void ChangeView(object context)
        {
            SceneManager.LoadScene(context.GetType().DeclaringType.Name);
        }
    }
}
