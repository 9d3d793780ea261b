using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//requires an audio source on the enemy to make death sounds
[RequireComponent (typeof (AudioSource))]

public class EnemyBehavior : MonoBehaviour {
	//public variables
	private GameObject player;
	private GameObject redBox;
	public float speed;
	public GameObject head;
	public string walkAnimation;
	public string attackAnimation;
	public string dieAnimation;
	public string hitAnimation;
	public string secondAttack;
	public string idleAnimation;
	
	//private variables
	//target position in height
	private Vector3 yTargetOffset = new Vector3(0, 1.5f, 0);
	
	private CharacterController controller;
	private Vector3 heading;
	private float distance;
	private Vector3 direction;
	public float attackRange;
	private bool attackBool = true;
	private bool isKilled;
	private bool isHit;
	public AudioClip[] deathAudio;
	public AudioClip[] vocAudio;
	private RedHitBox hitBoxScript;
	public bool loopAttack;
	
	public float hitPoints;
	public float hitPointsRemaining;
	
	private float attackDamage = 0.5f;
	
	private Zombie_Textures zTextures;
	public string zombieType;
	
	public string[] walkAnimations;
	public float[] walkSpeeds;
	
	public string[] dieAnimations;
	
	/// <summary>
	/// Shared by all enemies.
	/// </summary>
	private static Dictionary<string, int> ac;
	
	public LevelManager levelManager;
	
	//do stuff ONCE when the script gets loaded
	void Start () {
		// Tougher each mission: mission 2 gives 5 hit points.
		hitPoints = 3 + LevelManager.missionInt;
		
		//debug
		Debug.Log(hitPoints);
		
		//finds the player on load
		player = GameObject.FindWithTag("Player");	
		
		//gets the character controller from the enemy for movement
		controller = GetComponent<CharacterController>();
		
		//finds the redbox on load
		redBox = GameObject.FindWithTag("box");
		
		//finds the red box script component
		hitBoxScript = redBox.GetComponent<RedHitBox>();
		
		//plays the death animation only once
		animation[dieAnimation].wrapMode = WrapMode.Once;
		
		//sets hitpoints remaining = hitpoints, halved for fast walkers as SetWalk does
		hitPointsRemaining = speed > 2 ? hitPoints * .5f : hitPoints;
	}
	
	// Called when the script becomes enabled
	void OnEnable () {
		
		//finds the level manager
		GameObject levelManagerObject = GameObject.FindWithTag("levelmanager");
		// Throws if no object tagged "levelmanager" exists when the enemy is enabled.
		levelManager = levelManagerObject.GetComponent<LevelManager>();
		
		//sets the walk animation for the current mission
		SetWalk(levelManager.getMissionInt());
		
		//grabs the zombietextures on the enemy
		zTextures = GetComponentInChildren<Zombie_Textures>();
		
		//sets the texture
		zTextures.setTexture();
	}
	
	//sets the speed of the enemy
	public void setSpeed(float newSpeed) {
		speed = newSpeed;
	}
	
	//sets walk animation of the enemy
	public void setWalkAnimation(string walk) {
		walkAnimation = walk;
	}
	
	//sets the die animation of the enemy
	public void setDieAnimation(string die) {
		dieAnimation = die;
	}
	
	//sets the enemies attackdamage
	public void setAttackDamage(float damage) {
		attackDamage = damage;
	}
	
	//the update function runs every frame
	void Update () {
		
		//if we're still alive and not currently in a hit/death animation
		if (!isKilled && !isHit) {
			//heading is passed player position - its head
			//so it runs towards the neck, which will allow it to chase and attack
			//instead of letting its neck go past the player which causes a flip
			heading = player.transform.position - yTargetOffset - transform.position;
			
			//distance is the length of the heading variable, which is the distance of the zombie from its target
			distance = heading.magnitude;
			
			//divides the heading by its length to get a unit direction, so that distance 
			//covered is the same every frame
			direction = heading / distance;
			
			//player.transform.position is a displaced x/y/z relative to the object holding the script's position!!!
			//the enemy is looking at the player!
			transform.LookAt(player.transform.position);
			
			//if the player is close, then attack the player
			if(distance < attackRange) {
				//attacks the player and does damage if its range it < attackrange
				//activate an actual attackarea
				//if we want the zombie to loop attacks until the player leaves the trigger zone
				if(loopAttack) {
					//used for human style attacking
					if(!IsInvoking("LoopedAttack")) {
						// Repeats every 1.13 seconds to match the attack animation length.
						InvokeRepeating("LoopedAttack", 0.5f, 1.13f);
					}
				} else {
					//plays the attack animation
					animation.CrossFade(attackAnimation);
					
					//alternative way to fire collider -> invoke an attack at the same speed as the animation to
					//make the collider visible during the attack sequence
					if(!IsInvoking("Attack")) {
						InvokeRepeating("Attack", 0.5f, 1.13f);
					}
				}
			} else {
				//moves the object towards the player
				controller.Move(direction * speed * Time.deltaTime);
				
				//playes the walk animation
				animation.CrossFade(walkAnimation);
				
				
			
				//cancels the current invoke if it's invoked
				if(IsInvoking("Attack")) {
					//cancels any attack invokes
					CancelInvoke("Attack");
				}
			
				//cancels looped attacks if they're looping
				if(IsInvoking("LoopedAttack")) {
					//cancels looped attacks
					CancelInvoke("LoopedAttack");
				}
			}
		}
	}
	
	//deals damage to the enemy when he gets shot
	public void gotShot(float gunPower) {
		//decreases the hitpoints based on the power of the gun
		hitPointsRemaining = hitPointsRemaining - gunPower;
		
		//if the hitpoints are still above 0
		if(hitPointsRemaining > 0) {
			
			//starts a coroutine which allows the zombie to hunch over and "hit in pain" when it gets shot
			//when hitPointsRemaining > 0 and not currently in the hit tree
			if(isHit == false) {
				StartCoroutine("gotHit");
			}
		} else {
			
			//play a sound...similar to p_grenade
			if(!isKilled) {
				//play audio from randomize the death sound array
				audio.PlayOneShot(randDeathAudio());
				
				//sends a kill value when it's killed
				//"RegisterKill();" called once when dead per gun shot
				hitBoxScript.RegisterKill();
				
				//plays the animation
				animation.Play(dieAnimation);
				
				//sleeps it until it comes back
				Invoke("rise", 1.0f);
				
				//returns isKilled to register that the zombie is currently dead and can't be shot again
				isKilled = true;
				
				//changes layers so the enemy doesnt fly into the sky
				gameObject.layer = 9;
				head.layer = 9;
			}
		}
	}
	
	//called when the zombie gets shot, makes it hunch over and hit
	public IEnumerator gotHit() {
		isHit = true;
		
		animation.Play(hitAnimation);
		
		yield return new WaitForSeconds(0.5f);
		isHit = false;
	}
	
	//resets enemy transform values to be alive again at random locations
	public void rise() {
		//randomized location
		float x = Random.Range(0f, 15f);
		float z = Random.Range(20f, 35f);
		
		//to == 1 chance of making it positive or negative translation
		if(Random.Range(0f, 1f) > 0.5f) {
			x = -x;
		}
		
		//adds to each of the players starting positions
		x = player.transform.position.x + x;
		z = player.transform.position.z + z;
		
		//constructs a new vector3
		Vector3 transformPosition = new Vector3(x, 0.2f, z);
		
		//sets the new transform position to be the transformposition 
		transform.position = transformPosition;
		
		//returns is killed to false making the zombie alive again
		isKilled = false;
		
		//returns is hit to false
		isHit = false;
		
		//returns hitpoints remaining to be hitpoints again
		hitPointsRemaining = hitPoints;
		
		//changes layers back to normal
		gameObject.layer = 8;
		head.layer = 10;
		
		SetWalk(levelManager.getMissionInt());
		
		zTextures.setTexture();
	}
	
	//plays a random sound for the zombie to make in the audio array
	public void isClose() {
		//random number to limit how often the zombies give away their position
		float noise = Random.Range(0f, 1f);
		
		//if the number is > 0.5, make the noise
		if(noise > 0.5f) {
			audio.PlayOneShot(randVocAudio());
		}
	}
	
	//returns if the zombie is currently dead
	public bool isDead() {
		return isKilled;
	}
	
	//"Attack" only for when the zombie CAN deal damage (attackrange)
	public void Attack() {
		if(!isKilled) {
			//shows collider and does damage if the player is in it
			hitBoxScript.Flash(attackDamage);
		}
	}
	
	//plays attack animation in a big loop while the enemy is nearby
	public void LoopedAttack() {
		if(!isKilled) {
			// Alternates between the two attack animations on each call.
			if(attackBool) {
				//stops the walk animation and plays the attack
				animation.CrossFade(attackAnimation);
					
				//plays an attack automatically
				animation.Play(attackAnimation);
			
				//queues the idle animation to play after the attack is over
				animation.CrossFadeQueued(idleAnimation);
			
				attackBool = false;
			} else {
				//stops the walk animation and plays the attack
				animation.CrossFade(secondAttack);
					
				//plays an attack automatically
				animation.Play(secondAttack);
			
				//queues the idle animation to play after the attack is over
				animation.CrossFadeQueued(idleAnimation);
			
				attackBool = true;
			}
			//shows collider and does damage if the player is in it
			hitBoxScript.Flash(attackDamage);
		}
	}
	
	//return a randomized number
	private int randomNumber(int ceiling) {
		return Random.Range(0, ceiling);
	}
	
	//sets enemy walkanimation
	private void SetWalk(int missionInt) {
		switch(zombieType) {
			case "Zombie_Type1":
				SetWalkZombie_Type1(missionInt);
			break;
			case "Zombie_Male":
				SetWalkZombie_Male(missionInt);
			break;
			case "Zombie_Female":
				SetWalkZombie_Female(missionInt);
			break;
			case "Zombie_Fat":
				SetWalkZombie_Fat(missionInt);
			break;
			default:
				Debug.Log("Zombie walk animation problem!");
			break;
		}
		
		//adjust hitpoints for fast and slow walking speeds
		if(speed > 2) {
			// Fast walkers get half hit points: 5 becomes 2.5.
			hitPointsRemaining = hitPointsRemaining * .5f;
		}
	}
	
	private void SetWalkZombie_Type1(int missionInt) {
		//variable to hold index
		int index;
		
		switch(missionInt) {
			default:
				//runs the slow walk animation
				if(missionInt < 8) {
					// Integer Random.Range excludes the upper bound, so missions below 8 pick
					// indices 2 to 5 and later missions 0 to 5; walkAnimations and walkSpeeds need
					// six entries.
					index = Random.Range(2, 6);
				} else {
					index = Random.Range(0, 6);
				}
			
				//sets the walk animation
				walkAnimation = walkAnimations[index];
			
				//sets the speed to be the index speed
				speed = walkSpeeds[index];
			break;
		}
	}
	
	private void SetWalkZombie_Male(int missionInt) {
		//variable to hold index
		int index;
		
		switch(missionInt) {
			default:
				//runs the slow walk animation
				if(missionInt < 8) {
					// Indices 2 to 4 below mission 8, else 0 to 4; the arrays need five entries.
					index = Random.Range(2, 5);
				} else {
					index = Random.Range(0, 5);
				}
			
				//sets the walk animation
				walkAnimation = walkAnimations[index];
			
				//sets the speed to be the index speed
				speed = walkSpeeds[index];
			break;
		}
	}
	
	private void SetWalkZombie_Female(int missionInt) {
		//variable to hold index
		int index;
		
		switch(missionInt) {
			default:
				//runs the slow walk animation
				if(missionInt < 8) {
					index = Random.Range(2, 5);
				} else {
					index = Random.Range(0, 5);
				}
			
				//sets the walk animation
				walkAnimation = walkAnimations[index];
			
				//sets the speed to be the index speed
				speed = walkSpeeds[index];
			break;
		}
	}
	
	private void SetWalkZombie_Fat(int missionInt) {
		//variable to hold index
		int index;
		
		switch(missionInt) {
			default:
				//runs the slow walk animation
				if(missionInt < 8) {
					index = Random.Range(2, 5);
				} else {
					index = Random.Range(0, 5);
				}
			
				//sets the walk animation
				walkAnimation = walkAnimations[index];
			
				//sets the speed to be the index speed
				speed = walkSpeeds[index];
			break;
		}
	}
	
	//plays a random death sound
	private AudioClip randDeathAudio() {
		// Throws if the array is empty.
		return deathAudio[Random.Range(0, deathAudio.Length)];
	}
	
	//plays a random voc sound
	private AudioClip randVocAudio() {
		return vocAudio[Random.Range(0, vocAudio.Length)];
	}
}
