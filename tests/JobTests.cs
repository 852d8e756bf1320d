/*
 * Plays the race scene through the stubbed engine and checks, frame by frame, what the game's
 * scripts show and set. xUnit runs the constructor before each test. The constructor resets the
 * static state that outlives a scene (platform, quit flag, saved prefs, lap count) and rebuilds
 * the scene, whose load drops the previous test's objects except those kept across loads. Play
 * steps whole 0.02 s frames. Reach moves a car onto marks one frame each so Track can count them.
 * Send and Key stand in for taps and key presses.
 */
using UnityEngine;
using Xunit;

// Each test builds the race scene as the start does and plays it frame by frame.
public class JobTests {

	public JobTests () {
		Application.platform=RuntimePlatform.Android;
		Application.quitCalled=false;
		PlayerPrefs.DeleteAll();
		Track.loop_count=2;
		Example.BuildRace();
	}

	static void Play (float seconds=0.02f) {
		// Rounds seconds*50 to whole frames: 3.1 s is 155 frames, enough to pass the 3-second
		// start delay.
		for(int i=0;i<System.Math.Round(seconds*50);i++)Engine.Frame(0.02f);
	}

	static MoveCar Car (string name) { return GameObject.Find(name).GetComponent<MoveCar>(); }

	static string Text (string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	static void Send (string name, string message) { GameObject.Find(name).SendMessage(message); }

	/// <summary>
	/// GetKeyDown is true only in the first of these frames, as Engine.Frame clears the pressed
	/// keys.
	/// </summary>
	static void Key (KeyCode key, float seconds=0.02f) {
		Input.SetKey(key,true);
		Play(seconds);
		Input.SetKey(key,false);
	}

	/// <summary>
	/// Each mark costs one frame, and the order matters, since a mark reached out of turn is passed
	/// over.
	/// </summary>
	static void Reach (string car, params string[] marks) {
		foreach(string mark in marks){
			Car(car).transform.position=GameObject.Find(mark).transform.position;
			Play();
		}
	}

	static readonly string[] lap={"Mark1","Mark2","Mark3","Start"};

	[Fact]
	public void Fps_shows_frames_over_time_and_only_the_first_persists () {
		Engine.Frame(1);
		Fps first=Object.FindObjectOfType<Fps>();
		for(int i=0;i<3;i++)Engine.Frame(0.25f);
		Assert.Equal("FPS=4",first.GetComponent<GUIText>().text);

		// The rebuild adds a second Fps, and after one frame only the first is expected to remain.
		Example.BuildRace();
		Play();
		Assert.Same(first,Assert.Single(Object.FindObjectsOfType<Fps>()));
	}

	[Fact]
	public void Balance_is_clamped_shown_and_changed_by_keys () {
		tk2dTextMesh mesh=GameObject.Find("Balance").GetComponent<tk2dTextMesh>();
		PlayerPrefs.SetInt("Balance",-5000);
		Play();
		Assert.Equal("$-1000",mesh.text);
		Assert.Equal(7,mesh.textureGradient);

		Key(KeyCode.KeypadPlus,0.04f);
		Assert.Equal("$0",mesh.text);
		Assert.Equal(3,mesh.textureGradient);
		PlayerPrefs.SetInt("Balance",700);
		Engine.Frame(1.1f);
		Assert.Equal("$700",mesh.text);

		Key(KeyCode.F12);
		Engine.Frame(1.1f);
		Assert.Equal("$0",mesh.text);
	}

	[Fact]
	public void Exit_dialog_cancel_hides_it_and_confirm_quits_after_the_ad () {
		Play();
		Assert.Equal("Are you sure?",GameObject.Find("ExitText").GetComponent<MLabel>().text);
		Assert.Equal(0.5f,GameObject.Find("ExitBack").GetComponent<MSprite>().alpha);

		Send("Cancel","OnMouseUp");
		Assert.Null(GameObject.Find("Exit"));
		Assert.False(Application.quitCalled);
		// The ad closes as soon as it is shown, so the quit is expected within this call, with no
		// frame played.
		Send("Confirm","OnMouseUp");
		Assert.True(Application.quitCalled);
	}

	[Fact]
	public void Buttons_reverse_and_steer_and_the_wheel_widget_overrides_them () {
		Play();
		MoveCar car=Car("Player");
		Send("MoveBack","OnMouseDown");
		Assert.Equal(-1,car.vertical_axis);
		Send("MoveBack","OnMouseUp");
		Assert.Equal(1,car.vertical_axis);

		Send("MoveRight","OnMouseDown");
		Play(0.2f);
		// A value of 0.6 after ten frames means steering ramps about 3 a second toward the held
		// side, reaching 1 by 0.4 s.
		Assert.Equal(0.6f,car.horizontal_axis,3);
		Play(0.2f);
		Assert.Equal(1,car.horizontal_axis);
		Send("MoveRight","OnMouseUp");
		Play(0.4f);
		Assert.Equal(0,car.horizontal_axis);

		new GameObject("MoveWheel").transform.localEulerAngles=new Vector3(0,0,45);
		Play();
		Assert.Equal(-0.5f,car.horizontal_axis);
	}

	[Fact]
	public void Editor_drives_from_the_axes_and_space_brakes () {
		Application.platform=RuntimePlatform.WindowsEditor;
		Input.SetAxis("Vertical",-1);
		Input.SetAxis("Horizontal",0.5f);
		Input.SetKey(KeyCode.Space,true);
		Play();
		Input.SetKey(KeyCode.Space,false);
		MoveCar car=Car("Player");
		Assert.Equal(new[]{-1,0.5f,1},new[]{car.vertical_axis,car.horizontal_axis,car.breake_volume});
	}

	[Fact]
	public void Driving_torque_under_the_cap_reverse_brake_steering_and_sound () {
		MoveCar car=Car("Player");
		// The bot leads, so the player's rpm cap stays 800.
		Reach("Bot","Start");
		Assert.Equal(0,car.wheelBL.motorTorque);
		Play(3.1f);
		Assert.Equal(50,car.wheelFR.motorTorque);

		car.wheelBL.rpm=100;
		Send("MoveBack","OnMouseDown");
		Play();
		Assert.Equal(200,car.wheelFL.brakeTorque);
		Assert.Equal(-50,car.wheelBL.motorTorque);
		car.wheelBL.rpm=-10;
		Play();
		Assert.Equal(0,car.wheelFL.brakeTorque);

		Send("MoveRight","OnMouseDown");
		Play(0.5f);
		Assert.Equal(15,car.wheelFL.transform.localEulerAngles.y);

		MSound.volume=0.5f;
		car.wheelBL.rpm=car.wheelBR.rpm=400;
		car.wheelFR.rpm=120;
		Transform wheel=car.wheelFR.transform.FindChild("wheel");
		float turned=wheel.localEulerAngles.x;
		// At 120 rpm the wheel makes 2 turns a second, so this half-second frame should add 360°
		// to its x angle, read unwrapped.
		Engine.Frame(0.5f);
		// MSound.volume is static and outlives the scene, so it is put back before the asserts can
		// fail.
		MSound.volume=1;
		Assert.Equal(0.25f,car.audio.pitch);
		Assert.Equal(0.25f,car.audio.volume);
		Assert.Equal(turned+360,wheel.localEulerAngles.x,3);
	}

	[Fact]
	public void The_leader_is_capped_at_600_rpm () {
		Play(3.1f);
		// The player is one mark ahead and leads. At 700 rpm it is over the leader's 600 cap and
		// gets no torque, while the bot is under its cap of 800.
		Reach("Player","Start","Mark1");
		Reach("Bot","Start");
		foreach(MoveCar car in Object.FindObjectsOfType<MoveCar>()){
			car.wheelBL.rpm=car.wheelBR.rpm=car.wheelFL.rpm=car.wheelFR.rpm=700;
		}
		Play(5.1f);
		Assert.Equal(0,Car("Player").wheelBL.motorTorque);
		Assert.Equal(50,Car("Bot").wheelBL.motorTorque);
	}

	[Fact]
	public void Race_counts_laps_places_music_and_a_win () {
		Play(3.1f);
		Reach("Bot","Start");
		Reach("Player","Start");
		Assert.Equal("1/2",Text("CurrentLap"));
		Assert.Equal("2 th",Text("CurrentPlace"));
		Reach("Player","Mark2");
		// Mark2 is out of turn while Mark1 is next, so Track passes it over and the count stays at
		// 1 from Start.
		Assert.Equal(1,Car("Player").marks_summary);

		Reach("Player",lap);
		Assert.Equal("1 th",Text("CurrentPlace"));
		Assert.Equal("2/2",Text("CurrentLap"));
		Assert.Equal("Track 5",GameObject.Find("Music").GetComponent<AudioSource>().clip.name);

		Reach("Player",lap);
		Play();
		Game game=Object.FindObjectOfType<Game>();
		Assert.True(game.is_complete && game.is_win && game.stars==3);
		Assert.False(Car("Player").GetComponent<PlayerControl>().enabled);
		Assert.Equal(200,Car("Player").wheelBL.brakeTorque);
	}

	[Fact]
	public void Race_is_lost_when_a_bot_finishes_first () {
		Play(3.1f);
		Reach("Bot","Start");
		Reach("Bot",lap);
		Reach("Bot",lap);
		Reach("Player","Start");
		Reach("Player",lap);
		Reach("Player",lap);
		Play();
		Game game=Object.FindObjectOfType<Game>();
		Assert.True(game.is_complete && !game.is_win && game.stars==0);
	}

	[Fact]
	public void Bot_drives_full_throttle_toward_its_next_mark () {
		Play(3.1f);
		Reach("Bot","Start");
		MoveCar bot=Car("Bot");
		// The way to Mark1 at (0,0,100) is (-50,0,50), a heading of atan2(-50,50) = -45°. Against
		// the car's -40° that gives DeltaAngle -5, and -5/15 = -1/3.
		bot.transform.position=new Vector3(50,0,50);
		bot.transform.localEulerAngles=new Vector3(0,-40,0);
		Play();
		Assert.Equal(1,bot.vertical_axis);
		Assert.Equal(-1/3f,bot.horizontal_axis,3);
	}

	[Fact]
	public void A_stuck_car_goes_back_to_its_last_mark_after_5_seconds () {
		Play(3.1f);
		Reach("Bot","Start");
		Reach("Player","Start");
		Transform car=Car("Player").transform;
		car.position=new Vector3(30,0,30);
		// Four seconds unmoved leave the car in place, and by six seconds it is back at its last
		// mark, Start at the origin.
		Play(4);
		Assert.Equal(new Vector3(30,0,30),car.position);
		Play(2);
		Assert.Equal(Vector3.zero,car.position);
	}

	[Fact]
	public void Sparks_come_from_the_second_collision_on () {
		GameObject car=GameObject.Find("Player");
		Collision hit=new Collision{contacts=new[]{new ContactPoint{point=new Vector3(1,2,3)}}};
		// SendMessage reaches the car's components by reflection, so OnCollisionEnter runs without
		// physics.
		car.SendMessage("OnCollisionEnter",hit);
		Assert.Null(GameObject.Find("Sparks(Clone)"));
		car.SendMessage("OnCollisionEnter",hit);
		Assert.Equal(new Vector3(1,2,3),GameObject.Find("Sparks(Clone)").transform.position);
	}
}
