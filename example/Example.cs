// The host's part, in place of the Unity editor and engine: builds the race scene the editor would
// load, then plays frames, moving each car from mark to mark in place of the physics engine.
using System;
using UnityEngine;

public static class Example {

	/// <summary>
	/// Engine.LoadScene comes first, so a repeated call drops the previous race's objects and
	/// spares only those kept across loads. Behaviours get Start on the next Engine.Frame, in the
	/// order their objects are created here.
	/// </summary>
	public static void BuildRace () {
		Engine.LoadScene();

		Track track=new GameObject("Track").AddComponent<Track>();
		track.marks=new Transform[4];
		for(int i=0;i<track.marks.Length;i++){
			track.marks[i]=new GameObject(i==0 ? "Start" : "Mark"+i).transform;
			// Integer division lays the four marks on a 100-unit square: i=0 gives (0,0,0), 1
			// gives (0,0,100), 2 gives (100,0,100) and 3 gives (100,0,0).
			track.marks[i].position=new Vector3(i/2*100,0,(i+1)/2%2*100);
		}

		new GameObject("InitCars").AddComponent<InitCars>();
		new GameObject("Game").AddComponent<Game>();
		GameObject music=new GameObject("Music");
		music.AddComponent<AudioSource>();
		music.AddComponent<MyMusic>();
		new GameObject("AdsManager").AddComponent<AdsManager>();

		foreach(string name in new[]{"CurrentLap","CurrentPlace"})new GameObject(name).AddComponent<tk2dTextMesh>();
		foreach(string name in new[]{"MoveBack","MoveLeft","MoveRight"})new GameObject(name).AddComponent<MButton>();
		GameObject fps=new GameObject("Fps");
		fps.AddComponent<GUIText>();
		fps.AddComponent<Fps>();
		GameObject balance=new GameObject("Balance");
		balance.AddComponent<tk2dTextMesh>();
		balance.AddComponent<ShowCurBalance>();

		MExit exit=new GameObject("Exit").AddComponent<MExit>();
		exit.accessBtn=new GameObject("Confirm").AddComponent<MButton>();
		exit.cancelBtn=new GameObject("Cancel").AddComponent<MButton>();
		exit.text=new GameObject("ExitText").AddComponent<MLabel>();
		exit.back=new GameObject("ExitBack");
		exit.back.AddComponent<MSprite>();

		// Both cars start behind Start, the bot 8 units off and the player 20, each beyond the
		// 5-unit mark radius, so neither has counted a mark yet.
		Car("Player",new Vector3(0,0,-20),true);
		Car("Bot",new Vector3(0,0,-8),false);
	}

	static void Car (string name, Vector3 position, bool is_player) {
		GameObject car=new GameObject(name);
		car.transform.position=position;
		car.AddComponent<AudioSource>();
		car.AddComponent<Rigidbody>();
		MoveCar move=car.AddComponent<MoveCar>();
		move.Name=name;
		move.wheelFR=Wheel(car,"wheelFR");
		move.wheelFL=Wheel(car,"wheelFL");
		move.wheelBR=Wheel(car,"wheelBR");
		move.wheelBL=Wheel(car,"wheelBL");
		// Both cars carry PlayerControl, but Engine.Frame skips the disabled one, so only the
		// player's reads input and CarBotAI steers the bot.
		car.AddComponent<PlayerControl>().enabled=is_player;
		if(!is_player)car.AddComponent<CarBotAI>();
	}

	static WheelCollider Wheel (GameObject car, string name) {
		WheelCollider wheel=new GameObject(name).AddComponent<WheelCollider>();
		wheel.transform.SetParent(car.transform);
		// The tests find this child named wheel with FindChild and check that its x angle turns.
		new GameObject("wheel").transform.SetParent(wheel.transform);
		return wheel;
	}

	// In place of the physics engine: once the race is on, a car that does not brake turns its wheels
	// and every frames_a_mark frames reaches the mark it is heading for (at first "Start").
	static void Drive (string name, int frames_a_mark, int frame) {
		MoveCar car=GameObject.Find(name).GetComponent<MoveCar>();
		// Nothing moves before InitCars starts the race, or while the car brakes.
		if(!InitCars.is_start || car.breake_volume!=0)return;
		car.wheelBL.rpm=car.wheelBR.rpm=car.wheelFL.rpm=car.wheelFR.rpm=400;
		// Until a car has a next mark it is sent to Start. At 0.02 s a frame the race starts near
		// frame 150, so the player's first jump is at frame 180 and then every 1.2 s, and the
		// bot's is at 210 and then every 1.4 s.
		if(frame%frames_a_mark==0)car.transform.position=(car.GetNextMark() ? car.GetNextMark() : GameObject.Find("Start").transform).position;
	}

	static string Shown (string name) { return GameObject.Find(name).GetComponent<tk2dTextMesh>().text; }

	public static void Main () {
		Track.loop_count=2;
		PlayerPrefs.SetInt("Balance",1500);
		BuildRace();

		Game game=GameObject.FindObjectOfType<Game>();
		string shown="";
		for(int frame=1;frame<5000 && !game.is_complete;frame++){
			Drive("Player",60,frame);
			Drive("Bot",70,frame);
			Engine.Frame(0.02f);

			AudioClip clip=GameObject.Find("Music").GetComponent<AudioSource>().clip;
			string screen="lap "+Shown("CurrentLap")+" | place "+Shown("CurrentPlace")+" | "+GameObject.Find("Fps").GetComponent<GUIText>().text
				+" | "+Shown("Balance")+" | music "+(clip ? clip.name : "-");
			// Frames are 0.02 s, so frame/50 is the time in seconds, and a line is printed only
			// when the screen changes.
			if(screen!=shown)Console.WriteLine((frame/50f).ToString("0.00")+" s: "+screen);
			shown=screen;
		}
		Console.WriteLine("race complete: "+game.is_complete+", won: "+game.is_win+", stars: "+game.stars);
	}
}
