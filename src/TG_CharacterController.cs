/*
 * Drives one runner in a side-scrolling team. The leader speeds up over time and jumps on touch.
 * Each follower stays 1.5 units behind the character it follows, replays that character's jumps at
 * the same x positions and copies its power-up flags. Each frame, Update picks one movement mode
 * (fly, UFO or running), then checks ground contact, whether the runner is stuck or has fallen out
 * of the world, and the death and invincibility timers, and runs the tutorial prompts. Collisions
 * cost health or a power-up, and a fatal hit passes leadership on through the player manager; when
 * no players remain, the code offers an extra life, a revive or the lucky spin screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_CharacterController : MonoBehaviour {
	public TG_Theme theme;
	public GameObject balloonChatGameObject;
	public Text balloonChatText;

	/// <summary>
	/// Run speed along x. The leader raises it toward hSpeedMax, and followers copy it from
	/// whoToFollowController every frame.
	/// </summary>
	public float hSpeed;
	public float hSpeedMax;
	public float hAccelerateSpeed;
	public bool isMoving = true;
	/// <summary>
	/// Upward launch velocity of a plain jump. Horsey jumps and bounces use 1.5 times this value.
	/// </summary>
	public float vSpeed;
	/// <summary>
	/// Air jumps allowed before landing. jumpCounter is compared against it and goes back to 0 on
	/// landing.
	/// </summary>
	public int jumpMaxNum = 2;


	/// <summary>
	/// Vertical velocity set by each flap while the plane power-up is on. Plane taps are accepted
	/// even after jumpMaxNum jumps.
	/// </summary>
	public float planeVSpeed;
	public float flySpeed;
	/// <summary>
	/// Height at which fly and UFO modes stop climbing and start moving sideways.
	/// </summary>
	public float flyY;

	public bool grounded;
	public float groundDetectRadius;
	public LayerMask groundMask;

	public Rigidbody rigidBody;
	public Animator animator;
	private bool lookRight = true;

	public GameObject groundDetector;
	private int jumpCounter;

	public bool dead;
	private float deadCounter;
	private float deadAfterXSec = 5.0f;
	/// <summary>
	/// Queue of x positions where this character jumped, oldest first. The character following this
	/// one jumps when it reaches the front value, then removes that value.
	/// </summary>
	public List<float> jumpPosX;
	/// <summary>
	/// Same kind of queue for JumpBig's fixed launch; followers replay these entries with JumpBig.
	/// </summary>
	public List<float> jumpBigPosX;
	/// <summary>
	/// Set for the character driven by touches. Only the leader reads input, speeds up, checks for
	/// being stuck and shows tutorial prompts.
	/// </summary>
	[HideInInspector]
	public bool leader;

	public bool invincible;
	/// <summary>
	/// Seconds of invincibility after MakeInvincible, counted in CheckDying.
	/// </summary>
	public float invincibleTime = 2.0f;
	public float invincibleTimeCounter;

	/// <summary>
	/// The character this one trails. Followers read its position, speeds, jump queues and power-up
	/// flags every frame, so every non-leader needs whoToFollowController set.
	/// </summary>
	public GameObject whoToFollow;
	public TG_CharacterController whoToFollowController;
	[HideInInspector]
	public TG_Costume costume;
	public GameObject triggerCollider;

	public GameObject particleTrailIndividual;
	public GameObject particleTrailBike;
	public GameObject particleTrailPlane;
	public GameObject particleTrailFly;
	public GameObject particleTrailHorsey;
	public List<ParticleSystem> particleBoing;

	public GameObject particleFlyUp;
	public GameObject particleBang;
	public List<ParticleSystem> particleSystemBang;

	public List<ParticleSystem> particleUpUFOList;
	public GameObject particleUpUFO;
	public GameObject particleTrailUFO;
	public GameObject particleFastEffect;

	

	public GameObject shieldObj;

	[HideInInspector]
	public TG_SpriteFlickers spriteFlickers;
	private Camera cam;

	/// <summary>
	/// False until a follower first catches up. While it is false, the follower may wait with
	/// hSpeed 0 and drops jump entries that lie behind it.
	/// </summary>
	private bool alreadyFollow;

	public AudioSource audioSource;


	public Animator bike;
	public TG_Drone drone;
	public Animator plane;
	public Animator horsey;
	public TG_ShootDrone shootDrone;
	public Transform ufo;
	public bool bikeOn;
	public bool droneOn;
	public bool planeOn;
	public bool horseyOn;
	public bool ufoOn;
	public bool shootDroneOn;
	public bool flyOn;



	/// <summary>
	/// Makes the step-5 landing schedule Tutorial5 only once.
	/// </summary>
	private bool didTheJumpAndGrounded;
	/// <summary>
	/// Lets the step-3 gap prompt appear only once.
	/// </summary>
	private bool ableToGoToTutorialJump = true;

	/// <summary>
	/// Set when the white screen fades in at cruise height and cleared when it fades out on
	/// descent, so each fade plays once per UFO trip.
	/// </summary>
	private bool whiteBGPlayed;

	public TG_BlobProjector blobProjector;

	private bool diedSoundPlayed;

	/// <summary>
	/// Time the leader has spent advancing less than 0.03 units per frame; see CheckStuck.
	/// </summary>
	public float stuckTime;
	public Vector3 lastPos;

	/// <summary>
	/// Position where fly or UFO mode began. Cruise distance is measured from its x.
	/// </summary>
	public Vector3 flyStartPos;
	public float flyDistance;
	public bool flyDown;
	/// <summary>
	/// Landing point found by IsDownAGround. flyToTarget keeps it fixed until the next FlyOn or
	/// UFOOn, or until descent starts.
	/// </summary>
	public Vector3 flyTarget;
	public bool flyToTarget;

	/// <summary>
	/// charaHealth is the number of hits survived before a fatal one: GotHit subtracts 1 and kills
	/// only below 0.
	/// </summary>
	[Header("Chara Health")]
	public int charaHealth = 0;
	/// <summary>
	/// Health value last drawn by SetHealth; Update redraws whenever charaHealth differs from it.
	/// </summary>
	private int drawnHealth;
	public GameObject[] healthObj;

	void Awake(){
		cam = Camera.main;
	}

	/// <summary>
	/// Hides every health icon, then reads health 0.5 s later through Invoke. GetHealth uses
	/// costume.id, so costume must be assigned by then.
	/// </summary>
	void Start () {
		if(healthObj.Length > 0){
			for(int i = 0; i < healthObj.Length; i++){
				healthObj[i].SetActive(false);
			}
		}
		Invoke("GetHealth",0.5f);
		
		
	}
	private void GetHealth(){
		charaHealth = TG_HqManager.instance.trainingManger.GetHeroHealthById(costume.id);
		SetHealth();
	}
	/// <summary>
	/// Shows every icon while health is above 0: slots below charaHealth keep their current color,
	/// and the rest turn gray. At 0 or less all icons are hidden. Example: charaHealth 2 with three
	/// icons shows icons 0 and 1 normally and icon 2 gray.
	/// </summary>
	private void SetHealth(){
		if(healthObj.Length > 0){
				for(int i = 0; i < healthObj.Length; i++){
				if(charaHealth > 0){
					if(i <= charaHealth-1){
						healthObj[i].SetActive(true);
					}else{
						healthObj[i].SetActive(true);
						healthObj[i].GetComponent<SpriteRenderer>().color = Color.gray;
					}
				}else{
					healthObj[i].SetActive(false);
				}
			}
			
		}
		// Stores the drawn value, so Update redraws only after charaHealth changes.
		drawnHealth = charaHealth;
		
	}
	//When Get Prefab
	public void Init(){
		// Resets per-run state and caches components. The trail call hides the trail on followers,
		// and the shield appears only for a leader with the Shield item equipped, so leader must
		// already be set.
		diedSoundPlayed = false;
		jumpPosX = new List<float>();
		jumpBigPosX = new List<float>();
		rigidBody = GetComponent<Rigidbody>();
		spriteFlickers = GetComponent<TG_SpriteFlickers>();
		audioSource = GetComponent<AudioSource>();
		MakeParticleOn(true, false, false, false);
		if(leader && TG_HqManager.instance.itemShopManager.CheckEquipStatus("Shield")){
			shieldObj.SetActive(true);
		}
		shootDrone.charControl = this;




	}

	/// <summary>
	/// Turns every collider on the animator's object on or off. The fly and UFO climbs turn them
	/// off, and cruise or landing turns them back on.
	/// </summary>
	private void MakeCollidersTurn(bool on){
		Collider[] colliderArr = animator.gameObject.GetComponents<Collider>();
		for(int i = 0; i < colliderArr.Length; i++){
			colliderArr[i].enabled = on;
		}
	}
	/// <summary>
	/// Runs only for the leader. dist is the x gained since the previous frame; each frame under
	/// 0.03 adds its delta time, and one second of this in a row lifts the body 1 unit and restarts
	/// the count. At 60 fps with hSpeed 10 the body moves about 0.17 per frame, so only a near stop
	/// counts.
	/// </summary>
	private void CheckStuck(){
		if(leader){
			float dist = transform.position.x - lastPos.x;
			if(dist < 0.03f){
				stuckTime += Time.deltaTime;
			}else{
				stuckTime = 0;
			}
			if(stuckTime >= 1.0f){
				Vector3 p = transform.position;
				p.y = p.y+1;
				transform.position = p;
				stuckTime = 0;
			}
			lastPos = transform.position;
		}
	}
	
	/// <summary>
	/// Movement runs only while alive, with one mode per frame and flyOn checked before ufoOn. The
	/// stuck, fall, death-timer and tutorial checks run even after death.
	/// </summary>
	void Update () {
		
		if(!dead){
			if(flyOn){
				AlwaysFly();
			}else if(ufoOn){
				TeleportUfo();
			}else{
				if(leader){
						JumpMobile();
				}else{
					CheckLeaderJump();
				}
				AlwaysMove();
				if(animator != null) {
						animator.SetFloat("vSpeed", rigidBody.velocity.y);
				}
			}
			CheckGrounded();

			if(drawnHealth != charaHealth){
				SetHealth();
			}
		}


		CheckStuck();
		CheckFallAndDie();
		CheckDying();


		TutorialFunction();
	}

	/// <summary>
	/// Leader-only prompts chosen by tutorialStep. Steps 0 and 1 show a prompt within 5 units of
	/// the tutorial enemy or coin, and step 2 within 2.5 units of the obstacle; these calls repeat
	/// every frame while in range.
	/// </summary>
	private void TutorialFunction(){
		if(leader){
			if(TG_StaticVars.instance.tutorialOn){
				float distance = 0;
				if(TG_StaticVars.instance.tutorialStep == 0){
					//tutorial enemy
					if (TG_StaticVars.instance.enemyTutorial != null){
						distance = Vector3.Distance(transform.position, TG_StaticVars.instance.enemyTutorial.position);
						if(distance <= 5.0f){
							TG_StaticVars.instance.tutorialScreen.ShowTapEnemy();
						}
					}

				}else if(TG_StaticVars.instance.tutorialStep == 1){
					//tutorial coin
					if (TG_StaticVars.instance.coinTutorial != null){
						distance = Vector3.Distance(transform.position, TG_StaticVars.instance.coinTutorial.position);
						if(distance <= 5.0f){
							TG_StaticVars.instance.tutorialScreen.ShowTapCoin();
						}
					}
				}else if(TG_StaticVars.instance.tutorialStep == 2){
					//tutorial Obstacle
					if (TG_StaticVars.instance.obsTutorial != null){
						distance = Vector3.Distance(transform.position, TG_StaticVars.instance.obsTutorial.position);
						if(distance <= 2.5f){
							TG_StaticVars.instance.tutorialScreen.ShowTapObstacle();
						}
						
					}
				}else if(TG_StaticVars.instance.tutorialStep == 3 && ableToGoToTutorialJump){
					//tutorial Jump
					Vector3 pos = transform.position;
					pos.x+=1;
					Vector3 endPos = pos;
					endPos.y -=200;
					bool found = Physics.Linecast(pos, endPos, TG_StaticVars.instance.layerMaskGround);
					if(!found){
						TG_StaticVars.instance.tutorialScreen.ShowTapJump(false);
						ableToGoToTutorialJump = false;
					
					}

				}else if(TG_StaticVars.instance.tutorialStep == 5) {
					//tutorial Jump 2
					if(grounded && !didTheJumpAndGrounded){
						// Once the step-5 jump has landed, the finished prompt follows 0.6 s
						// later. Invoke runs on scaled time.
						didTheJumpAndGrounded = true;
						Invoke("Tutorial5", 0.6f);
					}
					
					
				}
			}
		}
		
		
	}
	/// <summary>
	/// Scheduled by TutorialFunction at step 5.
	/// </summary>
	private void Tutorial5(){
		TG_StaticVars.instance.tutorialScreen.ShowTapFinished(false);
	}

	/// <summary>
	/// Scheduled by TutorialUpdate when step 3 ends.
	/// </summary>
	private void Tutorial4(){
		TG_StaticVars.instance.tutorialScreen.ShowTapJump2();
	}

	/// <summary>
	/// After death, waits deadAfterXSec (5 s) before removing the body. If no players remain by
	/// then, it picks the outcome in order: an equipped Extra Life; then a revive, if Life
	/// Insurance is built, canRevive is true and either a rewarded ad or enough gems is available;
	/// otherwise the lucky spin screen, with distance counting stopped.
	/// </summary>
	private void CheckDying(){
		if(dead){
			deadCounter += Time.deltaTime;
			if(deadCounter >= deadAfterXSec){
				Vector3 v = rigidBody.velocity;
				v.x = 0;
				rigidBody.velocity = v;

				if(TG_PlayerManager.instance.allPlayers.Count <= 0){

					if(TG_HqManager.instance.itemShopManager.CheckEquipStatus("Extra Life")){
						Debug.Log("extra life dying");
						TG_StaticVars.instance.lastPlayerPos = transform.position;
						TG_PlayerManager.instance.ShowExtraLifeUI();
						TG_HqManager.instance.itemShopManager.UseItem("Extra Life");
					}else{
						if(TG_HqManager.instance.buildingManager.GetBuiltStatus("Life Insurance") && TG_GameManager.instance.canRevive){
							if(TG_AdsManager.instance.IsRewardedAdsAvailable() || TG_Statistic.instance.gem >= TG_GameManager.instance.revivePrice){
								TG_StaticVars.instance.lastPlayerPos = transform.position;
								TG_StaticVars.instance.inGameMenuBar.ShowReviveUI();
								// Clearing canRevive means the revive offer is not made again
								// until something sets the flag back.
								TG_GameManager.instance.canRevive = false;
							}else{
								TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn(0.5f);
								TG_StaticVars.instance.luckySpinScreen.ResetFlag();
								TG_StaticVars.instance.canAddDistance = false;
							}
						}else{
							TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn(0.5f);
							TG_StaticVars.instance.luckySpinScreen.ResetFlag();
							TG_StaticVars.instance.canAddDistance = false;
						}
					}
				
				}
				
				Destroy(gameObject);
			
			}	
		}

		// The invincibility countdown runs for dead and living characters alike and stops the
		// flicker when time is up.
		if(invincible){
			invincibleTimeCounter += Time.deltaTime;

			if(invincibleTimeCounter >= invincibleTime){
				invincibleTimeCounter = 0;
				invincible = false;
				spriteFlickers.StopFlicker();
			}
		}
	}

	/// <summary>
	/// The flag is always set. The flicker starts only after the game has started, but StopFlicker
	/// is still called when the timer ends.
	/// </summary>
	public void MakeInvincible(){
		invincible = true;
		if(TG_StaticVars.instance.gameStarted){
			spriteFlickers.StartFlicker();
		}
		
	}

	/// <summary>
	/// Does nothing while no object pooler exists. The death line scales with the game scale: with
	/// worldMinYAccordingToPlayer -5 and scale 1, the character is lost below y -15.
	/// </summary>
	private void CheckFallAndDie(){
		if(TG_ObjectPooler.instance == null)
			return;
		Vector3 p = transform.position;
		if(p.y < TG_StaticVars.instance.worldMinYAccordingToPlayer-(10.0f * TG_GameManager.instance.scale)){
		
			Vector3 v = rigidBody.velocity;
			v.x = 0;
			rigidBody.velocity = v;
			
			// A living leader leaves allPlayers and the manager picks a new leader. The old leader
			// hands over hSpeed so the run keeps its pace, and tells the camera where it was
			// before being destroyed.
			if(!dead){
				if(leader){
					if(!diedSoundPlayed){
						TG_SoundManager.instance.PlayDieSound();
						diedSoundPlayed = true;
					}
					
					
					TG_PlayerManager.instance.allPlayers.Remove(gameObject);
					TG_PlayerManager.instance.ChangeRole();
					TG_PlayerManager.instance.mainPlayer.GetComponent<TG_CharacterController>().hSpeed = hSpeed;
					cam.GetComponent<TG_CameraFollowTarget>().leaderLastPosX = transform.position.x;
					cam.GetComponent<TG_CameraFollowTarget>().changingTarget = true;

					// Destroy takes effect at the end of the frame, so the rest of this branch
					// still runs with this transform.
					Destroy(gameObject);
					if(TG_PlayerManager.instance.allPlayers.Count <= 0){
						TG_PlayerManager.instance.PutPowerUpOff();

						if(TG_HqManager.instance.itemShopManager.CheckEquipStatus("Extra Life")){
							Debug.Log("extra life dying");
							TG_StaticVars.instance.lastPlayerPos = transform.position;
							TG_PlayerManager.instance.ShowExtraLifeUI();
							TG_HqManager.instance.itemShopManager.UseItem("Extra Life");
						}else{

							if(TG_HqManager.instance.buildingManager.GetBuiltStatus("Life Insurance") && TG_GameManager.instance.canRevive){
								if(TG_AdsManager.instance.IsRewardedAdsAvailable() || TG_Statistic.instance.gem >= TG_GameManager.instance.revivePrice){
									TG_StaticVars.instance.lastPlayerPos = transform.position;
									TG_StaticVars.instance.inGameMenuBar.ShowReviveUI();
									TG_GameManager.instance.canRevive = false;
								}else{
									TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn(0.5f);
									TG_StaticVars.instance.luckySpinScreen.ResetFlag();
									TG_StaticVars.instance.canAddDistance = false;
								}
							}else{
								TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn(0.5f);
								TG_StaticVars.instance.luckySpinScreen.ResetFlag();
								TG_StaticVars.instance.canAddDistance = false;
							}

						}
						
					}

					


				}else if(!IsInvoking("BackToPlace")){
					// A living follower is put back behind its target after 1.5 s. IsInvoking
					// stops a new call from being scheduled on every frame it stays below the
					// line.
					Invoke("BackToPlace", 1.5f);
				}
			}else{
				// A dead leader, already removed from allPlayers by GotHit, decides the end of the
				// run here if it falls out before CheckDying's timer runs out. A dead follower
				// just waits for that timer.
				if(leader){
					if(!diedSoundPlayed){
						TG_SoundManager.instance.PlayDieSound();
						diedSoundPlayed = true;
					}
					if(TG_PlayerManager.instance.allPlayers.Count <= 0){
						TG_PlayerManager.instance.PutPowerUpOff();

						if(TG_HqManager.instance.itemShopManager.CheckEquipStatus("Extra Life")){
							Debug.Log("extra life dying");
							TG_StaticVars.instance.lastPlayerPos = transform.position;
							TG_PlayerManager.instance.ShowExtraLifeUI();
							TG_HqManager.instance.itemShopManager.UseItem("Extra Life");
						}else{

							if(TG_HqManager.instance.buildingManager.GetBuiltStatus("Life Insurance") && TG_GameManager.instance.canRevive){
								if(TG_AdsManager.instance.IsRewardedAdsAvailable() || TG_Statistic.instance.gem >= TG_GameManager.instance.revivePrice){
									TG_StaticVars.instance.lastPlayerPos = transform.position;
									TG_StaticVars.instance.inGameMenuBar.ShowReviveUI();
									TG_GameManager.instance.canRevive = false;
								}else{
									TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn(0.5f);
									TG_StaticVars.instance.luckySpinScreen.ResetFlag();
									TG_StaticVars.instance.canAddDistance = false;
								}
							}else{
								TG_StaticVars.instance.luckySpinScreen.DelayedFadeIn(0.5f);
								TG_StaticVars.instance.luckySpinScreen.ResetFlag();
								TG_StaticVars.instance.canAddDistance = false;
							}

						}
						
					}
					
					
					Destroy(gameObject);
				}
			}
			
			
		}
	}

	/// <summary>
	/// Places the follower 1.5 units behind its target and at the same height, takes the target's
	/// speed and marks the follower as caught up, so AlwaysMove skips its queue trimming. It then
	/// grants invincibility.
	/// </summary>
	void BackToPlace(){
		float gap = 1.5f;
		Vector3 p = transform.position;
		p = transform.position;
		alreadyFollow = true;
		
		p.x = whoToFollowController.transform.position.x - gap;
		p.y = whoToFollowController.transform.position.y;
		
		transform.position = p;
		hSpeed = whoToFollowController.hSpeed;
		MakeInvincible();
	}

	/// <summary>
	/// Replays the target's jumps. When this character's x reaches the oldest queued x, it snaps
	/// back to that exact x, jumps and removes the entry; its own Jump then queues the same x for
	/// the next follower. Example: the target jumped at x 42.0, so a follower at 41.9 waits, and at
	/// 42.1 it is moved to 42.0 and jumps. Nothing happens before alreadyFollow is true.
	/// </summary>
	void CheckLeaderJump(){
		if(!leader && whoToFollow != null){
			if(whoToFollowController.jumpPosX.Count > 0){
				float p = whoToFollowController.jumpPosX[0];
				if(whoToFollowController.jumpPosX.Count > 0){
					if(transform.position.x >= p && alreadyFollow){
						Vector3 pos = transform.position;
						pos.x = p;
						transform.position = pos;
						Jump();
						whoToFollowController.jumpPosX.RemoveAt(0);
					}
				}
			}
			if(whoToFollowController.jumpBigPosX.Count > 0){
				float p = whoToFollowController.jumpBigPosX[0];
				if(whoToFollowController.jumpBigPosX.Count > 0){
					if(transform.position.x >= p && alreadyFollow){
						Vector3 pos = transform.position;
						pos.x = p;
						transform.position = pos;
						JumpBig();
						whoToFollowController.jumpBigPosX.RemoveAt(0);
					}
				}
			}
		}else{
			if(whoToFollowController != null && whoToFollowController.jumpPosX.Count > 0){
				float p = whoToFollowController.jumpPosX[0];
				if(whoToFollowController.jumpPosX.Count > 0){
					if(transform.position.x >= p && alreadyFollow){
						Vector3 pos = transform.position;
						pos.x = p;
						transform.position = pos;
						Jump();
						whoToFollowController.jumpPosX.RemoveAt(0);
					}
				}
			}
			if(whoToFollowController != null && whoToFollowController.jumpBigPosX.Count > 0){
				float p = whoToFollowController.jumpBigPosX[0];
				if(whoToFollowController.jumpBigPosX.Count > 0){
					if(transform.position.x >= p && alreadyFollow){
						Vector3 pos = transform.position;
						pos.x = p;
						transform.position = pos;
						JumpBig();
						whoToFollowController.jumpBigPosX.RemoveAt(0);
					}
				}
			}
		}
	}

	/// <summary>
	/// Any jump after the first since landing triggers the double-jump animation. Jump sounds play
	/// only for the leader.
	/// </summary>
	void Jump(){
		Vector3 p = rigidBody.velocity;
		if(jumpCounter > 0){
			animator.SetTrigger("doubleJump");
			if(leader)
				TG_SoundManager.instance.PlayJumpDoubleSound();
		}else{

			if(leader)
				TG_SoundManager.instance.PlayJumpSound();
			
		}
		animator.SetBool("ground", false);
		// Plane flaps use planeVSpeed and, for the main character, add 0.5 to the manager's
		// powerUpTimeCounter. Horsey jumps use 1.5 times vSpeed, and only the plain jump lifts the
		// body 0.2 units before launch.
		if(planeOn){
			p.y = planeVSpeed;
			plane.SetTrigger("flipWings");
			if(TG_PlayerManager.instance.mainCharControl == this){
				TG_PlayerManager.instance.powerUpTimeCounter += 0.5f;	
			}
			
		}else if(horseyOn){
			p.y = vSpeed*1.5f;
			TG_SoundManager.instance.PlayHorseBoingSound();
		}else{
			
			Vector3 v = transform.position;
			v.y += 0.2f;
			transform.position = v;
			p.y = vSpeed;
		}
		
		rigidBody.velocity = p;
		// Any jump marks the game as started. The x goes into jumpPosX for the character behind,
		// and the jump counter and statistics rise.
		TG_StaticVars.instance.gameStarted = true;
		grounded = false;
		jumpPosX.Add(transform.position.x);
		jumpCounter ++;
		TG_Statistic.instance.jumpTimes++;
		TG_Statistic.instance.jumpTimesCurrent++;
	}

	/// <summary>
	/// Sets an upward velocity of 50 whatever vSpeed is. It runs when the plane power-up starts and
	/// when a follower replays it, and it also counts toward jumpCounter.
	/// </summary>
	void JumpBig(){
		Vector3 p = rigidBody.velocity;
				p.y = 50;
		rigidBody.velocity = p;
		TG_StaticVars.instance.gameStarted = true;
		grounded = false;
		jumpBigPosX.Add(transform.position.x);
		jumpCounter ++;
		TG_Statistic.instance.jumpTimes++;
		TG_Statistic.instance.jumpTimesCurrent++;
	}

	/// <summary>
	/// Checks each touch that began this frame. A tap counts when grounded, while jumps remain, or
	/// at any time with the plane on. A touch over UI ends the whole loop, so later touches in that
	/// frame are ignored, and nothing happens until the main menu bar has finished showing.
	/// </summary>
	public void JumpMobile(){
		for (int i = 0; i < Input.touchCount; i++){
			if (Input.GetTouch(i).phase == TouchPhase.Began){
				if(grounded || jumpCounter < jumpMaxNum || planeOn){
					if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)){
			            return;
			        }
			        
					if(TG_StaticVars.instance.mainMenuBar.showComplete){
						if(!TG_StaticVars.instance.mainMenuBar.hiding){
							TG_StaticVars.instance.mainMenuBar.Hide();
						}
						TG_StaticVars.instance.gameStarted = true;
						if(leader){
							// Boost items are checked in order and only the first equipped one is
							// used. The random power-up arrives 1.5 s later through a DOTween
							// delayed call.
							TG_HqManagerItemShop itemShopManager = TG_HqManager.instance.itemShopManager;
                    if (itemShopManager.CheckEquipStatus("Boost 250m"))
                        TG_PlayerManager.instance.MakePlayerFlyOn(250f);
                    else if (itemShopManager.CheckEquipStatus("Boost 500m"))
                        TG_PlayerManager.instance.MakePlayerFlyOn(500f);
                    else if (itemShopManager.CheckEquipStatus("Random Powerup"))
                        DOVirtual.DelayedCall(1.5f, GiveRandomPowerUp);
						}
						// The jump itself happens in TutorialUpdate, which during the tutorial may
						// advance a step instead.
						TutorialUpdate();
					}
				}
			}
		}
	}
	void GiveRandomPowerUp(){
        TG_PlayerManager.instance.ShowPowerUpUI();
        TG_HqManager.instance.itemShopManager.UseItem("Random Powerup");
    }

	/// <summary>
	/// Outside the tutorial, every accepted tap jumps. Inside it, a tap counts only while
	/// tutorialAbleToContinue is set, and NextTutorial returning false ends the current step: the
	/// step number rises, time scale returns to 1, the flag clears and the blind hides. Steps 2, 3
	/// and 4 also jump on that tap. Step 3 schedules Tutorial4 after 0.6 s, and step 5 turns the
	/// tutorial off in both managers.
	/// </summary>
	void TutorialUpdate(){
		if(!TG_StaticVars.instance.tutorialOn){
			Jump();
		}else{
			if(TG_StaticVars.instance.tutorialStep == 0 && TG_StaticVars.instance.tutorialAbleToContinue){
				if(TG_StaticVars.instance.tutorialScreen.NextTutorial() == false) {
					TG_StaticVars.instance.tutorialStep += 1;
					Time.timeScale = 1.0f;
					TG_StaticVars.instance.tutorialAbleToContinue = false;
					TG_StaticVars.instance.tutorialScreen.HideBlind();
				}
			}else if(TG_StaticVars.instance.tutorialStep == 1 && TG_StaticVars.instance.tutorialAbleToContinue){
				if(TG_StaticVars.instance.tutorialScreen.NextTutorial() == false) {
					TG_StaticVars.instance.tutorialStep += 1;
					Time.timeScale = 1.0f;
					TG_StaticVars.instance.tutorialAbleToContinue = false;

					TG_StaticVars.instance.tutorialScreen.HideBlind();
				}
			}else if(TG_StaticVars.instance.tutorialStep == 2 && TG_StaticVars.instance.tutorialAbleToContinue){
				
				if(TG_StaticVars.instance.tutorialScreen.NextTutorial() == false) {
					TG_StaticVars.instance.tutorialStep += 1;
					Time.timeScale = 1.0f;
					TG_StaticVars.instance.tutorialAbleToContinue = false;
					Jump();
					TG_StaticVars.instance.tutorialScreen.HideBlind();
				}
			}else if(TG_StaticVars.instance.tutorialStep == 3 && TG_StaticVars.instance.tutorialAbleToContinue){
				if(TG_StaticVars.instance.tutorialScreen.NextTutorial() == false) {
					Invoke("Tutorial4", 0.6f);
					TG_StaticVars.instance.tutorialStep += 1;
					Time.timeScale = 1.0f;
					TG_StaticVars.instance.tutorialAbleToContinue = false;
					Jump();
					TG_StaticVars.instance.tutorialScreen.HideBlind();
				}
			}else if(TG_StaticVars.instance.tutorialStep == 4 && TG_StaticVars.instance.tutorialAbleToContinue){
				if(TG_StaticVars.instance.tutorialScreen.NextTutorial() == false) {
					TG_StaticVars.instance.tutorialStep += 1;
					Time.timeScale = 1.0f;
					TG_StaticVars.instance.tutorialAbleToContinue = false;
					Jump();	
					TG_StaticVars.instance.tutorialScreen.HideBlind();
				}
			}else if(TG_StaticVars.instance.tutorialStep == 5 && TG_StaticVars.instance.tutorialAbleToContinue){
				if(TG_StaticVars.instance.tutorialScreen.NextTutorial() == false) {
					TG_StaticVars.instance.tutorialStep++;
					Time.timeScale = 1.0f;
					TG_StaticVars.instance.tutorialAbleToContinue = false;
					TG_StaticVars.instance.tutorialScreen.HideBlind();
					TG_StaticVars.instance.tutorialScreen.gameObject.SetActive(false);
					TG_GameManager.instance.tutorialOn = false;
					TG_StaticVars.instance.tutorialOn = false;
				}
			}
		}
	}


	/// <summary>
	/// Sets screenCaptured once, after the leader has started the game.
	/// </summary>
	void LateUpdate(){
		if(TG_Statistic.instance == null)
			return;
		if(leader && TG_StaticVars.instance.gameStarted && !TG_StaticVars.instance.screenCaptured){
			TG_StaticVars.instance.screenCaptured = true;
		}
	}


	/// <summary>
	/// Splits the screen: a tap on the left half jumps and a tap on the right half attacks. Jump
	/// raises the counter and statistics.
	/// </summary>
	public void JumpOrAttack(){
		for (int i = 0; i < Input.touchCount; i++){
			if (Input.GetTouch(i).phase == TouchPhase.Began){
				if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(Input.GetTouch(i).fingerId)){
		            return;
		        }
				if(TG_StaticVars.instance.mainMenuBar.showComplete){
					if(!TG_StaticVars.instance.mainMenuBar.hiding){
						TG_StaticVars.instance.mainMenuBar.Hide();
					}
					if(Input.GetTouch(i).position.x <= Screen.width*0.5f){
						if(grounded || jumpCounter < jumpMaxNum){
							Jump();
						}
					}else{
						Attack();
					}

					TG_StaticVars.instance.gameStarted = true;
					

				}
			}
		}
	}

	/// <summary>
	/// On-screen jump button. As with JumpOrAttack, Jump raises the counter and jump statistics.
	/// </summary>
	public void JumpUI(){
		if(grounded || jumpCounter < jumpMaxNum){
			Jump();
		}
	}


	/// <summary>
	/// Keyboard control. The raw horizontal axis is -1, 0 or 1; it sets x velocity scaled by delta
	/// time and turns the sprite through Flip. The Jump button uses the same jump limit but sets
	/// velocity directly, skipping Jump's queue and statistics.
	/// </summary>
	private void ControlPlatformer(){
		float moveH = Input.GetAxisRaw ("Horizontal");
		Vector3 p = rigidBody.velocity;
		if (moveH != 0) {
			p.x = hSpeed * moveH * Time.deltaTime;
			rigidBody.velocity = p;
			
			if(moveH > 0 && !lookRight){
				Flip();
				lookRight = true;
			}else if(moveH < 0 && lookRight){
				Flip();
				lookRight = false;
			}	
		}else{
			p.x = 0;
			rigidBody.velocity = p;
		}
		if(grounded || jumpCounter < jumpMaxNum ){
			bool jump = Input.GetButtonDown("Jump");
			if (jump) {
				animator.SetBool("ground", false);
				p.y = vSpeed;
				rigidBody.velocity = p;
				jumpCounter ++;
			}
		}
	}

	public void Attack(){
		animator.SetTrigger("attack");
	}

	/// <summary>
	/// The character counts as grounded when any collider on groundMask overlaps the sphere at
	/// groundDetector. The jump counter resets only when vertical velocity is at most 1, so the
	/// frame after a launch, still touching ground while rising at vSpeed, does not give the jumps
	/// back.
	/// </summary>
	private void CheckGrounded(){
		Collider[] collider = Physics.OverlapSphere(groundDetector.transform.position, groundDetectRadius, groundMask.value);
		if (collider != null && collider.Length > 0) {
			grounded = true;
			
		}else{	
			grounded = false;
		}
		if (collider != null && collider.Length > 0) {
			if (rigidBody.velocity.y <= 1f) {
				jumpCounter = 0;
			}
			
			
		}
		if(animator != null) {
			animator.SetBool("ground", grounded);
		}
		// Any landing turns isMoving back on.
		if(!isMoving && grounded){
			isMoving = true;
		}

		// With the horsey on, every grounded frame launches again at 1.5 times vSpeed, so the
		// character keeps bouncing without taps.
		if(horseyOn){
			if(grounded){
				Vector3 v = rigidBody.velocity;
				v.y = vSpeed*1.5f;
				rigidBody.velocity = v;
				TG_SoundManager.instance.PlayHorseBoingSound();
				PlayBoingParticle();
			}
			
		}
		
		
	}

	/// <summary>
	/// Draws the ground-check sphere in the editor. When no detector is assigned, it uses the
	/// object tagged GroundDetector.
	/// </summary>
	void OnDrawGizmosSelected(){
		if(groundDetector == null){
			groundDetector = GameObject.FindGameObjectWithTag("GroundDetector");
		}
		Gizmos.color = Color.red;
		Gizmos.DrawSphere(groundDetector.transform.position, groundDetectRadius);
		
	}

	/// <summary>
	/// Once a target is set, returns true without casting again. Otherwise it casts 200 units down
	/// on the ground layer. On a hit it aims at posMid when the collider's parent holds a
	/// TG_Building, and at the collider's position otherwise; it reads the parent, so ground
	/// colliders on this layer need a parent transform.
	/// </summary>
	private bool IsDownAGround(){

		if(flyToTarget){
			return true;
		}
		Vector3 pos = transform.position;
		Vector3 endPos = pos;
		endPos.y -=200;
		RaycastHit hit;
		bool found = Physics.Linecast(pos, endPos, out hit , TG_StaticVars.instance.layerMaskGround);
		if(found){
			//check for storey building length
			TG_Building building = hit.collider.transform.parent.gameObject.GetComponent<TG_Building>();
			if(building != null){
				flyTarget = building.posMid;
			}else{
				flyTarget = hit.collider.transform.position;
			}
			
			
			flyToTarget = true;
		}
		return found;
	}
	/// <summary>
	/// Clears both jump queues every frame, so no jumps from before this mode are replayed. The
	/// leader climbs at 20 units per second with gravity off until flyY, then cruises hidden at
	/// 0.75 times flySpeed. Once it has covered the distance given by the Teleporting Ufo value and
	/// ground lies below, it starts down when its x passes flyTarget.x.
	/// </summary>
	private void TeleportUfo(){
		jumpPosX.Clear();
		jumpBigPosX.Clear();
		if(leader){

			// On descent the white screen fades out once, colliders come back, and the UFO object
			// flies up to y 50, then reattaches hidden. UFOOff runs on landing.
			if(flyDown){
				TG_SoundManager.instance.stopMultiFunctionSound();

				if(whiteBGPlayed){
					TG_StaticVars.instance.whiteBG.SetActive(true);
					TG_StaticVars.instance.whiteBG.GetComponent<DOTweenAnimation>().DORestartById("fadeOut");
					whiteBGPlayed = false;

					MakeCollidersTurn(true);
					TG_SoundManager.instance.PlayUFODownSound();
				}
				
				MakeVisible(true);

				if(ufo.parent != null){
					ufo.SetParent(null);
					// SetUpdate(true) makes this DOTween tween run on unscaled time, so it is not
					// affected by Time.timeScale.
					ufo.DOMoveY(50.0f, 0.5f).SetUpdate(true).OnComplete(SetBackToParent);
				}
				
				rigidBody.useGravity = true;
				Vector3 v = rigidBody.velocity;
				v.x = 0;
				rigidBody.velocity = v;
				if(animator != null) {
					animator.SetFloat("vSpeed", rigidBody.velocity.y);
					animator.SetBool("poseMode", false);
					animator.SetBool("fly", false);
				}
				
				
				if(grounded){
					UFOOff();
				}
				particleTrailUFO.SetActive(false);
				particleUpUFO.SetActive(false);
				particleFastEffect.SetActive(false);

				TG_PlayerManager.instance.PutPowerUpOff();
			}else{
				
				
				if(transform.position.y >= flyY){
					// The white fade-in and fly sound play only on the first frame at cruise
					// height.
					if(!whiteBGPlayed){
						TG_StaticVars.instance.whiteBG.SetActive(true);
						TG_StaticVars.instance.whiteBG.GetComponent<DOTweenAnimation>().DORestartById("fadeIn");
						TG_SoundManager.instance.PlayUFOFlySound();
						whiteBGPlayed = true;
					}
					ufo.SetParent(transform);
					rigidBody.useGravity = false;
					Vector3 v = rigidBody.velocity;
					v.x = flySpeed*0.75f;
					v.y = 0;
					rigidBody.velocity = v;
					
					animator.SetBool("poseMode", false);
					MakeVisible(false);
					float dist = transform.position.x - flyStartPos.x;
					float alldistance = TG_HqManager.instance.powerupManager.GetPowerupValue("Teleporting Ufo");
					// Example: flyStartPos.x 100 and a value of 60 start the ground search at x
					// 160. Descent begins once x reaches the found target's x.
					if(dist >= alldistance && IsDownAGround()){
						if(transform.position.x >= flyTarget.x){
							flyDown = true;
							v.x = 0;
							v.y = 0;
							rigidBody.velocity = v;
							flyToTarget = false;
						}
					}
						particleTrailUFO.SetActive(true);
						particleFastEffect.SetActive(true);
						particleUpUFO.SetActive(false);

				}else{
					// Gravity is still on only during the first climbing frame, so the up sound
					// plays once.
					if(rigidBody.useGravity){
						TG_SoundManager.instance.PlayUFOUpSound();
						rigidBody.useGravity = false;
					}
					Vector3 v = rigidBody.velocity;
					v.x = 0;
					v.y = 0;
					rigidBody.velocity = v;
					Vector3 trans = transform.position;
					trans.y += 20.0f * Time.deltaTime;
					transform.position = trans;
					animator.SetBool("poseMode", true);
				}
			}
		}else{
			// Followers are held 1.5 units behind their target at the same height. They copy its
			// UFO state and flyDown and show or hide in the same way.
			rigidBody.useGravity = false;
			float gap = 1.5f;
			Vector3 v = transform.position;
			alreadyFollow = true;
			
			float tempXpos = whoToFollowController.transform.position.x - gap;
			v.x = tempXpos;
			v.y = whoToFollowController.transform.position.y;
			
			transform.position = v;

			if(whoToFollowController.ufoOn && !ufoOn){
				UFOOn();
			}else if(!whoToFollowController.ufoOn && ufoOn){
				UFOOff();
			}
			

			flyDown = whoToFollowController.flyDown;
			if(flyDown){
				rigidBody.useGravity = true;

				animator.SetFloat("vSpeed", rigidBody.velocity.y);
				animator.SetBool("poseMode", false);
				
				MakeVisible(true);
			}else{
				if(transform.position.y >= flyY){
					animator.SetBool("poseMode", false);
					MakeVisible(false);
				}else{
					animator.SetBool("poseMode", true);
				}
			}
			
		}
	}

	/// <summary>
	/// Uses the same three phases as TeleportUfo but stays visible: a climb at 7 units per second
	/// with colliders off, a cruise at flySpeed, then a descent once the character is flyDistance
	/// past flyStartPos, ground lies below and x has passed flyTarget.x. FlyOff runs on landing.
	/// </summary>
	private void AlwaysFly(){
		jumpPosX.Clear();
		jumpBigPosX.Clear();
		if(leader){
			if(flyDown){
				MakeCollidersTurn(true);
				rigidBody.useGravity = true;
				Vector3 v = rigidBody.velocity;
				v.x = 0;
				rigidBody.velocity = v;
				if(animator != null) {
					animator.SetFloat("vSpeed", rigidBody.velocity.y);
					animator.SetBool("poseMode", false);
					animator.SetBool("fly", false);
				}
				if(grounded){
					FlyOff();
				}
				
				if(particleFlyUp != null){
					particleFlyUp.SetActive(false);
					particleBang.SetActive(false);
					particleTrailFly.SetActive(false);
					particleFastEffect.SetActive(false);
				}
				TG_SoundManager.instance.stopMultiFunctionSound();
				TG_SoundManager.instance.StopMotorSound();
			}else{
				if(transform.position.y >= flyY){
					rigidBody.useGravity = false;
					Vector3 v = rigidBody.velocity;
					v.x = flySpeed;
					v.y = 0;
					rigidBody.velocity = v;
					animator.SetBool("poseMode", false);
					animator.SetBool("fly", true);

					float dist = transform.position.x - flyStartPos.x;
					if(dist >= flyDistance && IsDownAGround()){
						if(transform.position.x >= flyTarget.x){
							flyDown = true;
							v.x = 0;
							v.y = 0;
							rigidBody.velocity = v;
							flyToTarget = false;
						}
					}

					// The bang particles are inactive only on the first cruise frame, so colliders
					// come back and the blast and sounds play once. When particleFlyUp is null,
					// all of this particle work is skipped, including the collider switch.
					if(particleFlyUp != null){
						particleFlyUp.SetActive(false);
						if( !particleBang.activeInHierarchy ){
							MakeCollidersTurn(true);
							particleBang.SetActive(true);

							for(int i = 0, size = particleSystemBang.Count; i < size; i++){
								particleSystemBang[i].Play();
							}

							TG_SoundManager.instance.PlayFlyBlastSound();
							TG_SoundManager.instance.PlayFlyAwaySound();
						}
						particleTrailFly.SetActive(true);
						particleFastEffect.SetActive(true);

					}
				}else{
					// During the first climbing frame gravity is still on, so the up sound plays
					// and colliders go off only once.
					if(rigidBody.useGravity){
						TG_SoundManager.instance.PlayFlyUpSound();
						rigidBody.useGravity = false;
						MakeCollidersTurn(false);
					}
					Vector3 v = rigidBody.velocity;
					v.x = 0;
					v.y = 0;
					rigidBody.velocity = v;
					Vector3 trans = transform.position;
					trans.y += 7.0f * Time.deltaTime;
					transform.position = trans;
					animator.SetBool("poseMode", true);
					animator.SetBool("fly", false);
					if(particleFlyUp != null){
						particleFlyUp.SetActive(true);
						particleBang.SetActive(false);
						particleTrailFly.SetActive(false);
						particleFastEffect.SetActive(false);
					}
				}
			}
		}else{
			// Followers are held 1.5 units behind their target, copy its fly state and flyDown,
			// and match its animation phase.
			rigidBody.useGravity = false;
			float gap = 1.5f;
			Vector3 v = transform.position;
			alreadyFollow = true;
			
			float tempXpos = whoToFollowController.transform.position.x - gap;
			v.x = tempXpos;
			v.y = whoToFollowController.transform.position.y;
			
			transform.position = v;
			
			if(whoToFollowController.flyOn && !flyOn){
				FlyOn();
			}else if(!whoToFollowController.flyOn && flyOn){
				FlyOff();
			}

			flyDown = whoToFollowController.flyDown;
			if(flyDown){
				rigidBody.useGravity = true;

				animator.SetFloat("vSpeed", rigidBody.velocity.y);
				animator.SetBool("poseMode", false);
				animator.SetBool("fly", false);
				
			}else{
				if(transform.position.y >= flyY){
					animator.SetBool("poseMode", false);
					animator.SetBool("fly", true);
				}else{
					animator.SetBool("poseMode", true);
					animator.SetBool("fly", false);
				}

				
			}
			
		}
	}

	/// <summary>
	/// Running mode turns gravity back on. The leader sets x velocity to hSpeed while isMoving, and
	/// once the game has started outside the tutorial it speeds up by hAccelerateSpeed per second,
	/// up to hSpeedMax. Example: hSpeed 10, hAccelerateSpeed 0.5 and hSpeedMax 20 reach the cap
	/// after 20 s.
	/// </summary>
	private void AlwaysMove(){
		rigidBody.useGravity = true;
		if(leader){
			if(isMoving){
				Vector3 v = rigidBody.velocity;
				v.x = hSpeed;
				rigidBody.velocity = v;
			}
			if(TG_StaticVars.instance != null){
				if(TG_StaticVars.instance.gameStarted && !TG_StaticVars.instance.tutorialOn) {
					hSpeed += hAccelerateSpeed*Time.deltaTime;
					if(hSpeed > hSpeedMax){
						hSpeed = hSpeedMax;
					}
				}
			}
			

			if(animator != null) {
				animator.SetFloat("hSpeed", Mathf.Abs(hSpeed));
				// The run animation plays at hSpeed divided by 10, so at 1x for speed 10 and 2x
				// for speed 20.
				animator.SetFloat("runAnimSpeedMult", Mathf.Abs(hSpeed)/10.0f);
			}

		}else{
			
			
			// A follower that has never caught up and is within 1.5 units of its target waits with
			// hSpeed 0.
			float gap = 1.5f;
			Vector3 p = transform.position;

			// check if the teammate full stopped
			if(whoToFollowController.transform.position.x - p.x < gap && !alreadyFollow){
				hSpeed = 0;
				
			}else{
				
			
				
				// On first catching up, jumps the target made behind this follower's x are dropped
				// from the front of both queues, so they are never replayed. Example: queue [3, 8,
				// 15] with the follower at x 10 leaves [15].
				if(!alreadyFollow){
					if(whoToFollowController.jumpPosX.Count > 0){
						float jump = whoToFollowController.jumpPosX[0];
						
						
						
						while(jump < transform.position.x){
							whoToFollowController.jumpPosX.RemoveAt(0);
							if(whoToFollowController.jumpPosX.Count > 0){
								jump = whoToFollowController.jumpPosX[0];
							}else{
								break;
							}
							
						}
						
					}
					
					if(whoToFollowController.jumpBigPosX.Count > 0){
						float jump = whoToFollowController.jumpBigPosX[0];
						
						while(jump < transform.position.x){
							whoToFollowController.jumpBigPosX.RemoveAt(0);
							if(whoToFollowController.jumpBigPosX.Count > 0){
								jump = whoToFollowController.jumpBigPosX[0];
							}else{
								break;
							}
							
						}
					}
				}
				
				
				
				alreadyFollow = true;
				
				// While the target is grounded, the follower snaps to 1.5 units behind it. While
				// the target is in the air, the follower is only moved forward, never back.
				float tempXpos = whoToFollowController.transform.position.x - gap;
				
				
				//To fix bug jump down a level and slide to get behind
				
				if(whoToFollowController.grounded){
					p.x = tempXpos;
				}else{
					
					if(tempXpos >= p.x){
						p.x = tempXpos;
					}
				}
				
				transform.position = p;
				hSpeed = whoToFollowController.hSpeed;
				hSpeedMax = whoToFollowController.hSpeedMax;
				hAccelerateSpeed = whoToFollowController.hAccelerateSpeed;

				// The target's x velocity is copied only while the target is alive and the
				// velocity is positive.
				if(!whoToFollowController.dead){
					Vector3 v = rigidBody.velocity;
					v.x = whoToFollowController.rigidBody.velocity.x;
					if(v.x > 0) {
						rigidBody.velocity = v;
					}
					
				}

				if(animator != null) {
					animator.SetFloat("hSpeed", Mathf.Abs(whoToFollowController.hSpeed));
					animator.SetFloat("runAnimSpeedMult", Mathf.Abs(whoToFollowController.hSpeed)/10.0f);
				}
			}

			// The follower copies each of the target's power-up flags by calling the matching On
			// or Off method whenever they differ. Several of these On methods also set the
			// manager's powerUpTime.
			if(whoToFollowController.bikeOn && !bikeOn){
				PowerupBikeOn();
			}else if(!whoToFollowController.bikeOn && bikeOn){
				PowerupBikeOff();
			}

			if(whoToFollowController.droneOn && !droneOn){
				PowerupDroneOn();
			}else if(!whoToFollowController.droneOn && droneOn){
				PowerupDroneOff();
			}

			if(whoToFollowController.planeOn && !planeOn){
				PowerupPlaneOn();
			}else if(!whoToFollowController.planeOn && planeOn){
				PowerupPlaneOff();
			}

			if(whoToFollowController.horseyOn && !horseyOn){
				PowerupHorseyOn();
			}else if(!whoToFollowController.horseyOn && horseyOn){
				PowerupHorseyOff();
			}

			if(whoToFollowController.shootDroneOn && !shootDroneOn){
				PowerupShootDroneOn();
			}else if(!whoToFollowController.shootDroneOn && shootDroneOn){
				PowerupShootDroneOff();
			}

			if(whoToFollowController.flyOn && !flyOn){
				FlyOn();
			}else if(!whoToFollowController.flyOn && flyOn){
				FlyOff();
			}

			if(whoToFollowController.ufoOn && !ufoOn){
				UFOOn();
			}else if(!whoToFollowController.ufoOn && ufoOn){
				UFOOff();
			}
		}

		// The plane trail shows only while the plane is grounded. With no vehicle on and the
		// character alive, only the individual trail is requested, and MakeParticleOn hides it for
		// followers.
		if(bikeOn || planeOn || horseyOn){
			bool specialPlane = false;
			if(planeOn && grounded){
				specialPlane = true;
			}
			MakeParticleOn(false, bikeOn, specialPlane, horseyOn);
		}else if(!dead){
			MakeParticleOn(true);
		}

		if(horseyOn){
			horsey.SetBool("grounded", grounded);
			horsey.SetFloat("vSpeed", rigidBody.velocity.y);
		}
	}

	private void PlayBoingParticle(){
		for(int i = 0, size = particleBoing.Count; i < size; i++){
			particleBoing[i].gameObject.SetActive(true);
			particleBoing[i].Play();
		}
	}

	/// <summary>
	/// Uses the animator's plane flag and sets the manager's power-up time from the Jumping Horsey
	/// value.
	/// </summary>
	public void PowerupHorseyOn(){
		animator.SetBool("plane", true);
		if(horsey != null)
			horsey.gameObject.SetActive(true);
		horseyOn = true;
		float val = TG_HqManager.instance.powerupManager.GetPowerupValue("Jumping Horsey");
		TG_PlayerManager.instance.powerUpTime = val;
		
	}

	public void PowerupHorseyOff(){
		animator.SetBool("plane", false);
		if(horsey != null)
			horsey.gameObject.SetActive(false);
		horseyOn = false;
	}

	public void PowerupShootDroneOn(){
		shootDrone.Show();
		shootDroneOn = true;
	}
	public void PowerupShootDroneOff(){
		shootDrone.Hide();
		shootDroneOn = false;
	}


	public void PowerupBikeOn(){
		animator.SetBool("bike", true);
		// Doubles the maximum once, not again for a bike taken while one is on, and jumps
		// straight to it. Off does not halve it back: PutPowerUpOff restores the saved speed, and
		// followers copy hSpeedMax from their target every frame.
		if(!bikeOn)
			hSpeedMax *= 2f;
		hSpeed = hSpeedMax;
		TG_SoundManager.instance.PlayMotorSound();
		if(bike != null)
			bike.gameObject.SetActive(true);
		bikeOn = true;
		float val = TG_HqManager.instance.powerupManager.GetPowerupValue("Super Motor");
		TG_PlayerManager.instance.powerUpTime = val;
	}

	public void PowerupBikeOff(){
		animator.SetBool("bike", false);
		TG_SoundManager.instance.StopMotorSound();
		if(bike != null)
			bike.gameObject.SetActive(false);
		bikeOn = false;
	}

	/// <summary>
	/// A leader launches with JumpBig at once, which queues its x, so followers get the launch by
	/// replay.
	/// </summary>
	public void PowerupPlaneOn(){
		animator.SetBool("plane", true);
		if(plane != null)
			plane.gameObject.SetActive(true);
		planeOn = true;
		float val = TG_HqManager.instance.powerupManager.GetPowerupValue("Yellow Bird");
		TG_PlayerManager.instance.powerUpTime = val;
		if(leader){
			JumpBig();
		}
	}

	public void PowerupPlaneOff(){
		animator.SetBool("plane", false);
		if(plane != null)
			plane.gameObject.SetActive(false);
		planeOn = false;
	}

	public void PowerupDroneOn(){
		if(drone != null){
			drone.gameObject.SetActive(true);
			drone.FadeIn();
		}
		float val = TG_HqManager.instance.powerupManager.GetPowerupValue("Coin Drone");
		TG_PlayerManager.instance.powerUpTime = val;

		droneOn = true;
	}

	public void PowerupDroneOff(){
		if(drone != null){
			drone.FadeOut();
		}
		droneOn = false;
	}


	/// <summary>
	/// Clears any set landing target and records the start point, so cruise distance is measured
	/// from here. For the leader, the running trail is swapped for the fly-up particles.
	/// </summary>
	public void FlyOn(){
		flyToTarget = false;
		flyOn = true;
		animator.SetBool("fly", true);
		flyDown = false;
		flyStartPos = transform.position;
		if(particleFlyUp != null){
			particleFlyUp.SetActive(true);
			particleBang.SetActive(false);
			particleTrailFly.SetActive(false);
			if(leader){
				particleTrailIndividual.SetActive(false);
			}
		}

	}

	
	/// <summary>
	/// Leaving fly mode always grants invincibility and, for the leader, brings back the running
	/// trail.
	/// </summary>
	public void FlyOff(){
		flyOn = false;
		MakeInvincible();
		if(animator != null) {
				animator.SetFloat("vSpeed", rigidBody.velocity.y);
				animator.SetBool("poseMode", false);
				animator.SetBool("fly", false);
			}
		if(particleFlyUp != null){
			particleFlyUp.SetActive(false);
			particleBang.SetActive(false);
			particleTrailFly.SetActive(false);
			if(leader){
				particleTrailIndividual.SetActive(true);
			}
		}
	}

	void PlayParticleUFO(){
		for(int i = 0, size = particleUpUFOList.Count; i < size; i++){
			particleUpUFOList[i].Play();
		}
	}

	/// <summary>
	/// Hides or shows the character by turning both the animator and its sprite renderer off or on.
	/// </summary>
	private void MakeVisible(bool visible){
		animator.enabled = visible;
		animator.gameObject.GetComponent<SpriteRenderer>().enabled = visible;
	}

	/// <summary>
	/// For the leader, the UFO is detached, placed at y 50 above the character and slides down to
	/// flyY in 0.5 s regardless of time scale. Colliders go off for every character entering UFO
	/// mode.
	/// </summary>
	public void UFOOn(){
		flyToTarget = false;
		ufoOn = true;
		animator.SetBool("poseMode", true);
		flyDown = false;
		flyStartPos = transform.position;
		if(leader){
			particleUpUFO.SetActive(true);
			particleTrailUFO.SetActive(false);
			particleFastEffect.SetActive(false);
			ufo.gameObject.SetActive(true);
			ufo.SetParent(null);

			Vector3 pos = transform.position;
			pos.y = 50.0f;
			ufo.position = pos;
			ufo.DOMoveY(flyY, 0.5f).SetUpdate(true);
			PlayParticleUFO();
		}
		MakeCollidersTurn(false);
	}

	/// <summary>
	/// Restores colliders and visibility, grants invincibility and turns all UFO particles off.
	/// </summary>
	public void UFOOff(){
		MakeCollidersTurn(true);
		ufoOn = false;

		MakeVisible(true);
		MakeInvincible();
		if(animator != null) {
			animator.SetFloat("vSpeed", rigidBody.velocity.y);
			animator.SetBool("poseMode", false);
		}
		particleUpUFO.SetActive(false);
		particleTrailUFO.SetActive(false);
		particleFastEffect.SetActive(false);
	}

	/// <summary>
	/// Completion callback of the UFO's exit tween in TeleportUfo; reattaches the UFO and hides it.
	/// </summary>
	private void SetBackToParent(){
		ufo.SetParent(transform);
		ufo.gameObject.SetActive(false);
	}

	/// <summary>
	/// Followers never show trails. For the leader, each flag turns its trail on or off. With plane
	/// off, the plane particle is stopped but stays active, and the ufo flag can only turn the UFO
	/// trail off here.
	/// </summary>
	public void MakeParticleOn(bool individual, bool bike = false, bool plane = false, bool horsey = false, bool ufo = false){
		if(!leader){
			particleTrailIndividual.SetActive(false);
			return;
		}

		if(individual){
			if(particleTrailIndividual != null){
				if(!particleTrailIndividual.activeInHierarchy){
					particleTrailIndividual.SetActive(true);
				}
			}
		}else{
			if(particleTrailIndividual != null){
				if(particleTrailIndividual.activeInHierarchy){
					particleTrailIndividual.SetActive(false);
				}
			}
		}

		if(bike){
			if(particleTrailBike != null){
				if(!particleTrailBike.activeInHierarchy){
					particleTrailBike.SetActive(true);
				}
			}
		}else{
			if(particleTrailBike != null){
				if(particleTrailBike.activeInHierarchy){
					particleTrailBike.SetActive(false);
				}
			}
		}

		if(plane){
			if(particleTrailPlane != null){
				particleTrailPlane.SetActive(true);
				particleTrailPlane.GetComponent<TG_ParticlePlane>().PlayParticle();
			}
		}else{
			if(particleTrailPlane != null){
				if(particleTrailPlane.activeInHierarchy){
					particleTrailPlane.GetComponent<TG_ParticlePlane>().StopParticle();
				}
			}
		}

		if(horsey){
			if(particleTrailHorsey != null){
					particleTrailHorsey.SetActive(true);
			}
		}else{
			if(particleTrailHorsey != null){
				if(particleTrailHorsey.activeInHierarchy){
					particleTrailHorsey.SetActive(false);
				}
			}
		}

		if(!ufo){
			if(particleTrailUFO != null){
				if(particleTrailUFO.activeInHierarchy){
					particleTrailUFO.SetActive(false);
				}
			}
		}
	}

	

	/// <summary>
	/// Mirrors the character by negating its x scale.
	/// </summary>
	void Flip(){
		Vector3 scale = transform.localScale;
		scale.x *= -1;
		transform.localScale = scale;
	}

	/// <summary>
	/// Checks each contact by tag. Enemies are hurt only while a power-up, fly or UFO mode is on,
	/// and canHit is cleared so an enemy is hit once. Obstacles, barrels and missiles are disarmed
	/// the same way and play a sound, and bike, fly and UFO make the character immune to them. A
	/// leader that is not invincible loses its plane or horsey power-up if one is on, and otherwise
	/// takes GotHit; followers only become invincible.
	/// </summary>
	void OnCollisionEnter(Collision collision){
		
		foreach (ContactPoint contact in collision.contacts) {
			
			if(contact.otherCollider.tag == "Enemy"){
				if(TG_PlayerManager.instance.powerUpOn || flyOn || ufoOn){
					TG_EnemyController enemyController = contact.otherCollider.gameObject.GetComponentInParent<TG_EnemyController>();
					if(enemyController != null && enemyController.canHit){
						enemyController.GotHit();
						enemyController.canHit = false;
						TG_SoundManager.instance.PlayPunchSound();
					}
					
				}
			}else if(contact.otherCollider.tag == "Obstacle"){
				TG_ObstacleController obstacleController = contact.otherCollider.gameObject.GetComponentInParent<TG_ObstacleController>();
				if(obstacleController.canHit){
					obstacleController.GotHit();

					if(!bikeOn && !flyOn && !ufoOn){ //here can't killed while transforming
						if(leader){
							if(!invincible){
								if(planeOn || horseyOn){
									TG_PlayerManager.instance.PutPowerUpOff();
								}else{
									GotHit();
								}
								
							}
						}else{
							MakeInvincible();
						}
					}
					
					obstacleController.canHit = false;
					TG_SoundManager.instance.PlayHitObstacleSound();
				}
				
			}else if(contact.otherCollider.tag == "Barrel"){
				TG_BarrelRigidBody barrel = contact.otherCollider.gameObject.GetComponentInParent<TG_BarrelRigidBody>();
				if(barrel.canHit){
					barrel.GotHit();
					if(!bikeOn && !flyOn && !ufoOn){ //here can't killed while transforming
						if(leader){
							if(!invincible){
								if(planeOn || horseyOn){
									TG_PlayerManager.instance.PutPowerUpOff();
								}else{
									GotHit();
								}
								
							}
						}else{
							MakeInvincible();
						}
					}
					barrel.canHit = false;
					TG_SoundManager.instance.PlayHitObstacleSound();
				}
				
			}else if(contact.otherCollider.tag == "Missile"){
				// The missile component is read from the collider's own object, while obstacles
				// and barrels use GetComponentInParent.
				TG_Missile missile = contact.otherCollider.gameObject.GetComponent<TG_Missile>();
				if(missile.canHit){
					missile.GotHit();

					if(!bikeOn && !flyOn && !ufoOn){ //here can't killed while transforming
						if(leader){
							if(!invincible){
								if(planeOn || horseyOn){
									TG_PlayerManager.instance.PutPowerUpOff();
								}else{
									GotHit();
								}
								
							}
						}else{
							MakeInvincible();
						}
					}
					missile.canHit = false;
					TG_SoundManager.instance.PlayHitObstacleSound();
				}
				
			}
		}
	}

	/// <summary>
	/// Besides the flag and the animation, turns off the trigger collider and the trails.
	/// </summary>
	void SetDead(bool isDead){
		dead = isDead;
		animator.SetBool("dead", isDead);
		if(triggerCollider != null){
			triggerCollider.SetActive(false);
		}
		MakeParticleOn(false);
	}

	/// <summary>
	/// Every hit costs one health and grants invincibility, and death comes only once health drops
	/// below 0. Example: with charaHealth 2, the hits leave 1 and 0, and the third is fatal; with
	/// 0, the first hit is fatal.
	/// </summary>
	public void GotHit(){
		charaHealth-=1;
		MakeInvincible();
		if(charaHealth < 0){
			if(leader){
				// An active shield absorbs the fatal hit and is used up. Health stays below 0, so
				// the next hit is fatal.
				if(shieldObj.activeInHierarchy){
					shieldObj.SetActive(false);
					TG_HqManager.instance.itemShopManager.UseItem("Shield");
					return;
				}
				if(TG_SoundManager.instance != null){
					if(!diedSoundPlayed){
						TG_SoundManager.instance.PlayDieSound();
						diedSoundPlayed = true;
					}
				}
				if(shootDroneOn){
					PowerupShootDroneOff();
				}
				
			}
			// Replaces the constraints so only X and Y rotation stay frozen, then launches the
			// body with random integer speeds: x from 5 to 9, y from 20 to 29 and z from -10 to 9.
			// A z of -1 to 1 becomes 8 or -8, and a random impulse torque sets the body spinning.
			if(rigidBody != null){
				rigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY;
				
				Vector3 newVelocity = new Vector3();
				newVelocity.x = UnityEngine.Random.Range(5, 10);
				newVelocity.y = UnityEngine.Random.Range(20, 30);
				newVelocity.z = UnityEngine.Random.Range(-10, 10);
				if(newVelocity.z >= -1 && newVelocity.z <= 1){
					if(UnityEngine.Random.Range(0, 2) == 0){
						newVelocity.z = 8;
					}else{
						newVelocity.z = -8;
					}
				}
				rigidBody.velocity = newVelocity;

				Vector3 newTorque = new Vector3();
				newTorque.x = UnityEngine.Random.Range(-1000f, 1000f);
				newTorque.y = UnityEngine.Random.Range(-1000f, 1000f);
				newTorque.z = UnityEngine.Random.Range(-1000f, 1000f);
				rigidBody.AddTorque(newTorque, ForceMode.Impulse);
			}
			
			SetDead(true);
			

			// Any character that dies is removed and triggers ChangeRole. Only a leader passes its
			// speed to the new leader and its last x to the camera.
			if(TG_PlayerManager.instance != null){
				TG_PlayerManager.instance.allPlayers.Remove(gameObject);
				TG_PlayerManager.instance.ChangeRole();
				if(leader){
					if(TG_PlayerManager.instance.mainPlayer != null){
						TG_PlayerManager.instance.mainPlayer.GetComponent<TG_CharacterController>().hSpeed = hSpeed;
					}
					TG_CameraFollowTarget cameraTarget = cam.GetComponent<TG_CameraFollowTarget>();
					if(cameraTarget != null){
						cameraTarget.leaderLastPosX = transform.position.x;
						cameraTarget.changingTarget = true;
					}
					
				}
				
				// When no players remain and neither an extra life nor a revive is available,
				// distance counting stops at once. The rest of the outcome is decided after the
				// death timer or the fall.
				if(TG_PlayerManager.instance.allPlayers.Count <= 0){
					if(!TG_HqManager.instance.itemShopManager.CheckEquipStatus("Extra Life") && !TG_GameManager.instance.canRevive){
						TG_StaticVars.instance.canAddDistance = false;
						
					}
				}
			}
		}
	}
}
