/*
 * Scrolls the main texture's horizontal offset by Time.time times scrollSpeed. Reading
 * rend.material gives this renderer its own material instance.
 */
using UnityEngine;
// This script applies some roll to the texture's material 
// to make the texture appear to move
/// <summary>
/// Attach this script with conveyor
/// </summary>
public class MoveOfset : MonoBehaviour
{
	public float scrollSpeed = 0.5f;
	public Renderer rend;

	void Start()
	{
		rend = GetComponent<Renderer>();
	}

	void Update()
	{
		float offset = Time.time * scrollSpeed;
		rend.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
	}
}
