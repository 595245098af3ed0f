using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GSSA;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;
using Xunit;
using Round = GGJ25.Controllers.Bubble.Bubble;

// The engine stand-in is one state for the process: its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests : IDisposable
{
    private readonly StringWriter log = new StringWriter();
    /// <summary>
    /// A fresh temporary folder for each test, so sheet files written by one test are not read by
    /// another.
    /// </summary>
    private readonly DirectoryInfo sheets = Directory.CreateTempSubdirectory();

    public GameTests()
    {
        Environment.SetEnvironmentVariable("GSSA_SHEETS", sheets.FullName);
        // Console output is kept so the level test can look for the warnings that Debug.LogWarning
        // prints.
        Console.SetOut(log);
        UnityEngine.Random.InitState(7);
        Scenes.Register();
    }

    public void Dispose() => sheets.Delete(true);

    private static void Run(float seconds)
    {
        // Frames are counted, not time: Run(2.2f) gives 2.2 / 0.02 = 110 steps after rounding, so
        // Time.time rises by 2.2.
        for (int i = 0; i < Math.Round(seconds / 0.02f); i++) Host.Step(0.02f);
    }

    private static void Load(string scene)
    {
        SceneManager.LoadScene(scene);
        // One step is needed because the host swaps scenes only at the end of Step; the new
        // objects have not yet run Start.
        Host.Step(0.02f);
    }

    // The title's level button, then the round's first frame.
    private static void StartRound(int level)
    {
        Load("Title");
        GameObject.FindObjectOfType<LevelSelector>().SelectLevel(level);
        // The first of the two steps loads the round at its end; the second sends Start and then
        // Update to the new objects.
        Run(0.04f);
    }

    private static T Field<T>(object target, string name) =>
        (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);

    /// <summary>
    /// Only active bubbles count: FindObjectsOfType skips the inactive prefab and any idle pooled
    /// copies.
    /// </summary>
    private static Bubble[] Flying() => GameObject.FindObjectsOfType<Bubble>();

    private static Bubble FirstBubble()
    {
        // Waits up to 500 frames, 10 seconds; if no bubble appears, the indexing below throws.
        for (int i = 0; i < 500 && Flying().Length == 0; i++) Host.Step(0.02f);
        return Flying()[0];
    }

    private static void Register(params (int score, string name)[] rows)
    {
        // Each row is written through the game's Registration into sheet "Crab", score first and
        // as text.
        foreach (var row in rows) new Registration("Crab", new[] { "Score", "Name" }).Register(row.score.ToString(), row.name);
    }

    [Fact]
    public void LevelButtonLoadsTheRoundWithThatLevel()
    {
        StartRound(2);

        Assert.Equal("Bubble", SceneManager.GetActiveScene().name);
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedLevel"));
    }

    [Theory]
    [InlineData(1, 1f)]
    [InlineData(2, 0.6f)]
    [InlineData(3, 0.3f)]
    public void ChosenLevelSetsTheSpawnInterval(int level, float interval)
    {
        StartRound(level);

        // Compared to three decimal places, since the interval is a float.
        Assert.Equal(interval, Field<float>(GameObject.FindObjectOfType<BubbleSpawner>(), "spawnInterval"), 3);
    }

    [Fact]
    public void CrabMovesStopsAndMovesAgain()
    {
        StartRound(1);
        CrabMovement crab = GameObject.FindObjectOfType<CrabMovement>();
        float x = crab.transform.position.x;

        Run(0.5f);
        Assert.True(crab.IsMoving());
        Assert.NotEqual(x, crab.transform.position.x);
        Run(2.6f);
        Assert.False(crab.IsMoving());
        Run(2f);
        Assert.True(crab.IsMoving());
    }

    [Fact]
    public void BubblesSpawnOnlyWhileTheCrabStands()
    {
        StartRound(3);
        CrabMovement crab = GameObject.FindObjectOfType<CrabMovement>();

        // At level 3 nothing flies during the first 2.9 seconds; the first bubble then comes while
        // the crab stands, at the crab's x and mouth height.
        Run(2.9f);
        Assert.Empty(Flying());
        Bubble bubble = FirstBubble();
        Assert.False(crab.IsMoving());
        Assert.Equal(crab.transform.position.x, bubble.transform.position.x);
        Assert.Equal(-5f, bubble.transform.position.y);
        Assert.Equal(GameObject.Find("WallEye").transform.position.y, Field<Vector3>(bubble, "targetPosition").y);
        Run(1.8f);
        Assert.Contains(Flying(), b => b.GetComponent<SpriteRenderer>().sprite.name == "Red");
    }

    [Fact]
    public void BubbleWobblesOnItsWayToTheWallEyeAndPopsThere()
    {
        StartRound(1);
        Bubble bubble = FirstBubble();
        // Restarts from the crab's mouth at x 0, so the heights below are measured from -5.
        bubble.transform.position = new Vector3(0, -5, 0);

        Run(1f);
        Assert.InRange(bubble.transform.position.y, -3.5f, -2.5f);
        Assert.NotEqual(0f, bubble.transform.position.x, 2);
        // Allows up to 300 more frames, 6 seconds, for the bubble to reach the eye and deactivate.
        for (int i = 0; i < 300 && bubble.gameObject.activeSelf; i++) Host.Step(0.02f);
        Assert.False(bubble.gameObject.activeSelf);
        Assert.InRange(bubble.transform.position.y, 2.5f, 4f);
    }

    [Fact]
    public void ClickingPopsWithTheEffectAndOnlyARedBubbleCostsALife()
    {
        StartRound(1);
        Bubble normal = FirstBubble();
        normal.ResetBubble();
        normal.gameObject.SendMessage("OnMouseDown");

        Assert.False(normal.gameObject.activeSelf);
        Assert.Equal(normal.transform.position.y, GameObject.Find("Effect(Clone)").transform.position.y);
        Assert.Equal(3, Field<int>(Round.Instance, "life"));
        Bubble red = FirstBubble();
        red.MakeRedBubble();
        red.gameObject.SendMessage("OnMouseDown");
        Assert.Equal(2, Field<int>(Round.Instance, "life"));
    }

    [Fact]
    public void AtTheWallEyeOnlyANormalBubbleCostsALife()
    {
        StartRound(1);
        Vector3 eye = GameObject.Find("WallEye").transform.position;
        Bubble red = FirstBubble();
        red.MakeRedBubble();
        // Once the bubble is placed on the eye, the next Step's overlap check sends
        // OnTriggerEnter2D to both objects.
        red.transform.position = eye;
        Host.Step(0.02f);

        Assert.False(red.gameObject.activeSelf);
        Assert.NotNull(GameObject.Find("Effect(Clone)"));
        Assert.Equal(3, Field<int>(Round.Instance, "life"));
        Bubble normal = FirstBubble();
        normal.ResetBubble();
        normal.transform.position = eye;
        Host.Step(0.02f);
        Assert.Equal(2, Field<int>(Round.Instance, "life"));
    }

    [Fact]
    public void TimerCountsUpFillsTheGaugeAndClearsTheRoundAtTimeUp()
    {
        Load("Title");
        GameObject.FindObjectOfType<LevelSelector>().SelectLevel(1);
        // Only one step: the round exists but its Start has not run, so the shorter game time of 4
        // seconds is in place before the timer begins.
        Host.Step(0.02f);
        GameTimer timer = GameObject.FindObjectOfType<GameTimer>();
        Scenes.Set(timer, "gameTime", 4f);

        Run(2.2f);
        Assert.Equal("Time: 2s", GameObject.Find("TimerText").GetComponent<TextMeshProUGUI>().text);
        // After 110 frames of a 4-second game the gauge reads 2.2 / 4 = 0.55, and the text shows
        // whole seconds, 2.
        Assert.Equal(0.55f, GameObject.Find("TimerGauge").GetComponent<Image>().fillAmount, 2);
        Assert.Equal(550f, GameObject.Find("Heart").GetComponent<Image>().rectTransform.anchoredPosition.y, 0);
        // 1.9 more seconds take the round past 4 seconds; no life was lost, so the saved score is
        // 3.
        Run(1.9f);
        Assert.Equal("Result", SceneManager.GetActiveScene().name);
        Assert.Equal(3, PlayerPrefs.GetInt("success"));
    }

    [Fact]
    public void NoLifeLeftSavesTheScoreAndShowsTheResult()
    {
        StartRound(3);

        // With nobody clicking, 15 seconds at level 3 are expected to use up all three lives,
        // which saves 0.
        Run(15f);
        Assert.Equal("Result", SceneManager.GetActiveScene().name);
        Assert.Equal(0, PlayerPrefs.GetInt("success"));
    }

    [Fact]
    public void SendingRegistersScoreAndNameThenShowsTheRanking()
    {
        PlayerPrefs.SetInt("success", 2);
        Load("Result");
        GameObject.Find("NameText").GetComponent<Text>().text = "Ann";
        GameObject.FindObjectOfType<OnResultScene>().OnClick();
        Host.Step(0.02f);

        Assert.Equal("Ranking", SceneManager.GetActiveScene().name);
        List<SpreadSheetObject> rows = null;
        new SpreadSheetQuery("Crab").FindAsync(list => rows = list);
        // The score is stored as the text "2", taken from the success value set above.
        Assert.Equal("2", rows.Single()["Score"]);
        Assert.Equal("Ann", rows.Single()["Name"]);
    }

    [Fact]
    public void RankingShowsTheThreeBestHighestFirst()
    {
        // With "12" ranked above "4", this shows that scores are ordered as numbers; ordered as
        // text, "4" would come first.
        Register((1, "D"), (12, "A"), (3, "C"), (4, "B"));
        Load("Ranking");
        // Load's step only builds the scene; this step lets the scene's objects start before the
        // labels are read.
        Host.Step(0.02f);

        Assert.Equal(new[] { "12", "4", "3" }, new[] { "Score1", "Score2", "Score3" }.Select(n => GameObject.Find(n).GetComponent<Text>().text));
        Assert.Equal(new[] { "A", "B", "C" }, new[] { "Name1", "Name2", "Name3" }.Select(n => GameObject.Find(n).GetComponent<Text>().text));
    }

    [Fact]
    public void SceneButtonLoadsTheSceneItNames()
    {
        Load("Ranking");
        GameObject.FindObjectOfType<SceneChanger>().ChangeScene("Title");
        Host.Step(0.02f);

        Assert.Equal("Title", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void JsonNodeReadsANestedDocument()
    {
        JsonNode node = JsonNode.Parse("{\"rows\": [{\"Name\": \"Ann\", \"Score\": 3}, {\"Name\": \"Bob\", \"Score\": 5}]}");

        Assert.Equal(2, node["rows"].Count);
        Assert.Equal(5, node["rows"][1]["Score"].GetInt());
        Assert.Equal(new[] { "Ann", "Bob" }, node["rows"].Select(row => row["Name"].Get<string>()));
    }

    [Fact]
    public void RegisterWithoutACallbackSavesTheRow()
    {
        Register((7, "Zed"));

        // The stub calls back before FindAsync returns, so the assertion runs inside the test.
        new SpreadSheetQuery("Crab").FindAsync(rows => Assert.Equal("Zed", rows.Single()["Name"]));
    }

    [Fact]
    public void LevelOutOfRangeOnlyWarns()
    {
        StartRound(9);
        Bubble bubble = FirstBubble();
        Host.Step(0.02f);
        // Level 9 matches no known level: the spawner keeps an interval of 1, the bubble keeps a
        // wobble of 0.5, and two warnings are logged, one in Japanese and one in English.
        bubble.ApplyWobbleLevel(9);

        Assert.Equal(1f, Field<float>(GameObject.FindObjectOfType<BubbleSpawner>(), "spawnInterval"));
        Assert.Equal(0.5f, Field<float>(bubble, "wobbleIntensity"));
        Assert.Contains("Warning: 無効なレベルが指定されました", log.ToString());
        Assert.Contains("Warning: Invalid level specified.", log.ToString());
    }

    [Fact]
    public void PoolGrowsWhenEveryBubbleIsInUse()
    {
        StartRound(1);
        BubblePool pool = GameObject.FindObjectOfType<BubblePool>();
        // Takes as many bubbles as the pool was made with, so the next request must add one.
        for (int i = 0; i < pool.poolSize; i++) pool.GetBubble();

        Assert.NotNull(pool.GetBubble());
        Assert.Equal(pool.poolSize + 1, Field<List<GameObject>>(pool, "pool").Count);
    }

    [Fact]
    public void CrabTurnsBackAtAnEdge()
    {
        StartRound(1);
        Transform crab = GameObject.FindObjectOfType<CrabMovement>().transform;

        float farthest = 0f;
        // 75 frames is 1.5 seconds: the crab's x peaks at 2.8 and comes back to between 0.5 and
        // 1.5.
        for (int i = 0; i < 75; i++)
        {
            Host.Step(0.02f);
            farthest = Math.Max(farthest, crab.position.x);
        }
        Assert.Equal(2.8f, farthest, 3);
        Assert.InRange(crab.position.x, 0.5f, 1.5f);
    }

    [Fact]
    public void RankingWithFewerThanThreeRowsLeavesTheOtherSlots()
    {
        Register((5, "Ann"));
        Load("Ranking");
        Host.Step(0.02f);

        Assert.Equal("Ann", GameObject.Find("Name1").GetComponent<Text>().text);
        Assert.Equal("-", GameObject.Find("Name2").GetComponent<Text>().text);
    }

    [Fact]
    public void JsonNodeIndexOnAValueOfTheWrongKindThrows()
    {
        JsonNode node = JsonNode.Parse("{\"Score\": 3}");

        // Throws checks the exact type, so an exception of a subclass of Exception would fail
        // these.
        Assert.Throws<Exception>(() => node["Score"][0]);
        Assert.Throws<Exception>(() => node[0]);
    }
}
