/*
 * Looks up the hog scene's objects by name and prepares them in its constructor. It stores the
 * camera, sizes and scales three scene canvases, and shrinks the HogCenter object. It then builds
 * a linear space on HogCenter and a map into it from the shared global linear space. Everything is
 * resolved once at construction, so the named objects must already exist in the scene.
 */
using UnityEngine;
using UnityEngine.UI;
using Utils;

namespace GameLogic
{
    public class HogSceneHierarchy : SceneHierarchy
    {
        public readonly Camera Camera;

        public readonly Canvas SceneCanvas1;
        public readonly Canvas SceneCanvas2;
        public readonly Canvas SceneCanvas3;

        public readonly GameObject HogCenter;
        public HogCenterLinearSpace3 HogCenterLinearSpace3;
        public BilinearMap3<GlobalLinearSpace3, HogCenterLinearSpace3> GlobalToHogCenter;

        public HogSceneHierarchy()
        {
            // Only the Camera component is kept, not the GameObject that RenderHelper.Find
            // returns.
            Camera = RenderHelper.Find("Camera").GetComponent<Camera>();

            SceneCanvas1 = Canvas.Find("SceneCanvas1");
            // Each canvas gets the same two calls in the same order: SetRealSize first, then
            // SetScale with GridScale.
            SceneCanvas1.SetRealSize();
            SceneCanvas1.SetScale(GridScale);

            SceneCanvas2 = Canvas.Find("SceneCanvas2");
            SceneCanvas2.SetRealSize();
            SceneCanvas2.SetScale(GridScale);

            SceneCanvas3 = Canvas.Find("SceneCanvas3");
            SceneCanvas3.SetRealSize();
            SceneCanvas3.SetScale(GridScale);

            HogCenter = RenderHelper.Find("HogCenter");
            // The z scale stays 1, so only x and y are shrunk.
            HogCenter.transform.localScale = new Vector3(0.005f, 0.005f, 1);
            HogCenterLinearSpace3 = new HogCenterLinearSpace3(HogCenter);
            // The map takes the HogCenterLinearSpace3 built on the line above, so that space has
            // to exist first; the other end is the global space from SetInfoHelper.
            GlobalToHogCenter = new BilinearMap3<GlobalLinearSpace3, HogCenterLinearSpace3>(SetInfoHelper.GlobalLinearSpace3, HogCenterLinearSpace3);
        }
    }
}
