/*
 * Builds and drives the engine objects for one board item. The constructor creates the main object
 * with a renderer, a collider and a disabled animator, adds a child bubble, then applies default
 * colours, the monochrome flag and the template. Every visual setter writes into one property
 * block and re-applies the whole block, so values set earlier stay in place. Texture corners are
 * kept relative to the template and converted to atlas coordinates whenever the corners or the
 * template change.
 */
using UnityEngine;

namespace GameLogic
{
    /// <summary>
    /// The engine objects of one item: a quad with renderer, collider and animator, and a child
    /// "Bubble". The item's own colours and texture corners go into a property block over the
    /// shared material.
    /// </summary>
    public class Item
    {
        public readonly Transform Transform;

        private readonly GameObject GameObject;
        private readonly GameObject Bubble;
        private readonly MeshRenderer Renderer;
        /// <summary>
        /// One block per item holds every per-item shader value; because it is reused, each
        /// SetPropertyBlock call carries all values, not only the one just set.
        /// </summary>
        private readonly MaterialPropertyBlock PropertyBlock = new MaterialPropertyBlock();
        private ItemTemplate ItemTemplate;
        /// <summary>
        /// The defaults cover the template's whole rectangle.
        /// </summary>
        private Vector2 Corner1 = new Vector2(0f, 0f);
        private Vector2 Corner2 = new Vector2(1f, 1f);

        public Item(ItemTemplate itemTemplate, bool monochrome, Transform parent, string name, Material sharedMaterial)
        {
            GameObject = new GameObject(name);
            Transform = GameObject.transform;
            Transform.parent = parent;
            Renderer = GameObject.AddComponent<MeshRenderer>();
            GameObject.AddComponent<MeshCollider>();
            // The animator starts disabled; StartAnimation turns it on.
            GameObject.AddComponent<Animator>().enabled = false;

            Bubble = new GameObject("Bubble");
            Bubble.transform.parent = Transform;
            Bubble.transform.localPosition = new Vector3(0f, 0f, 0f);
            Bubble.AddComponent<MeshRenderer>().sharedMaterial = RenderHelper.LoadMaterial("HogGameplay/Bubble");
            Bubble.AddComponent<MeshCollider>();

            SetModulateColor(Color.white);
            SetAdditiveColor(0f);
            SetMonochrome(monochrome);
            SetItemId(itemTemplate, sharedMaterial);
        }

        public void SetLayer(int layer)
        {
            GameObject.layer = layer;
            Bubble.layer = layer;
        }

        /// <summary>
        /// Corners relative to the template's rectangle of the atlas.
        /// </summary>
        public void SetTextureCorner(Vector2 corner1, Vector2 corner2)
        {
            Corner1 = corner1;
            Corner2 = corner2;
            var atlas1 = ToAtlas(corner1);
            var atlas2 = ToAtlas(corner2);
            PropertyBlock.SetVector("_Coner", new Vector4(atlas1.x, atlas1.y, atlas2.x, atlas2.y));
            Renderer.SetPropertyBlock(PropertyBlock);
        }

        /// <summary>
        /// Linear map from the template's rectangle to atlas coordinates. Example: template corners
        /// (0.25, 0.5) and (0.5, 0.75) with input (0.5, 0.5) give (0.25 + 0.5 × 0.25, 0.5 + 0.5 ×
        /// 0.25) = (0.375, 0.625).
        /// </summary>
        private Vector2 ToAtlas(Vector2 corner)
        {
            var size = ItemTemplate.Corner2 - ItemTemplate.Corner1;
            return new Vector2(ItemTemplate.Corner1.x + corner.x * size.x, ItemTemplate.Corner1.y + corner.y * size.y);
        }

        public void SetModulateColor(Color color)
        {
            PropertyBlock.SetColor("_Color", color);
            Renderer.SetPropertyBlock(PropertyBlock);
        }

        public void SetAdditiveColor(float value)
        {
            PropertyBlock.SetFloat("_AdditiveColor", value);
            Renderer.SetPropertyBlock(PropertyBlock);
        }

        public void SetMonochrome(bool monochrome)
        {
            PropertyBlock.SetFloat("_Monochrome", monochrome ? 1f : 0f);
            Renderer.SetPropertyBlock(PropertyBlock);
        }

        public void SetItemId(ItemTemplate itemTemplate, Material sharedMaterial)
        {
            // The template must be stored before SetTextureCorner runs, since ToAtlas reads it;
            // re-applying the kept corners keeps the same crop on the new template.
            ItemTemplate = itemTemplate;
            Renderer.sharedMaterial = sharedMaterial;
            SetTextureCorner(Corner1, Corner2);
        }

        /// <summary>
        /// The atlas pixel under a texture coordinate of the quad.
        /// </summary>
        public Color GetTexturePixel(Vector2 texCoord)
        {
            // A material whose main texture is not a Texture2D gives transparent black instead of
            // a sample.
            var texture = Renderer.sharedMaterial.mainTexture as Texture2D;
            if (texture == null)
                return new Color(0f, 0f, 0f, 0f);
            // The quad coordinate is first placed inside the current corner window, then mapped to
            // the atlas; with the default corners (0, 0) and (1, 1) the first step leaves it
            // unchanged.
            var atlas = ToAtlas(new Vector2(Corner1.x + texCoord.x * (Corner2.x - Corner1.x), Corner1.y + texCoord.y * (Corner2.y - Corner1.y)));
            return texture.GetPixelBilinear(atlas.x, atlas.y);
        }

        public bool IsItem(GameObject go)
        {
            // Only the main object matches; a hit on the Bubble child does not.
            return go == GameObject;
        }

        public void SetColliderEnable(bool enable)
        {
            // GetComponent<Collider> finds the MeshCollider added in the constructor.
            GameObject.GetComponent<Collider>().enabled = enable;
            Bubble.GetComponent<Collider>().enabled = enable;
        }

        public void SetActive(bool active)
        {
            GameObject.SetActive(active);
        }

        public void StartAnimation()
        {
            GameObject.GetComponent<Animator>().enabled = true;
        }

        public void StopAnimation()
        {
            GameObject.GetComponent<Animator>().enabled = false;
        }

        public void SetAnimationSpeed(float speed)
        {
            GameObject.GetComponent<Animator>().speed = speed;
        }

        public void Destroy()
        {
            // Unity destroys the children along with it, so the Bubble goes too; the destruction
            // takes effect at the end of the current frame.
            Object.Destroy(GameObject);
        }
    }
}
