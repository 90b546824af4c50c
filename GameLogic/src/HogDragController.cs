/*
 * Turns left-mouse input into clicks and drags of scene items, polled once per frame through
 * OnUpdate. A three-state machine goes from None to Prepare on a press over a draggable item, then
 * from Prepare to Drag once the pointer moves far enough, and back to None on release. A release
 * while still in Prepare counts as a click. Hit testing, permission checks and reactions are all
 * handed to the listener, so SetListener must be called before the first OnUpdate. During a drag
 * the item follows the pointer in hog-center space, keeps the offset from where it was grabbed,
 * and is clamped to the hog bounds.
 */
using System;
using UnityEngine;
using DataBaseLib;

namespace GameLogic
{
    public class HogDragController
    {
        /// <summary>
        /// None waits for a press, Prepare holds the pressed item until it is released or moved far
        /// enough, and Drag reports a position every frame.
        /// </summary>
        enum StateType
        {
            None,
            Prepare,
            Drag
        }

        private readonly HogSceneHierarchy HogSceneHierarchy;
        private readonly RestrictionHogMode RestrictionHogMode;

        private IListener Listener;
        /// <summary>
        /// When false, a press never enters Prepare; it only fires OnClick for an item the listener
        /// allows to drag and click.
        /// </summary>
        public Boolean EnableDrag;
        public ItemProgressRender ItemProgressRender { get; private set; }

        /// <summary>
        /// Virtual-screen position of the press, compared each Prepare frame to decide when
        /// movement becomes a drag.
        /// </summary>
        private XVector2<VirtualScreenSpace> ClickPosition;
        /// <summary>
        /// Offset from the pointer to the item's position at the press, in hog-center space; adding
        /// it back each Drag frame keeps the item from jumping under the pointer.
        /// </summary>
        private XVectorDelta3<HogCenterLinearSpace3> Delta;

        private StateType State;

        public HogDragController(HogSceneHierarchy hogSceneHierarchy, RestrictionHogMode restrictionHogMode )
        {
            HogSceneHierarchy = hogSceneHierarchy;
            RestrictionHogMode = restrictionHogMode;
        }


        public void SetListener(IListener listener)
        {
            Listener = listener;
        }

        public void OnUpdate(float elapse)
        {
            switch (State)
            {
                case StateType.None:
                    // A press is ignored entirely while the listener's EnableDrag returns false.
                    if (Input.GetMouseButtonDown(0) && Listener.EnableDrag())
                    {
                        var mouseRealPosition = LinearSpaceHelper.GetMouseRealPosition();

                        if (EnableDrag)
                        {
                            var maybeItemProgressRender = Listener.GetItemProgressRender(mouseRealPosition);
                            if (maybeItemProgressRender.IsJust)
                            {
                                // OnlyClick is checked before CanDragAndClick, so a click-only
                                // item gets OnClick at once and never enters Prepare.
                                if (Listener.OnlyClick(maybeItemProgressRender.Value))
                                {
                                    Listener.OnClick(maybeItemProgressRender.Value);
                                }
                                else if (Listener.CanDragAndClick(maybeItemProgressRender.Value))
                                {
                                    ItemProgressRender = maybeItemProgressRender.Value;
                                    State = StateType.Prepare;
                                    this.ClickPosition = LinearSpaceHelper.GetMouseVirtualPosition();
                                    var position = ItemProgressRender.Position;
                                    var globalPosition = HogSceneHierarchy.CameraLinearSpace3.ToXVector3(mouseRealPosition);
                                    var hogCenterPosition = HogSceneHierarchy.GlobalToHogCenter.Map(globalPosition);
                                    // The pointer goes through the same camera and
                                    // GlobalToHogCenter path that Drag uses, so the offset and
                                    // later pointer positions share one space.
                                    Delta = position - hogCenterPosition;

                                }
                                else
                                {
                                    // Items that are neither click-only nor draggable get
                                    // OnClickUndragable instead of a click.
                                    Listener.OnClickUndragable(maybeItemProgressRender.Value);
                                }
                            }
                        }
                        else
                        {
                            var maybeItemProgressRender = Listener.GetItemProgressRender(mouseRealPosition);
                            if (maybeItemProgressRender.IsJust && Listener.CanDragAndClick(maybeItemProgressRender.Value))
                            {
                                Listener.OnClick(maybeItemProgressRender.Value);
                            }
                        }
                    }
                    break;
                case StateType.Prepare:
                {
                    var mousePosition = LinearSpaceHelper.GetMouseVirtualPosition();
                    var delta = ClickPosition - mousePosition;
                    // distance is the square root of the movement length, so the check below needs
                    // more than 9 virtual units of travel; moving 4 units gives 2 and stays in
                    // Prepare.
                    var distance = Mathf.Sqrt(delta.Vector2.magnitude);
                    // Release is tested first, so releasing on the frame the threshold is crossed
                    // still counts as a click.
                    if (Input.GetMouseButtonUp(0))
                    {
                        Listener.OnClick(ItemProgressRender);
                        State = StateType.None;
                    }
                    else if (distance > 3f)
                    {
                        State = StateType.Drag;
                    }
                    break;
                }
                case StateType.Drag:
                {
                    var mousePosition = LinearSpaceHelper.GetMouseRealPosition();
                    var globalPosition = HogSceneHierarchy.CameraLinearSpace3.ToXVector3(mousePosition);
                    var hogCenterPosition = HogSceneHierarchy.GlobalToHogCenter.Map(globalPosition);
                    var position = hogCenterPosition + Delta;
                    // The right bound depends on the restriction mode, while the other three are
                    // fixed; a pointer above the top edge yields Y equal to HogTop, and Z is never
                    // clamped.
                    if (position.X > HogHelper.GetHogRight(RestrictionHogMode))
                    {
                        position.X = HogHelper.GetHogRight(RestrictionHogMode);
                    }
                    if (position.X < HogHelper.HogLeft)
                    {
                        position.X = HogHelper.HogLeft;
                    }
                    if (position.Y > HogHelper.HogTop)
                    {
                        position.Y = HogHelper.HogTop;
                    }
                    if (position.Y < HogHelper.HogBottom)
                    {
                        position.Y = HogHelper.HogBottom;
                    }

                    // Called on every Drag frame, the release frame included, so OnDragEnd
                    // receives the same clamped position that was last reported.
                    Listener.OnDragProcess(ItemProgressRender, position);
                    if (Input.GetMouseButtonUp(0))
                    {
                        // State goes back to None before OnDragEnd runs, while ItemProgressRender
                        // still holds the dragged item.
                        State = StateType.None;
                        Listener.OnDragEnd(ItemProgressRender, position);
                    }
                    break;
                }
            }
        }

        public interface IListener
        {
            void OnDragProcess(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position);
            void OnDragEnd(ItemProgressRender itemProgressRender, XVector3<HogCenterLinearSpace3> position);
            void OnClick(ItemProgressRender itemProgressRender);
            void OnClickUndragable(ItemProgressRender itemProgressRender);
            /// <summary>
            /// Returns nothing when the pointer is not over an item, and in that case the press has
            /// no effect.
            /// </summary>
            Maybe<ItemProgressRender> GetItemProgressRender(XVector2<RealScreenSpace> mousePosition);
            bool CanDragAndClick(ItemProgressRender itemProgressRender);
            bool OnlyClick(ItemProgressRender itemProgressRender);
            bool EnableDrag();
        }
    }

}
