/*
 * Applies a character look at Start: one texture goes onto the body and the five wearable
 * renderers, then each accessory and weapon renderer is shown or hidden by its bool. Every
 * renderer field must be assigned.
 */
using UnityEngine;

public class StyleManager : MonoBehaviour {

	public Texture CharTexture;
	public int CharTextureNum;
	public Renderer CharBody;
	public Renderer amameh;
	public Renderer clothHat;
	public Renderer metalHat;
	public Renderer glasses;
	public Renderer backPack;
	public Renderer klashinkov;
	public Renderer bazooka;
	public Renderer rPG;
	public bool Amameh;
	public bool ClothHat;
	public bool MetalHat;
	public bool Glasses;
	public bool BackPack;
	public bool Klashinkov;
	public bool Bazooka;
	public bool RPG;

		// Use this for initialization
		void Start () {
				// Reading Renderer.material gives each renderer its own material instance, so this
				// texture change does not alter the shared material asset.
				CharBody.material.mainTexture = CharTexture;
				amameh.material.mainTexture = CharTexture;
				clothHat.material.mainTexture = CharTexture;
				metalHat.material.mainTexture = CharTexture;
				glasses.material.mainTexture = CharTexture;
				backPack.material.mainTexture = CharTexture;

				amameh.enabled = Amameh;
				clothHat.enabled = ClothHat;
				metalHat.enabled = MetalHat;
				glasses.enabled = Glasses;
				// The weapons keep their own textures; only their visibility is set.
				klashinkov.enabled = Klashinkov;
				bazooka.enabled = Bazooka;
				rPG.enabled = RPG;
				backPack.enabled = BackPack;
		}
}
