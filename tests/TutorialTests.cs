/*
 * Each test starts from Host.Reset, builds its objects under an inactive root, sets their fields,
 * then activates the root so every Awake runs together and Host frames drive the rest. The
 * first-play and armoury tests add the steps before their manager, then check which panels are
 * shown, the explanation text, each step's sibling index and the values left in PlayerPrefs and
 * GameData. The achievement-slot test seeds PlayerPrefs before activation, and the combo tests
 * call HudCounter directly, reading text, animator triggers and particle state.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEditor.Events;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tutorials, achievements and the combo counter: first-play and armoury steps run by their
/// managers through the host loop, achievement slots read from PlayerPrefs, and HudCounter.
/// </summary>
public class TutorialTests
{
    /// <summary>
    /// The new object goes under the given parent, so under an inactive canvas it stays inactive in
    /// the hierarchy and any component added to it waits for activation before Awake.
    /// </summary>
    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    /// <summary>
    /// Each button gets its own child named Button0, Button1 and so on; a count of 0 gives an empty
    /// array.
    /// </summary>
    static Button[] Buttons(GameObject parent, int count)
    {
        return Enumerable.Range(0, count).Select(i => Child(parent, "Button" + i).AddComponent<Button>()).ToArray();
    }

    /// <summary>
    /// The managers write each step's explanation into this Text, which the tests read back.
    /// </summary>
    static Text Explanation(GameObject canvas)
    {
        return Child(canvas, "Explanation").AddComponent<Text>();
    }

    /// <summary>
    /// A step as the canvas holds it: on its parent object, with its panel hidden and its buttons
    /// under the parent. The canvas is still inactive, so Awake waits for the scene to start.
    /// </summary>
    static T Step<T>(GameObject canvas, int order, int buttons = 0) where T : Tutorial
    {
        GameObject parent = Child(canvas, "Step" + order);
        GameObject panel = Child(parent, "Panel");
        // Starting hidden means a panel found active after a frame was turned on by the tutorial
        // code.
        panel.SetActive(false);
        T step = parent.AddComponent<T>();
        step.order = order;
        step.uiPanel = panel;
        step.parentUIObject = parent;
        step.explanation = "Step " + order;
        // Only FtueTutorial steps are given buttons here; other step types get none from this
        // helper.
        if (step is FtueTutorial ftue)
        {
            ftue.buttonsToClick = Buttons(parent, buttons).ToList();
        }
        return step;
    }

    // The first-play steps need GameData; a relaunch reads the saved PlayerPrefs file again.
    static GameObject Canvas(bool relaunch = false)
    {
        Host.Reset();
        if (relaunch)
        {
            // Reset comes first, then the path is set again, then StartGame, so GameData is built
            // from the prefs just reloaded.
            PlayerPrefs.FilePath = PlayerPrefs.FilePath;
        }
        GameScene.StartGame();
        var canvas = new GameObject("Canvas");
        // Kept inactive so the steps and manager added later all wake together when the test
        // activates it.
        canvas.SetActive(false);
        return canvas;
    }

    static TutorialManager Manager(GameObject canvas)
    {
        // Added after the steps, so it sits after them among the canvas children.
        TutorialManager manager = Child(canvas, "TutorialManager").AddComponent<TutorialManager>();
        manager.explanationText = Explanation(canvas);
        return manager;
    }

    /// <summary>
    /// Trace: the canvas holds Step0, Step1, TutorialManager and Explanation, so the shown step
    /// moves to index 3, the last and topmost child. When it ends it returns to index 0, and the
    /// second step returns to index 1, so each step goes back to its own place.
    /// </summary>
    [Fact]
    public void FirstPlaySteps_RunInOrder_EachShownOnTopUntilItsButtonsAreClicked()
    {
        GameObject canvas = Canvas();
        // The steps come first, so they register from Awake before the manager has run its own.
        FtueTutorial first = Step<FtueTutorial>(canvas, 0, 2);
        FtueTutorial second = Step<FtueTutorial>(canvas, 1, 1);
        TutorialManager manager = Manager(canvas);
        Button[] firstButtons = first.buttonsToClick.ToArray();
        Button secondButton = second.buttonsToClick[0];
        canvas.SetActive(true);

        Host.Frame();
        Assert.Equal(new[] { first, second }, manager.tutorials);
        Assert.True(first.uiPanel.activeSelf);
        Assert.False(second.uiPanel.activeSelf);
        Assert.Equal("Step 0", manager.explanationText.text);
        Assert.Equal(canvas.transform.childCount - 1, first.transform.GetSiblingIndex());

        // Clicking in reverse order shows the sequence does not depend on click order.
        firstButtons[1].onClick.Invoke();
        firstButtons[0].onClick.Invoke();
        Host.Frame();
        Assert.False(first.uiPanel.activeSelf);
        Assert.Equal(0, first.transform.GetSiblingIndex());
        Assert.True(second.uiPanel.activeSelf);
        Assert.Equal("Step 1", manager.explanationText.text);

        secondButton.onClick.Invoke();
        Host.Run(0.1f);
        Assert.False(second.uiPanel.activeSelf);
        Assert.Equal(1, second.transform.GetSiblingIndex());
        // Nothing may be thrown by the loop after the last step has ended.
        Assert.Empty(Host.Exceptions);
    }

    // Each click removes its button and renumbers the rest; a second click on a button counts once.
    [Fact]
    public void Step_CompletesWhenEveryButtonHasBeenClicked_InAnyOrder()
    {
        GameObject canvas = Canvas();
        FtueTutorial step = Step<FtueTutorial>(canvas, 0, 3);
        Manager(canvas);
        Button[] buttons = step.buttonsToClick.ToArray();
        canvas.SetActive(true);

        // Trace with 3 buttons: click 1 leaves 0 and 2, the repeated click 1 changes nothing,
        // click 2 leaves 0, and click 0 completes the step. The panel is checked before every
        // click, so it must still show after the repeated one.
        foreach (int click in new[] { 1, 1, 2, 0 })
        {
            Host.Frame();
            Assert.True(step.uiPanel.activeSelf);
            buttons[click].onClick.Invoke();
        }
        Host.Frame();
        Assert.False(step.uiPanel.activeSelf);
    }

    /// <summary>
    /// Orders 0, 1 and 3 with no 2: the text stops at "Step 1", and step 3 stays at sibling index
    /// 2, so it was never raised to the top.
    /// </summary>
    [Fact]
    public void MissingOrder_EndsTheFirstPlaySequence()
    {
        GameObject canvas = Canvas();
        // Mission-selection steps with nothing to click complete at their first poll.
        Tutorial[] steps = { Step<MissionSelectionTutorial>(canvas, 0), Step<MissionSelectionTutorial>(canvas, 1), Step<MissionSelectionTutorial>(canvas, 3) };
        TutorialManager manager = Manager(canvas);
        canvas.SetActive(true);

        // Half a second of frames leaves room for every step to be polled, and for step 3 to be
        // reached if the sequence skipped the gap.
        Host.Run(0.5f);

        Assert.Equal("Step 1", manager.explanationText.text);
        Assert.All(steps, s => Assert.False(s.uiPanel.activeSelf));
        Assert.Equal(2, steps[2].transform.GetSiblingIndex());
        Assert.Empty(Host.Exceptions);
    }

    // The completion is saved (PlayerPrefs are saved at exit), so the next launch shows no step.
    [Fact]
    public void CompletedFirstPlaySequence_DoesNotShowAgainAtTheNextLaunch()
    {
        // The first pass is a fresh launch and shows "Step 0"; the second pass relaunches from the
        // saved prefs and expects no step text at all.
        foreach (string shown in new[] { "Step 0", "" })
        {
            GameObject canvas = Canvas(shown == "");
            Step<MissionSelectionTutorial>(canvas, 0);
            TutorialManager manager = Manager(canvas);
            canvas.SetActive(true);
            Host.Frame();
            Assert.Equal(shown, manager.explanationText.text);
            Assert.True(GameData.Instance.isPlayFtueCompleted);
            // Saving here is what lets the relaunch pass read the completion.
            PlayerPrefs.Save();
        }
    }

    // The step's end removes the listeners added by code; the inspector-wired call stays.
    [Fact]
    public void InspectorCall_StillRunsAfterItsTutorialStepEnded()
    {
        GameObject canvas = Canvas();
        FtueTutorial step = Step<FtueTutorial>(canvas, 0, 1);
        Manager(canvas);
        Button button = step.buttonsToClick[0];
        int calls = 0;
        // A persistent listener is the kind set in the inspector, unlike listeners added at
        // runtime with AddListener.
        UnityEventTools.AddPersistentListener(button.onClick, () => calls++);
        canvas.SetActive(true);

        Host.Frame();
        button.onClick.Invoke();
        Host.Frame();
        Assert.False(step.uiPanel.activeSelf);
        // The count reaches 2 only if the persistent call survived the step's cleanup.
        button.onClick.Invoke();
        Assert.Equal(2, calls);
    }

    /// <summary>
    /// The armoury canvas: steps with two panels each, a shop button locked while a step runs, and
    /// the marketplace manager.
    /// </summary>
    static AmouryTutorial ArmouryStep(GameObject canvas, int order, int buttons, Button locked)
    {
        // Both panels, the arrow and the panel, start hidden, and every step locks the same shop
        // button.
        GameObject parent = Child(canvas, "Armoury" + order);
        GameObject[] panels = { Child(parent, "Arrow"), Child(parent, "Panel") };
        foreach (GameObject panel in panels)
        {
            panel.SetActive(false);
        }
        AmouryTutorial step = parent.AddComponent<AmouryTutorial>();
        step.order = order;
        step.uiPanel = panels;
        step.parentUIObject = parent;
        step.buttonsToDisable = new[] { locked };
        step.explanation = "Armoury " + order;
        step.buttonsToClick = Buttons(parent, buttons).ToList();
        return step;
    }

    static MarketplaceTutorialManager ArmouryCanvas(out AmouryTutorial[] steps, out Button locked)
    {
        var canvas = new GameObject("ArmouryCanvas");
        canvas.SetActive(false);
        locked = Child(canvas, "Shop").AddComponent<Button>();
        // Order 2 is missing, so order 3 is never reached.
        steps = new[] { ArmouryStep(canvas, 0, 2, locked), ArmouryStep(canvas, 1, 1, locked), ArmouryStep(canvas, 3, 0, locked) };
        MarketplaceTutorialManager manager = Child(canvas, "Manager").AddComponent<MarketplaceTutorialManager>();
        manager.explanationText = Explanation(canvas);
        // Unlike the first-play helper, activation happens here, so the steps and manager wake
        // before the caller runs any frame.
        canvas.SetActive(true);
        return manager;
    }

    [Fact]
    public void ArmouryTutorial_RunsAfterReachingLevelTwo_AndIsSavedAsDone()
    {
        Host.Reset();
        GameData gameData = GameScene.StartGame();
        // Adding exactly the XP required at this level is enough for CheckForLevelUp to report a
        // level-up.
        gameData.AddResource(GameResource.XP, gameData.plrLvlUpData.requiredXp);
        Assert.True(gameData.CheckForLevelUp());
        MarketplaceTutorialManager manager = ArmouryCanvas(out AmouryTutorial[] steps, out Button locked);
        Button[] firstButtons = steps[0].buttonsToClick.ToArray();
        Button secondButton = steps[1].buttonsToClick[0];

        Host.Frame();
        Assert.All(steps[0].uiPanel, p => Assert.True(p.activeSelf));
        // While any armoury step runs, the shared shop button is disabled.
        Assert.False(locked.enabled);
        Assert.Equal("Armoury 0", manager.explanationText.text);

        firstButtons[1].onClick.Invoke();
        firstButtons[0].onClick.Invoke();
        Host.Frame();
        Assert.All(steps[0].uiPanel, p => Assert.False(p.activeSelf));
        Assert.All(steps[1].uiPanel, p => Assert.True(p.activeSelf));
        Assert.False(locked.enabled);

        secondButton.onClick.Invoke();
        Host.Run(0.1f);
        Assert.All(steps.SelectMany(s => s.uiPanel), p => Assert.False(p.activeSelf));
        Assert.True(locked.enabled);
        Assert.Equal("You have completed all the tutorials", manager.explanationText.text);
        // Finishing the armoury sequence clears the level-up flag and stores 1 under
        // IsArmouryTutorialCompleted.
        Assert.False(gameData.hasAbhimanyuLevelledUp);
        Assert.Equal(1, PlayerPrefs.GetInt("IsArmouryTutorialCompleted"));
        Assert.Empty(Host.Exceptions);
    }

    [Theory]
    [InlineData(false, 0)] // not levelled up yet
    [InlineData(true, 1)]  // already done on an earlier run
    public void ArmouryTutorial_DoesNotStart(bool levelledUp, int done)
    {
        Host.Reset();
        // The callback sets the level-up flag on the GameData that StartGame builds.
        GameScene.StartGame(g => g.hasAbhimanyuLevelledUp = levelledUp);
        // Set before ArmouryCanvas activates the manager, so its start-up sees this value.
        PlayerPrefs.SetInt("IsArmouryTutorialCompleted", done);
        MarketplaceTutorialManager manager = ArmouryCanvas(out AmouryTutorial[] steps, out Button locked);

        Host.Run(0.1f);

        Assert.All(steps[0].uiPanel, p => Assert.False(p.activeSelf));
        Assert.True(locked.enabled);
        // The manager never writes to the explanation text when the tutorial does not start.
        Assert.Equal("", manager.explanationText.text);
    }

    [Theory]
    [InlineData(null, "Active,Locked,Locked")] // nothing saved yet
    [InlineData("1,2,7", "Active,Cleared,-")] // an unknown value leaves the slot as it was
    public void AchievementSlot_ShowsEachStepFromItsSavedValue(string saved, string expected)
    {
        Host.Reset();
        if (saved != null)
        {
            // Each value is saved under the achievement name plus its index, so "1,2,7" gives
            // Kills0=1, Kills1=2 and Kills2=7.
            int[] values = saved.Split(',').Select(int.Parse).ToArray();
            for (int i = 0; i < values.Length; i++)
            {
                PlayerPrefs.SetInt("Kills" + i, values[i]);
            }
        }
        var go = new GameObject("Slot");
        go.SetActive(false);
        AchievementUISlot slot = go.AddComponent<AchievementUISlot>();
        slot.m_achievementName = "Kills";
        slot.m_cleared = Color.green;
        slot.m_active = Color.yellow;
        slot.m_locked = Color.red;
        slot.m_achievementImage = Enumerable.Range(0, 3).Select(i => Child(go, "Image" + i).AddComponent<Image>()).ToArray();
        slot.m_status = Enumerable.Range(0, 3).Select(i => Child(go, "Status" + i).AddComponent<Text>()).ToArray();
        // The "-" preset marks any status the slot leaves untouched.
        foreach (Text status in slot.m_status)
        {
            status.text = "-";
        }
        go.SetActive(true);

        Host.Frame();

        // White is the Image's default colour, so a slot left as it was keeps it.
        var colors = new Dictionary<string, Color> { { "Active", Color.yellow }, { "Locked", Color.red }, { "Cleared", Color.green }, { "-", Color.white } };
        string[] texts = expected.Split(',');
        Assert.Equal(texts, slot.m_status.Select(s => s.text));
        Assert.Equal(texts.Select(t => colors[t]), slot.m_achievementImage.Select(i => i.color));
    }

    /// <summary>
    /// The combo counter with effects at 5, 10 and 20 hits, each on its own object.
    /// </summary>
    static HudCounter Counter(params HudCounter.ComboAchievement[] achievements)
    {
        Host.Reset();
        var go = new GameObject("Combo");
        go.SetActive(false);
        HudCounter counter = go.AddComponent<HudCounter>();
        counter.m_animator = go.AddComponent<Animator>();
        counter.m_text = go.AddComponent<Text>();
        counter.m_effectsTriggerValue = new[] { 5, 10, 20 };
        // The effects line up by index with the trigger values, so effect 0 goes with 5 hits,
        // effect 1 with 10 and effect 2 with 20.
        counter.m_effects = counter.m_effectsTriggerValue.Select(v => new GameObject("Effect" + v).AddComponent<ParticleSystem>()).ToArray();
        counter.comboAchieAnim = Child(go, "Achievement").AddComponent<Animator>();
        counter.comboAchieText = counter.comboAchieAnim.gameObject.AddComponent<Text>();
        counter.comboAchievements = achievements;
        go.SetActive(true);
        return counter;
    }

    static bool[] Playing(HudCounter counter)
    {
        return counter.m_effects.Select(e => e.isPlaying).ToArray();
    }

    // Every effect whose threshold is reached plays on each increase; a decrease plays none.
    [Fact]
    public void ComboCounter_ShowsTheHits_AndPlaysTheEffectsReached()
    {
        HudCounter counter = Counter();

        // The argument is the new count, not an amount to add: after Increase(20), Decrease(3)
        // shows "x3". At 10 the effects for 5 and 10 play, but not the one for 20.
        counter.Increase(10);
        Assert.Equal("x10", counter.m_text.text);
        Assert.True(counter.m_animator.IsTriggerSet("Increase"));
        Assert.Equal(new[] { true, true, false }, Playing(counter));
        counter.Increase(20);
        Assert.Equal(new[] { true, true, true }, Playing(counter));

        // Stopping them first means that all three reading false afterwards shows Decrease started
        // none.
        foreach (ParticleSystem effect in counter.m_effects)
        {
            effect.Stop();
        }
        counter.Decrease(3);
        Assert.Equal("x3", counter.m_text.text);
        Assert.True(counter.m_animator.IsTriggerSet("Decrease"));
        Assert.Equal(new[] { false, false, false }, Playing(counter));
    }

    [Fact]
    public void ComboAchievement_ShowsOnAnExactValue_TheLaterEntryWinning()
    {
        HudCounter counter = Counter(
            new HudCounter.ComboAchievement { value = 10, info = "Ten" },
            new HudCounter.ComboAchievement { value = 10, info = "Ten again" },
            new HudCounter.ComboAchievement { value = 20, info = "Twenty" });

        // 11 is past 10 but matches no entry exactly, so nothing shows.
        counter.Increase(11);
        Assert.False(counter.isComboAchieved);
        Assert.False(counter.comboAchieAnim.IsTriggerSet("Show"));

        counter.Increase(10);
        Assert.True(counter.isComboAchieved);
        Assert.True(counter.comboAchieAnim.IsTriggerSet("Show"));
        // Both entries have the value 10, and the text comes from the later one.
        Assert.Equal("Ten again", counter.comboAchieText.text);

        // 15 matches no entry, so the flag and text from 10 stay as they were.
        counter.Increase(15);
        Assert.True(counter.isComboAchieved);
        Assert.Equal("Ten again", counter.comboAchieText.text);
    }
}
