// Small replacement of the two NGUI widgets that src/ uses: they keep what they are given; nothing is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour
{
	public Texture mainTexture { get; set; }
	public Material material { get; set; }
}

public class UI2DSprite : MonoBehaviour
{
	public Sprite sprite2D { get; set; }
}
