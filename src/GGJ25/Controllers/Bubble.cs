using UnityEngine;

namespace GGJ25.Controllers.Bubble
{
    /// <summary>
    /// The round's controller in scene "Bubble": it keeps the lives and ends the round.
    /// </summary>
    public class Bubble : MonoBehaviour
    {
        public static Bubble Instance { get; private set; }

        [SerializeField] private int life = 3;

        void Awake()
        {
            Instance = this;
        }

        public void Damage()
        {
            life--;
            Debug.Log("Life: " + life);
            if (life <= 0)
            {
                EndGame();
            }
        }

        public void OnGameClear()
        {
            EndGame();
        }

        // The lives left are the score that the result scene sends.
        private void EndGame()
        {
            PlayerPrefs.SetInt("success", life);
            ViewService.Instance.ChangeView(new Result.Result.Context());
        }
    }
}
