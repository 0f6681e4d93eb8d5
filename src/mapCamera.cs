/*
 * Draws a minimap or mirror view in two stages. After this camera renders, it paints the render
 * texture mapRT, masked by the alpha texture, over the camera's whole view. During GUI, it draws
 * mapRT plus an overlay frame at a screen position chosen by GameManager.opt_mirror. Awake builds
 * the material and precomputes positions from the screen width, so those positions follow the
 * width at startup. A full-screen black box fades in whenever the game timer's faderBack is
 * positive.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class mapCamera : MonoBehaviour {
	private Material mat;
	public RenderTexture mapRT;
	public Texture2D alpha;
	public Texture2D overlay;
	public Texture2D back;
	private float dX = 1;
	private int screenW100 = 0;
	private int screenW100m = 0;
	private int screenW100dx = 0;
	private int screenW100mdx = 0;
	private int yPos = 90;
	public void  Awake (){
		// The material is created only once. Its shader multiplies the mask texture by the lit
		// vertex colour, then takes colour from _MainTex and alpha from that masked result.
		if(!mat)
		mat = new Material ("Shader \"\" {" +
				   "   Properties {" +
				   "\t\t_MainTex (\"Base (RGB)\", 2D) = \"white\" {}" +
				   "\t\t_RadarMask (\"Alpha Mask (RGB) Trans (A)\", 2D) = \"white\" {}" +
				   "   }" +
				   "   SubShader {" +
				   "\t\tLighting On " +
				   "\t\tCull Off " +
				   "\t\tZWrite On " +
				   "       Pass {" +
				   "\t\t\tSetTexture [_RadarMask] { Combine Texture * Primary, Texture * Primary }" +
				   "\t\t\tSetTexture [_MainTex] { combine Texture, previous }" +
				   "       }" +
				   "   }" +
				   "}"
			);
     mat.shader.hideFlags = HideFlags.HideAndDontSave;
     mat.hideFlags = HideFlags.HideAndDontSave;
     
		// Below 1100 pixels the panels shrink by width/1200; e.g. a 960-wide screen gives dX 0.8,
		// so a 200x100 panel becomes 160x80.
		if(Screen.width < 1100)
			dX = Screen.width / 1200f;
			
		screenW100dx = (int)(Screen.width / 2 + 100 * dX);
		screenW100mdx = (int)(Screen.width / 2 - 100 * dX);
		screenW100 = (Screen.width / 2 + 100);
		screenW100m = (Screen.width / 2 - 100);
		
		if(GameManager.gameModeNum > 0)
			yPos = 5;
		}

	private static void SetGuiAlpha(float a){
		Color c = GUI.color;
		c.a = a;
		GUI.color = c;
		}
	
	public void OnGUI (){
		if(GameManager.can_start){
			if(GameManager.opt_mirror == 1){
				if(dX < 1.0){
				SetGuiAlpha(1);
				// A negative width flips mapRT horizontally, so the rectangle runs leftward from
				// its x and covers the same area as the overlay drawn next.
				GUI.DrawTexture(new Rect (205 * dX, 5, -200 * dX, 100 * dX), mapRT);
				GUI.DrawTexture(new Rect (5 * dX, 5, 200 * dX, 100 * dX), overlay);
					}
				else{
					SetGuiAlpha(1);
					GUI.DrawTexture(new Rect (205, 5, -200, 100), mapRT);
					GUI.DrawTexture(new Rect (5, 5, 200, 100), overlay);
					}
				}
			else if(GameManager.opt_mirror == 2){
				if(dX < 1.0){
					SetGuiAlpha(.5f);
					// In centred mode, the precomputed positions place the 200-wide panel 100
					// either side of screen centre. yPos drops to 5 when gameModeNum is positive.
					GUI.DrawTexture(new Rect (screenW100mdx, yPos, 200 * dX, 100 * dX), back);
					SetGuiAlpha(.6f);
					GUI.DrawTexture(new Rect (screenW100dx, yPos, -200 * dX, 100 * dX), mapRT);
					SetGuiAlpha(.8f);
					GUI.DrawTexture(new Rect (screenW100mdx, yPos, 200 * dX, 100 * dX), overlay);
					}
				else{
					SetGuiAlpha(.5f);
					GUI.DrawTexture(new Rect (screenW100m, yPos, 200, 100), back);
					SetGuiAlpha(.6f);
					GUI.DrawTexture(new Rect (screenW100, yPos, -200, 100), mapRT);
					SetGuiAlpha(.8f);
					GUI.DrawTexture(new Rect (screenW100m, yPos, 200, 100), overlay);
					}
				}
			else if(GameManager.opt_mirror == 3){
				if(dX < 1.0){
					SetGuiAlpha(1);
					GUI.DrawTexture(new Rect (Screen.width - 5 * dX, 5, -200 * dX, 100 * dX), mapRT);
					GUI.DrawTexture(new Rect (Screen.width - 205 * dX, 5, 200 * dX, 100 * dX), overlay);
					}
				else{
					SetGuiAlpha(1);
					GUI.DrawTexture(new Rect (Screen.width - 5, 5, -200, 100), mapRT);
					GUI.DrawTexture(new Rect (Screen.width - 205, 5, 200, 100), overlay);
					}
				}
			}
		if(GameManager.gTimer.faderBack > 0){
			GUI.skin = GameManager.instance.mySkin;
			SetGuiAlpha(GameManager.gTimer.faderBack);
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "", "black");
			}
		}

	public void OnPostRender(){
     GL.PushMatrix();
     GL.LoadOrtho();
     mat.SetTexture("_MainTex", mapRT);
     mat.SetTexture("_RadarMask", alpha);
     mat.SetPass(0);
     // The unit square under the ortho matrix covers this camera's whole view.
     GL.Begin(GL.QUADS);
     GL.TexCoord2(0,0);
     GL.Vertex3(0,0,0.1f);
     GL.TexCoord2(1,0);
     GL.Vertex3(1,0,0.1f);
     GL.TexCoord2(1,1);
     GL.Vertex3(1,1,0.1f);
     GL.TexCoord2(0,1);
     GL.Vertex3(0,1,0.1f);
     GL.End();
     GL.PopMatrix();
		}
	}
