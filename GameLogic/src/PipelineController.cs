/*
 * Keeps the conveyor and its item animations in step with the game state. The constructor collects
 * ten animated objects: conveyer_01 plus the conveyer_gear_01 child under GameObject1 to
 * GameObject9. While the pipeline is active, each OnUpdate checks whether the state is Gameplay.
 * Only when that changes does it set every conveyor Animator to speed 1.08 or 0 and every
 * registered item's animation scale to 1 or 0. Items are registered with Add and dropped with
 * Remove or Clear.
 */
using System.Collections.Generic;
using Utils;
using System.Linq;
using UnityEngine;

namespace GameLogic
{
	public class PipelineController
	{
		public PipelineController(HogProgress hogProgress, PipelineGameobject pipelineGameobject)
		{
			HogProgress = hogProgress;
			PipelineGameobject = pipelineGameobject;
			ItemContainer = pipelineGameobject.ItemContainer;
			ConveyerGameObject = new GameObject[10];
			GameObject gears = pipelineGameobject.Gears;
			ConveyerGameObject[0] = RenderHelper.GetChild(pipelineGameobject.Conveyer, "conveyer_01");
			foreach (int item in Enumerable.Range(1, 9))
			{
				ConveyerGameObject[item] = RenderHelper.GetChild(RenderHelper.GetChild(gears, "GameObject" + item), "conveyer_gear_01");
			}
		}

		public void OnUpdate()
		{
			if (PipelineGameobject.Active)
			{
				ConveyerRunning.Set(HogProgress.State == HogProgress.StateType.Gameplay);
				if (ConveyerRunning.Changed)
				{
					// A scale of 0 pauses the conveyors and the items in place, and 1 resumes
					// them.
					int speedScale = ConveyerRunning.CurrentValue ? 1 : 0;
					foreach (GameObject gameObject in ConveyerGameObject)
					{
						gameObject.GetComponent<Animator>().speed = Speed * speedScale;
					}
					foreach (ItemProgressRender itemProgressRender in ItemProgressRenderList)
					{
						itemProgressRender.SetAnimationSpeedScale(speedScale);
					}
				}
			}
		}

		public void Add(ItemProgressRender itemProgressRender)
		{
			ItemProgressRenderList.Add(itemProgressRender);
		}

		public void Remove(ItemProgressRender itemProgressRender)
		{
			ItemProgressRenderList.Remove(itemProgressRender);
		}

		public void Clear()
		{
			ItemProgressRenderList.Clear();
		}

		private const float Speed = 1.08f;

		private readonly PipelineGameobject PipelineGameobject;

		private readonly GameObject[] ConveyerGameObject;

		private readonly List<ItemProgressRender> ItemProgressRenderList = new List<ItemProgressRender>();

		private readonly HogProgress HogProgress;

		private VersionBool ConveyerRunning = new VersionBool(false);

		public readonly GameObject ItemContainer;
	}
}
