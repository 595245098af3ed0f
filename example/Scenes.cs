/*
 * Builds each scene's objects in code and registers one builder per scene name with Host, so
 * SceneManager.LoadScene by that name recreates them at the end of a frame. Private serialized
 * fields are filled in through Set with reflection, which links the round's spawner to the pool,
 * crab and wall eye, and the result and ranking controllers to their UI objects. Object names
 * matter, because the example and the tests look objects up with GameObject.Find.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GGJ25.Components;
using GGJ25.Controllers.Result;
using GGJ25.Controllers.Ranking;

/// <summary>
/// What the scene files would hold: the objects, their components and the serialized field values.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        // Title holds only the level selector; the example and the tests call its SelectLevel to
        // leave for the round.
        Host.AddScene("Title", () => new GameObject("LevelSelector").AddComponent<LevelSelector>());
        Host.AddScene("Bubble", Bubble);
        // The name must be "Result": Bubble.EndGame passes a Result.Context to ViewService, which
        // loads the scene named after the Context's declaring type.
        Host.AddScene("Result", Result);
        Host.AddScene("Ranking", Ranking);
    }

    private static void Bubble()
    {
        // Written with its namespace, because global::Bubble below is the clicked bubble class and
        // Bubble alone names this method.
        new GameObject("Controller").AddComponent<GGJ25.Controllers.Bubble.Bubble>();

        // The prefab stays inactive; the pool makes the bubbles from it.
        var prefab = new GameObject("Bubble");
        prefab.SetActive(false);
        SpriteRenderer renderer = prefab.AddComponent<SpriteRenderer>();
        global::Bubble bubble = prefab.AddComponent<global::Bubble>();
        Set(bubble, "renderer", renderer);
        // The example and the tests tell a red bubble by this sprite name, so "Red" must stay as
        // written.
        Set(bubble, "sprites", new[] { new Sprite { name = "Normal" }, new Sprite { name = "Red" } });
        // Together with the wall eye's collider, this lets the host's overlap check send
        // OnTriggerEnter2D; with the default radius of 0.5 on each, a bubble touches the eye once
        // the centres are 1 unit apart or less.
        prefab.AddComponent<CircleCollider2D>();
        BubblePool pool = new GameObject("BubblePool").AddComponent<BubblePool>();
        pool.bubblePrefab = prefab;

        CrabMovement crab = new GameObject("Crab").AddComponent<CrabMovement>();
        // The tests expect a new bubble to start at y -5, the crab's mouth.
        crab.transform.position = new Vector3(0, -5, 0);
        var wallEye = new GameObject("WallEye") { tag = "WallEye" };
        wallEye.transform.position = new Vector3(0, 4, 0);
        wallEye.AddComponent<CircleCollider2D>();

        // The engine sets no order for Start: here the game controller's runs before the spawner's.
        new GameObject("GameController").AddComponent<GameController>();
        BubbleSpawner spawner = new GameObject("BubbleSpawner").AddComponent<BubbleSpawner>();
        Set(spawner, "bubblePool", pool);
        Set(spawner, "crabMouthPosition", crab.transform);
        Set(spawner, "crabMovement", crab);
        Set(spawner, "wallEyePosition", wallEye.transform);

        GameTimer timer = new GameObject("GameTimer").AddComponent<GameTimer>();
        Set(timer, "timerText", new GameObject("TimerText").AddComponent<TextMeshProUGUI>());
        Set(timer, "timerGauge", new GameObject("TimerGauge").AddComponent<Image>());
        Set(timer, "heartImage", new GameObject("Heart").AddComponent<Image>());

        // The effect prefab is a bare object, so each pop leaves one object named "Effect(Clone)",
        // which the tests look up.
        Set(new GameObject("EffectSpawner").AddComponent<EffectSpawner>(), "effectPrefab", new GameObject("Effect"));
    }

    private static void Result()
    {
        OnResultScene result = new GameObject("OnResultScene").AddComponent<OnResultScene>();
        Set(result, "sceneChange", new GameObject("Result").AddComponent<Result>());
        Set(result, "nameText", new GameObject("NameText").AddComponent<Text>());
        Set(result, "button", new GameObject("Button"));
        var loading = new GameObject("Loading");
        // While inactive, GameObject.Find and FindObjectsOfType skip it.
        loading.SetActive(false);
        Set(result, "loadingAssets", loading);
        Set(result, "animator", new GameObject("Popup").AddComponent<Animator>());
    }

    private static void Ranking()
    {
        PlayerInformationStrage strage = new GameObject("PlayerInformationStrage").AddComponent<PlayerInformationStrage>();
        RankingManager manager = new GameObject("RankingManager").AddComponent<RankingManager>();
        Set(manager, "strage", strage);
        Set(manager, "rankingScores", new[] { Label("Score1"), Label("Score2"), Label("Score3") });
        Set(manager, "rankingNames", new[] { Label("Name1"), Label("Name2"), Label("Name3") });
        Ranking ranking = new GameObject("Ranking").AddComponent<Ranking>();
        Set(ranking, "strage", strage);
        Set(ranking, "rankingManager", manager);
        new GameObject("BackButton").AddComponent<SceneChanger>();
    }

    private static Text Label(string name)
    {
        Text text = new GameObject(name).AddComponent<Text>();
        // The dash stays in any slot that gets no row, as the test with a single row checks.
        text.text = "-";
        return text;
    }

    // Sets a serialized field, private ones too, as Unity does from the scene file.
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
}
