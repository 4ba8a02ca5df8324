/*
 * Runs a match-colour ball game that feeds a battle: balls drop into a play zone on a timer, the
 * player drags across touching balls of the same sprite and colour, and releasing the chain sends
 * those balls off to be removed and turned into an attack through battlegame. A ball's state is
 * set by its parent transform: goZonaBalls means in play, goZonaUpBalls means selected, and
 * goZonaFlightBalls means being removed. Each frame Update handles input, then FlightBalls, then
 * the spawn timer, unless StateGame halts play. nBalls counts live balls and is decremented
 * wherever one is destroyed.
 */
using UnityEngine;

public class gemsgame : MonoBehaviour {

	public GameObject goZonaBalls;
	public GameObject goZonaUpBalls;
	public GameObject goZonaFlightBalls;
	public GameObject goKamenEffect;
	public GameObject goEffectPoof;
	public GameObject goEffect;
	public GameObject goExplosion;
	/// <summary>
	/// Index 0 plays for one or two removed balls, 1 for three or more, and 2 when kamen pieces
	/// break.
	/// </summary>
	public AudioClip[] Sound;

	public GameObject[] goBalls;


	public int maxBallScena=40;
	public int addBallGame=10;
	/// <summary>
	/// 0 removes flying balls at once; 1 moves each one down to its own target height and removes
	/// it on arrival.
	/// </summary>
	public int typeExplosion=0;
	public float timeCreateBalls=0.1f;
	public int difficulty=2;

	float timeStart=0;
	int nBalls=0;


	public int StateGame= 0 ;  //  0 game , 1 win , 2 lose  3  stop

	GameObject PreviousBall;
	int selectBalls=0;

	//Battle
	public GameObject gBattleGame;
	public GameObject gEffectDamage;
	public GameObject gShop;
	
	public bool gboom=false;
	
	battlegame bg;

	Vector3 temp;
	Vector2 tempv2;
	
	void Start () {
		nBalls=0;
		timeStart=0;
		// initBalls spawns only while addBallGame is at least 1; with the defaults this becomes
		// 10+40 = 50.
		addBallGame+=maxBallScena;

		if (difficulty > goBalls.Length)
			difficulty = goBalls.Length;

		StateGame = 0;
		bg= gBattleGame.GetComponent<battlegame>();
	}



	void OnEnable(){
		StateGame = 0;
	}

	void initBalls(int id_goBalls){

		// A rejected spawn is dropped, not queued, and Update still resets its timer.
		if ((nBalls >= maxBallScena) || (id_goBalls >= goBalls.Length) || (addBallGame< 1))
			{
				return;
			}
		
		Vector2 bcs= goZonaBalls.GetComponent<BoxCollider2D>().size;
		float rad  = goBalls[id_goBalls].GetComponent<CircleCollider2D>().radius*2;
		
		// Counts how many ball-wide columns fit in the zone's collider width; a zone narrower than
		// one ball gives 0 and no spawn.
		int nSplitballs=(int)(bcs.x/rad);
		
		if (nSplitballs <1)
			return;
		
		// The first column's centre: a 5-unit zone with radius 0.5 gives rad 1 and 5 columns, so x
		// starts 2 units left of the zone centre.
		float nX=goZonaBalls.transform.position.x- (nSplitballs-1)*rad/2;

			// Adds a jitter smaller than one ball width, then a random whole-column offset.
			nX+= (Random.Range (0, nSplitballs) * (rad / nSplitballs));
			
		temp.x=	nX+Random.Range (0,nSplitballs)* rad;
		temp.y=goZonaBalls.transform.position.y;
		temp.z= goZonaBalls.transform.position.z;
		
		GameObject goTempBall=(GameObject) Instantiate(goBalls[id_goBalls],temp,Quaternion.identity);
		goTempBall.transform.parent = goZonaBalls.transform;
		
		goTempBall.GetComponent<SliderJoint2D>().enabled=false;
		
		// With gboom on, about 5 in 100 spawns of any type other than index 4 get an effect child
		// and the name "boom", which FlightBalls checks for.
		if (gboom)
		if ((id_goBalls!=4) && (Random.Range(0,100)<5)) {
				temp.x=goTempBall.transform.position.x;
				temp.y=goTempBall.transform.position.y;
				temp.z=goTempBall.transform.position.z-2f;
				GameObject emitter= (GameObject) Instantiate (goEffect,temp, Quaternion.identity);
				emitter.transform.parent = goTempBall.transform;
				goTempBall.name="boom";

		}
		nBalls++;
	
	}


	public void KamenDestroy(){
		
	
		Transform[] goBallsChild= goZonaBalls.GetComponentsInChildren<Transform>();
		
		if (goBallsChild==null) return;
	
		bool boom=false;
			foreach (Transform t in goBallsChild) {
			if ((t!=null)&&(t.gameObject!=null)) {
				if(t.gameObject.tag=="kamen") {	//boom bonus

						temp.x=t.position.x; temp.y=t.position.y;temp.z=-50;	
						Instantiate(goKamenEffect,temp, Quaternion.identity);
						Destroy(t.gameObject);
						nBalls--;
						boom=true;
					}
				}
			}
		if (boom) AudioSource.PlayClipAtPoint(Sound[2], transform.position,0.3f  );
	
	}
	
	/// <summary>
	/// A Ball or kamen moves to the flight zone only if its centre lies strictly inside the square
	/// of side 2*radius around center_ex; with radius 1.5 at (0,0), the square spans -1.5 to 1.5 on
	/// each axis.
	/// </summary>
	void explodion_flowerszona(Transform center_ex,float radius){
		
		float diametr=radius*2;
		
		float Xs=center_ex.transform.position.x-radius;
		float Ys=center_ex.transform.position.y-radius;
		
		Transform[] goBallsChild= goZonaBalls.GetComponentsInChildren<Transform>();
		
		foreach (Transform t in goBallsChild) {
			if (t!=null) {
				
				
				if((t.gameObject.tag=="Ball")||(t.gameObject.tag=="kamen")) {	

					Vector3  p =t.transform.position;
					if ((Xs<p.x)&&(Ys<p.y)&&(Xs+diametr>p.x)&&(Ys+diametr>p.y)) {
						t.transform.parent=goZonaFlightBalls.transform;	// flight
					}
				}
			}
		}
		
	}

	
	void FlightBalls(){
		int nRemoved=0;
		int id_goBallProperty=0;
		float nXpos=0,nYpos=0;
		
		Transform[] goBallsChild= goZonaBalls.GetComponentsInChildren<Transform>();

		if (goBallsChild==null) return;

		//verify kamen
		bool boom=false;
		// A zero-direction raycast tests only the point one unit below the kamen; it breaks if a
		// collider named kamen_destroy is there.
		foreach (Transform t in goBallsChild) {
			if ((t!=null)&&(t.gameObject!=null)) {
				if(t.gameObject.tag=="kamen") {	
			tempv2.x=t.position.x;
			tempv2.y=t.position.y-1;
			RaycastHit2D hit = Physics2D.Raycast (tempv2, Vector2.zero);
						if ((hit) && (hit.transform.name == "kamen_destroy")) {
							temp.x=t.position.x; temp.y=t.position.y;temp.z=-50;	
							Instantiate (goKamenEffect,temp, Quaternion.identity);
							Destroy(t.gameObject);
							nBalls--;
							boom=true;
						}
					}
				}
			}
		if (boom) AudioSource.PlayClipAtPoint(Sound[2], transform.position,0.3f  );

		goBallsChild= goZonaFlightBalls.GetComponentsInChildren<Transform>();

		if (goBallsChild==null) return;
	
		// Enumerating the transform visits direct children only; once made kinematic with its
		// collider off, a flying ball stops pushing the others.
		foreach (Transform t in goZonaFlightBalls.transform) {
			if ((t!=null)&&(t.gameObject!=null)) {

				t.GetComponent<Rigidbody2D>().isKinematic =true;
				t.GetComponent<CircleCollider2D>().enabled=false;

				if(t.name=="boom") {	

						temp.x=t.position.x; temp.y=t.position.y;temp.z=-300;	
						Instantiate(goExplosion,temp, t.rotation);
						explodion_flowerszona(t,1.5f);
					}


				// Seeding with the instance id makes each ball roll the same target height every
				// frame, so it keeps one steady destination while it flies; the generator's own
				// state is put back afterwards for the balls still to spawn.
				Random.State keep=Random.state;
				Random.seed =t.GetInstanceID();
				// Integer Random.Range excludes 5, so the target is 0.8, 1.6, 2.4 or 3.2 units
				// below the zone.
				float pY=goZonaBalls.transform.position.y- Random.Range(1,5)*0.8f;
				
				if (typeExplosion==1) {

					temp.x=t.position.x;temp.y=pY;temp.z=-10;	
				
					t.position= Vector3.MoveTowards 	(t.position,temp	, (Random.Range(0,10))*0.05f+0.1f);
					}
				Random.state=keep;
				
				// In mode 1 a ball is removed once it is within one unit of its target height.
				if ((typeExplosion==0)|| (Mathf.Abs(pY-t.position.y)<1)) {

			
						
						temp.x=t.position.x;temp.y=t.position.y;temp.z=-300;	
						Instantiate(goEffectPoof,temp, t.rotation);
						
						// Only the first removed ball's colour decides the attack type; the search
						// skips the last prefab and stays at 0 if no colour matches.
						if (nRemoved==0)
						for (int i=0;i<goBalls.Length-1;i++) {
                          if (goBalls[i].GetComponent<SpriteRenderer>().color==
                              t.GetComponent<SpriteRenderer>().color) {
							id_goBallProperty=i;
							break;
						   }
						}

						nXpos=t.position.x;
						nYpos=t.position.y;
						nRemoved++;
						nBalls--;

						Destroy(t.gameObject);
						
					}
				}
			}

		if (nRemoved >0) 
		{
			temp.x=nXpos;temp.y=nYpos;
			temp.z=gEffectDamage.transform.position.z;
			GameObject g= (GameObject)Instantiate(gEffectDamage,temp,gEffectDamage.transform.rotation);

				// Type 1 deals its shop damage once, doubled for more than three balls (4 balls at
				// 10 gives 20); any other type shows the damage times the count and passes the
				// count to the fireball.
				switch (id_goBallProperty)
				{
					case 1 :
						float tempf=gShop.GetComponent<shop>().get_damage(id_goBallProperty);
						if (nRemoved>3) tempf*=2;
						g.transform.FindChild("damage").GetComponent<TextMesh>().text=
							string.Format(Global.shop_damage[Global.Select_Language],
								tempf);
						bg.attack_thunderbolt( tempf);
						break;
					default:
						g.transform.FindChild("damage").GetComponent<TextMesh>().text=
							string.Format(Global.shop_damage[Global.Select_Language],
								gShop.GetComponent<shop>().get_damage(id_goBallProperty)*nRemoved);
						bg.attack_fireball( nRemoved,id_goBallProperty);
						break;
				}

			}
		if ((nRemoved>0) && (nRemoved <3)) AudioSource.PlayClipAtPoint(Sound[0], goZonaFlightBalls.transform.position  );
		else  if ((nRemoved>2)) AudioSource.PlayClipAtPoint(Sound[1], goZonaFlightBalls.transform.position  );
		}

	
	void ClearBalls(){
		
		Transform[] goBallsChild= goZonaUpBalls.GetComponentsInChildren<Transform>();

		if (goBallsChild==null) return;



		// A single selected ball is no match, so it returns to play with its bubble hidden; any
		// other selection goes to the flight zone for removal.
		if (selectBalls==1) {


			foreach (Transform t in goBallsChild) {
					if ((t!=null) && (t.gameObject!=null))
						if (t.gameObject.tag=="Ball"){
							t.parent=goZonaBalls.transform;
							 t.FindChild("bubble").gameObject.SetActive(false);

							}
					}
			
			}
			
		else {
			foreach (Transform t in goBallsChild) {
				if ((t!=null) && (t.gameObject!=null))
					if (t.gameObject.tag=="Ball")
						t.parent=goZonaFlightBalls.transform;
			}
		}


		selectBalls=0;
	}

	public void DestroyBalls(){
		
		Transform[] goBallsChild= goZonaBalls.GetComponentsInChildren<Transform>();
		foreach (Transform t in goBallsChild) {
			if ((t!=null)&&(t.gameObject!=null)){
				
				if((t.gameObject.tag=="Ball")||(t.gameObject.tag=="kamen")) {	
					Destroy(t.gameObject);
				} 
			}
		}
		nBalls=0;
	}
	
	/// <summary>
	/// Turns colliders off and destroys after two seconds so the board empties after a pause;
	/// Update calls this every frame after a win or loss.
	/// </summary>
	public void DestroyBalls2(){
		
		Transform[] goBallsChild= goZonaBalls.GetComponentsInChildren<Transform>();
		foreach (Transform t in goBallsChild) {
			if ((t!=null)&&(t.gameObject!=null)){
				
				if((t.gameObject.tag=="Ball")||(t.gameObject.tag=="kamen")) {	
					t.GetComponent<CircleCollider2D>().enabled=false;
					Destroy(t.gameObject,2);
				} 
			}
		}
		nBalls=0;
	}

	void SetBalls(Transform oTransform){


		
		Transform[] goBallsChild= goZonaUpBalls.GetComponentsInChildren<Transform>();

		if (goBallsChild==null) return;
			

		// The array includes goZonaUpBalls itself, so a length of 1 means nothing is selected yet
		// and this ball starts the chain.
		if (goBallsChild.Length==1) {
			PreviousBall=oTransform.gameObject;
			oTransform.FindChild("bubble").gameObject.SetActive(true);
			oTransform.parent=goZonaUpBalls.transform;
			selectBalls=1;
			return;
		}

		// A candidate must not be selected already (its parent differs from the selection zone's)
		// and must match the last ball's sprite and colour.
		if ((PreviousBall.transform.parent != oTransform.parent) && 
			(PreviousBall.GetComponent<SpriteRenderer>().sprite==oTransform.gameObject.GetComponent<SpriteRenderer>().sprite) && 
			(PreviousBall.GetComponent<SpriteRenderer>().color==oTransform.gameObject.GetComponent<SpriteRenderer>().color))
			{


			// Adjacency is a square test: with radius 0.5 the limit is 1.45 on each axis, so
			// diagonal neighbours one unit apart count but balls 1.5 apart do not.
			float rad=PreviousBall.GetComponent<CircleCollider2D>().radius*2.9f;

			float dX=Mathf.Abs(PreviousBall.transform.position.x- oTransform.position.x);
			float dY=Mathf.Abs(PreviousBall.transform.position.y- oTransform.position.y);

			if ((rad > dX) && (rad> dY)  )
			{
				oTransform.FindChild("bubble").gameObject.SetActive(true);
				oTransform.parent=goZonaUpBalls.transform;
				PreviousBall=oTransform.gameObject;
				selectBalls++;

			}
			
			}
		
	}
	

	void ControlBalls(){
		
		if(Input.GetMouseButton(0)) {
			
			RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint (Input.mousePosition), Vector2.zero);
			
			if(hit) {
			
			
				if(hit.transform.gameObject.tag == "Ball") {	//balls
					
					SetBalls(hit.transform);

				}
			}
		}
		
		if(Input.GetMouseButtonUp(0)) {


				ClearBalls();
			

		}
		
		FlightBalls();
	}
	
	// Update is called once per frame
	void Update () {
		// State 3 freezes everything; a win or loss keeps clearing the board and skips input and
		// spawning.
		if (StateGame == 3)  return;
		if (StateGame == 1) {
			DestroyBalls2();
			return;
		} 
		if (StateGame == 2)  {
			DestroyBalls2();
			return;
		}
	
		ControlBalls();



		timeStart+=Time.deltaTime;

		// The timer resets to 0 and drops any overshoot, so at most one spawn happens per frame.
		if (timeStart>timeCreateBalls){
		initBalls( Random.Range(0,difficulty));
		timeStart=0;
		}

	}
}
