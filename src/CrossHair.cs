/*
 * Draws a four-bar crosshair in OnGUI and hides it while the right mouse button is held. The gap
 * widens while movement axes are held and shrinks when still. Every rayTimer seconds, Update casts
 * a ray forward, and CastRay swaps lineStyle's background by the hit tag; OnGUI draws with that
 * style, so the colour follows what is aimed at.
 */
using UnityEngine;

public class CrossHair : MonoBehaviour {
	Texture textu;
	
	public Texture2D crosshairTexture;
	public Texture2D friendTexture;	
	public Texture2D foeTexture;
	public Texture2D otherTexture;
	bool debug;
	GUIStyle lineStyle = new GUIStyle();
	public float length1 = 1;
	public float width1 = 1;
	float spread;
	
	bool crosshair = true;
	public float crosshairRange = 200f;
	public LayerMask myMasks;
	public float minSpread = 150f;
	public float maxSpread = 300f;
	
	Transform myTransform;
	public RaycastHit hit;
	
	public float rayTimer = 0.08f;
	float rayTimer1;
	
	// Use this for initialization
	void Start () {
		myTransform = transform;	
		crosshair = true;	
		lineStyle.normal.background = crosshairTexture;
	}
	
	// Update is called once per frame
	void Update () {
	
	// rayTimer1 counts down and is clamped to exactly 0 so the equality test below can fire. With
	// the default 0.08, that gives about 12 casts per second.
	if(rayTimer1 < 0){
		rayTimer1 = 0;}
	
	if(rayTimer1 > 0){
		rayTimer1 -= Time.deltaTime;}
		
		if(crosshair == true && rayTimer1 == 0){
			CastRay();
			rayTimer1 = rayTimer;
		}
		
		if(Input.GetMouseButton(1))
		{
			crosshair = false;
		}
		
		else
		{
			crosshair = true;
		}
		
		float myVert = Input.GetAxis("Vertical");
		float myHori = Input.GetAxis("Horizontal");
		// The spread moves 10 pixels per frame, whatever the frame rate, and is clamped to
		// [minSpread, maxSpread]. With the defaults, going from 150 to 300 takes 15 frames. Spread
		// starts at 0 but snaps up to minSpread on the first still frame.
		float sloping = 10;
		
		if(myVert > 0.02f || myVert < -0.02f || myHori > 0.02f || myHori < -0.02f)
		{
			spread += sloping;
			
			if(spread > maxSpread)
			{
				spread = maxSpread;
			}			
		}
		else
		{
			spread -= sloping;
			
			if(spread < minSpread)
			{
				spread = minSpread;
			}
		}
	}
	void CastRay()
	{
		Vector3 fwd = transform.TransformDirection(Vector3.forward);
		
		// On a miss the texture is left unchanged, so the last hit's colour stays.
		if(Physics.Raycast(transform.position, fwd, out hit, crosshairRange, myMasks))
		{	
			if(hit.collider.CompareTag("Enemy") || hit.collider.CompareTag("Flesh"))
			{
				lineStyle.normal.background = foeTexture;
			}
			else if(hit.collider.CompareTag("Player"))
			{
				lineStyle.normal.background = friendTexture;
			}	
			else if(hit.collider.CompareTag("Weapon") || hit.collider.CompareTag("Usable"))
			{
				lineStyle.normal.background = otherTexture;
			}	
			else
			{
				lineStyle.normal.background = crosshairTexture;		
			}
		}
		
	}	
	
	void OnGUI()
	{
		// All four bars vanish once the gap exceeds half the screen height.
		if(spread <= Screen.height / 2)
		{
		if(crosshair || debug)
		{
			// The horizontal bars sit spread/2 either side of the centre. For example, width 1920,
			// spread 150 and length1 1 place the left bar at x 884 and the right bar at x 1035.
			GUI.Box(new Rect((Screen.width - spread)/2 - length1,(Screen.height - width1)/2,length1,width1), textu, lineStyle);
			GUI.Box(new Rect((Screen.width + spread)/2,(Screen.height - width1)/2,length1,width1), textu, lineStyle);
			GUI.Box(new Rect((Screen.width - width1)/2,(Screen.height - spread)/2 - length1,width1,length1), textu, lineStyle);
			GUI.Box(new Rect((Screen.width - width1)/2,(Screen.height + spread)/2,width1,length1), textu, lineStyle);
		}
		}
	}
}
