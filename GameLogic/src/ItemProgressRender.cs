/*
 * Drives the on-screen look of one game item from its ItemProgress. It builds the Item object and
 * its Bubble child; then each OnUpdate advances a set of moveable values and animators and writes
 * the result into the transform and the two shader colors. Game code steers it through short calls
 * such as select, hint, match, move, burst or spawn. These calls only start tweens or animators,
 * and the next OnUpdate applies them. The texture corners decide the visible crop, from which
 * Refresh derives Size, Shift and BubbleScale.
 */
using System;
using System.Linq;
using Utils;
using UnityEngine;

namespace GameLogic
{
	public class ItemProgressRender : IRender
	{
		/// <summary>
		/// The order matters here. RefreshMaterialSettings runs before OnUpdate(0f), so Size and
		/// ScaleFactor are set when the first transform is written. Visible is set with
		/// Immediately, so the first frame already shows the stored visibility.
		/// </summary>
		public ItemProgressRender(HogSceneHierarchy sceneHierarchy, ItemProgress itemProgress, IMaterialStorage materialStorage, HogStartSettings hogStartSettings)
		{
			HogStartSettings = hogStartSettings;
			MaterialStorage = materialStorage;
			SceneHierarchy = sceneHierarchy;
			ItemProgress = itemProgress;
			Material sharedMaterial = materialStorage.GetSharedMaterial(itemProgress.ItemInfo.ItemTemplate.TextureName, ItemProgress.ItemInfo.ItemColorInfo.IsMonochrome);
			bool isMonochrome = ItemProgress.ItemInfo.ItemColorInfo.IsMonochrome;
			// The object is parented to HogCenter and named after the item's layer and index; for
			// example, layer 2 and index 5 give HogItem_2_5.
			Item = new Item(ItemProgress.ItemInfo.ItemTemplate, isMonochrome, sceneHierarchy.HogCenter.transform, string.Format("HogItem_{0}_{1}", itemProgress.Layer, itemProgress.Index), sharedMaterial);
			Item.SetLayer(HogHelper.HogItemLayer);
			Bubble = RenderHelper.GetChild(Item.Transform.gameObject, "Bubble");
			// The bubble wobble loop runs from the start even while the bubble is hidden, so a
			// bubble shown later wobbles at once.
			BubbleAnimator.SetEnable(true);
			Bubble.SetActive(false);
			RefreshMaterialSettings();
			Visible.Set(ItemProgress.Visible, MoveableProcessType.Immediately);
			Rotation.Set(itemProgress.Rotation);
			// Stored positions are mapped through the item's layer before being used as the local
			// position.
			PositionMoveable.Set(HogHelper.GetItemPosition(itemProgress.Position, itemProgress.Layer).Vector3);
			// A zero-length update pushes the initial position, rotation, scale and colors onto
			// the Item right away instead of waiting for the first frame.
			OnUpdate(0f);
			Selection.SetSpeed(3f, 3f);
			AdditiveColorVersion.Set(0f);
			// Items stored as bubbles start flying at once. Their speed comes from their position
			// and is scaled by the level's BubbleHogModeSpeed.
			if (ItemProgress.Bubble)
			{
				IsBubble = true;
				Bubble.SetActive(true);
				BubbleFlyEnable = true;
				BubbleSpeed = HogHelper.GetBubbleSpeed(ItemProgress.Position) * hogStartSettings.BubbleHogModeSpeed;
			}
		}

		/// <summary>
		/// Recomputes the texture crop and the target scale, alpha and tint from the item info and
		/// the level's start settings. Refresh then derives the geometry from the new corners.
		/// </summary>
		private void RefreshMaterialSettings()
		{
			HogHelper.GetMaterialTextureCoord(ItemProgress.ItemInfo.SplitValue, ItemProgress.HogProgress.StartSettings.SplitHogMode, ItemProgress.ItemInfo.MirrorValue, out Corner1, out Corner2);
			ScaleFactor.Set(ItemProgress.HogProgress.StartSettings.ItemScale * HogHelper.GetScaleFactor(ItemProgress.ItemInfo.SizeValue, HogStartSettings.SizeHogModeVariant, HogStartSettings.SplitHogMode, ItemProgress.ItemInfo.Pickable));
			Alpha.Set(HogHelper.GetAlpha(ItemProgress.HogProgress.StartSettings.AlphaHogMode));
			Color.Set(ItemProgress.ItemInfo.ItemColorInfo.HueColor);
			Refresh();
		}

		private void Refresh()
		{
			// The offset is the crop's center relative to the texture center. For example, Corner1
			// (0,0) and Corner2 (0.5,1) give offset (-0.25,0), Size (0.5,1), BubbleScale (2,1,1)
			// and Shift.x = 0.25 * Scale.x.
			Vector2 offset = (Corner2 + Corner1) / 2f - new Vector2(0.5f, 0.5f);
			Size = new Vector2(Mathf.Abs(Corner2.x - Corner1.x), Mathf.Abs(Corner2.y - Corner1.y));
			// BubbleScale is the inverse of Size because the Bubble is a child of the Item, whose
			// localScale includes Size, so multiplying by it keeps the bubble's shape independent
			// of the crop. A zero crop width or height makes it infinite.
			BubbleScale = new Vector3(1f / Size.x, 1f / Size.y, 1f);
			// Shift negates x but keeps y as is. RescaleToMaxSize subtracts it from the position
			// when the crop is reset.
			Shift = new Vector3(-offset.x * ItemProgress.Scale.x, offset.y * ItemProgress.Scale.y, 0f);
			Item.SetTextureCorner(Corner1, Corner2);
		}

		/// <summary>
		/// Called every frame. Every moveable and animator is advanced first, so the values read
		/// below all belong to the same elapse.
		/// </summary>
		public void OnUpdate(float elapse)
		{
			Visible.OnUpdate(elapse);
			Selection.OnUpdate(elapse);
			PositionMoveable.OnUpdate(elapse);
			Rotation.OnUpdate(elapse);
			ScaleFactor.OnUpdate(elapse);
			Color.OnUpdate(elapse);
			HintFlashAnimator.OnUpdate(elapse);
			HighlightBlockerAnimator.OnUpdate(elapse);
			SelectionAnimator.OnUpdate(elapse);
			Alpha.OnUpdate(elapse);
			BubbleAnimator.OnUpdate(elapse);
			BurstAnimator.OnUpdate(elapse);
			SpawnAnimator.OnUpdate(elapse);
			// The bubble's size and alpha multipliers stay 1 unless a burst or spawn is running.
			float bubbleSize = 1f;
			float bubbleAlpha = 1f;
			if (BurstAnimator.InProgress)
			{
				bubbleSize = Helper.Interpolate(BurstAnimator.Progress, 1f, 2f);
				bubbleAlpha = Helper.Interpolate(BurstAnimator.Progress, 1f, 0f);
				if (BurstAnimator.Finished)
				{
					Bubble.SetActive(false);
				}
			}
			// Spawn is checked after burst, so if both run, the spawn values win. Flight starts
			// only once the spawn has finished.
			if (SpawnAnimator.InProgress)
			{
				bubbleSize = Helper.Interpolate(SpawnAnimator.Progress, 0f, 1f);
				bubbleAlpha = Helper.Interpolate(SpawnAnimator.Progress, 0f, 1f);
				if (SpawnAnimator.Finished)
				{
					BubbleFlyEnable = true;
				}
			}
			// Bubble tint and scale are written only while the bubble flies or animates. The tint
			// alpha is the item's visibility times the burst or spawn fade.
			if (BubbleFlyEnable || BurstAnimator.InProgress || SpawnAnimator.InProgress)
			{
				Bubble.GetComponent<Renderer>().material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, Visible.ValueFloat * bubbleAlpha));
				// The scale is the wobble curve times 1.5 times the burst or spawn size,
				// multiplied per axis by BubbleScale to cancel the crop's Size.
				Bubble.transform.localScale = RenderHelper.Mult(bubbleSize * GetBubbleScale(), BubbleScale);
			}
			if (BubbleFlyEnable)
			{
				// Flying moves the position by BubbleSpeed times elapse, then bounces off the
				// edges of the play area.
				PositionMoveable.Set(PositionMoveable.Current + BubbleSpeed * elapse);
				Vector3 current = PositionMoveable.Current;
				// Each component is flipped only when the bubble is past an edge and still moving
				// outward. A bubble that overshoots therefore flips once and does not flip back
				// while it returns inside. The right edge depends on RestrictionHogMode.
				if (current.x > HogHelper.GetHogRight(HogStartSettings.RestrictionHogMode) && BubbleSpeed.x > 0f)
				{
					BubbleSpeed.x *= -1f;
				}
				if (current.x < HogHelper.HogLeft && BubbleSpeed.x < 0f)
				{
					BubbleSpeed.x *= -1f;
				}
				if (current.y < HogHelper.HogBottom && BubbleSpeed.y < 0f)
				{
					BubbleSpeed.y *= -1f;
				}
				if (current.y > HogHelper.HogTop && BubbleSpeed.y > 0f)
				{
					BubbleSpeed.y *= -1f;
				}
			}
			// During a pipeline animation the Item's own animation owns the transform, so
			// position, rotation and scale are left alone.
			if (!PipelineAnimationStarted)
			{
				Vector3 selectionScale = GetSelectionScale();
				Item.Transform.localPosition = PositionMoveable.Current;
				// Rotation is in degrees, with the hint wiggle added on top.
				Item.Transform.localRotation = Quaternion.Euler(0f, 0f, Rotation.Current + GetHintRotation());
				// The final scale per axis is the stored scale times the crop Size times
				// ScaleFactor times the selection wobble.
				Item.Transform.localScale = new Vector3(ItemProgress.Scale.x * Size.x * ScaleFactor.Current * selectionScale.x, ItemProgress.Scale.y * Size.y * ScaleFactor.Current * selectionScale.y, 1f);
			}
			// Both colors go through version wrappers and are pushed to the Item only when they
			// changed since the last frame.
			AdditiveColorVersion.Set(GetAdditiveColor());
			// The modulate alpha multiplies the item's Alpha by its visibility, so fading through
			// Visible leaves Alpha itself untouched.
			ModulateColorVersion.Set(RenderHelper.ReplaceAlpha(Color.Current, Alpha.Current * Visible.ValueFloat));
			if (ModulateColorVersion.Changed)
			{
				Item.SetModulateColor(ModulateColorVersion.CurrentValue);
			}
			if (AdditiveColorVersion.Changed)
			{
				Item.SetAdditiveColor(AdditiveColorVersion.CurrentValue);
			}
		}

		/// <summary>
		/// Reuses the selection wobble curve, driven by the bubble's own loop and enlarged by 1.5;
		/// for example, the key (0.95,1.05,1) becomes (1.425,1.575,1.5).
		/// </summary>
		private Vector3 GetBubbleScale()
		{
			return RenderHelper.Calc(_selectionScaleAnimationPoint, BubbleAnimator.Progress) * 1.5f;
		}

		/// <summary>
		/// Gives squash and stretch while selected: the curve leans to (0.95,1.05) and (1.05,0.95)
		/// between its neutral keys. Without selection it returns (1,1,1).
		/// </summary>
		private Vector3 GetSelectionScale()
		{
			if (SelectionAnimator.InProgress)
			{
				return RenderHelper.Calc(_selectionScaleAnimationPoint, SelectionAnimator.Progress);
			}
			return new Vector3(1f, 1f, 1f);
		}

		/// <summary>
		/// Wiggles the item by up to one degree each way, with two full swings per hint loop.
		/// Returns 0 when no hint is running.
		/// </summary>
		private float GetHintRotation()
		{
			if (HintFlashAnimator.InProgress)
			{
				return 1f * AnimationPointHelper.Calc(_hintRotationAnimationPoint, HintFlashAnimator.Progress);
			}
			return 0f;
		}

		/// <summary>
		/// The additive brightness is 0.5 times the selection value, plus a cosine pulse of
		/// amplitude 0.4 during a hint and 0.5 times an impulse curve during a blocker highlight. A
		/// fully selected item with nothing animating gets 0.5.
		/// </summary>
		private float GetAdditiveColor()
		{
			float additiveColor = 0.5f * Selection.ValueFloat;
			if (HintFlashAnimator.InProgress)
			{
				additiveColor += 0.4f * Helper.Cos(HintFlashAnimator.Progress * AnimationSpeed);
			}
			if (HighlightBlockerAnimator.InProgress)
			{
				additiveColor += 0.5f * Helper.Impulse(HighlightBlockerAnimator.Progress);
			}
			return additiveColor;
		}

		public bool CheckClick(Vector2 clickTexCoord, GameObject go)
		{
			// A click on the bubble counts when it lands within 0.45 of the bubble texture center;
			// (0.8,0.5) is 0.3 away and hits. Otherwise the item's texture pixel must have alpha
			// above 0.1, so clicks on transparent parts miss.
			if (ItemProgress.Bubble && go == Bubble && (clickTexCoord - new Vector2(0.5f, 0.5f)).magnitude < 0.45f)
			{
				return true;
			}
			return Item.GetTexturePixel(clickTexCoord).a > 0.1f;
		}

		/// <summary>
		/// Selection drives both the additive highlight and the squash-and-stretch loop.
		/// </summary>
		public void SetSelected(bool selected)
		{
			Selection.Set(selected);
			SelectionAnimator.SetEnable(selected);
		}

		public void SetVisible(bool visible, float speed, MoveableProcessType type = MoveableProcessType.Priority)
		{
			Visible.Set(visible, type);
			Visible.SetSpeed(speed);
		}

		/// <summary>
		/// Ends the hint wiggle and stops its paired sound; HintFlash starts both.
		/// </summary>
		public void StopHintFlash()
		{
			SoundManager.Instance.StopAndDespawn(DataBaseLib.SoundType.WallHighlight);
			HintFlashAnimator.SetEnable(false);
		}

		public void HintFlash()
		{
			SoundManager.Instance.Play(DataBaseLib.SoundType.WallHighlight);
			HintFlashAnimator.SetEnable(true);
		}

		/// <summary>
		/// Matches clicks on either the item object or its bubble.
		/// </summary>
		public bool IsItem(GameObject go)
		{
			return Item.IsItem(go) || go == Bubble;
		}

		public bool IsItem(ItemProgress itemProgress)
		{
			return ItemProgress == itemProgress;
		}

		/// <summary>
		/// Disables the collider so the item cannot be clicked again, then jumps it to its match
		/// position. Scale, alpha, color and rotation tween to neutral with the same speed and
		/// easing. For angles in 0..360, rotation goes to the nearer of 0 or 360, so 270 turns to
		/// 360. Only the rotation status is returned.
		/// </summary>
		public IProcessStatus Match(float speed)
		{
			Item.SetColliderEnable(false);
			PositionMoveable.Set(HogHelper.GetItemPositionMatch(PositionMoveable.Current).Vector3);
			ScaleFactor.MoveToWithConstTime(1f, speed, Helper.Trivial);
			Alpha.MoveToWithConstTime(1f, speed, Helper.Trivial);
			Color.MoveWithConstTime(new Color(1f, 1f, 1f, 1f), speed, Helper.Trivial);
			return Rotation.MoveToWithConstTime(Rotation.Current < 180f ? 0 : 360, speed, Helper.Trivial);
		}

		/// <summary>
		/// Shift must be removed from the position before Refresh runs, because Refresh recomputes
		/// it. With full-texture corners the new Shift is zero and Size is (1,1).
		/// </summary>
		public void RescaleToMaxSize()
		{
			PositionMoveable.Set(PositionMoveable.Current - Shift);
			Corner1 = new Vector2(0f, 0f);
			Corner2 = new Vector2(1f, 1f);
			Refresh();
		}

		public void SetPosition(Vector3 position)
		{
			PositionMoveable.Set(position);
		}

		public void MoveScale(float scale, float speed, Func<float, float> func)
		{
			ScaleFactor.MoveTo(scale, speed, func);
		}

		public IProcessStatus MoveTo(XVector3<HogCenterLinearSpace3> position, float speed, Func<float, float> func)
		{
			return PositionMoveable.MoveWithConstTime(position.Vector3, speed, func);
		}

		/// <summary>
		/// The shifter is attached to the same position moveable after the move has been started.
		/// </summary>
		public IProcessStatus MoveTo(XVector3<HogCenterLinearSpace3> position, float speed, MoveableVector3Shifter shifter)
		{
			AllProcessStatus result = PositionMoveable.MoveWithConstTime(position.Vector3, speed, Helper.Trivial);
			PositionMoveable.SetShifter(shifter);
			return result;
		}

		public void MoveRotation(float rotation, float speed)
		{
			Rotation.MoveToWithConstTime(rotation, speed, Helper.Trivial);
		}

		/// <summary>
		/// The trail becomes a child of the item, offset 0.1 along local z, and follows it. The
		/// caller owns the returned object.
		/// </summary>
		public GameObject CreateTrail(Color color, float width)
		{
			GameObject gameObject = F3DHelper.CreateTrail();
			gameObject.transform.parent = Item.Transform;
			gameObject.transform.localPosition = new Vector3(0f, 0f, 0.1f);
			gameObject.GetComponent<Renderer>().material.SetColor("_TintColor", color);
			gameObject.GetComponent<TrailRenderer>().startWidth = width;
			return gameObject;
		}

		public void HighlightBlocker()
		{
			HighlightBlockerAnimator.Start();
		}

		public void Hide()
		{
			Item.SetActive(false);
		}

		public void SetSingleTexture()
		{
			// Only monochrome items change: they switch to the non-monochrome shared material of
			// the same texture.
			if (ItemProgress.ItemInfo.ItemColorInfo.IsMonochrome)
			{
				Material sharedMaterial = MaterialStorage.GetSharedMaterial(ItemProgress.ItemInfo.ItemTemplate.TextureName, false);
				Item.SetItemId(ItemProgress.ItemInfo.ItemTemplate, sharedMaterial);
				Item.SetMonochrome(false);
			}
		}

		public void StopPipelineAnimation()
		{
			PipelineAnimationStarted = false;
			Item.StopAnimation();
		}

		/// <summary>
		/// Reparents the item under the given object and hands its transform to the Item's
		/// animation. The speed starts at scale 1, which is animation speed 2.
		/// </summary>
		public void StartPipelineAnimation(GameObject parent)
		{
			PipelineAnimationStarted = true;
			Item.Transform.parent = parent.transform;
			Item.StartAnimation();
			SetAnimationSpeedScale(1f);
		}

		/// <summary>
		/// The animation speed is twice the scale; PipelineController passes 1 or 0 to run or pause
		/// the conveyor.
		/// </summary>
		public void SetAnimationSpeedScale(float scale)
		{
			Item.SetAnimationSpeed(2f * scale);
		}

		/// <summary>
		/// After the first call, repeated calls do nothing.
		/// </summary>
		public void Destroy()
		{
			if (!Destroyed)
			{
				Item.Destroy();
				Destroyed = true;
			}
		}

		/// <summary>
		/// Turns the item into a flying bubble at once, at the given position. Unlike SpawnBubble
		/// and the constructor, it uses the speed as given, without BubbleHogModeSpeed.
		/// </summary>
		public void SetBubble(Vector3 speed, Vector3 position)
		{
			BubbleFlyEnable = true;
			Bubble.SetActive(true);
			BubbleSpeed = speed;
			PositionMoveable.Set(position);
			IsBubble = true;
		}

		/// <summary>
		/// Acts only on bubble items. Flight stops, the burst plays, and any running spawn is
		/// stopped so its values do not override the burst. IsBubble stays true.
		/// </summary>
		public void BurstBubble()
		{
			if (IsBubble)
			{
				BubbleFlyEnable = false;
				BurstAnimator.Start();
				SpawnAnimator.Stop();
			}
		}

		/// <summary>
		/// Shows the bubble growing in. OnUpdate sets BubbleFlyEnable when the spawn finishes, and
		/// the speed is scaled by BubbleHogModeSpeed.
		/// </summary>
		public void SpawnBubble(Vector3 speed)
		{
			IsBubble = true;
			SpawnAnimator.Start();
			Bubble.SetActive(true);
			BubbleSpeed = speed * HogStartSettings.BubbleHogModeSpeed;
		}

		public bool Destroyed { get; private set; }

		public XVectorDelta3<HogCenterLinearSpace3> ShiftXVectorDelta3
		{
			get
			{
				return new XVectorDelta3<HogCenterLinearSpace3>(Shift);
			}
		}

		/// <summary>
		/// The getter returns the raw current position, while the setter first maps the value
		/// through the item's layer, so reading back a set value can differ.
		/// </summary>
		public XVector3<HogCenterLinearSpace3> Position
		{
			get
			{
				return new XVector3<HogCenterLinearSpace3>(PositionMoveable.Current);
			}
			set
			{
				PositionMoveable.Set(HogHelper.GetItemPosition(value.Vector3, ItemProgress.Layer).Vector3);
			}
		}

		private readonly Item Item;

		private readonly GameObject Bubble;

		private readonly HogStartSettings HogStartSettings;

		public readonly HogSceneHierarchy SceneHierarchy;

		public readonly ItemProgress ItemProgress;

		private readonly MoveableBool Selection = new MoveableBool(false);

		private VersionFloat01 AdditiveColorVersion = default(VersionFloat01);

		private ColorVersion ModulateColorVersion = default(ColorVersion);

		private readonly MoveableFloat Rotation = new MoveableFloat(0f);

		private readonly ShifterMoveableVector3 PositionMoveable = new ShifterMoveableVector3();

		private readonly MoveableFloat ScaleFactor = new MoveableFloat(0f);

		private readonly MoveableColor Color = new MoveableColor();

		private readonly MoveableBool Visible = new MoveableBool(false);

		private readonly LoopSimpleAnimator HintFlashAnimator = new LoopSimpleAnimator(AnimationSpeed);

		private readonly MoveableFloat Alpha = new MoveableFloat(0f);

		private readonly SimpleAnimator BurstAnimator = new SimpleAnimator(0.15f);

		private readonly SimpleAnimator SpawnAnimator = new SimpleAnimator(0.3f);

		private readonly SimpleAnimator HighlightBlockerAnimator = new SimpleAnimator(0.15f);

		private readonly LoopSimpleAnimator SelectionAnimator = new LoopSimpleAnimator(1f);

		private readonly LoopSimpleAnimator BubbleAnimator = new LoopSimpleAnimator(1f);

		/// <summary>
		/// IsBubble marks a bubble item at all; BubbleFlyEnable only says it is drifting right now.
		/// </summary>
		private bool IsBubble;

		private bool BubbleFlyEnable;

		private Vector3 BubbleSpeed;

		/// <summary>
		/// Squash-and-stretch keys shared by the selection and bubble wobbles. They start and end
		/// at (1,1,1), so the loop has no jump.
		/// </summary>
		private static readonly AnimationPoint<Vector3>[] _selectionScaleAnimationPoint = new AnimationPoint<Vector3>[5]
		{
			new AnimationPoint<Vector3>(0f, new Vector3(1f, 1f, 1f)),
			new AnimationPoint<Vector3>(0.25f, new Vector3(0.95f, 1.05f, 1f)),
			new AnimationPoint<Vector3>(0.5f, new Vector3(1f, 1f, 1f)),
			new AnimationPoint<Vector3>(0.75f, new Vector3(1.05f, 0.95f, 1f)),
			new AnimationPoint<Vector3>(1f, new Vector3(1f, 1f, 1f))
		};

		/// <summary>
		/// Hint wiggle keys in degrees: two full swings of ±1 from 0 to 1, starting and ending at
		/// 0.
		/// </summary>
		private static readonly AnimationPoint<float>[] _hintRotationAnimationPoint = new AnimationPoint<float>[9]
		{
			new AnimationPoint<float>(0f, 0f),
			new AnimationPoint<float>(0.125f, -1f),
			new AnimationPoint<float>(0.25f, 0f),
			new AnimationPoint<float>(0.375f, 1f),
			new AnimationPoint<float>(0.5f, 0f),
			new AnimationPoint<float>(0.625f, -1f),
			new AnimationPoint<float>(0.75f, 0f),
			new AnimationPoint<float>(0.875f, 1f),
			new AnimationPoint<float>(1f, 0f)
		};

		private bool PipelineAnimationStarted;

		/// <summary>
		/// The offset of the crop center from the texture center, derived by Refresh from the
		/// corners and ItemProgress.Scale.
		/// </summary>
		public Vector3 Shift;

		private readonly IMaterialStorage MaterialStorage;

		/// <summary>
		/// Texture coordinates of the visible crop, set from the item's split and mirror values or
		/// reset to the full texture.
		/// </summary>
		private Vector2 Corner1;

		private Vector2 Corner2;

		private Vector2 Size;

		private Vector3 BubbleScale;

		/// <summary>
		/// Used both to build the hint loop animator and as the cosine factor of the hint flash.
		/// </summary>
		private const float AnimationSpeed = 2f;
	}
}
