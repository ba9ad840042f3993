/*
 * Turns a laser pattern or an ILDA frame into a fan-shaped beam mesh and a 256 by 256 impact
 * texture, which is set as _ShadowTex on the first projector's material. ChargerLogo and
 * chargerFrame fill parallel arrays of 2n entries: the first n hold the pattern points and the
 * last n hold apex vertices at the origin. The points are also drawn into tabCouleurTex with Line
 * or plot. Transformation then rotates the first half, scales it into pointsProf and pushes both
 * mesh and texture. init must run first, because it allocates tabCouleurTex, the texture and the
 * mesh, and chargerOk marks when it has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
#pragma warning disable 0618
public class LaserRenderer : MonoBehaviour {
	public GameObject laser;
	public IldaFile ilda;

	/// <summary>
	/// Beam tips fill the first half and apex points set to Vector3.zero fill the second.
	/// Transformation rotates the first half in place, so rotations build up.
	/// </summary>
	public Vector3[] points;
    /// <summary>
    /// Holds the vertices actually given to the mesh. For pattern loads these are the rotated tips,
    /// scaled by coefopenBeam and distance/100 and pushed back by distance. The apex half keeps the
    /// zero a new array starts with.
    /// </summary>
    public Vector3[] pointsProf;
	/// <summary>
	/// x alternates 0 and 1 with point parity; y is 1 at tips and 0 at the apex.
	/// </summary>
	public Vector2[] UV;
	public Color[] couleur;
	/// <summary>
	/// Holds three indices per point: apex i+taille, tip i and tip i+1. For the last i, i+1 equals
	/// taille, the first apex index.
	/// </summary>
	public int[] Triangles;
	public string fichierIlda = string.Empty;
	public int FrameCour = 0;
	public bool chargement = false;
	private float temps = 0;
 	public float distance = 100;
 
 	private Mesh m;
	public float scalelaser = 2;

 	public Texture2D impactLaser;
 	/// <summary>
 	/// plot and Line clamp pixel indices to 255, which matches this size of 256.
 	/// </summary>
 	private int tailleTex = 256;
 	/// <summary>
 	/// CPU-side pixel buffer in SetPixels order. It is cleared to black before each redraw and
 	/// copied to impactLaser by GenererTexture.
 	/// </summary>
 	private Color[] tabCouleurTex;

 	public float elaps = 0.12f;

 	/// <summary>
 	/// Keeps the previous point's pixel between loop iterations, so each point can draw a segment
 	/// back to the one before it.
 	/// </summary>
 	private Vector2 lastPoint;
 	private Vector2 currentPoint;
 	/// <summary>
 	/// Each Transformation run applies this rotation; totalAngles only adds these values up.
 	/// </summary>
 	public Vector3 eulerAngles = new Vector3(0,0,0);
 	public Vector3 totalAngles = new Vector3(0,0,0);

 	public enum TypeRendu{_Point,_Tiret,_Ligne};

 	public TypeRendu typeRendu = TypeRendu._Ligne ;
 	/// <summary>
 	/// Ratio of the profile's beam opening to the projector's default field of view. For example,
 	/// 40 over 20 gives 2, which doubles the spread of the tips.
 	/// </summary>
 	public float coefopenBeam = 1;
 	public Vector3 scaleProportion;

 	public Projector projection;
 	public Projecteur proj;

 	public float fieldDefault;

 	void Start (){
 		
 		chargerOk = false;
 		init ();
 	}

 	public void SetDistance(float dist)
 	{
 		distance = dist;
 		// seule la distance change : le dessin deja tourne ne tourne pas de nouveau
 		Vector3 angles = eulerAngles;
 		eulerAngles = Vector3.zero;
 		// StartCoroutine runs Transformation at once up to its first yield, and all of its work
 		// comes before that yield. It therefore sees the zeroed angles before they are restored.
 		StartCoroutine ("Transformation");
 		eulerAngles = angles;
 	}
 	
 	public void init(){
 
		// Clears the buffer and creates the impact texture before anything draws into it; Clamp
		// stops edge pixels from wrapping.
		tabCouleurTex = new Color[tailleTex*tailleTex];
 
		for (int i = 0; i < tabCouleurTex.Length;i++){
			tabCouleurTex[i] = Color.black;
   		}
		impactLaser = new Texture2D(tailleTex, tailleTex,TextureFormat.ARGB32, false);
		 
		impactLaser.wrapMode = TextureWrapMode.Clamp;
		impactLaser.filterMode = FilterMode.Trilinear;
		impactLaser.name = "textureForImpactLaser";
		impactLaser.SetPixels(tabCouleurTex,0);
	
		impactLaser.Apply();
 
 		proj.ListeProj[0].material.SetTexture("_ShadowTex",impactLaser);
 		
		if(proj.profile != null)
		{
			currentColor1 = proj.profile.laserColor;
			currentColor2 = proj.profile.laserColor;

			// Saves the projector's own field of view before the profile's beam opening replaces
			// it. coefopenBeam and the zoom methods use it as their reference.
			fieldDefault = proj.ListeProj[0].fieldOfView;
			proj.ListeProj[0].fieldOfView =  proj.profile.BeamOpening;
	 		proj.listeMatVolumetric[0].SetColor("_Color",currentColor1);
	 		proj.listeMatVolumetric[0].SetColor("_Color2",currentColor1);

			coefopenBeam = proj.profile.BeamOpening / fieldDefault;
			
		}
		m = new Mesh();
	 	this.GetComponent<MeshFilter>().mesh = m;
		m.name = "laser";
 		
 		initDefaultLaser();
 		chargerOk = true;
 	}
 	
 	/// <summary>
 	/// Loads a built-in pattern only when no channel has a pattern preset, and the first pattern
 	/// preset found ends the search. If the first name is not found the second is tried; if both
 	/// are missing, nothing is loaded.
 	/// </summary>
 	public void initDefaultLaser()
 	{
 		foreach (ChannelData chn in proj.listeChannel)
 		{
 			foreach (PresetData preset in chn.listePreset)
 			{
 				if (preset.type == lpPresetType.LP_PR_PATTERN)
 				{
 					return;
 				}
 			}
 		}

 		LogoLaser logo = PatternManager.getPattern ("Pattern00033");
 		if( logo ==null)
 		{
 			logo = PatternManager.getPattern ("Pattern0003");
 		}
 		
 		if (logo != null && proj.laserRenderer != null) {
 			proj.laserRenderer.ChargerLogo (logo);
 		}

 	}

 	public void chargerIlda(string name)
 	{
 		// chargement stays false until a frame has been built, so it remains false when the
 		// manager returns null.
 		chargement = false;
 		ilda = IldaFileManager.ChargerFichierIlda(name);
 		if ( ilda !=null)
 		{
 			chargerFrame();
			temps = 0;
			chargement = true;
 		}
 		else 
 		{
 			Debug.LogWarning(" fichier ilda non recuperer du manager : "+fichierIlda);
 		}
 	}
 	
 	public LogoLaser mLogos;
 	
 	/// <summary>
 	/// Rebuilds every array from the pattern's original positions, which undoes earlier rotations.
 	/// pointsProf is reallocated empty and then filled by the Transformation started at the end. A
 	/// null pattern leaves everything unchanged.
 	/// </summary>
 	public void ChargerLogo(LogoLaser logos)
 	{
 		if (logos == null)
 		{
 			return;
 		}
 		mLogos = logos;
 		int taille = logos.listePoints.Count;
 		
 		points = new Vector3[taille*2];
        pointsProf = new Vector3[taille * 2];
		couleur = new Color[taille*2];
		Triangles = new int[taille*3];
		UV = new Vector2[taille*2];
		
		// reinit texture
		
 		for (int i = 0; i < tailleTex*tailleTex; i++)
 		{
 			tabCouleurTex[i] = Color.black;
   		}
		
		int indiceTri = taille;
		int k = 0;
		for(int i = 0; i < taille;i++)
		{
			// Dividing by scalelaser here and multiplying back for the pixel index makes indX
			// about position.x + 128. For example, x = 50 lands in column 178, and values beyond
			// the texture are clamped by Line and plot.
			points[i] = logos.listePoints[i].position/scalelaser;
            Vector3 pointReel = logos.listePoints[i].position/scalelaser;
			// Black points stay black and every other colour becomes white in the mesh.
			if(logos.listePoints[i].couleur == Color.black)
			{
				couleur[i] = logos.listePoints[i].couleur;
			}
			else
			{
				couleur[i] = Color.white;
			}
			// Tips get alpha 0 and the apex copy below gets 0.2, so vertex alpha runs from 0.2 at
			// the apex to 0 at the tips.
			couleur[i].a = 0;
			if(typeRendu == TypeRendu._Tiret  && i%2==0)
			{
				couleur[i].a = 0;
			}
			
			UV[i] = new Vector2(i%2,1);
			
			int indX = (int)(scalelaser*pointReel.x)+128;
            int indY = (int)(scalelaser * pointReel.y) + 128;
			
			// Odd points use currentColor1 and even points use currentColor2. A source colour
			// whose channels sum to less than 0.1 is drawn in black instead.
			Color coul = currentColor1;
			if(i%2==0)
			{
				coul = currentColor2;
			}
			
			float totalC = couleur[i].r+couleur[i].g+couleur[i].b;
			if(totalC < 0.1f)
			{
				coul = Color.black;
			}
			
			if(i > 0)
			{
				
	           	if(typeRendu == TypeRendu._Ligne)
	           	{
	           		Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,coul);
	         	}
	           	// In dash mode only segments that end at an even point are drawn, so every other
	           	// segment is skipped.
	           	if(typeRendu == TypeRendu._Tiret)
	           	{
	           		if(i%2==0)
	           		{
	           			Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,coul);
	           		}
	         	}
	         
	         	
	         }

			
			if(typeRendu == TypeRendu._Point)
	        {
	        	plot(indX, indY,coul);
         	}
         	
         	lastPoint = new Vector2(indX,indY);
			
			points[indiceTri] = Vector3.zero;
			if(logos.listePoints[i].couleur == Color.black)
			{
				couleur[indiceTri] = logos.listePoints[i].couleur;
			}
			else
			{
				couleur[indiceTri] = Color.white;
			}
			couleur[indiceTri].a = 0.2f;
			if(typeRendu == TypeRendu._Tiret  && i%2==0)
			{
				couleur[indiceTri].a = 0;
			}
			UV[indiceTri] = new Vector2(i%2,0);
			indiceTri++;
			
			Triangles[k] = i+taille;
			Triangles[k+1] = i;
			Triangles[k+2] = i+1;
			k+=3;
		}
		proj.ListeProj[0].material.SetTexture("_ShadowTex",impactLaser);
		
		// Transformation also sets pointsProf and pushes the mesh and texture, so nothing more is
		// needed after this rebuild.
		StartCoroutine ("Transformation");
 	}
 	
	/// <summary>
	/// Loads fichierIlda directly rather than through IldaFileManager; a failed Load leaves
	/// chargement false.
	/// </summary>
	public void init2(){
		Debug.Log("OBSOLETE");
		chargement = false;
		ilda = new IldaFile();
		if(!ilda.Load(fichierIlda))
		{
			Debug.Log(" erreur chargement de fichier ilda : "+fichierIlda);
			return;
		}
		chargerFrame();
		temps = 0;
		chargement = true;
	}
	
	
	/// <summary>
	/// Any code other than 0, 1 or 2 falls back to line mode. The current pattern is then rebuilt
	/// so the texture is redrawn in the new style.
	/// </summary>
	public void modifierTypeRendu(int typeR)
	{
		switch(typeR)
		{
			case 0:
			typeRendu = TypeRendu._Point;
			break;
			case 1:
			typeRendu = TypeRendu._Ligne;
			break;
			case 2:
			typeRendu = TypeRendu._Tiret;
			break;
			default:
			typeRendu = TypeRendu._Ligne;
			break;
		}
		
		if(mLogos != null)
		{
			ChargerLogo(mLogos);
		}
	}
	
	
	
	/// <summary>
	/// Needs a loaded ilda. Builds the arrays from frame FrameCour and pushes mesh and texture
	/// directly, without Transformation, so no rotation or opening scale is applied.
	/// </summary>
	public void chargerFrame () {
		Debug.Log(" charger frame ilda");
		int taille = ilda.frames[FrameCour].GetPointCount();
		
		points = new Vector3[taille*2];
        pointsProf = new Vector3[taille * 2];
		couleur = new Color[taille*2];
		Triangles = new int[taille*3];
		UV = new Vector2[taille*2];
		
		// reinit texture
		
 		for (int i = 0; i < tailleTex*tailleTex; i++)
 		{
 			tabCouleurTex[i] = Color.black;
   		}
		
		int indiceTri = taille;
		int k = 0;
		for(int i = 0; i < taille;i++)
		{
			// ILDA coordinates are signed 16-bit values, so dividing by 32768 gives roughly -1 to
			// 1 before scaling by scalelaser.
			points[i] = new Vector3(ilda.frames[FrameCour].GetPoint(i).GetX()/32768.0f*scalelaser,ilda.frames[FrameCour].GetPoint(i).GetY()/32768.0f*scalelaser,ilda.frames[FrameCour].GetPoint(i).GetZ()/32768.0f*scalelaser);
			points[i].z -= distance;
			pointsProf[i] = points[i];
			couleur[i] = new Color(ilda.frames[FrameCour].GetPoint(i).GetR()/255f,ilda.frames[FrameCour].GetPoint(i).GetG()/255f,ilda.frames[FrameCour].GetPoint(i).GetB()/255f,0);
			if(typeRendu == TypeRendu._Tiret  && i%2==0)
			{
				couleur[i].a = 0;
			}
			
			UV[i] = new Vector2(i%2,1);
			// Maps a normalized coordinate from -1..1 to 0..256: 0 gives 128, -1 gives 0, and 1
			// gives 256, which Line and plot clamp to 255.
			int indX = (int)(0.5f*((points[i].x/scalelaser + 1)*tailleTex));
			int indY = (int)(0.5f*((points[i].y/scalelaser + 1)*tailleTex));
			if(i > 0)
			{
				
	           	if(typeRendu == TypeRendu._Ligne)
	           	{
	           		Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,couleur[i]);
	         	}
	           	if(typeRendu == TypeRendu._Tiret)
	           	{
	           		if(i%2==0)
	           		{
	           			Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,couleur[i]);
	           		}
	         	}
	         
	         	
	         }

			
			if(typeRendu == TypeRendu._Point)
	        {
	        	plot(indX, indY,couleur[i]);
         	}
         	
         	lastPoint = new Vector2(indX,indY);
			
			points[indiceTri] = Vector3.zero;
			couleur[indiceTri] = new Color(ilda.frames[FrameCour].GetPoint(i).GetR()/255f,ilda.frames[FrameCour].GetPoint(i).GetG()/255f,ilda.frames[FrameCour].GetPoint(i).GetB()/255f,0.3f);
			if(typeRendu == TypeRendu._Tiret  && i%2==0)
			{
				couleur[indiceTri].a = 0;
			}
			UV[indiceTri] = new Vector2(i%2,0);
			indiceTri++;
			
			Triangles[k] = i+taille;
			Triangles[k+1] = i;
			Triangles[k+2] = i+1;
			k+=3;
		}
		GenererMesh();
		GenererTexture();
	}
	
	/// <summary>
	/// Bresenham rasterization. Endpoints are clamped into 0..255, steep lines swap x and y so the
	/// loop steps along the longer axis, and endpoints are ordered so x rises. For example, (0,0)
	/// to (4,2) starts with err 2 and subtracts 2 per step, giving (0,0), (1,0), (2,1), (3,1),
	/// (4,2). plot always returns true, so Line does too.
	/// </summary>
	public bool Line(int x0, int y0, int x1, int y1, Color c){
		if(x0 < 0)x0 = 0;
		if(y0 < 0)y0 = 0;
		if(x1 < 0)x1 = 0;
		if(y1 < 0)y1 = 0;
		
		if(x0 > 255)x0 = 255;
		if(y0 > 255)y0 = 255;
		if(x1 > 255)x1 = 255;
		if(y1 > 255)y1 = 255;
		bool steep = Mathf.Abs (y1 - y0) > Mathf.Abs (x1 - x0);
		if (steep) {
			int a = x0;
			x0 = y0;
			y0 = a;
			a = x1;
			x1 = y1;
			y1 = a;
						
		}
		if (x0 > x1) {
			int a = x0;
			x0 = x1;
			x1 = a;
			a = y0;
			y0 = y1;
			y1 = a;
		}
			
		int deltax = x1 - x0;
		int deltay = Mathf.Abs (y1 - y0);
		int err = deltax / 2;
		int ystep = 0;
		int y = y0;
		if (y0 < y1) {
			ystep = 1; 
		} else {
			ystep = -1;
		}
		
		for (int x = x0; x <= x1; ++x) {
			if (steep) {
				if (!plot (y, x,c))
					return false;
			} else {
				if (!plot (x, y,c))
					return false;
			}
			
			err = err - deltay;
			if (err < 0) {
				y += ystep;
				err += deltax;
			}
		}
		
		return true;
	}

	/// <summary>
	/// Clamps into the texture and flips y. SetPixels fills rows from the bottom, so y = 0 writes
	/// row 255, the top row.
	/// </summary>
	private bool plot(int x,int y,Color c)
	{
		if(x < 0)x = 0;
		if(y < 0)y = 0;
		if(x > 255)x = 255;
		if(y > 255)y = 255;
		tabCouleurTex[x+tailleTex*(tailleTex-y-1)] = c;
		return true;
	}
	
	/// <summary>
	/// Clear drops the old data first, so the new vertex count never conflicts with the triangles
	/// of a previous point count.
	/// </summary>
	public void GenererMesh()
	{
		m.Clear();

        m.vertices = pointsProf;
		m.uv = UV;
		m.triangles = Triangles;
		m.colors = couleur;
	}
	
	public void GenererTexture()
	{
		impactLaser.SetPixels(tabCouleurTex,0);

		impactLaser.Apply();
	}

	/// <summary>
	/// Rotates the stored tips in place by eulerAngles, so each run adds to earlier ones, then
	/// rebuilds pointsProf and the texture. All the work happens before the single yield.
	/// </summary>
	public IEnumerator Transformation () {
 		
 		for(int i = 0; i < tailleTex*tailleTex;i++)
 		{
 			tabCouleurTex[i] = Color.black;
 		}
 		
 		Quaternion rotation = Quaternion.Euler(eulerAngles);
 		totalAngles += eulerAngles;
			
		Matrix4x4 matrice = Matrix4x4.TRS(Vector3.zero,rotation,Vector3.one);
		// Distance 100 gives a scale of 1 and 200 gives 2. For example, tip (10,0,0) with
		// coefopenBeam 2 and distance 200 becomes (40,0,0), then (40,0,-200) after the z shift
		// below.
		float scaleDistance = distance/100.0f;
 		for(int i = 0; i < points.Length/2;i++)
 		{
 			points[i] = matrice.MultiplyPoint3x4(points[i]); // <====== transformations ici
			pointsProf[i] = points[i]*coefopenBeam*scaleDistance;

 			int indX = (int)(scalelaser * points[i].x)+128;
			int indY = (int)(scalelaser * points[i].y)+128;
 			// Pixel indices are kept within 1..254 here, one pixel inside the range Line clamps
 			// to.
 			if (indX < 1) indX = 1;
 			if (indY < 1) indY = 1;
 			if (indX > 254) indX = 254;
 			if (indY > 254) indY = 254;
 			
 			Color coul = currentColor1;
			if(i%2==0)
			{
				coul = currentColor2;
			}
			
			float totalC = couleur[i].r+couleur[i].g+couleur[i].b;
			if(totalC < 0.1f)
			{
				coul = Color.black;
			}
			
			if(i > 0)
			{
				
	           	if(typeRendu == TypeRendu._Ligne)
	           	{
	           		Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,coul);
	         	}
	           	if(typeRendu == TypeRendu._Tiret)
	           	{
	           		if(i%2==0)
	           		{
	           			Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,coul);
	           		}
	         	}
	         
	         	
	         }

			
			if(typeRendu == TypeRendu._Point)
	        {
	        	plot(indX, indY,coul);
         	}
         	
         	lastPoint = new Vector2(indX,indY);


 			
 			pointsProf[i] += new Vector3(0,0,-distance);
 		}
 		
 		GenererMesh();
 		GenererTexture();
 		yield return null;
	}
	
	/// <summary>
	/// NaN never equals the stored angle, so without this guard every call would start
	/// Transformation. An unchanged value also skips the rebuild. Each run applies the whole
	/// eulerAngles again, not only the axis that changed.
	/// </summary>
	public void transformationZ(float z)
	{
		if(!float.IsNaN(z))
		{
			if(eulerAngles.z != z)
			{
				eulerAngles.z = z;
				StartCoroutine ("Transformation");
			}
		}
	}
	public void transformationY(float y)
	{
		if(!float.IsNaN(y))
		{
			if(eulerAngles.y != y)
			{
				eulerAngles.y = y;
				StartCoroutine ("Transformation");
			}
		}
	}
	
		public void transformationX(float x)
	{
		if(!float.IsNaN(x))
		{
			if(eulerAngles.x != x)
			{
				eulerAngles.x = x;
				StartCoroutine ("Transformation");
			}
		}
	}

	/// <summary>
	/// Reloading the pattern restores unrotated points, and the Transformation it starts applies
	/// the two remaining angles once. reinitY and reinitZ work the same way.
	/// </summary>
	public void reinitX ()
	{

		totalAngles.x = 0 ;
		eulerAngles.x = 0 ;
		ChargerLogo (mLogos);
	}

	public void reinitY () {
		totalAngles.y = 0;
		eulerAngles.y = 0;
		ChargerLogo (mLogos);
	}

	public void reinitZ () {
		totalAngles.z = 0;
		eulerAngles.z = 0;
		ChargerLogo (mLogos);
	}

	public void zoomer(float angleMin, float angleMax)
	{
		// coefZoom reduces to scaleZoom * angleMin / fieldDefault, so the field of view becomes
		// scaleZoom * angleMin; scaleZoom 1 and angleMin 10 give 10. x and y scale become
		// scaleProportion times scaleZoom * angleMin / BeamOpening.
		float coefZoom = proj.scaleZoom / (fieldDefault / angleMin);
		this.gameObject.transform.localScale = new Vector3(scaleProportion.x * proj.scaleZoom /(proj.profile.BeamOpening / angleMin), scaleProportion.y * proj.scaleZoom /(proj.profile.BeamOpening / angleMin),scaleProportion.z * 1);
		projection.fieldOfView = fieldDefault * coefZoom;
	}

	public void zoomerX(float angleMin, float angleMax)
	{
		// Same as zoomer, but scales only the x axis.
		float coefZoom = proj.scaleZoom / (fieldDefault / angleMin);
		this.gameObject.transform.localScale = new Vector3(scaleProportion.x * proj.scaleZoom / (proj.profile.BeamOpening / angleMin), scaleProportion.y,scaleProportion.z * 1);
		projection.fieldOfView = fieldDefault * coefZoom;
	}

	public void zoomerY(float angleMin, float angleMax)
	{
		// Same as zoomer, but scales only the y axis.
		float coefZoom = proj.scaleZoom / (fieldDefault / angleMin);
		this.gameObject.transform.localScale = new Vector3(scaleProportion.x,  scaleProportion.y * proj.scaleZoom / (proj.profile.BeamOpening / angleMin),scaleProportion.z * 1);
		projection.fieldOfView = fieldDefault * coefZoom;
	}

	public Color currentColor1 = new Color();
	public Color currentColor2 = new Color();
	/// <summary>
	/// The colours are stored even when no pattern is loaded, so later rebuilds use them. The
	/// texture is then redrawn from the current points, which are already rotated.
	/// </summary>
	public void ModifierCouleur(Color coul1,Color coul2)
	{

		currentColor1 = coul1;
		currentColor2 = coul2;
		
		
		if (mLogos == null) {
			return;
		}
		// les points affiches : ceux du pattern ou d'une frame ilda chargee depuis
		int taille = points.Length/2;
		
		// reinit texture
		
 		for (int i = 0; i < tailleTex*tailleTex; i++)
 		{
 			tabCouleurTex[i] = Color.black;
   		}

		for(int i = 0; i < taille;i++)
		{
			
			int indX = (int)(scalelaser*points[i].x)+128;
            int indY = (int)(scalelaser * points[i].y) + 128;

			Color coul = currentColor1;
			if(i%2==0)
			{
				coul = currentColor2;
			}
			
			float totalC = couleur[i].r+couleur[i].g+couleur[i].b;
			if(totalC < 0.1f)
			{
				coul = Color.black;
			}
			
			if(i > 0)
			{
				
	           	if(typeRendu == TypeRendu._Ligne)
	           	{
	           		Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,coul);
	         	}
	           	if(typeRendu == TypeRendu._Tiret)
	           	{
	           		if(i%2==0)
	           		{
	           			Line(indX, indY,(int)lastPoint.x,(int)lastPoint.y,coul);
	           		}
	         	}
	         
	         	
	         }

			
			if(typeRendu == TypeRendu._Point)
	        {
	        	plot(indX, indY,coul);
         	}
         	
         	lastPoint = new Vector2(indX,indY);
		}
		
		// Color is a struct, so forcing alpha to 1 changes only the copies sent to the volumetric
		// material, not currentColor1 or currentColor2.
		coul1.a = 1.0f;
		coul2.a = 1.0f;
		proj.listeMatVolumetric[0].SetColor("_Color",coul1);
 		proj.listeMatVolumetric[0].SetColor("_Color2",coul2);

		GenererTexture();
		
		proj.ListeProj[0].material.SetTexture("_ShadowTex",impactLaser);
		
	}
	
	public void modifierOpenBeam(float alpha)
	{
		if(proj.profile != null)
		{
			// The cast stores the opening truncated while the projector gets the exact value; 30.7
			// gives 30 and 30.7. The pattern is then rebuilt so the new coefficient reaches the
			// mesh.
			proj.profile.BeamOpening = (int)alpha;
			coefopenBeam = proj.profile.BeamOpening / fieldDefault;
		}
		projection.fieldOfView = alpha;
		ChargerLogo(mLogos);
	}
	
	/// <summary>
	/// Set false in Start and true once init has allocated everything.
	/// </summary>
	public bool chargerOk = false;
}
