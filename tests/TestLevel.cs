/*
 * Builds a level the way the game state does, with the test object serving as state machine, state
 * and localizer, so calls made back into it are recorded instead of acted on. StartProgress
 * creates a profile and a progress for a sublevel of level set 1. StartBoard does the same and
 * then builds a scene hierarchy and a grid manager on that progress.
 */
using System.Collections.Generic;
using DataBaseLib;
using GameLogic;
using UnityEngine;

/// <summary>
/// A level built as the state does, with the test standing in for the state machine, the state
/// and the texts.
/// </summary>
public class TestLevel : IStateMachine, IHogState, ILocalizer
{
    /// <summary>
    /// Every level index passed to StartHog, in call order.
    /// </summary>
    protected readonly List<Index2<LevelSet>> Started = new List<Index2<LevelSet>>();
    /// <summary>
    /// Counts SyncScore calls.
    /// </summary>
    protected int SyncCount;
    protected readonly Data Data = new Data();
    protected ProfileManager ProfileManager;
    protected HogProgress Progress;
    protected HogSceneHierarchy Scene;
    protected HogGridManager Grid;

    void IStateMachine.StartHog(Index2<LevelSet> levelIndex) { Started.Add(levelIndex); }
    void IStateMachineShowTooltipPanel.ShowTooltipPanel(LocalizedTextType type, GameObject gameObject) { }
    void IStateMachineShowTooltipPanel.HideTooltipPanel() { }
    void IHogState.SyncScore() { SyncCount++; }
    /// <summary>
    /// Returns the enum name, so any text a test sees is predictable.
    /// </summary>
    string ILocalizer.GetLocalizedText(LocalizedTextType type) { return type.ToString(); }

    protected HogStartSettings Settings(int sublevel)
    {
        return Data.LevelDatabase.GetStartSettings(new Index2<LevelSet>(1, sublevel));
    }

    protected HogProgress StartProgress(int sublevel, GameplayMode mode = GameplayMode.Normal)
    {
        // Clears saved preferences so the new profile and progress start empty instead of from an
        // earlier test's saves.
        PlayerPrefs.DeleteAll();
        ProfileManager = new ProfileManager(new ApplicationConfig(Data.Load("ApplicationConfig")), Data.LevelDatabase);
        Progress = new HogProgress(Settings(sublevel), mode, Data.ItemDatabase, ProfileManager, this, this);
        return Progress;
    }

    protected void StartBoard(int sublevel, GameplayMode mode = GameplayMode.Normal)
    {
        // Removes a HogCenter object left by an earlier board before a new scene hierarchy is
        // built.
        Object.Destroy(GameObject.Find("HogCenter"));
        StartProgress(sublevel, mode);
        Scene = new HogSceneHierarchy();
        Grid = new HogGridManager(this, new AssetBundleManager(), this, Progress, Scene);
    }
}
