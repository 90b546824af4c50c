using System.Collections.Generic;
using System.Linq;

namespace GameLogic
{
    /// <summary>
    /// Runs effect steps one after another: the next step starts when the current render has
    /// finished, and every render is updated until it asks to be destroyed.
    /// </summary>
    public abstract class FxController
    {
        private readonly Queue<FxProcess> FxProcessQueue = new Queue<FxProcess>();
        private readonly List<FxProcessRender> RenderList = new List<FxProcessRender>();
        private FxProcessRender CurrentRender;

        public void Add(FxProcess fxProcess)
        {
            FxProcessQueue.Enqueue(fxProcess);
        }

        public bool IsIdle
        {
            get { return FxProcessQueue.Count == 0 && RenderList.All(render => render.Finished); }
        }

        public void OnUpdate(float elapse)
        {
            while ((CurrentRender == null || CurrentRender.Finished) && FxProcessQueue.Count > 0)
            {
                var fxProcess = FxProcessQueue.Dequeue();
                Execute(fxProcess);
                if (fxProcess.Trigger != null)
                    fxProcess.Trigger.OnTrigger();
                CurrentRender = GetFxProcessRender(fxProcess);
                RenderList.Add(CurrentRender);
            }
            foreach (var render in RenderList.ToList())
                render.OnUpdateProcess(elapse);
            RenderList.RemoveAll(render => render.NeedDestroy);
        }

        public abstract FxProcessRender GetFxProcessRender(FxProcess fxProcess);

        public abstract void Execute(FxProcess fxProcess);
    }

    /// <summary>
    /// What an effect step does on screen. Finished lets the next step start; NeedDestroy drops
    /// the render.
    /// </summary>
    public abstract class FxProcessRender
    {
        protected readonly FxProcess FxProcess;

        public bool Finished { get; private set; }
        public bool NeedDestroy { get; private set; }

        protected FxProcessRender(FxProcess fxProcess)
        {
            FxProcess = fxProcess;
        }

        protected void Finish()
        {
            Finished = true;
        }

        protected void SetNeedDestroy()
        {
            NeedDestroy = true;
        }

        public abstract void OnUpdateProcess(float elapse);
    }

    public interface IFireworkFxController
    {
        void StartFirework();
    }
}
