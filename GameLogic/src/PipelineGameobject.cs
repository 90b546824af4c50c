using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// The conveyor of Expert mode: its belt, its gears and the container of the items it carries.
    /// </summary>
    public class PipelineGameobject : GameObjectGui
    {
        public readonly GameObject ItemContainer;
        public readonly GameObject Gears;
        public readonly GameObject Conveyer;

        private PipelineGameobject(GameObject gameObject)
            : base(gameObject)
        {
            ItemContainer = GetChild("ItemContainer");
            Gears = GetChild("Gears");
            Conveyer = GetChild("Conveyer");
        }

        public static PipelineGameobject Find()
        {
            return new PipelineGameobject(RenderHelper.Find("PipelineGameobject"));
        }

        public bool Active { get { return GameObject.activeSelf; } }

        public void Show()
        {
            SetActive(true);
        }

        public void Disable()
        {
            SetActive(false);
        }
    }
}
