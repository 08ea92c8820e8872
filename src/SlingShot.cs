using UnityEngine;


public class SlingShot : MonoBehaviour {
	
	public bool allowAnytimePull;	// if true then this slingshot doesnt have to be armed before its firing
	
	public float forceMultiplier = 100f;	// launch force multiplier
	public float maxForce = 80f; 			// max force (maximal drag distance)
	
	public bool selfLaunchMode = true;		// this is for self launch (basically for launching the object this script is attached to)
	public bool stopOnPull = true;			// stop if we were moving (this is for when we use velocity instead of adding force, in case the launching object moved before we launched it
	public bool killOnShotLimit = true;		// kill object after the slingshot has been fired n times ( set the slingshot limit to 0 and fire it for 2 times to get rid of the object )
	public int slingshotLimit = 999999;
	
	public GameObject arrowPrefab;						// prefab containing correct / wrong arrow and renders
	public bool displayArrows = true;
	public float arrowHeightOffset = 20f;
	public float arrowSpeed = -0.1f;
	protected float armingDelay = 0.5f;					//delay before we can unpress the slingshot this is for when the slingshot props aren't activated right away but after the launch
														// for example if we need to veryfy wether or not the launch requirments are there (like the steal 25$) and perhaps they werent so well cancel the launch
	public Rigidbody launchObject;		// this is the object itself if we are launching other objects
	
	public float[] driveThresholds;		// the threshold distances required to play sounds
	public AudioSource[] driveSounds;	// array containing drive sounds for starting, excited, motorram 
	public AudioSource launchSound;		// when the shot is launched
	public AudioSource selectSound;		// when the slingshot is pressed
	
	protected int slingshotCount;		// amount of times shot
	
	protected Vector2 mouseDown;
	protected Vector2 mouseUp;
	protected Vector2 delta;
	protected bool pulledSwitch;
	protected float armingClock;
	
	protected ScoreKeeperLocal scoreKeeper;	// for the popup to disappear after its been pressed
	
	private bool arrowsOn;
	private GameObject arrowInstance;
	private float arrowOffset;
	private bool armedPress;		// the last press came while armed, so its release may fire
	
	
	public bool GetPulledSwitch(){
		return pulledSwitch;
	}
	
	public int GetShotsLeft(){
		return slingshotLimit - slingshotCount;
	}
	
	void Start () {
		scoreKeeper = FindObjectOfType( typeof(ScoreKeeperLocal) ) as ScoreKeeperLocal;
		mouseUp = Vector2.zero;
		mouseDown = Vector2.zero;
		
	}
	
	void Update () {
		
		if(armingClock <= 0){
			if(allowAnytimePull){
				pulledSwitch = false;
			}
		}else{
			armingClock -= Time.deltaTime;
			pulledSwitch = true;
		}
		
		
		if(displayArrows){
			if(arrowsOn && arrowPrefab != null){
				
				Camera cam = ( (CameraClickMove)FindObjectOfType(typeof(CameraClickMove)) ).gameObject.camera;
				
				Vector3 mousePos = cam.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, arrowHeightOffset));
				
				Vector3 objPos = new Vector3(transform.position.x, mousePos.y, transform.position.z);// take the height offset into account
				
				if(objPos - mousePos != Vector3.zero){ // Looking at ourselvez lol
					arrowInstance.transform.position = (objPos + mousePos)/2;
					arrowInstance.transform.rotation = Quaternion.LookRotation((objPos - mousePos), Vector3.up);
					arrowInstance.transform.Rotate(0, 270, 0);
					
					//remesh arrow object
					
					arrowInstance.transform.localScale = new Vector3(Vector3.Distance(objPos, mousePos)/2, arrowInstance.transform.localScale.y, arrowInstance.transform.localScale.z);
					arrowInstance.renderer.material.SetTextureScale("_MainTex", new Vector2(arrowInstance.transform.localScale.x * -0.1f, 1));
					arrowInstance.renderer.material.SetTextureOffset("_MainTex", new Vector2(arrowOffset, 1));
					
					arrowOffset += arrowSpeed * arrowInstance.transform.localScale.x * Time.deltaTime;
				}
			}
		}
		
   	}
	
	
	void OnMouseDown () {
		if(selectSound != null){
			selectSound.Play();
		}
		
		if( !pulledSwitch ){
			mouseDown = Input.mousePosition;
			
			if(stopOnPull && rigidbody != null) rigidbody.velocity = Vector3.zero;
			
			if(scoreKeeper != null){
				scoreKeeper.ResetMultipliers();
				scoreKeeper.UpdateDisplay();
			}
			
			armingClock = armingDelay;
			
			pulledSwitch = true;
			armedPress = true;
		}
		
		if( slingshotCount >= slingshotLimit && killOnShotLimit ){
			gameObject.BroadcastMessage("Kill", SendMessageOptions.DontRequireReceiver);
		}
		
		if(displayArrows && arrowPrefab != null){
			
			arrowsOn = true;
			arrowInstance = (GameObject)Instantiate(arrowPrefab, transform.position - new Vector3( 0, arrowHeightOffset, 0), Quaternion.identity); 
		
		}
	}
	
	void OnMouseUp () {
		mouseUp = Input.mousePosition;
		delta = mouseDown - mouseUp;
		
		delta = Vector2.ClampMagnitude(delta, maxForce);
		
		Vector3 force = new Vector3(delta.x * forceMultiplier , 0, delta.y * forceMultiplier);
		
		
		if(armedPress){
			if(selfLaunchMode){
				SelfLaunch(force);
			}else{
				LaunchObject(force);
			}
			
			if(launchSound != null){
				launchSound.Play();
			}
		}
		armedPress = false;
		
		StopAllDriveSounds();
		
		if(displayArrows){
			arrowsOn = false;
			Destroy(arrowInstance);
		}
	}
	
	
	private void SelfLaunch(Vector3 force){
		if(this.rigidbody != null){
			this.rigidbody.AddForce( force );
			slingshotCount ++;
			
			armingClock = armingDelay;
			pulledSwitch = true;
		}
	}
	
	private void LaunchObject(Vector3 force){
		if(launchObject != null){
			Rigidbody newObj = (Rigidbody)Instantiate(launchObject, transform.position, transform.rotation);
			Physics.IgnoreCollision(this.collider, newObj.collider);
			newObj.AddForce(force);
			slingshotCount ++;
			
			armingClock = armingDelay;
			pulledSwitch = true;
		}
	}
	
	void OnMouseDrag () {
		pulledSwitch = true;
		PlayDriveSounds();
	}
	
	private void PlayDriveSounds(){
		if( driveSounds.Length - 1 == driveThresholds.Length && pulledSwitch) {
			//distance
			Vector2 mousePos = Input.mousePosition;
			
			float distance = Vector2.Distance(mousePos, mouseDown);
			
			if(distance < driveThresholds[0]){
				StopAllDriveSoundsExcept(0);
				if(driveSounds[0] != null  && !driveSounds[0].isPlaying){
					driveSounds[0].Play();
				}
			}
			for (int i = driveThresholds.Length-1; i >= 0; i--){
				if( distance > driveThresholds[i] && driveSounds[i+1] != null){
					if( !driveSounds[i+1].isPlaying ){
						StopAllDriveSoundsExcept(i+1);
						driveSounds[i+1].Play();
					}
					i = -1;
				}
			}
			
		}
		
	}
	
	private void StopAllDriveSounds(){
		foreach(AudioSource source in driveSounds){
			if(source != null) source.Stop();
		}
	}
	
	private void StopAllDriveSoundsExcept(int exceptionIndex){
		for (int i = 0; i < driveSounds.Length; i++){
			if(i != exceptionIndex && driveSounds[i] != null){
				driveSounds[i].Stop();
			}
		}
	}
	
	
	
	public void ResetShot(){
		pulledSwitch = false;
	}
}
