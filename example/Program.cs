using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The engine's and the player's part: loads the title, picks the level, steps frames, clicks the
// bubbles that the rule picks, sends the name, and prints the ranking.
// dotnet run --project example -- <level> <name> <normal|red|all|none>
int level = args.Length > 0 ? int.Parse(args[0]) : 1;
string playerName = args.Length > 1 ? args[1] : "Player";
string rule = args.Length > 2 ? args[2] : "normal";

Scenes.Register();
SceneManager.LoadScene("Title");
Host.Step(0.02f);
GameObject.FindObjectOfType<LevelSelector>().SelectLevel(level);

for (int frame = 0; frame < 10000; frame++)
{
    // Acts on the scene that ran this frame, so that its objects have started.
    string scene = SceneManager.GetActiveScene().name;
    Host.Step(0.02f);
    switch (scene)
    {
        case "Bubble":
            foreach (Bubble bubble in GameObject.FindObjectsOfType<Bubble>().Where(b => b.transform.position.y > 0))
            {
                bool red = bubble.GetComponent<SpriteRenderer>().sprite.name == "Red";
                if (rule == "all" || rule == (red ? "red" : "normal")) bubble.gameObject.SendMessage("OnMouseDown");
            }
            break;
        case "Result" when GameObject.Find("Button") != null:
            GameObject.Find("NameText").GetComponent<Text>().text = playerName;
            GameObject.FindObjectOfType<OnResultScene>().OnClick();
            break;
        case "Ranking":
            for (int i = 1; i <= 3; i++)
                Console.WriteLine($"{i}. {GameObject.Find("Name" + i).GetComponent<Text>().text} {GameObject.Find("Score" + i).GetComponent<Text>().text}");
            GameObject.FindObjectOfType<SceneChanger>().ChangeScene("Title");
            Host.Step(0.02f);
            Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
            return;
    }
}
Console.WriteLine("Stopped after 10000 frames in scene " + SceneManager.GetActiveScene().name);
