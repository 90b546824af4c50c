/*
 * Spawns a floating "+points" Text under the hog centre on each Show call. OnUpdate animates every
 * live one: it rises and loses alpha over RiseTime seconds, then its object is destroyed and its
 * entry leaves the list. Each text has its own animator, so several can be in flight at once, each
 * at its own stage.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
    /// <summary>
    /// "+points" texts that rise and fade where a match was made.
    /// </summary>
    public class ScoreContainerGui : GameObjectGui
    {
        private const float RiseTime = 1f;
        private const float RiseHeight = 100f;

        private readonly HogSceneHierarchy SceneHierarchy;
        private readonly List<Cortege2<Text, SimpleAnimator>> TextList = new List<Cortege2<Text, SimpleAnimator>>();

        private ScoreContainerGui(HogSceneHierarchy sceneHierarchy, GameObject gameObject)
            : base(gameObject)
        {
            SceneHierarchy = sceneHierarchy;
        }

        public static ScoreContainerGui Find(HogSceneHierarchy sceneHierarchy, ILocalizer localizer)
        {
            return new ScoreContainerGui(sceneHierarchy, RenderHelper.Find("ScoreContainerGui"));
        }

        /// <summary>
        /// Shows the points at a point of the board, in hog-centre units.
        /// </summary>
        public void Show(int points, Vector3 position)
        {
            var gameObject = new GameObject("ScoreText");
            gameObject.transform.parent = SceneHierarchy.HogCenter.transform;
            gameObject.transform.localPosition = position;
            var text = gameObject.AddComponent<Text>();
            text.text = "+" + points;
            var animator = new SimpleAnimator(RiseTime);
            animator.Start();
            TextList.Add(new Cortege2<Text, SimpleAnimator>(text, animator));
        }

        public void OnUpdate(float elapse)
        {
            // Iterates over a copy because finished entries are removed from TextList inside the
            // loop.
            foreach (var pair in TextList.ToArray())
            {
                pair.Second.OnUpdate(elapse);
                // Moves RiseHeight / RiseTime units per second, so a text climbs about 100 units
                // over its 1 s life; e.g. 0.5 s of frames adds 50.
                pair.First.transform.localPosition += new Vector3(0f, RiseHeight * elapse / RiseTime, 0f);
                // Alpha is 1 minus the animator's progress, so a text at half progress is drawn at
                // alpha 0.5.
                pair.First.color = new Color(1f, 1f, 1f, 1f - pair.Second.Progress);
                if (!pair.Second.InProgress)
                {
                    Object.Destroy(pair.First.gameObject);
                    TextList.Remove(pair);
                }
            }
        }
    }
}
