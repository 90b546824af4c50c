/*
 * Builds and owns the visible side of a hog level. It finds the frame, buttons and HUD panels in
 * the scene, creates one render per restriction slot and one per item in the progress, and
 * forwards per-frame updates to all of them. Init rebuilds the item renders from HogProgress and
 * must run before item lookups, FlyAway or ShowAtStart, because the render list starts empty. The
 * class also acts as material storage for item renders and caches one material per atlas name.
 * SetListener wires the listener to the hint, close and instruction buttons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils;
using DataBaseLib;

namespace GameLogic
{
    public class HogGridManager : IMaterialStorage
    {
        /// <summary>
        /// Extends the hint button listener with handlers for the close and instruction buttons.
        /// </summary>
        public interface IListener : HintButtonGui.IListener
        {
            void OnCloseButtonClick();
            void OnInstructionButtonClick();
        }


        private readonly ILocalizer Localizer;
        private readonly AssetBundleManager AssetBundleManager;

        public readonly HogSceneHierarchy SceneHierarchy;
        public readonly ScorePanelGui ScorePanelGui;
        public readonly CounterPanelGui CounterPanelGui;
        public readonly TimerPanelGui TimerPanelGui;
        public readonly HintButtonGui HintButtonGui;
        public readonly PipelineGameobject PipelineGameobject;

        public readonly GameObjectGui HogFrame;
        public readonly GameObjectGui HogFrame2; 
        public readonly ImageGui BlueBackground;
        public readonly TooltipAnimButtonGui CloseButton;
        public readonly TooltipAnimButtonGui InstructionButton;

        /// <summary>
        /// Supplies item, restriction, score, hint and start-settings data; the renders are built
        /// from its parts.
        /// </summary>
        private readonly HogProgress Progress;
        /// <summary>
        /// Rebuilt by Init in the same order as Progress.ItemProgressList, which is the order
        /// FlyAway and ShowAtStart index by.
        /// </summary>
        private readonly List<ItemProgressRender> ItemProgressRenderList = new List<ItemProgressRender>();
        private readonly Array1<RestrictionSet, RestrictionProgressRender> RestrictionRenderArray;
        /// <summary>
        /// Keyed by MaterialPair, and GetSharedMaterial fills in only AtlasName.
        /// </summary>
        private readonly Dictionary<MaterialPair, Material> SharedMaterialDict= new Dictionary<MaterialPair, Material>();

        public HogGridManager(ILocalizer localizer, AssetBundleManager assetBundleManager, IStateMachineShowTooltipPanel stateMachine, HogProgress progress, HogSceneHierarchy sceneHierarchy)
        {
            this.AssetBundleManager = assetBundleManager;
            Localizer = localizer;
            Progress = progress;
            SceneHierarchy = sceneHierarchy;

            this.HogFrame = new GameObjectGui(RenderHelper.Find("HogFrame"));
            this.HogFrame2 = new GameObjectGui(RenderHelper.Find("HogFrame2"));
            this.BlueBackground = new ImageGui(this.HogFrame2.GetChild("BlueBackground"));
            this.CloseButton = new TooltipAnimButtonGui(LocalizedTextType.close, stateMachine, this.HogFrame.GetChild("CloseButton"));
            this.InstructionButton = new TooltipAnimButtonGui(LocalizedTextType.Instruction, stateMachine, this.HogFrame.GetChild("InstructionButton"));
            this.ScorePanelGui = ScorePanelGui.Find(localizer);
            this.CounterPanelGui = CounterPanelGui.Find();
            this.TimerPanelGui = TimerPanelGui.Find(Progress);
            this.HintButtonGui = GameLogic.HintButtonGui.Find(Progress.HintProgress, stateMachine);
            this.PipelineGameobject = GameLogic.PipelineGameobject.Find();

            // Each restriction slot's box is a child of BoxContainer, found by name from the
            // restriction index.
            var boxContainer = RenderHelper.GetChild(sceneHierarchy.SceneCanvas3.GameObject, "BoxContainer");
          
            this.RestrictionRenderArray = new Array1<RestrictionSet, RestrictionProgressRender>(SetInfoHelper.RestrictionSet);
            foreach (var restrictionIndex in this.RestrictionRenderArray.TraverseIndex())
            {
                var boxObject = RenderHelper.GetChild(boxContainer, "Box" + restrictionIndex);
                // The flag passed is true only in Green mode, and the box is hidden in
                // DragableWithCard mode.
                this.RestrictionRenderArray[restrictionIndex] = new RestrictionProgressRender(progress.RestrictionArray[restrictionIndex], boxObject, Progress.StartSettings.RestrictionHogMode == RestrictionHogMode.Green, this);
                this.RestrictionRenderArray[restrictionIndex].SetVisible(Progress.StartSettings.RestrictionHogMode != RestrictionHogMode.DragableWithCard);
            }

            SetLevelBackground();

            // The pipeline object is shown only in Expert mode and disabled otherwise.
            if (progress.GameplayMode == GameplayMode.Expert)
                this.PipelineGameobject.Show();
            else
                this.PipelineGameobject.Disable();
        }

        public void SetListener(IListener listener)
        {
            this.HintButtonGui.SetListener(listener);
            CloseButton.SetClickAction(listener.OnCloseButtonClick, SoundType.button);
            InstructionButton.SetClickAction(listener.OnInstructionButtonClick, SoundType.button);
        }

        /// <summary>
        /// Init can run again: the old item renders are destroyed before the list is cleared, so no
        /// stale objects stay in the scene. Every new item render ends hidden, and ShowAtStart
        /// reveals items later.
        /// </summary>
        public void Init()
        {
            this.HintButtonGui.Refresh(MoveableProcessType.ForUrgent);
            this.ScorePanelGui.Set(Progress.Score, MoveableProcessType.ForUrgent);
            this.CounterPanelGui.Set(Progress.MatchCount);

            foreach (var itemProgressRender in ItemProgressRenderList)
                itemProgressRender.Destroy();

            ItemProgressRenderList.Clear();

            foreach (var itemProgress in Progress.ItemProgressList)
                ItemProgressRenderList.Add(new ItemProgressRender(this.SceneHierarchy, itemProgress, this, this.Progress.StartSettings));

            // Restriction boxes show their initial templates except in DragableWithCard mode,
            // where the constructor hid them.
            if (Progress.StartSettings.RestrictionHogMode != RestrictionHogMode.DragableWithCard)
            {
                foreach (var restrictionProgressRender in this.RestrictionRenderArray)
                    restrictionProgressRender.Show(restrictionProgressRender.RestrictionProgress.ItemTemplate);
            }

            foreach (var itemProgressRender in ItemProgressRenderList)
                itemProgressRender.SetVisible(false, 2f, MoveableProcessType.ForUrgent);
        }

        public void HideAll()
        {
            foreach (var itemProgressRender in ItemProgressRenderList)
            {
                itemProgressRender.StopPipelineAnimation();
                itemProgressRender.SetVisible(false, 2f, MoveableProcessType.ForNormal);
            }
        }

        public int GetCount()
        {
            return ItemProgressRenderList.Count;
        }

        /// <summary>
        /// Moves the item from its layout position toward the position computed from three times
        /// its stored position, bursts its bubble and hides it. For a stored position (1,2), the
        /// target comes from (3,6). index must be below GetCount.
        /// </summary>
        public void FlyAway(int index)
        {
            var itemProgressRender = ItemProgressRenderList[index];
            
            var position = HogHelper.GetItemPosition(itemProgressRender.ItemProgress.Position, itemProgressRender.ItemProgress.Layer);
            var destination = HogHelper.GetItemPosition(itemProgressRender.ItemProgress.Position * 3f, itemProgressRender.ItemProgress.Layer);

            itemProgressRender.Position = position;
            itemProgressRender.MoveTo(destination, 4f, Helper.Square);
            itemProgressRender.BurstBubble();
            itemProgressRender.SetVisible(false, 2f, MoveableProcessType.ForNormal);
        }

        /// <summary>
        /// Starts the item at the position computed from twice its stored position and moves it
        /// back to its layout spot, so (1,2) starts from (2,4). It becomes visible only when
        /// ItemProgress.Visible is set.
        /// </summary>
        public void ShowAtStart(int index)
        {
            var itemProgressRender = ItemProgressRenderList[index];

            var position = HogHelper.GetItemPosition(itemProgressRender.ItemProgress.Position, itemProgressRender.ItemProgress.Layer); 
            var startPosition = HogHelper.GetItemPosition(itemProgressRender.ItemProgress.Position*2, itemProgressRender.ItemProgress.Layer);

            itemProgressRender.Position = startPosition;
            itemProgressRender.MoveTo(position, 4f, Helper.Slow);
            if (itemProgressRender.ItemProgress.Visible)
            {               
                itemProgressRender.SetVisible(true, 4f, MoveableProcessType.ForNormal);
            }
        }

        private void SetLevelBackground()
        {
            // The episode index modulo 4 picks one of four backgrounds: episode 5 gives 1, so the
            // asset name is built from Helper.Digit2(2).
            var backLogicNumber = SetInfoHelper.GetEpisodeIndex(Progress.StartSettings.LevelIndex).Value % 4;
            {
                var background = AssetBundleManager.Load<Sprite>(GameLogic.AssetBundleManager.AssetType.BlueBackground, string.Format("00_blue_background_{0}", Helper.Digit2(backLogicNumber + 1)));
                this.BlueBackground.SetSprite(background);
            }
        }

        public void OnUpdate(float elapse)
        {
            foreach (var restrictionProgressRender in this.RestrictionRenderArray)
                restrictionProgressRender.OnUpdate(elapse);

            foreach (var itemProgressRender in ItemProgressRenderList)
                itemProgressRender.OnUpdate(elapse);

            this.CounterPanelGui.OnUpdate(elapse);
            this.TimerPanelGui.OnUpdate(elapse);
            this.ScorePanelGui.OnUpdate(elapse);
            this.HintButtonGui.OnUpdate(elapse);
            this.CloseButton.OnUpdate(elapse);
            this.InstructionButton.OnUpdate(elapse);
        }

        public IProcessStatus HideRestriction(Index1<RestrictionSet> restrictionIndex)
        {
            return this.RestrictionRenderArray[restrictionIndex].Hide();
        }

        public IProcessStatus ShowRestriction(Index1<RestrictionSet> restrictionIndex, ItemTemplate itemTemplate)
        {
            return this.RestrictionRenderArray[restrictionIndex].Show(itemTemplate);
        }

        /// <summary>
        /// Takes the first render that claims the game object; when none does, FirstOrDefault gives
        /// null before ToMaybe wraps it.
        /// </summary>
        public Maybe<ItemProgressRender> GetItem(GameObject go)
        {
            return Traverse().FirstOrDefault(i=>i.IsItem(go)).ToMaybe();
        }

        public void StopHintFlash(ItemTemplate itemTemplate)
        {
            foreach (var item in this.ItemProgressRenderList)
            {
                if (item.ItemProgress.ItemInfo.ItemTemplate == itemTemplate)
                    item.StopHintFlash();
            }
        }

        public void StopHintFlash()
        {
            foreach (var item in this.ItemProgressRenderList)
                item.StopHintFlash();
        }

        /// <summary>
        /// First throws InvalidOperationException when no render matches, so the item must belong
        /// to the list built by the last Init.
        /// </summary>
        public ItemProgressRender GetItem(ItemProgress itemProgress)
        {
            return Traverse().First(i => i.IsItem(itemProgress));
        }

        /// <summary>
        /// Returns the live list rather than a copy, so a rebuild by Init shows up in any later
        /// enumeration.
        /// </summary>
        public IEnumerable<ItemProgressRender> Traverse()
        {
            return this.ItemProgressRenderList;
        }

        /// <summary>
        /// The first request for an atlas instantiates a copy of the template material and sets
        /// that atlas texture as _MainTex. Later requests for the same atlas return the cached
        /// instance, so all items drawn from one atlas share one material.
        /// </summary>
        public Material GetSharedMaterial(string atlasName, bool monochrome)
        {
            var pair = new MaterialPair { AtlasName = atlasName };

            if (SharedMaterialDict.ContainsKey(pair))
                return SharedMaterialDict[pair];

            var material = UnityEngine.Material.Instantiate(RenderHelper.LoadMaterial("HogGameplay/Object_universal_template"));
            
            material.SetTexture("_MainTex", AssetBundleManager.Load<Texture>(GameLogic.AssetBundleManager.AssetType.Atlas, atlasName));
            SharedMaterialDict.Add(pair, material);

            return material;
        }

        /// <summary>
        /// The star GUI position is the hint button's position.
        /// </summary>
        public XVector3<GlobalLinearSpace3> GetStarGuiPosition()
        {
            return this.HintButtonGui.GetHintButtonPosition();
        }
    }
}
