/*
 * Draws the hero's health as a red fill over a copy of the icon, with a percentage label. Reset
 * rebuilds the copy with pixels whose green exceeds 0.5 made transparent; Start calls it, and
 * LocalMapPicker.ClearMap calls it between battles. Update waits for an object named "Human", then
 * recolours only the rows that changed.
 */
using UnityEngine;

public class PlayerIcon : MonoBehaviour {
	public Texture2D icon;
	private GUITexture mod_icon;
	private HealthController phc;
	private Texture2D tmp_icon;
	private int LastPixelHeight;
	public void Reset() {
		phc = null;
		this.LastPixelHeight = 0;
		// Frees the previous copy before building a new one.
		if(this.tmp_icon) Destroy(this.tmp_icon);
		this.tmp_icon = new Texture2D(100, 100);
		for(int i = 0; i < 100; i += 1)
			for(int j = 0; j < 100; j +=1) {
				Color px = icon.GetPixel(i, j);
				if(px.g > 0.5f) px.a = 0;
				this.tmp_icon.SetPixel(i, j, px);
			}
		this.tmp_icon.Apply();
		this.mod_icon.texture = this.tmp_icon;
		this.mod_icon.enabled = false;
		GUIText txt = (GUIText)this.GetComponent(typeof(GUIText));
		txt.text = "";
	}
	// Use this for initialization
	void Start () {
		this.transform.localScale = Vector3.zero;
		this.transform.position = new Vector3(0, 1, 0);
		this.mod_icon = (GUITexture)this.GetComponent(typeof(GUITexture));
		this.mod_icon.pixelInset = new Rect(2, -200, 100, 100);
		this.Reset();
		GUIText txt = (GUIText)this.GetComponent(typeof(GUIText));
		txt.pixelOffset = new Vector2(52, -200);
	}
	
	// Update is called once per frame
	void Update () {
		if(this.phc != null) {
			if(!this.mod_icon.enabled)
				this.mod_icon.enabled = true;
			// Health maps onto 77 rows; 0.5 gives 38.
			int newPixelHeight = (int)(phc.normalizedHealth * 77);
			newPixelHeight = Mathf.Max(0, newPixelHeight);
			if(newPixelHeight != this.LastPixelHeight){
				if(newPixelHeight < LastPixelHeight) {
					for(int j = LastPixelHeight; j > newPixelHeight; j -=1)
						for(int i = 0; i < 100; i += 1){
							Color px = tmp_icon.GetPixel(i, j + 13);
							// Rows from the old height down to the new height + 1 turn black,
							// drawn at y offset 13.
							if(px.a > 0.5) this.tmp_icon.SetPixel(i, j + 13, Color.black);
						}
				} else {
					for(int j = LastPixelHeight + 1; j <= newPixelHeight; j +=1)
						for(int i = 0; i < 100; i += 1){
							// Rising health paints the new rows red, touching only opaque pixels
							// so the icon's shape is kept.
							if(tmp_icon.GetPixel(i, j + 13).a > 0.5) this.tmp_icon.SetPixel(i, j + 13, new Color(1, 0, 0));
						}
				}
				this.tmp_icon.Apply();
				this.LastPixelHeight = newPixelHeight;
			}
			GUIText txt = (GUIText)this.GetComponent(typeof(GUIText));
			// Shows two decimals: 38 rows gives floor(38/77 × 10000)/100 = 49.35%.
			txt.text = (Mathf.Floor(newPixelHeight/77.0f*100*100)/100f).ToString()+"%";
		}
		else {
			if(GameObject.Find("Human")) {
				this.phc = (HealthController)GameObject.Find("Human").GetComponent(typeof(HealthController));
			}
		}
	}
}
