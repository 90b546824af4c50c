/*
 * Interfaces to show or hide a tooltip for a game object, start a level by index, and sync the
 * score.
 */
using DataBaseLib;
using UnityEngine;

namespace GameLogic
{
    public interface IStateMachineShowTooltipPanel
    {
        void ShowTooltipPanel(LocalizedTextType type, GameObject gameObject);
        void HideTooltipPanel();
    }

    public interface IStateMachine : IStateMachineShowTooltipPanel
    {
        void StartHog(Index2<LevelSet> levelIndex);
    }

    public interface IHogState
    {
        void SyncScore();
    }
}
