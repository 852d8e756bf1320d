/*
 * Drives one car through four WheelColliders from the axis and brake values that other components
 * write into it, and counts its progress by the checkpoint marks passed to SetLastMark. A lap is
 * counted each time the mark named "Start" is passed. For the car whose PlayerControl is enabled,
 * it updates the lap and place texts and reports the race result through Game.Complete once its
 * laps exceed Track.loop_count. In Update it spins the wheel meshes and returns a car that has
 * barely moved for five seconds to its last mark. In FixedUpdate it handles braking, limits speed
 * and sets the engine sound.
 */
using UnityEngine;

public class MoveCar : MonoBehaviour {

	public string Name=string.Empty;

	public int marks_summary;
	private float reset_time=5;
	private float ai_interval=0.3f;
	private float bonus_interval=5;

	/// <summary>
	/// Counts passes of the "Start" mark, so passing it for the first time gives lap 1.
	/// </summary>
	private int loop_num=0;

	public WheelCollider wheelFR;
	public WheelCollider wheelFL;
	public WheelCollider wheelBR;
	public WheelCollider wheelBL;
	
	public float vertical_axis;
	public float horizontal_axis;
	public float breake_volume;

	public int car_num;

	private Transform last_mark;
	private Transform next_mark;

	private float t_res;
	private float t_ai;

	private Vector3 prev_pos;
	private float bonus_speed;
	private float t_bonus;

	private bool first_collision;


	void Start () {
		// Random start phase, so each car's leader check in FixedUpdate runs on its own schedule.
		t_bonus=Random.value*bonus_interval;

		audio.Stop();
		audio.PlayDelayed(Random.value);

		game_end=false;

		car_num=Track.InitCarNum();


		// Lowering the centre of mass by 0.75 units makes the body less likely to roll over in
		// turns.
		rigidbody.centerOfMass-=Vector3.up*0.75f;

		InitWheel(wheelBL);
		InitWheel(wheelFL);
		InitWheel(wheelBR);
		InitWheel(wheelFR);
	}
	
	/// <summary>
	/// Gives every wheel a stiff, undamped spring and much more grip along the wheel (peak 6000 at
	/// slip 1) than sideways (500), so the car drifts rather than stalls.
	/// </summary>
	void InitWheel(WheelCollider wc){
		wc.suspensionDistance=0.1f;
		wc.mass=1;
		JointSpring suspensionSpring=new JointSpring();
		suspensionSpring.spring=100000f;
		suspensionSpring.damper=0f;
		wc.suspensionSpring=suspensionSpring;

		WheelFrictionCurve fc=new WheelFrictionCurve();

		fc.asymptoteValue=1000f;
		fc.extremumValue=6000f;
		fc.extremumSlip=1;
		fc.asymptoteSlip=2;
		fc.stiffness=1;

		wc.forwardFriction=fc;

		fc.asymptoteValue=500f;
		fc.extremumValue=500f;
		fc.extremumSlip=1;
		fc.asymptoteSlip=2;
		fc.stiffness=1;

		wc.sidewaysFriction=fc;


	}
	
	public void SetLastMark(Transform mark){
		// Once loop_num passes loop_count the car has finished, so later marks change nothing.
		if(loop_num>Track.loop_count)return;

		if(mark.name.Equals("Start")){
			loop_num++;
			// loop_num equal to loop_count means the last lap has begun, and only the player's car
			// switches the music.
			if(loop_num==Track.loop_count && GetComponent<PlayerControl>().enabled){
				GameObject.FindObjectOfType<MyMusic>().Reload("Track 5");
			}
		}

		last_mark=mark;
		
		
		// game_end is static and shared by every car, so once the player finishes, no car's mark
		// count grows.
		if(!game_end){
			marks_summary++;

			if(GetComponent<PlayerControl>() && GetComponent<PlayerControl>().enabled){
				if(loop_num<=Track.loop_count){
					GameObject.Find("CurrentLap").GetComponent<tk2dTextMesh>().text=""+loop_num+"/"+Track.loop_count;
				}

				GameObject.Find("CurrentPlace").GetComponent<tk2dTextMesh>().text=""+GetPlayerPlace()+" th";
			}
		}

	}
	
	/// <summary>
	/// Ranks the player against enabled bots only, and ties count against the player. Example:
	/// player has 10 marks and bots have 12, 10 and 8, so the result is 3.
	/// </summary>
	int GetPlayerPlace(){
		int res=1;
		int player_marks=0;

		MoveCar[] mcs=FindObjectsOfType<MoveCar>();
		foreach(MoveCar mc in mcs){
			if(mc.GetComponent<PlayerControl>().enabled){
				player_marks=mc.marks_summary;
			}
		}
		
		CarBotAI[] bots=FindObjectsOfType<CarBotAI>();
		foreach(CarBotAI bot in bots){
			if(bot.enabled && bot.transform.GetComponent<MoveCar>().marks_summary>=player_marks){
				res++;
			}
		}
		return res;
	}
	/// <summary>
	/// Counts every car with strictly more marks than this one, so tied cars share a place and
	/// several cars can be 1 at once.
	/// </summary>
	int GetPlace(){
		int res=1;
		
		MoveCar[] mcs=FindObjectsOfType<MoveCar>();
		foreach(MoveCar mc in mcs){
			if(mc.marks_summary>marks_summary){
				res++;
			}
		}

		return res;
	}
	
	public void SetNextMark(Transform mark){
		next_mark=mark;
	}
	
	public Transform GetLastMark(){
		return last_mark;
	}
	
	public Transform GetNextMark(){
		return next_mark;
	}
	
	public void ResetToMark(){
		if(loop_num>Track.loop_count)return;

		transform.position=last_mark.position;
		transform.rotation=last_mark.rotation;

		transform.rigidbody.velocity=Vector3.zero;
		transform.rigidbody.angularVelocity=Vector3.zero;
	}
	
	/// <summary>
	/// Reset in Start, so a new race begins unfinished.
	/// </summary>
	static bool game_end=false;

	void FixedUpdate () {
		if(!InitCars.is_start)return;

		// Reverse input brakes while the rear-left wheel still rolls forward; once it stops, the
		// brake is released so negative motor torque drives backwards.
		if(wheelBL.rpm>0 && vertical_axis<0)breake_volume=1;
		else if(wheelBL.rpm<=0 && vertical_axis<0)breake_volume=0;

		if(breake_volume!=0 && vertical_axis>0)breake_volume=0;

		// A finished car brakes fully. For the player, the place text such as "1 th" is split and
		// a first place completes the game as won.
		if(loop_num>Track.loop_count){
			breake_volume=1;

			if(GetComponent<PlayerControl>().enabled){
				if(!game_end){
					game_end=true;
					if(GameObject.Find("CurrentPlace").GetComponent<tk2dTextMesh>().text.Split(' ')[0].Equals("1"))
						GameObject.FindObjectOfType<Game>().Complete(true,3);
					else
						GameObject.FindObjectOfType<Game>().Complete(false,0);
				}
				GetComponent<PlayerControl>().enabled=false;
			}
		}


		wheelBL.brakeTorque=breake_volume*200;
		wheelFL.brakeTorque=breake_volume*200;
		wheelBR.brakeTorque=breake_volume*200;
		wheelFR.brakeTorque=breake_volume*200;

		t_bonus+=Time.fixedDeltaTime;

		// Every bonus_interval seconds the car that leads has its rpm limit cut from 800 to 600;
		// any other car gets 800 again.
		if(t_bonus>bonus_interval){
			if(GetPlace()==1){
				bonus_speed=-200;
			}else{
				bonus_speed=0;
			}
			t_bonus=0;
		}

		float torque=50;
		float max_speed=800+bonus_speed;
		

		// Sound follows the average rear rpm against the limit: 400 rpm with a limit of 800 gives
		// half of MSound.volume and a pitch of 0.25.
		audio.volume=MSound.volume*Mathf.Abs((wheelBL.rpm+wheelBR.rpm)/2)/max_speed;
		audio.pitch=Mathf.Abs((wheelBL.rpm+wheelBR.rpm)/2)/max_speed*0.5f;

		// Drive torque is cut while any wheel is at or above the rpm limit.
		if(Mathf.Abs(wheelBL.rpm)<max_speed && Mathf.Abs(wheelBR.rpm)<max_speed 
			&& Mathf.Abs(wheelFL.rpm)<max_speed && Mathf.Abs(wheelFR.rpm)<max_speed
			){
			wheelBL.motorTorque=torque*vertical_axis;
			wheelBR.motorTorque=torque*vertical_axis;
			wheelFL.motorTorque=torque*vertical_axis;
			wheelFR.motorTorque=torque*vertical_axis;
		}else{
			wheelBL.motorTorque=0;
			wheelBR.motorTorque=0;
			wheelFL.motorTorque=0;
			wheelFR.motorTorque=0;
		}

		// Front wheels turn up to 15 degrees either way.
		wheelFR.transform.localEulerAngles=new Vector3(0,15*horizontal_axis,0);
		wheelFL.transform.localEulerAngles=new Vector3(0,15*horizontal_axis,0);
	}
	
	void  OnCollisionEnter ( Collision c  ){
		// The first collision after the car appears makes no sparks; every later one spawns sparks
		// at each contact point.
		if(first_collision){
			foreach(ContactPoint contact in c.contacts){
				Instantiate(Resources.Load("Sparks"),contact.point,new Quaternion());
			}
		}

		first_collision=true;
	}
	

	void Update () {
		// rpm/60*360 is degrees per second, so 120 rpm turns the mesh 720 degrees each second.
		// This runs even before the race starts.
		wheelFR.transform.FindChild("wheel").Rotate(wheelFR.rpm/60*360*Time.deltaTime,0,0);
		wheelFL.transform.FindChild("wheel").Rotate(wheelFL.rpm/60*360*Time.deltaTime,0,0);
		wheelBR.transform.FindChild("wheel").Rotate(wheelBR.rpm/60*360*Time.deltaTime,0,0);
		wheelBL.transform.FindChild("wheel").Rotate(wheelBL.rpm/60*360*Time.deltaTime,0,0);
		
		if(!InitCars.is_start)return;


		t_ai+=Time.deltaTime;

		// Every 0.3 s the car's movement is checked. Moving less than 1 unit adds the elapsed time
		// to t_res, so about 17 still checks in a row pass 5 s and reset the car.
		if(t_ai>ai_interval){
			if((prev_pos-transform.position).magnitude<1.0f){
				t_res+=t_ai;
			}else{
				t_res=0;
			}
			
			if(t_res>reset_time){
				t_res=0;
				ResetToMark();
			}
			
			prev_pos=transform.position;
			
			t_ai=0;
		}
	}
}
