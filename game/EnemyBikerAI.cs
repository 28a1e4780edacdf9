/*
 * Drives an enemy motorbike that keeps pace with the player, dodges obstacles found by raycasts
 * and, when alongside, closes in to kick. FixedUpdate casts rays that set side and front flags.
 * Update matches speed to the player's, runs AI to pick a target lane (des_x) or an approach path,
 * and applies wheel torque, while LateUpdate levels the bike. GameControl.en_ is a shared slot
 * that lets one bike attack at a time. Bullets, collisions with enemies or the player, or GetHit
 * swap the body for a ragdoll, and ResetObject restores everything when the pool redeploys the
 * object.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class EnemyBikerAI : MonoBehaviour
{
    public WheelCollider wheel_front;
    public WheelCollider wheel_back;

    /// <summary>
    /// Ragdoll shown in place of cur_body_hide on a crash; rg_doll_rigid is the part whose
    /// Rigidbody takes the bike's velocity and forward push, and whose local pose Start records for
    /// ResetObject.
    /// </summary>
    public GameObject rg_doll;
    public GameObject rg_doll_rigid;
    
    public GameObject cur_body_hide;
    public GameControl game_control;
	
    public Animator anim;

    /// <summary>
    /// Set by any crash; it stops driving in Update and keeps the crash handlers from running twice
    /// until ResetObject clears it.
    /// </summary>
    public bool game_over;
	
    /// <summary>
    /// Speed in km/h from the last driving frame; it scales the forward push on a crash.
    /// </summary>
    private float speed_cur;


    private NavMeshAgent agent;
    public GameObject target;
    public float speed;
    /// <summary>
    /// Target speed in km/h: Update applies motor torque below it and coasts at or above it, and
    /// speedControl rewrites it every driving frame.
    /// </summary>
    public float norm_speed = 140;
    public float m_torq = 500;

    /// <summary>
    /// While true, Update calls LineChange to slide toward des_x; AI clears it while the bike is
    /// approaching the player.
    /// </summary>
    public bool Ai_;
    /// <summary>
    /// Set by explodeSelf; it holds the bike braked in Update and stops OnTriggerStay from landing
    /// kicks.
    /// </summary>
    public bool dest_;
    public float timer_AI;
    private float timer_;

    public Transform w_l;
    public Transform w_r;

    public BikeControl player_control;
    public GameObject player_;

    /// <summary>
    /// Set to 3 s on each obstacle sighting and counted down only while out of attack range; an
    /// attack needs it at or below zero.
    /// </summary>
    private float ai_timer;
    private float ai_timer2;
    private float ai_decision_time;

    public bool hitting;
    /// <summary>
    /// Its hit_left and hit_right flags are turned into a GetHit on the player by OnTriggerStay.
    /// </summary>
    public EnemyBikerHitAI hit_bike;

    public bool ray_;
    /// <summary>
    /// Turns off speedControl and the sideways approach moves toward the player.
    /// </summary>
    public bool no_AI;

    /// <summary>
    /// Local poses recorded in Start so ResetObject can put the ragdoll back.
    /// </summary>
    public Vector3 rg_init_pos; 
    public Vector3 rg_dol_init_pos; 
    public Vector3 rg_dol_init_rot;
    private float init_mass;

    private bool pri_right;
    private bool pri_left;

    /// <summary>
    /// Name of the last obstacle AI reacted to; another ray hit on an object with that name does
    /// not shift the lane again.
    /// </summary>
    private string pre_name = "kch nai";

    private float dist_;
    /// <summary>
    /// Ray results from RayHandle: front_, right_ and left_ come from the forward rays, dright_
    /// from the rays cast toward -x and dleft_ from those toward +x.
    /// </summary>
    private bool front_;
    private bool right_;
    private bool left_;
    private bool dright_;
    private bool dleft_;
    
    /// <summary>
    /// Last object hit by a forward ray; it is not cleared on a miss.
    /// </summary>
    private GameObject obj_;
    private float cur_x;
    /// <summary>
    /// Lane x that LineChange slides toward; AI moves it in steps of 4, clamped to -3.25..8.75.
    /// </summary>
    private float des_x;

    public AudioClip crash_sound;
    public AudioClip bike_sound;
	
	public GameObject explode;

    /// <summary>
    /// Records the ragdoll pose and body mass for ResetObject, hides the ragdoll, then finds
    /// GameControl and the player.
    /// </summary>
    public virtual void Start()
    {
        rg_dol_init_pos = rg_doll_rigid.transform.localPosition;
        rg_dol_init_rot = rg_doll_rigid.transform.localEulerAngles;

        rg_init_pos = rg_doll.transform.localPosition;
        init_mass = GetComponent<Rigidbody>().mass;

        rg_doll.SetActive(false);
        
        // Audio plays only when the Sound preference is 0, the same check used before every audio
        // call here.
        if (PlayerPrefs.GetInt("Sound", 0) == 0)
            GetComponent<AudioSource>().Play();
		
	    game_control = (GameControl)GameObject.FindWithTag("GameController").GetComponent("GameControl"); 
	    // Starting des_x at the spawn x keeps LineChange from moving the bike until AI picks a
	    // lane.
	    des_x = gameObject.transform.position.x;
        player_ = GameObject.FindWithTag("Player");
    }
    
    public virtual void Update()
    {
        // A parked pool object does nothing until ResetObject clears readyToDeploy.
        if(this.gameObject.GetComponent<PooledObject>().readyToDeploy)
            return;
       
        // Pausing pauses the engine audio; otherwise it is restarted if it stopped while the bike
        // is still alive and the game is running.
        if (game_control.pause_)
        {
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
                GetComponent<AudioSource>().Pause();
        }
        else
        {
            if (PlayerPrefs.GetInt("Sound", 0) == 0)
            {
                if (!this.GetComponent<AudioSource>().isPlaying && !dest_ && !game_control.gameOver && !game_over)
                {
                    Debug.Log("Audio:" + gameObject.name);
                    this.GetComponent<AudioSource>().Play();
                }
            }
        }

        // Re-finds the player and its BikeControl each frame until both exist; FindWithTag
        // returns null if none is tagged Player, so GetComponent would then throw.
        if (!player_ || !player_control)
        {
            player_ = GameObject.FindWithTag("Player");
            player_control = (BikeControl)player_.GetComponent("BikeControl");
        }
        else
        {
                // Rigidbody speed in m/s times 3.6 gives km/h, e.g. 40 m/s becomes 144.
                float _speed = GetComponent<Rigidbody>().velocity.magnitude * 3.6f;
		
                StraightLine();
				
                // A destroyed bike, or one whose game has ended, is held still with heavy brakes
                // every frame.
                if (dest_ || game_control.gameOver || game_over)
                {
                    this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                    wheel_back.brakeTorque = 3000;
                    wheel_front.brakeTorque = 3000;
                    wheel_front.motorTorque = 0;
                    
                }
                else
                if (!game_control.gameOver && player_ != null && !game_over)
                {
                    speed_cur = _speed;
                    speedControl();

                    // Kick flags stay set only while a Kick1 or Kick2 state plays; outside them
                    // they are cleared, so a later trigger contact cannot hit the player.
                    if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Kick1"))
                        if (!anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Kick2"))
                            if (hit_bike.hit_left || hit_bike.hit_right)		
                            {
            					
                                    hit_bike.hit_right = false;
                                    hit_bike.hit_left = false;
                            }
                
                    AI();
			        
                    // Below target speed the front wheel gets -m_torq; e.g. with norm_speed 140,
                    // at 130 km/h it drives and at 150 it coasts with no brake.
                    if (_speed < norm_speed)
                    {
                        wheel_back.brakeTorque = 0;
                        wheel_front.brakeTorque = 0;
                        wheel_front.motorTorque = -1 * m_torq;
                    }
                    else
                    {
                        wheel_back.brakeTorque = 0;
                        wheel_front.brakeTorque = 0;
                        wheel_front.motorTorque = 0;
                    }
            
                    if (Ai_)
                        LineChange();
                }
                else
                {
                    this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
                    this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
                    wheel_back.brakeTorque = 1000;
                    wheel_front.brakeTorque = 1000;
                    wheel_front.motorTorque = 0;
                }
        }
    }
    
    /// <summary>
    /// Sets norm_speed from the player's speed and the z gap. Within 2 units it copies the player.
    /// Behind, it adds the gap: player 120 and 10 behind gives 130. Ahead, it subtracts the gap and
    /// clamps to 80..player speed: 15 ahead gives 105, and 60 ahead gives 60, raised to 80.
    /// </summary>
    public virtual void speedControl()
    {
        if (no_AI)
            return;
        
        if (transform.position.z > player_.transform.position.z - 2)
            if (transform.position.z < player_.transform.position.z + 2)
            {
                norm_speed = player_control.norm_speed;
                return;
            }
        
        if (transform.position.z < player_.transform.position.z - 2)
        {
            norm_speed = player_control.norm_speed + (player_.transform.position.z - transform.position.z);
        }
        else
        {
            if (transform.position.z > player_.transform.position.z + 2)
            {
                float dist_ = transform.position.z - player_.transform.position.z;
                norm_speed = player_control.norm_speed - Mathf.Clamp(dist_,0,player_control.norm_speed);
                norm_speed = Mathf.Clamp(norm_speed,80,player_control.norm_speed);
            }
        }
    }
    
    /// <summary>
    /// Runs in FixedUpdate and casts rays from 1 unit above the bike; AI reads the flags in the
    /// next Update. Sideways rays reach 4.5 from 0.6 off centre, first at z+1, and at z-1 only if
    /// that misses.
    /// </summary>
    public virtual void RayHandle()
    {
        RaycastHit hit_r;
        RaycastHit hit_l;
        RaycastHit hit_rr;
        RaycastHit hit_ll;
        RaycastHit hit_uu;
        RaycastHit hit_ur;
        RaycastHit hit_ul;
		
	    if(Physics.Raycast(new Vector3(transform.position.x-0.6f,transform.position.y+1,transform.position.z+1), Vector3.left, out hit_l, 4.5f))
                dright_ = true;
        else
            if (Physics.Raycast(new Vector3(transform.position.x - 0.6f, transform.position.y + 1, transform.position.z - 1), Vector3.left, out hit_ll, 4.5f))
                dright_ = true;
            else
                dright_ = false;

        if (Physics.Raycast(new Vector3(transform.position.x + 0.6f, transform.position.y + 1, transform.position.z + 1), Vector3.right, out hit_r, 4.5f))
                dleft_ = true;
        else
            if (Physics.Raycast(new Vector3(transform.position.x + 0.6f, transform.position.y + 1, transform.position.z - 1), Vector3.right, out hit_rr, 4.5f))
                dleft_ = true;
            else
                dleft_ = false;

        // Forward rays are 4 long from z+1.8: one straight ahead, and two 0.4 to each side turned
        // 4 degrees outward.
        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 1, transform.position.z + 1.8f), Vector3.forward, out hit_uu,4) )
        {
            front_ = true;

            // obj_ is overwritten in the order centre, right, left, so the last ray that hits
            // decides which object AI dodges.
            obj_ = hit_uu.collider.gameObject;
        }
        else
            front_ = false;


        if (Physics.Raycast(new Vector3(transform.position.x + 0.4f,transform.position.y + 1, transform.position.z + 1.8f), Quaternion.Euler(0, 4, 0) * Vector3.forward, out hit_ur, 4))
        {
            right_ = true;

            obj_ = hit_ur.collider.gameObject;
        }
        else
            right_ = false;

        if (Physics.Raycast(new Vector3(transform.position.x - 0.4f,transform.position.y + 1, transform.position.z + 1.8f), Quaternion.Euler(0, -4, 0) * Vector3.forward, out hit_ul, 4))
        {
            left_ = true;
            
            obj_ = hit_ul.collider.gameObject;
        }
        else
            left_ = false;       
    }
    
    /// <summary>
    /// Two branches: a forward ray hit shifts des_x away from the obstacle, and otherwise a bike
    /// near the player may claim the attack slot and move in to kick.
    /// </summary>
    private void AI()
    {
        if (ai_decision_time > 0)
            ai_decision_time -= Time.deltaTime;

        if (left_ || right_ ||front_ )
        { 
            Ai_ = true;
            // Each sighting restarts the attack cooldown, so the bike waits before attacking
            // again.
            ai_timer = 3;
            ai_timer2 = 2;

            if (!obj_)
                return;

            // Repeated hits on the same object during later frames are ignored, so one obstacle
            // moves the lane once.
            if (pre_name.Equals(obj_.name))
                return;

            pre_name = obj_.name;

            float dist_ = obj_.transform.position.z - this.gameObject.transform.position.z;

            // A sideways ray flag decides the direction first (dright_ gives +4, dleft_ gives -4);
            // with neither, the bike moves away from the obstacle. E.g. des_x 0.75 with an
            // obstacle to its right becomes -3.25.
            if ( this.gameObject.transform.position.x < obj_.transform.position.x )
            {
		 if(dright_)
		 {
		 	des_x += 4;
		 }
		 else
		 if(dleft_)
		 {
		 	des_x -= 4;
		 }
		 else
                 	des_x -= 4;
            }
            else
            {
		 if(dright_)
		 {
		 	des_x += 4;
		 }
		 else
		 if(dleft_)
		 {
		 	des_x -= 4;
		 }
		 else
                 	des_x += 4;
            }

            // Keeps the lane on the road, e.g. 8.75 + 4 is held at 8.75.
            des_x = Mathf.Clamp(des_x, -3.25f, 8.75f);
        }
        else
        {
            // Attack needs the bike within 5 units of the player in z, the cooldown spent, and the
            // shared slot either free ("null") or already held by this bike.
            if (transform.position.z > player_.transform.position.z - 5
                && transform.position.z < player_.transform.position.z + 5
                && ai_timer <= 0
                && (game_control.en_.Equals(this.gameObject.name) || game_control.en_.Equals("null")))
            {
                Ai_ = false;
                game_control.en_ = this.gameObject.name; 

                // More than 1.3 to the player's +x side with no hit on the -x rays: move at 3
                // units/s toward x = player + 1.3 level with the player. Once within that band and
                // 0..2 ahead, close to player + 1 and z + 0.7, and set Hit to 1 to kick.
                if (transform.position.x > player_.transform.position.x + 1.3f && !dright_)
                {
                    if (no_AI)
                        return;

                    float xpos = player_.transform.position.x + 1.3f;

                    gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(xpos,transform.position.y,player_.transform.position.z), 3* Time.deltaTime);
                }
                else
                if (transform.position.x <= player_.transform.position.x + 1.3f)
                    if (transform.position.x > player_.transform.position.x)
                        if (transform.position.z > player_.transform.position.z)
                            if (transform.position.z < player_.transform.position.z + 2)
                            {
                                float xpos = player_.transform.position.x + 1;

                                gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(xpos,transform.position.y,player_.transform.position.z+0.7f), 3* Time.deltaTime);
                                anim.SetInteger("Hit",1);
                            }

                // Mirror of the +x case on the -x side; the approach aims 1 unit ahead of the
                // player, and the kick sets Hit to 2.
                if (transform.position.x < player_.transform.position.x - 1.3f && !dleft_)
                {
                    if (no_AI)
                        return;

                    float xpos = player_.transform.position.x - 1.3f;

                    gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(xpos,transform.position.y,player_.transform.position.z+1), 3* Time.deltaTime);
                }
                else
                if (transform.position.x >= player_.transform.position.x - 1.3f)
                    if (transform.position.x < player_.transform.position.x)
                        if (transform.position.z > player_.transform.position.z)
                            if (transform.position.z < player_.transform.position.z + 2)
                            {
                                float xpos = player_.transform.position.x - 1;

                                gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(xpos,transform.position.y,player_.transform.position.z+0.7f), 3* Time.deltaTime);
                                anim.SetInteger("Hit",2);
                            }
            }
            else
            {
                // Out of range releases the attacker slot if this bike holds it and cancels the kick;
                // ai_timer only counts down here, so attacks wait up to 3 s after the last dodge.
                Ai_ = true;
                if (game_control.en_.Equals(this.gameObject.name))
                    game_control.en_ = "null";
                anim.SetInteger("Hit",0);
                if (ai_timer > 0)
                    ai_timer -= Time.deltaTime;
            }
        }

        if (ai_timer2 > 0)
            ai_timer2 -= Time.deltaTime;
    }
    
    /// <summary>
    /// Slides only x toward des_x at 8 units/s, so a 4-unit lane change takes 0.5 s.
    /// </summary>
    public virtual void LineChange()
    {
        gameObject.transform.position = Vector3.MoveTowards(transform.position, new Vector3(des_x,transform.position.y,transform.position.z), 8* Time.deltaTime);
        cur_x = transform.position.x;
    }
    
    /// <summary>
    /// Rays are cast in the physics step, and the flags they set are used by AI in Update.
    /// </summary>
    public virtual void FixedUpdate()
    {
        RayHandle();
    }
        
    /// <summary>
    /// Levels the bike again after every Update call, so the frame ends upright.
    /// </summary>
    public virtual void LateUpdate()
    {
        StraightLine();
    }
    
    /// <summary>
    /// On a bullet trigger, crashes once. It swaps the body for the ragdoll, stops the bike, pushes
    /// both forward by 80 × speed_cur in z (e.g. 8000 at 100 km/h), frees the attack slot and sends
    /// the player a CashHandle of 100.
    /// </summary>
    public virtual void OnTriggerEnter(Collider ob)
    {
        if(this.gameObject.GetComponent<PooledObject>().readyToDeploy)
            return;

        if (ob.gameObject.tag.Equals("Bullet") && !game_over)
        {
            game_over = true;

            cur_body_hide.SetActive(false);
            rg_doll.SetActive(true);
		        
            // The ragdoll takes the bike's velocity before the bike is zeroed; reversing these
            // would give it no speed.
            rg_doll_rigid.GetComponent<Rigidbody>().velocity = this.gameObject.GetComponent<Rigidbody>().velocity;
		        
            this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            rg_doll_rigid.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);
            this.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);
            
            
            StartCoroutine(explodeSelf());
		
            anim.SetBool("crash",true);
		
            game_control.en_ = "null";
            player_.SendMessage("CashHandle", 100);

           if (PlayerPrefs.GetInt("Sound", 0) == 0)
           {
		        gameObject.GetComponent<AudioSource>().clip = crash_sound;
		        gameObject.GetComponent<AudioSource>().loop = false;
                gameObject.GetComponent<AudioSource>().Play();
           }
        }
    }
    
    /// <summary>
    /// Readies a parked bike for reuse in lane pos. Setting des_x to pos stops LineChange from
    /// sliding it elsewhere. The ragdoll is reset, then hidden, and the flags, mass, kinematic
    /// state and engine loop are restored.
    /// </summary>
    public virtual void ResetObject(float pos)
    {
        Vector3 position = gameObject.transform.position;
        position.x = pos;
        gameObject.transform.position = position;
        cur_x = pos;
        des_x = pos;
	
	    cur_body_hide.SetActive(true);
        rg_doll_rigid.GetComponent<Rigidbody>().velocity = Vector3.zero;
        rg_doll_rigid.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		
	    rg_doll.transform.localPosition = rg_init_pos;
	
        rg_doll_rigid.transform.localPosition = rg_dol_init_pos;
        rg_doll_rigid.transform.localEulerAngles = rg_dol_init_rot;

        rg_doll.SetActive(false);
	
	    anim.SetBool("crash",false);
	
	    game_over = false;
	
	    dest_ = false;
	
	    // Undoes the crash mass and the kinematic flag set when the object was parked.
	    this.gameObject.GetComponent<Rigidbody>().mass = init_mass;
	    this.gameObject.GetComponent<Rigidbody>().isKinematic = false;
            
	    this.gameObject.GetComponent<PooledObject>().readyToDeploy = false;
       
        if(PlayerPrefs.GetInt("Sound", 0) == 0 )
        {
            gameObject.GetComponent<AudioSource>().clip = bike_sound;
	        gameObject.GetComponent<AudioSource>().loop = true;

	        gameObject.GetComponent<AudioSource>().Play();
        }
    }
    
    /// <summary>
    /// A bullet collision is handled the same way as the trigger case. A hit on an enemy or the
    /// player crashes with no reward, crash sound or explodeSelf, so dest_ and mass stay unchanged.
    /// </summary>
    public virtual void OnCollisionEnter(Collision ob)
    {
        if(this.gameObject.GetComponent<PooledObject>().readyToDeploy)
            return;

        if (ob.gameObject.tag.Equals("Bullet") && !game_over)
        {
           	game_over = true;

            cur_body_hide.active = false;
            rg_doll.active = true;
		        
            rg_doll_rigid.GetComponent<Rigidbody>().velocity = this.gameObject.GetComponent<Rigidbody>().velocity;
		        
            this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            rg_doll_rigid.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);
            this.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);
		
            StartCoroutine(explodeSelf());
		
            anim.SetBool("crash",true);
		
            game_control.en_ = "null";
            player_.SendMessage("CashHandle", 100);

            if (PlayerPrefs.GetInt("Sound", 0) == 0)
            {
		        gameObject.GetComponent<AudioSource>().clip = crash_sound;
		        gameObject.GetComponent<AudioSource>().loop = false;
                gameObject.GetComponent<AudioSource>().Play();
            }
        }
	    else
	        if((ob.gameObject.tag.Equals("Enemy") || ob.gameObject.tag.Equals("Player")) && !game_over)
	        {
	    	 	game_over = true;

            cur_body_hide.active = false;
            rg_doll.active = true;
		        
            rg_doll_rigid.GetComponent<Rigidbody>().velocity = this.gameObject.GetComponent<Rigidbody>().velocity;
		        
            this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
            this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            rg_doll_rigid.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);
            this.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);
            anim.SetBool("crash",true);
		
            game_control.en_ = "null";
	        }
    }
    
    /// <summary>
    /// Crash with the bullet steps but no reward and no game_over or readyToDeploy check, so each
    /// call repeats the crash.
    /// </summary>
    public virtual void GetHit()
    {
        game_over = true;
        
        cur_body_hide.active = false;
        rg_doll.active = true;
        
        rg_doll_rigid.GetComponent<Rigidbody>().velocity = this.gameObject.GetComponent<Rigidbody>().velocity;
        
        this.gameObject.GetComponent<Rigidbody>().velocity = Vector3.zero;
        this.gameObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        rg_doll_rigid.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);
        this.gameObject.GetComponent<Rigidbody>().AddForce(new Vector3(0,0,80) * speed_cur);

        if (PlayerPrefs.GetInt("Sound", 0) == 0)
        {
	        gameObject.GetComponent<AudioSource>().clip = crash_sound;
	        gameObject.GetComponent<AudioSource>().loop = false;
            gameObject.GetComponent<AudioSource>().Play();
        }
        
        StartCoroutine(explodeSelf());
		
        anim.SetBool("crash",true);
		
        game_control.en_ = "null";
    }
    
    /// <summary>
    /// Lands a kick while touching the player: a right kick only when this bike's x is below the
    /// player's, a left kick only when above. Clearing the flag makes each kick hit at most once.
    /// </summary>
    public virtual void OnTriggerStay(Collider ob)
    {
        if (this.gameObject.GetComponent<PooledObject>().readyToDeploy)
            return;

        if (ob.gameObject.tag.Equals("Player"))
        {
            if (!dest_)
            {
                if (hit_bike.hit_right)
                    if (transform.position.x < ob.gameObject.transform.position.x)
                    {
                        hit_bike.hit_right = false;
                        ob.gameObject.SendMessage("GetHit");
                    }
                
                if (hit_bike.hit_left)
                    if (transform.position.x > ob.gameObject.transform.position.x)
                    {
                        hit_bike.hit_left = false;
                        ob.gameObject.SendMessage("GetHit");
                    }
            }
        }  
    }
    
    /// <summary>
    /// Zeroes local yaw, then world pitch and roll, in three writes that each read back the current
    /// angles, keeping the bike upright and facing along its parent's forward.
    /// </summary>
    public virtual void StraightLine()
    {
        Vector3 angles = gameObject.transform.localEulerAngles;
        angles.y = 0;
        gameObject.transform.localEulerAngles = angles;

        angles = gameObject.transform.eulerAngles;
        angles.x = 0;
        gameObject.transform.eulerAngles = angles;

        angles = gameObject.transform.eulerAngles;
        angles.z = 0;
        gameObject.transform.eulerAngles = angles;
    }
    
    /// <summary>
    /// Eases local yaw toward -100 degrees by a Time.deltaTime fraction of the remaining angle on
    /// each call; LineChangeright does the same toward -80.
    /// </summary>
    public virtual void LineChangeleft()
    {
        float r_ = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y,-100,Time.deltaTime);
        Vector3 angles = gameObject.transform.localEulerAngles;
        angles.y = r_;
        gameObject.transform.localEulerAngles = angles;
    }
    
    public virtual void LineChangeright()
    {
        float r_ = Mathf.LerpAngle(gameObject.transform.localEulerAngles.y,-80,Time.deltaTime);
        Vector3 angles = gameObject.transform.localEulerAngles;
        angles.y = r_;
        gameObject.transform.localEulerAngles = angles;
    }
    
    /// <summary>
    /// Marks the bike destroyed and raises its mass to 50; ResetObject restores init_mass.
    /// </summary>
    public virtual IEnumerator explodeSelf()
    {
        gameObject.GetComponent<Rigidbody>().mass = 50;
        dest_ = true;
        yield return new WaitForSeconds(0.8f);
    }
}
